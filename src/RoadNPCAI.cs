/*
 * Walks a pedestrian along a CurvySpline in straight lines from one control point to the next, in
 * the direction dir. Start turns the fractional start value nowTF into a distance and picks the
 * first target. Update then steps toward the target each frame. While isGhost is set, the model is
 * hidden and Update returns early. An outside caller then drives GhostMove, which advances
 * nowPosition without moving the transform until SetGhost(false) puts the transform back at
 * nowPosition.
 */
using UnityEngine;

public class RoadNPCAI : MonoBehaviour {

	public CurvySpline path;
	public float nowTF;
	public float totleDistance;
	[HideInInspector]
	public float nowDistance;
	public int dir = 1;
	public float speed = 3f;
	public bool isRun = true;
	public bool isGhost = false;
	public GameObject peopleModel;
	public CurvySplineSegment targetPoint;
	public Vector3 nowPosition;
	double lastTime;
	public bool debug;
	private Vector3 vec3 = Vector3.zero;

	// Use this for initialization
	void Start () {
		totleDistance=path.Length;
		// nowTF arrives as a fraction of the spline length. For example, 0.25 on a 200-unit spline
		// gives nowDistance 50, which DistanceToTF turns back into the spline's own TF parameter.
		nowDistance = nowTF * totleDistance;
		nowTF = path.DistanceToTF(nowDistance);

		// nowTF and dir are passed by ref, so MoveBy can change them before the orientation is
		// read.
		transform.position = path.MoveBy(ref nowTF, ref dir, 0.01f, CurvyClamping.Loop);
		transform.rotation = path.GetOrientationFast(nowTF);
		nowPosition = transform.position;

		FindNextTarget();
	}

	/// <summary>
	/// Moving forward, picks the first control point at or past nowDistance; moving backward, picks
	/// the last one at or before it. With points at 0, 40 and 80 and nowDistance 50, that gives 80
	/// forward and 40 backward. If no point matches, the first control point is kept.
	/// </summary>
	void FindNextTarget()
	{
		targetPoint=path.ControlPoints[0];
		if(dir==1)
		{
			for(int i=0;i<path.ControlPoints.Count;i++)
			{
				if(path.ControlPoints[i].Distance>=nowDistance)
				{
					targetPoint=path.ControlPoints[i];
					break;
				}
			}
		}
		if(dir==-1)
		{
			for(int i=path.ControlPoints.Count-1;i>=0;i--)
			{
				if(path.ControlPoints[i].Distance<=nowDistance)
				{
					targetPoint=path.ControlPoints[i];
					break;
				}
			}
		}
		transform.forward=(targetPoint.transform.position-transform.position).normalized;
	}

	void OnDrawGizmos()
	{
		if(!debug)
			return;
		if(!isGhost)
		{
			Gizmos.color=Color.yellow;
				Gizmos.DrawSphere(GetNowPosition(),3f);
		}
		else
		{
			Gizmos.color=Color.red;
				Gizmos.DrawSphere(GetNowPosition(),3f);
		}
	}

	void Update()
	{
		if(isGhost)
			return;
		if(path==null||!path.IsInitialized)
			return;
		if(isRun)
			AICtrl();
	}

	public void SetGhost(bool isOpen)
	{
		// Recording lastTime when hiding makes the first GhostMove cover only the time since the
		// walker was hidden.
		if(isOpen)
		{
			peopleModel.SetActive(false);
			lastTime=Time.realtimeSinceStartup;
		}
		else
		{
			peopleModel.SetActive(true);
			// When shown again, the walker appears where its ghost travelled, not where it was
			// hidden.
			transform.position=nowPosition;
			transform.forward=(targetPoint.transform.position-transform.position).normalized;
		}
		isGhost=isOpen;
	}

	public Vector3 GetNowPosition()
	{
		return nowPosition;
	}

	public void GhostMove()
	{
		// Uses real elapsed time since the last call rather than deltaTime, because the controller
		// reaches each ghost only now and then, possibly many frames apart.
		nowPosition=Vector3.MoveTowards(nowPosition,targetPoint.transform.position,speed*(Time.realtimeSinceStartup-(float)lastTime));
		// Once within 0.5 units, the target moves one segment in the walking direction. A single
		// call never moves past the current target.
		if(Vector3.Distance(nowPosition,targetPoint.transform.position)<0.5f)
		{
			if(dir==1)
			{
				targetPoint=targetPoint.NextSegment;
			}
			else if(dir==-1)
			{
				targetPoint=targetPoint.PreviousSegment;
			}
		}

		lastTime=Time.realtimeSinceStartup;
	}

	void AICtrl()
	{
		if(!isGhost)
		{
			// The result is stored in nowPosition so that GetNowPosition stays current while the
			// walker is visible.
			nowPosition=Vector3.MoveTowards(transform.position,targetPoint.transform.position,speed*Time.deltaTime);
			transform.position=nowPosition;
			if(Vector3.Distance(transform.position,targetPoint.transform.position)<0.5f)
			{
				if(dir==1)
				{
					targetPoint=targetPoint.NextSegment;
				}
				else if(dir==-1)
				{
					targetPoint=targetPoint.PreviousSegment;
				}
				transform.forward=(targetPoint.transform.position-transform.position).normalized;
			}
		}
		else
		{
		}
	}
}
