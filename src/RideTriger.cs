using UnityEngine;
using System.Collections;

/// <summary>
/// The V key fades and rides the car, and the C key fades and leaves it. Each posts a notification
/// that carries this trigger.
/// </summary>
public class RideTriger : MonoBehaviour {

	public GameObject car;
	
	public bool havePeople;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.V))
		{

			// The fade calls DoRide on this object when it finishes.
			FadeEffect.DoFade(  1,gameObject,"DoRide",0);
			MasterAudio.PlaySound("Ride");
		}

		if(Input.GetKeyDown(KeyCode.C))
		{
			FadeEffect.DoFade(  1,gameObject,"DoUnRide",0);
			MasterAudio.PlaySound("Ride");
		}

	
	}



	/// <summary>
	/// The car's controls are turned off before UnRideCar is posted, so listeners see a car that is
	/// no longer usable.
	/// </summary>
	void DoUnRide(){
		Hashtable table = new Hashtable();
		table.Add("RideCar", this);
		if(car.GetComponent<VehicleController>()){
			car.GetComponent<VehicleController>().isCanUse=false;
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "UnRideCar"  , table);
	}

	void DoRide(){
		if(car.GetComponent<VehicleController>()){
			car.GetComponent<VehicleController>().isCanUse=true;
		}
		Hashtable table = new Hashtable();
		table.Add("RideCar", this);
		NotificationCenter.DefaultCenter.PostNotification(this, "RideCar"  , table);
	}



	/// <summary>
	/// havePeople follows the last enter or exit of any collider, not a count of them.
	/// </summary>
	void OnTriggerEnter(Collider other){
		havePeople=true;
	}

	void OnTriggerExit(Collider other){
		havePeople=false;
	}
}
