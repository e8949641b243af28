using UnityEngine;

/// <summary>
/// Swaps this placeholder for replaceObj at the same pose and under the same parent.
/// </summary>
public class Replace : MonoBehaviour {

	public GameObject replaceObj;

	void Awake () {

		Debug.Log("xdcfds");
		GameObject go=Instantiate(replaceObj,transform.position,transform.rotation)as GameObject;
		go.transform.parent=transform.parent;

		Destroy(gameObject);
	}
}
