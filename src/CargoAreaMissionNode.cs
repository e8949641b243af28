/*
 * Runs one cargo step of a mission. The park area stays hidden until the step starts, is then set
 * to the cargo type it accepts and, when inVehicleArea is set, moved onto a vehicle cargo zone.
 * Update completes the step once the park area reports success, and unloadToCargoArea chooses
 * between putting the crane's cargo into an empty zone and picking up the cargo a zone holds.
 */
using UnityEngine;
public class CargoAreaMissionNode : MissionNode
{
    public bool inVehicleArea;
    public VehicleType targetVehileType;
	public bool unloadToCargoArea;
	public ConnectCargoToDisc connectCargo;
	public CargoZoneInVehicle targetCargoZone;
	public ParkArea parkAre;
	public ParkAreaCenterTrigger parkAreaCenterTrigger;

	public override void MissionInit ()
	{
		base.MissionInit ();
		if (connectCargo == null) {
			// With no link assigned, the component on the park area's own object is used.
			connectCargo = parkAre.GetComponent<ConnectCargoToDisc> ();
		}
		
		parkAre.gameObject.SetActive (false);
	}

	public override void MissionStart ()
	{
		base.MissionStart ();
        VehicleType targetVehicle = VehicleType.GetVehicle(targetVehileType, false);
        CarParkGameRule tempGameRule = CarParkGameRule.Instance;
		if(tempGameRule.currentVehicleType.targetCrane!=null)
		parkAreaCenterTrigger = tempGameRule.currentVehicleType.targetCrane.craneRootItem.GetComponentInChildren<ParkAreaCenterTrigger> ();
		if(parkAreaCenterTrigger!=null)
		parkAreaCenterTrigger.centerTrigger = parkAre.center;
        //定位點要去背斗的
        //定位點的高度由簍子決定
        if (inVehicleArea) {
            // Passing unloadToCargoArea as the empty flag asks for an empty zone when unloading
            // and a loaded zone when picking up; false keeps the shared zone list between calls.
            targetCargoZone = CargoZoneInVehicle.GetTargetTruckCargoZone(targetVehicle, unloadToCargoArea, false);
            if (targetCargoZone == null) {
				Debug.LogError ("Error : can not find target vehilce cargo area zone");
            }else {
                //set mission follow
                transform.SetParent (targetCargoZone.missionPositionRoot);
                transform.localRotation = Quaternion.identity;
                transform.localPosition = Vector3.zero;
                if (unloadToCargoArea == false) {
                    // When picking up, the node sits on top of the held cargo, e.g. 1.5 units
                    // above the root for a cargo height of 1.5.
                    transform.position += Vector3.up * targetCargoZone.currentCargo.height;
                    connectCargo.targetCargo = targetCargoZone.currentCargo;
                }
            }
        }
		if (unloadToCargoArea) {
			parkAre.targetParkType = tempGameRule.currentVehicleType.targetCrane.disc.currentCargo.cargoType;
		} else {
			parkAre.targetParkType = connectCargo.targetCargo.cargoType;
		}
		parkAre.gameObject.SetActive (true);
	}

	void  Update (){
		if (isActive && parkAre.succeed) {
			MissionComplete ();
			parkAre.gameObject.SetActive (false);
		}
	}

	public override void MissionComplete ()
	{
		MasterAudio.PlaySound("BodyConnect");

		base.MissionComplete ();

		//改簍子的狀態
		if (inVehicleArea && targetCargoZone != null) {
			// An unload seats the connected cargo in the zone and marks it full; a pickup clears
			// the zone and marks it empty.
			targetCargoZone.SetCargo(unloadToCargoArea ? connectCargo.targetCargo : null);
		}
		StartNextNodes ();
	}
}
