/*
 * Holds the waypoints that BusParkMission hands to each passenger's WalkToTarget.
 */
using UnityEngine;

public class BusRoadInfo : MonoBehaviour
{
	public Transform[] list;

	void Start()
	{
		
	}
}
