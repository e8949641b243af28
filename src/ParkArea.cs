using UnityEngine;
using System.Collections;

/// <summary>
/// Watches a parking bay. The vehicle counts as parked when the center trigger holds it, no side
/// trigger touches it, and its flat speed is below minVelocity for completeTime seconds.
/// </summary>
public class ParkArea : MonoBehaviour {

	public ParkTriger[] Sides;

	public ParkTriger center;

	public float angle;

	public float completeTime=2;

	public float time;

	public float progress;

	public bool succeed;

	public GameObject parkinfo;

	public string ParkCompleteSendMessge="ParkComplete";

	public bool needDir;

	public bool supportInverDir;


	public float minAngle=45;

	public float minVelocity = 0.1f;


	float targetSpeed;

	public bool showZeroProcessWhileAngleLimit;

	public ParkInfo bar;

	public int targetParkType;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(succeed){
			return;
		}

		// The succeed check is repeated here, but the early return above already covers it.
		if(center.hitCount>0&&!succeed)
		{
			var rigidbody =center.target.GetComponentInParent<Rigidbody>();
			Vector3 targetVel = rigidbody.velocity;
			
			// Vertical speed is ignored, so bouncing suspension does not reset the timer.
			targetVel.y = 0;
			targetSpeed=targetVel.magnitude;
			
			if(Sides[0].hitCount==0&&Sides[1].hitCount==0&&Sides[2].hitCount==0&&Sides[3].hitCount==0&&center.hitCount>0&&(targetSpeed<minVelocity)){
				
				
				if(needDir){
					angle=Vector3.Angle(transform.forward,center.target.forward);
					// With supportInverDir, reversing into the bay counts too: 170 degrees becomes
					// 10.
					if(angle>90&&supportInverDir){
						angle=180-angle;
					}
					
					
					// Over the angle limit, either hold the timer at zero while the bar stays up,
					// or leave the frame without showing a bar.
					if(angle>minAngle){
						if(showZeroProcessWhileAngleLimit){
							
							time=0;
							
						}else{
							return;
						}
							
					}
				}
				
				if(!bar){
					bar= (Instantiate(parkinfo) as GameObject).GetComponent<ParkInfo>();
					
					bar.SetType(targetParkType);
				}
				if(!showZeroProcessWhileAngleLimit|| angle <= minAngle){
					time+=Time.deltaTime;
				}
				// Clamping time keeps progress at exactly 1 once the bay succeeds.
				if(time>=completeTime){
					

					time=completeTime;
					succeed=true;
					rigidbody.velocity=Vector3.zero;

					Hashtable table = new Hashtable();
					table.Add("fuck",gameObject);
					if(bar)
					Destroy (bar.gameObject);
					gameObject.SendMessage("ParkOK",center.target.gameObject, SendMessageOptions.DontRequireReceiver);
					NotificationCenter.DefaultCenter.PostNotification(this, ParkCompleteSendMessge);

				}
				
				// progress is computed at the end of the frame, so the bar shows last frame's
				// value.
				bar.SetBar(progress);
				
				
			}else{
				
				
				time=0;
				
			}
			
			// For example, with completeTime 2, a time of 0.5 gives progress 0.25.
			progress=time/completeTime;
		}else{
			if(bar){
				Destroy (bar.gameObject);
			}
		}
	}
}
