/*
 * Models a cargo slot on a vehicle that tracks whether it holds cargo and turns its locks to
 * match. A static lookup picks a slot on a given vehicle, or on a body jointed to it, whose empty
 * state fits the job. SetCargo seats cargo under the slot's missionPositionRoot and updates that
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using ExtensityMethodLibrary;

[ExecuteInEditMode]
public class CargoZoneInVehicle : MonoBehaviour {
	public Rigidbody parentRigid;
	public Joint fouJoint;
	public Cargocontrol currentCargo;
	public ContainLock[] containLocks;
	public static List<CargoZoneInVehicle> truckCargoZoneList = new List<CargoZoneInVehicle> ();
	[SerializeField]
	bool _isEmpty = true;
	public bool IsEmpty {
		get {
			return _isEmpty;
		}
		set {
			ToggleZoneState (value);
		}
	}
	bool pre_State;

	/// <summary>
	/// Returns null for a null vehicle or when no zone fits; the shared list is filled from the
	/// scene only when it has no live entries left.
	/// </summary>
	public static CargoZoneInVehicle GetTargetTruckCargoZone (VehicleType targetVehilce, bool unloadToCargoArea,bool initList=true)
	{
		if (targetVehilce == null) {
            return null;
		}
		CargoZoneInVehicle fitCargoZone = null;
		//init allvehilcelist
		if (initList) {
			truckCargoZoneList.Clear ();
		}
		for (int i = truckCargoZoneList.Count - 1; i >= 0; i--) {
			if (truckCargoZoneList [i] == null) {
				truckCargoZoneList.RemoveAt (i);
			}
		}
		if (truckCargoZoneList.Count == 0){
			truckCargoZoneList.AddRange (FindObjectsOfType<CargoZoneInVehicle> ());
		} 
		List<CargoZoneInVehicle> tempZoneList = new List<CargoZoneInVehicle> ();
		for (int i = 0; i < truckCargoZoneList.Count; i++) {
			if (truckCargoZoneList [i].IsTargetZone (targetVehilce, unloadToCargoArea)) {
				tempZoneList.Add (truckCargoZoneList [i]);
			}
		}

		// Each pick is moved to the end of the shared list, so while that list keeps its order,
		// dropping the last match avoids repeating the latest pick whenever another zone fits.
		if (tempZoneList.Count > 1){
            tempZoneList.RemoveAt(tempZoneList.Count - 1);
		}
        if (tempZoneList.Count > 0)
        {
            fitCargoZone = tempZoneList[Random.Range(0, tempZoneList.Count * 100) % tempZoneList.Count];
            truckCargoZoneList.Remove(fitCargoZone);
            truckCargoZoneList.Add(fitCargoZone);
        }
		return fitCargoZone;
	}

	void  Start (){
		parentRigid = transform.GetComponentInParent<Rigidbody> ();
		fouJoint = gameObject.GetComponentInParent<Joint> ();
	}
	
	void  Update (){
		// The field can change without the setter, such as an inspector edit in edit mode;
		// assigning it again pushes the new state to the locks.
		if (IsEmpty != pre_State) {
			IsEmpty = IsEmpty;
		}
	}
	
	public void ToggleZoneState (bool flag){
		_isEmpty = flag;
		FreshZoneState ();
	}
	[ContextMenu("FreshZoneState")]
	public void FreshZoneState (){
		pre_State = IsEmpty;
		for (int i = 0; i < containLocks.Length; i++) {
			if(containLocks[i]!=null)			containLocks [i].ToggleLockState (IsEmpty);
		}
	}



	/// <summary>
	/// A zone fits when its empty state equals emptyFlag and it sits on the vehicle's own rigidbody
	/// or is jointed to it.
	/// </summary>
	public bool IsTargetZone (VehicleType targetVehilce, bool emptyFlag)
	{
		if (IsEmpty != emptyFlag) {
			return false; //車的有沒有簍子要符合才能放
		}

		//self
		if (parentRigid == targetVehilce.Rigid) {
			return true;
		}
		//connect
		if (fouJoint != null && fouJoint.connectedBody == targetVehilce.Rigid) {
			return true;
		}
		return false;
	}
	public Transform missionPositionRoot;
	public void SetCargo (Cargocontrol targetCargo)
	{
		currentCargo = targetCargo;
		IsEmpty = currentCargo == null;
		if (currentCargo != null) {
			currentCargo.transform.SetParent (missionPositionRoot);
			currentCargo.transform.localPosition = Vector3.zero;
			currentCargo.transform.localRotation = Quaternion.identity;
		}
	}
}
