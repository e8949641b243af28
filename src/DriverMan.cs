using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Plays steering animations on the driver, and shrinks the driver to 1% scale while the vehicle
/// cannot be controlled, which hides the driver without turning it off.
/// </summary>
public class DriverMan : MonoBehaviour {
	
	private RCCCarControllerV2 targetVehicle;
	
	public Vector3 oldScale;


	Animator animator;


	private float oldAxis;

	void Start () {
		animator=GetComponent<Animator>();
		targetVehicle = gameObject.GetComponentInParent<RCCCarControllerV2>();
		
		oldScale = transform.localScale;
	}
	
	void Update () {
		if(targetVehicle.canControl){
			transform.localScale = oldScale;

			if(CrossPlatformInputManager.GetAxis("Horizontal") > 0){
				// The state is checked before CrossFade, so the blend does not restart every
				// frame.
				if(!animator.GetCurrentAnimatorStateInfo(0).IsName("DriveTurnRight")){
					animator.CrossFade("DriveTurnRight",0.1f);
				}
			}


			if(CrossPlatformInputManager.GetAxis("Horizontal") < 0){
				if(!animator.GetCurrentAnimatorStateInfo(0).IsName("DriveTurnLeft") ){
					animator.CrossFade("DriveTurnLeft",0.1f);
				}
			}

			if(CrossPlatformInputManager.GetAxis("Horizontal") == 0f ){
				if(!animator.GetCurrentAnimatorStateInfo(0).IsName("IdleDrive")){
					animator.CrossFade("IdleDrive",0.1f);
				}
			}

			oldAxis = CrossPlatformInputManager.GetAxis("Horizontal");
		}else{
			gameObject.transform.localScale = oldScale * 0.01f;
		}
	}	
}
