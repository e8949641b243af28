// Replacement for Standard Assets' cross-platform input and Easy Touch Controls' ETCInput, written from this
// project's callers: virtual axes and buttons set by the host or by touch buttons; unknown or idle axes read 0.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>();

		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
		public static bool GetButton(string name) => held.Contains(name);

		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetButtonDown(string name) { held.Add(name); }
		public static void SetButtonUp(string name) { held.Remove(name); }
	}

	// While pressed, feeds its current axisValue into its axis; released, the axis goes back to 0.
	public class AxisTouchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public string axisName = "Vertical";
		public float axisValue = 1;
		bool pressed;

		public void OnPointerDown(PointerEventData data)
		{
			pressed = true;
			CrossPlatformInputManager.SetAxis(axisName, axisValue);
		}

		public void OnPointerUp(PointerEventData data)
		{
			pressed = false;
			CrossPlatformInputManager.SetAxis(axisName, 0f);
		}

		void Update() { if (pressed) CrossPlatformInputManager.SetAxis(axisName, axisValue); }
	}
}

public static class ETCInput
{
	static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
	public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
	public static void SetAxis(string name, float value) { axes[name] = value; }
}
