using UnityEngine;

public class RoadPoint : MonoBehaviour {

	public RoadPoint next;

	// Use this for initialization
	void Start () {
		// The point is destroyed on its first frame, so trigger merging only happens before Start.
		Destroy( gameObject);
	}

	void LoadCar(){

	}

	// Update is called once per frame
	void Update () {
	
	}


	void OnDrawGizmos()
	{

	}


	void OnTriggerEnter(Collider other){

		// When two points overlap, this one takes over the other's next link and the other is
		// removed.
		if(next==null && other.GetComponent<RoadPoint>()){
			next  =other.GetComponent<RoadPoint>().next;
			Destroy(other.gameObject);
		}
	}
}
