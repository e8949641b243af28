using UnityEngine;
using System;

/// <summary>
/// Camera view names per vehicle and control mode, with the current view index. Selecting another
/// vehicle or mode starts again at its first view.
/// </summary>
public class VehicleTypeCameraList : MonoBehaviour
{
	[Serializable]
	public class Entry
	{
		public VehicleType vehicle;
		public bool isCrane;
		public string[] names;
		// 32 per-layer cull distances for this vehicle and mode; empty leaves the camera's as they are.
		public float[] cullDistances = new float[0];
	}

	public Entry[] entries = new Entry[0];
	public int currentEntry = -1;
	public int index;

	/// <summary>
	/// offset 0 gives the current view, 1 advances to the next (wrapping). null without a selected
	/// entry.
	/// </summary>
	public string GetCameraName(int offset)
	{
		if (currentEntry < 0 || entries[currentEntry].names.Length == 0)
		{
			return null;
		}
		string[] names = entries[currentEntry].names;
		index = (index + offset) % names.Length;
		return names[index];
	}

	public string GetCameraName(int offset, VehicleType vehicle, bool isCraneControl)
	{
		int found = Array.FindIndex(entries, e => e.vehicle == vehicle && e.isCrane == isCraneControl);
		if (found != currentEntry)
		{
			currentEntry = found;
			index = 0;
		}
		return GetCameraName(offset);
	}

	public int GetCameraIndex()
	{
		return index;
	}

	public void CheckCameraCullConf(CameraCullByDistanceWithLayer cull)
	{
		if (cull != null && currentEntry >= 0 && entries[currentEntry].cullDistances.Length > 0)
		{
			entries[currentEntry].cullDistances.CopyTo(cull.layerCullDistances, 0);
		}
	}
}
