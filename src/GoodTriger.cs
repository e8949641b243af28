using UnityEngine;

/// <summary>
/// Keeps a running count of the objects named "good" inside the trigger, and posts GoodChange on
/// every change.
/// </summary>
public class GoodTriger : MonoBehaviour {

	public int totleGoods;

	public Transform[] goods;

	// Use this for initialization
	void Start () {

		for(int i=0;i<goods.Length;i++)
		{
			// The goods are moved out of this hierarchy so they do not follow the vehicle's root.
			goods[i].parent=transform.root.parent;
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.gameObject.name == "good") {
			totleGoods -= 1 ;
			NotificationCenter.DefaultCenter.PostNotification(this, "GoodChange");
		}
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "good") {
			totleGoods += 1 ;
			NotificationCenter.DefaultCenter.PostNotification(this, "GoodChange");
		}
	}
}
