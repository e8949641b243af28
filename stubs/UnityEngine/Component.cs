// Stand-in for Unity's Component, Behaviour and MonoBehaviour, written for this project's scripts.
// MonoBehaviour declares no message methods: Host finds the scripts' own Awake/Start/Update/... by reflection.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.tr;
		public override string name { get => go?.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string tag) => go.tag == tag;

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
			=> go.SendMessage(methodName, value, options);

		// Resets engine state on a fresh copy made by Instantiate.
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Routine> routines;
		Host.Msgs msgs;
		internal Host.Msgs Msgs => msgs ??= Host.MsgsFor(GetType());
		internal bool Live => !destroyed && go.Live;

		public bool useGUILayout { get; set; } = true;

		public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, 0f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Host.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);

		// Runs at once up to the first yield; each yield waits one frame (resumed after Update).
		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Routine { e = routine, frame = Time.frameCount };
			(routines ??= new List<Routine>()).Add(r);
			if (!Host.Advance(r)) routines?.Remove(r);
		}

		internal void Resume(int frame)
		{
			var list = routines;
			foreach (var r in list.ToArray())
			{
				if (routines != list || !Live) return;
				if (r.frame >= frame) continue;
				r.frame = frame;
				if (!Host.Advance(r)) list.Remove(r);
			}
		}

		internal override void Cloned()
		{
			awoken = started = false;
			routines = null;
		}
	}

	internal sealed class Routine
	{
		internal IEnumerator e;
		internal int frame;
	}
}
