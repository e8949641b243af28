using UnityEngine;
using System;

/// <summary>
/// The follow camera rig: eases toward the target's position plus the current view's offset (in
/// the target's frame) and looks at the target. Views are chosen by name.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
	[Serializable]
	public class View
	{
		public string name;
		public Vector3 offset = new Vector3(0, 5, -10);
	}

	public Transform target;
	public View[] views = new View[0];
	public string currentViewName;
	public Vector3 offset = new Vector3(0, 5, -10);
	public float followSpeed = 5;

	/// <summary>
	/// An unknown name keeps the current view. immediately true jumps to the new place at once
	/// instead of easing there.
	/// </summary>
	public void ChangeCameraByName(string viewName, bool immediately)
	{
		View view = Array.Find(views, v => v.name == viewName);
		if (view == null)
		{
			return;
		}
		currentViewName = viewName;
		offset = view.offset;
		if (immediately && target != null)
		{
			transform.position = target.position + target.rotation * offset;
			transform.LookAt(target.position);
		}
	}

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}
		transform.position = Vector3.Lerp(transform.position, target.position + target.rotation * offset, followSpeed * Time.deltaTime);
		transform.LookAt(target.position);
	}
}
