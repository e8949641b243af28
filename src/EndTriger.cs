using UnityEngine;

public class EndTriger : MonoBehaviour {

	/// <summary>
	/// Only objects tagged "Player" finish the mission, and each entry posts it again.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			NotificationCenter.DefaultCenter.PostNotification(this,"MissionComplete");
		}
	}
}
