using UnityEngine;

public class FixToTarget : MonoBehaviour {

	public Transform target;
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void LateUpdate () {
		// LateUpdate runs after the target has moved this frame, so there is no one-frame lag.
		transform.position = target.position;
		transform.forward = target.forward;
	}
}
