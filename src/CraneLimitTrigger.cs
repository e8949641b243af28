using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One side of a CraneLimitTriggerCombos: keeps the colliders now inside it. hitCount follows the
/// list, so clearing the list frees the side.
/// </summary>
public class CraneLimitTrigger : MonoBehaviour
{
	public List<Collider> colliderList = new List<Collider>();

	public int hitCount
	{
		get { return colliderList.Count; }
	}

	void OnTriggerEnter(Collider other)
	{
		if (!colliderList.Contains(other))
		{
			colliderList.Add(other);
		}
	}

	void OnTriggerExit(Collider other)
	{
		colliderList.Remove(other);
	}
}
