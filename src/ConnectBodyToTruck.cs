using UnityEngine;

public class ConnectBodyToTruck : MonoBehaviour {

	public GameObject body;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Called through SendMessage from ParkArea. It attaches body to the parked vehicle's root at
	/// its "Connect" child.
	/// </summary>
	public void ParkOK(GameObject target)
	{

		Transform targetConnect= target.transform.root.FindChild("Connect");
		body.transform.position=targetConnect.position;
		body.GetComponent<CharacterJoint>().connectedBody=target.transform.root.GetComponent<Rigidbody>();

		target.transform.root.GetComponent<PartyBus>().nowConnetBody=body;


		// The body turns physical only after the joint is connected, so it does not fall away
		// first.
		body.GetComponent<Rigidbody>().isKinematic=false;

		if(body.GetComponent<RCCTruckTrailer>()!=null){
			body.GetComponent<RCCTruckTrailer>().AddForce = true;
		}

	}
}
