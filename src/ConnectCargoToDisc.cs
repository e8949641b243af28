using UnityEngine;

public class ConnectCargoToDisc : MonoBehaviour
{
	public DiscControl targetDisc;
	public Cargocontrol targetCargo;

	public Transform cargoRoot;
	public CargoAreaMissionNode cargoAreaMission;

	/// <summary>
	/// Called through SendMessage from ParkArea. It unloads or loads cargo, depending on the
	/// mission mode.
	/// </summary>
	void ParkOK (GameObject target) 
	{
		targetDisc = target.GetComponentInParent<DiscControl>();
		Transform parent = cargoRoot;
		
		if(cargoAreaMission.unloadToCargoArea)
		{
			//La货到可运送区域
			targetCargo = targetDisc.currentCargo;
			
			// When unloading, targetCargo goes to the cargoRoot set in the inspector, and the
			// trigger moves up by the cargo's height.
			targetDisc.SetDisCargo(null);

			targetDisc.cargoAreaTrigger.Translate(Vector3.up * targetCargo.height);
		}
		else
		{
			//IN车舱
			parent = targetDisc.cargoConnectRoot;

			// When loading, the cargo's yaw is matched first, so the cargo keeps its world heading
			// on the disc.
			targetDisc.cargoRotationAdjustRoot.rotation = Quaternion.Euler(Vector3.up * targetCargo.transform.eulerAngles.y);

			targetDisc.SetDisCargo(targetCargo);

			// Moving the trigger down again undoes the rise from unloading, which keeps the
			// trigger level with the stack height.
			targetDisc.cargoAreaTrigger.Translate(-Vector3.up * targetCargo.height);
		}
	
		
		// The local pose is reset after parenting, so the cargo snaps onto the root.
		targetCargo.transform.SetParent(parent,true);
		
		targetCargo.transform.localPosition = Vector3.zero;
		targetCargo.transform.localRotation = Quaternion.identity;

	}

}
