using UnityEngine;

/// <summary>
/// Counts the colliders named with "ParkCube" that are inside this trigger.
/// </summary>
public class ParkTriger : MonoBehaviour {

	public int hitCount;

	public Transform target;

	void OnTriggerEnter (Collider other) 
	{

		if(TriggerCondition(other))
		{
			hitCount+=1;
			// target keeps only the last collider that entered. Any exit clears it, even if
			// another collider is still inside.
			target=other.transform;
		}
	}
	void OnTriggerExit (Collider other) 
	{
		if(TriggerCondition(other))
		{
			hitCount -=1;
			target=null;
		}

	}

	public bool TriggerCondition(Collider other)
	{
		if((other.gameObject).name.Contains("ParkCube"))
		{
			return true;
		}

		return false;
	}
	}
