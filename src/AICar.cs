/*
 * Drives an AI car along a chain of Curvy splines. While the car is visible, Update steers it each
 * frame toward targetPosition, a point stepDistance further along the spline. GetNextTarget picks
 * a new target once the car is within 3 units, and GetNextPath takes the next spline from the
 * TrafficPointInfo on the current spline's last visible control point. In ghost mode only
 * GhostMove advances nowDistance, and SetGhost(false) puts the car back at that distance. Hitting
 * vehicles or qualifying triggers stops steering until ReBack resumes it.
 */
using UnityEngine;

/// <summary>
/// 控制AI车辆的行动
/// </summary>
public class AICar : MonoBehaviour
{
	//出发时间
	private double lastTime;
	//轮胎
	public Transform[] wheels;
	//车速
	public float speed = 3;
	//转向速度
	public float steerSpeed = 100;
	//前进或后退
	public int dir = 1;
	//当前行驶的路标（推荐点）
	public CurvySpline path;
	//当前T值
	public float nowTF;
	//目标路标
	public Vector3 targetPosition;

	//总路径长度
	public float totleDistance;
	//当前行驶到的距离
	public float nowDistance;
	//是否是托管状态
	public bool isGhost;
	//使用刚体
	public Rigidbody aiRigidbody;
	//模型
	public GameObject carModel;
	//coll
	public Collider aiCollider;
	//是否前进
	public bool isRun = true;
	//寻路最短距离
	public float stepDistance = 3;
	//地板
	public LayerMask groundLayer;
	//车辆检查层
	public LayerMask Vehicle;
	//调试线
	public bool debug;

	/// <summary>
	/// Number of qualifying trigger colliders now overlapping the car; ReBack keeps waiting while
	/// it is above zero.
	/// </summary>
	[SerializeField]
	private int triggerNumber = 0;

	// Use this for initialization
	void Start()
	{
		CheckComponent ();
		totleDistance = path.Length;
		nowDistance = path.TFToDistance (nowTF);
		// Moves 0.01 along the spline, looping past the end, and writes the new parameter back
		// into nowTF.
		transform.position = path.MoveByLengthFast (ref nowTF, ref dir, 0.01f, CurvyClamping.Loop);
		transform.rotation = path.GetOrientationFast (nowTF);
		targetPosition = transform.position;
		GetNextTarget ();
	}

	void CheckComponent () 
	{
		if (aiRigidbody == null) 
		{
			aiRigidbody = gameObject.GetComponent<Rigidbody> ();
		}
		if (aiCollider == null) 
		{
			aiCollider = gameObject.GetComponent<Collider> ();
		}
	}

	//单位更新 每帧执行
	void Update()
	{
		if (path == null)
		{
			return;
		}
		if (path.IsInitialized == false)
		{
			return;
		}
		if (isRun) 
		{
			AICtrl ();
		}
	}

	void AICtrl()
	{
		if (isGhost == false)
		{
			vec3 = transform.InverseTransformPoint (targetPosition);
			//前方
			if (vec3.z >= 0)
			{
				transform.Translate (0, 0, speed * Time.deltaTime);
				// The turn rate follows the target's angle: a target at x 1, z 1 gives Atan 0.785,
				// so the car turns 78.5 degrees per second at steerSpeed 100.
				transform.Rotate(0, Mathf.Atan(vec3.x / vec3.z) * steerSpeed * Time.deltaTime, 0);
			}
			//后方
			else
			{
				transform.Translate (0, 0, speed * Time.deltaTime);
				// A target behind the car turns it at full steerSpeed until the target comes in
				// front.
				transform.Rotate(0, steerSpeed * Time.deltaTime, 0);
			}

			for (int j = 0; j < wheels.Length; j++) 
			{
				wheels [j].Rotate (speed * 100 * Time.deltaTime, 0, 0);
			}

			Vector3 posA = transform.position;
			Vector3 posB = targetPosition;

			// Heights are dropped so that slopes do not stop the 3 unit check from passing.
			posA.y = 0;
			posB.y = 0;

			if (Vector3.Distance (posA, posB) <= 3)
			{
				GetNextTarget ();
			}
		}
	}

	//虚模式移动
	public void GhostMove()
	{
		nowDistance += speed * (Time.realtimeSinceStartup - (float) lastTime);
		// Any distance past the end is dropped, and the next spline starts at its beginning.
		if (nowDistance > totleDistance)
		{
			GetNextPath ();
		}
		lastTime = Time.realtimeSinceStartup;
	}

	private Vector3 vec3 = Vector3.zero;

