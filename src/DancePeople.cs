/*
 * Plays a dance loop until WalkToTarget sends the character along a list of points. After the last
 * point the character is deactivated.
 */
using UnityEngine;

public class DancePeople : MonoBehaviour {

	public string[] danceArray;
	// Use this for initialization
	void Start () {
		PlayDance();
	}
	
	void PlayDance(){
		// A random start between 0 and 0.9 of the clip keeps several dancers out of step.
		GetComponent<Animator>().Play("dance",-1,Random.Range(0f,0.9f));
	}
	public int nowPoint=0;
	public bool walkToTarget;
	public Transform[] walkPoints;
	
	public void WalkToTarget(Transform[] points){
	
		walkPoints = points;
		
		walkToTarget = true;
		
		GetComponent<Animator>().CrossFade("IdleWalk",0.1f);
		
		// A character on the positive local x side of the last point starts from the
		// second-to-last point. Any other character is snapped to the first point's x and z and
		// dropped onto the ground with a downward raycast.
		if(walkPoints[walkPoints.Length-1].InverseTransformPoint(transform.position).x> 0){
			nowPoint = walkPoints.Length-2;
		}else{
			transform.position = new Vector3(walkPoints[0].position.x,transform.position.y,walkPoints[0].position.z);
			
			RaycastHit hit;
			
			if(Physics.Raycast(transform.position,-transform.up,out hit)){
				transform.position = hit.point;
			}
			
			
		}

		
	}
	
	void SetSpeed(){
		GetComponent<Animator>().speed = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(walkToTarget){
			
			Quaternion lastRotation = transform.rotation;
			// Forward is set toward the point only to read its yaw. The old rotation is then
			// restored and turned toward that yaw at up to 300 degrees per second, which keeps the
			// character upright.
			transform.forward = walkPoints[nowPoint].position - transform.position;
			
			Vector3 temp = new Vector3(0,transform.eulerAngles.y,0);
			
			transform.rotation = lastRotation;
			
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(temp),300 * Time.deltaTime);
			
			transform.Translate(0,0,1*Time.deltaTime);
			
			// On the final segment the character also rises 0.5 units per second.
			if(nowPoint == walkPoints.Length-1){
			transform.Translate(0,0.5f * Time.deltaTime,0);
			}
			
			if(Vector2.Distance(new Vector2(transform.position.x,transform.position.z),new Vector2(walkPoints[nowPoint].position.x,walkPoints[nowPoint].position.z)) < 0.3f){
				nowPoint++;
				if(nowPoint == walkPoints.Length-1){
					GetComponent<Animator>().CrossFade("UphillWalk",0.5f);
				}
				if(nowPoint == walkPoints.Length ){
					walkToTarget = false;
					gameObject.SetActive(false);
				}
			}
			
		}
	}
}
