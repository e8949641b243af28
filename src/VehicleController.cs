using UnityEngine;

/// <summary>
/// On a car the player can ride: isCanUse says whether the car is in the player's hands now.
/// </summary>
public class VehicleController : MonoBehaviour {

	public bool isCanUse;
}