	//取当前坐标
	public Vector3 NowPosition()
	{
		nowTF = path.DistanceToTF (nowDistance);
		return path.MoveFast (ref nowTF, ref dir, 0f, CurvyClamping.Clamp);
	}

	//设置虚拟或实体状态
	public void SetGhost(bool isOpen)
	{
		if (isOpen == false) 
		{
			carModel.SetActive (true);
			aiCollider.enabled = true;
			nowTF = path.DistanceToTF (nowDistance);
			transform.position = path.MoveByLengthFast (ref nowTF, ref dir, 0.01f, CurvyClamping.Loop);
			transform.rotation = path.GetOrientationFast (nowTF);
			targetPosition = transform.position;
			transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
			CheckComponent ();
			aiRigidbody.isKinematic = false;
			aiRigidbody.velocity = Vector3.zero;
			GetNextTarget ();
			isRun = true;
			triggerNumber = 0;
		}
		else 
		{
			CheckComponent ();
			aiRigidbody.isKinematic = true;
			carModel.SetActive (false);
			aiCollider.enabled = false;
			lastTime = Time.realtimeSinceStartup;
		}
		isGhost = isOpen;
	}
		
	void OnDrawGizmos()
	{
		if (debug == false)
			return;

		if (!isGhost)
		{
			Gizmos.color = Color.green;
			Gizmos.DrawSphere (NowPosition (), 5);
		} else 
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere (NowPosition (), 5);
		}
	}

	//获取下一个路径
	private void GetNextPath()
	{
		path = path.LastVisibleControlPoint.GetComponent<TrafficPointInfo> ().GetNextPath ();
		totleDistance = path.Length;
		nowTF = 0;
		nowDistance = path.TFToDistance (nowTF);
		targetPosition = path.MoveBy (ref nowTF, ref dir, 0.01f, CurvyClamping.Loop);
	}

	//获取下一个推荐点
	private void GetNextTarget()
	{
		if (nowTF >= 1)
		{
			GetNextPath ();
		} 
		else 
		{
			nowDistance += stepDistance;
			nowTF = path.DistanceToTF (nowDistance);
			// Past the end, the last target sits at parameter 0.99 and nowTF is set to 1 so the
			// next call switches spline; for example, length 100 with distance 98 plus step 3
			// gives 101.
			if (nowTF >= 1)
			{
				nowTF = 0.99F;
				targetPosition = path.MoveByLengthFast (ref nowTF, ref dir, 0f, CurvyClamping.Clamp);
				nowTF = 1;
			}
			else
			{
				targetPosition = path.MoveByLengthFast (ref nowTF, ref dir, 0f, CurvyClamping.Clamp);
			}
		}
	}

	void FixedUpdate()
	{
	}

	//碰撞检查
	void OnCollisionEnter(Collision collision)
	{
		// The root's layer is used, so colliders on child objects count too.
		string layerName = LayerMask.LayerToName(collision.gameObject.transform.root.gameObject.layer);
		if (layerName == "Vehicle")
		{
			CheckComponent ();
			aiRigidbody.isKinematic = false;
			aiRigidbody.velocity = transform.forward * speed;
			isRun = false;
			Invoke ("ReBack", 4);
		}
	}

	void ReBack()
	{
		// Retries every 4 seconds while triggers still overlap.
		if (triggerNumber > 0) {
			Invoke ("ReBack", 4);
			return;
		}
		// Resumes only when there is ground within 1 unit below; otherwise isRun stays false and
		// this method does not schedule itself again.
		if (Physics.Raycast (transform.position + (transform.up * 0.1f), -transform.up, 1, groundLayer)) {
			isRun = true;
		}
	}

	//触发检查
	void OnTriggerEnter(Collider other)
	{
		if (TriggerCondition (other)) {
			CheckComponent ();
			aiRigidbody.isKinematic = false;
			aiRigidbody.velocity = transform.forward * 2;
			isRun = false;
			triggerNumber++;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (TriggerCondition (other)) {
			triggerNumber--;
			if (triggerNumber <= 0) {
				triggerNumber = 0;
				Invoke ("ReBack", 4);
			}
		}
	}

	static bool TriggerCondition (Collider other) {
		// Any solid collider qualifies; triggers qualify only if they are a car on the Vehicle
		// layer, or are on the Human or Animals layer.
		if (other.isTrigger == false) {
			return true;
		}
		if (other.gameObject.name.Contains("car") && other.gameObject.layer == LayerMask.NameToLayer ("Vehicle")) {
			return true;
		}
		if (other.gameObject.layer == LayerMask.NameToLayer ("Human")) {
			return true;
		}
		if (other.gameObject.layer == LayerMask.NameToLayer ("Animals")) {
			return true;
		}
		return false;
	}
}
