/*
 * Runs a bus stop. At start, 3 or 4 random passengers are removed. ParkOK, given the stop object,
 * opens the door and sends the remaining passengers one every 2 seconds along that stop's
 * BusRoadInfo waypoints. Once none are active, Update destroys the bus parent, closes the door and
 * posts BusPeopleGoInOver.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BusParkMission : MonoBehaviour
{
	public List<DancePeople> list;

	int nowindex;

	public BusRoadInfo info;

	void Start()
	{
		int count = Random.Range (3, 5);
		for (int i = 0; i < count; i++)
		{
			int index = Random.Range(0,list.Count);
			Destroy (list [index].gameObject);
			list.RemoveAt (index);
		}
	}

	void ParkOK(GameObject obj)
	{
		detect = true;
		info = obj.GetComponent<BusRoadInfo> ();
		list [nowindex].WalkToTarget (info.list);
		UITween.ShowTween ("OpenBusDoor");
		Invoke ("NextPeople", 2);
		transform.localScale = Vector3.zero;
	}

	void NextPeople()
	{
		nowindex++;
		if (nowindex < list.Count)
		{
			list [nowindex].WalkToTarget (info.list);
			Invoke ("NextPeople", 2);
		}
	}

	bool detect;

	void Update()
	{
		if (detect == false)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (list [i].gameObject.activeSelf == true)
				return;
		}
		Destroy (transform.parent.gameObject);
		UITween.HideTween ("OpenBusDoor");
		NotificationCenter.DefaultCenter.PostNotification (this, "BusPeopleGoInOver");
	}
}
