/*
 * Fills a chosen number of random vehicle cargo zones with new cargo, separately for the ruinCar
 * zones and the normal zones.
 */
using UnityEngine;
using System.Collections.Generic;
using ExtensityMethodLibrary;

public class CargoZoneInVehicleRandom : MonoBehaviour {
	public Cargocontrol ruinCarPrefab;
	public CargoZoneInVehicle[] ruinCarZoneArray;
	public Cargocontrol normalCargoPrefab;
	public CargoZoneInVehicle[] normalCargoZoneArray;
	public List<CargoZoneInVehicle> ruinCarzoneTargetList=new List<CargoZoneInVehicle>();
	public List<CargoZoneInVehicle> normalCargoZoneTargetList=new List<CargoZoneInVehicle>();

	public void CreateRandomCargo (int ruinCarCount,int cargoCount){
		RandomCargoList( ref ruinCarzoneTargetList, ruinCarZoneArray,ruinCarPrefab,ruinCarCount);
		RandomCargoList( ref normalCargoZoneTargetList, normalCargoZoneArray,normalCargoPrefab,cargoCount);
	}

	/// <summary>
	/// Keeps a random subset of the non-null zones, e.g. 5 zones with targetCount 2 drops 3 at
	/// random, then instantiates the prefab into each kept zone. A count at or above the zone total
	/// fills them all, and zero or less fills none.
	/// </summary>
	List<CargoZoneInVehicle> RandomCargoList (ref List<CargoZoneInVehicle> zoneTargetList, CargoZoneInVehicle[] zoneArray, Cargocontrol cargoPrefab, int targetCount)
	{
		zoneTargetList.Clear ();
		zoneTargetList.AddRange (zoneArray);
		ExtensityMethod.ClearNullItem (ref zoneTargetList);
		while (zoneTargetList.Count > targetCount && zoneTargetList.Count > 0) {
			int randomIndex = Random.Range (0, zoneTargetList.Count*100) % zoneTargetList.Count;
			zoneTargetList.RemoveAt (randomIndex);
		}
		for (int i = 0; i < zoneTargetList.Count; i++) {
			Cargocontrol tempCargo = Instantiate (cargoPrefab);
			zoneTargetList [i].SetCargo (tempCargo);
		}
		return zoneTargetList;
	}
}
