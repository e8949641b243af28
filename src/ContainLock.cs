/*
 * Turns a lock to unlockRotation while its zone is empty and to lockRotation while it holds cargo,
 * applied as local Euler angles.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ContainLock : MonoBehaviour {
	public Vector3 lockRotation;
	public Vector3 unlockRotation;

	[SerializeField]
	bool _isEmpty = true;
	public bool IsEmpty {
		get {
			return _isEmpty;
		}
		set {
			ToggleLockState (value);
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void  Update (){
		// Catches changes to the serialized flag that bypass the setter and applies the rotation
		// again.
		if (IsEmpty != pre_State) {
			IsEmpty = IsEmpty;
		}
	}
	
	bool pre_State;
	
	public void ToggleLockState (bool flag){
		_isEmpty = flag;
		FreshZoneState ();
	}
	
	[ContextMenu("FreshZoneState")]
	public void FreshZoneState (){
		pre_State = IsEmpty;
		Vector3 lockState = lockRotation;
		if (IsEmpty) {
			lockState = unlockRotation;
		}
		transform.localRotation = Quaternion.Euler (lockState);
	}
}
