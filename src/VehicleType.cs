using UnityEngine;

/// <summary>
/// Marks a player vehicle (car, truck, boat, or truck with a crane) and turns its driving control
/// and its crane control on or off.
/// </summary>
public class VehicleType : MonoBehaviour
{
	public bool canControl;
	public CraneControl targetCrane;
	// The driving controller (RCCCarControllerV2 or DW_BoatController); found on this object if unset.
	public Component targetVehicle;
	public Rigidbody Rigid;
	// The follow point while driving; this transform if unset.
	public Transform cameraTarget;

	void Awake()
	{
		if (Rigid == null)
		{
			Rigid = GetComponent<Rigidbody>();
		}
		if (targetVehicle == null)
		{
			targetVehicle = GetComponent<RCCCarControllerV2>();
		}
		if (targetVehicle == null)
		{
			targetVehicle = GetComponent<DW_BoatController>();
		}
	}

	/// <summary>
	/// The scene vehicle for a reference, which may point at a prefab asset: the reference itself
	/// when it is a live scene vehicle, else the live vehicle with the same name ("(Clone)" ignored).
	/// flag is not used.
	/// </summary>
	public static VehicleType GetVehicle(VehicleType type, bool flag)
	{
		if (type == null)
		{
			return null;
		}
		VehicleType result = null;
		foreach (VehicleType vehicle in FindObjectsOfType<VehicleType>())
		{
			if (vehicle == type)
			{
				return vehicle;
			}
			if (vehicle.name.Replace("(Clone)", "") == type.name.Replace("(Clone)", ""))
			{
				result = vehicle;
			}
		}
		return result;
	}

	public static void ClosedAllVehicle()
	{
		foreach (VehicleType vehicle in FindObjectsOfType<VehicleType>())
		{
			vehicle.ToggleVehicleType(false, false);
		}
	}

	public Transform CameraTarget(bool isCraneControl)
	{
		if (isCraneControl && targetCrane != null)
		{
			return targetCrane.craneCameraTarget;
		}
		return cameraTarget != null ? cameraTarget : transform;
	}

	public void ToggleVehicleControl(bool on)
	{
		canControl = on;
		RCCCarControllerV2 car = targetVehicle as RCCCarControllerV2;
		if (car != null)
		{
			car.canControl = on;
		}
		DW_BoatController boat = targetVehicle as DW_BoatController;
		if (boat != null)
		{
			boat.canControl = on;
		}
	}

	/// <summary>
	/// Sets driving control, then opens or folds the crane (it becomes controllable when its unfold
	/// sequence ends).
	/// </summary>
	public void ToggleVehicleType(bool vehicleControl, bool craneControl)
	{
		ToggleVehicleControl(vehicleControl);
		if (targetCrane != null)
		{
			targetCrane.ChangeControl(craneControl, null);
		}
	}
}
