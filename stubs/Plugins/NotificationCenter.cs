// Replacement for the community NotificationCenter script, written from this project's callers: posting a name
// calls the method of that name at once on every live observer registered for it (by reflection).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class NotificationCenter
{
	public class Notification
	{
		public Component sender;
		public string name;
		public Hashtable data;
	}

	public static NotificationCenter DefaultCenter { get; } = new NotificationCenter();

	readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public void AddObserver(Component observer, string name)
	{
		if (!observers.TryGetValue(name, out List<Component> list)) observers[name] = list = new List<Component>();
		if (!list.Contains(observer)) list.Add(observer);
	}

	public void PostNotification(Component sender, string name) => PostNotification(sender, name, null);

	public void PostNotification(Component sender, string name, Hashtable data)
	{
		if (!observers.TryGetValue(name, out List<Component> list)) return;
		list.RemoveAll(o => o == null);   // destroyed observers
		Notification note = new Notification { sender = sender, name = name, data = data };
		foreach (Component o in list.ToArray())
		{
			if (o == null) continue;
			MethodInfo m = Handler(o.GetType(), name);
			if (m == null) continue;
			m.Invoke(o, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new object[] { note } : null, null);
		}
	}

	// The most-derived method `name` taking a Notification or nothing; private ones included.
	static MethodInfo Handler(System.Type type, string name)
	{
		for (System.Type t = type; t != null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != name) continue;
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0 || (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(typeof(Notification)))) return m;
			}
		return null;
	}
}
