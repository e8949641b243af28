using UnityEngine;

/// <summary>
/// The trigger handler is empty, so show is only set from outside.
/// </summary>
public class MissionArrowTrigger : MonoBehaviour {

	public bool show;

	void OnTriggerEnter(Collider other){

	}
}
