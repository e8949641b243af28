using UnityEngine;

/// <summary>
/// On a car the player can ride: isCanUse says whether the car is in the player's hands now, and is
/// handed on to the car's driving controller on this object, so the car takes input only while ridden.
/// </summary>
public class VehicleController : MonoBehaviour {

	bool canUse;

	public bool isCanUse {
		get { return canUse; }
		set {
			canUse = value;
			RCCCarControllerV2 driving = GetComponent<RCCCarControllerV2>();
			if (driving != null) driving.canControl = value;
		}
	}
}
