using UnityEngine;

/// <summary>
/// A ground arrow that points from target to the current mission target. It is hidden when closer
/// than minDistance, or farther than maxDistance unless alwayShowInFarState is set.
/// </summary>
public class MissionArrow : MonoBehaviour {

	public Transform target;

	public Vector3 angleOffset;

	public float value1 = 15;

	public float value2= 20;

	Vector3 point;
	Vector3 point2;

	public float minDistance = 10;
	public float maxDistance = 130;

	public bool show=true;

	public bool alwayShowInFarState =true;

	MissionHandle mission;
	// Use this for initialization
	void Start () 
	{
	}
	// Update is called once per frame
	void LateUpdate (){

		if(!mission){
			mission =FindObjectOfType<MissionHandle>();
		}

		// With no MissionHandle in the scene, the check below removes the arrow.
		if(mission && mission.nowTarget== null){
			return;
		}
		if(!target || !mission  ){ 
				
			Debug.Log("notargetorlevelsingle");
				
				Destroy(gameObject);
				return;
		}

		transform.position = target.position;




		transform.LookAt( mission.nowTarget.transform.position);

		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);

		// Uses the tilt that was computed in the last frame.
		transform.Rotate(angleOffset);

        //太远了,太近了都不显示
        point = mission.nowTarget.transform.position;
		// Distance is measured on a flat plane at the arrow's height.
		point.y=transform.position.y;

		if(Vector3.Distance(point,transform.position) <minDistance || (Vector3.Distance(point,transform.position) > maxDistance && !alwayShowInFarState) || !mission.nowTarget.gameObject.activeSelf){
			transform.localScale = Vector3.zero;
		}else{
			transform.localScale = Vector3.one;
		}

		if(!show){
			transform.localScale = Vector3.zero;
		}


		
		point= target.forward;
		point.y=0;
		point=point.normalized;
		
		point2 =  transform.forward;
		point2.y=0;
		point2=point2.normalized;
		
		
		// A result of 0 means the arrow is at right angles to the vehicle. Straight ahead or behind
		// gives a tilt of value1 on x, and side-on gives value2 on z.
		float angle = Vector3.Angle(point , point2) -90;
		
		
		float alignment = Mathf.Abs(angle) /90;
		
		
		angleOffset.x = alignment*value1;
		angleOffset.z = (1-alignment) *value2 ;
		

		

	}


}
