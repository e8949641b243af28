/*
 * Only holds a string array set in the Inspector.
 */
using UnityEngine;

public class CameraSpcData : MonoBehaviour
{
	public string[] list;

	private void Awake()
	{
	}
}
