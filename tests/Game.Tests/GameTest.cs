using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine stand-in before, no script exception after.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.Reset();
	}

	public virtual void Dispose()
	{
		Assert.Empty(Host.Errors);
	}

	/// <summary>A new GameObject under parent, as a scene file would hold it.</summary>
	protected static GameObject Make(string name, Component parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>A new GameObject under parent carrying component T.</summary>
	protected static T Add<T>(string name, Component parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}
}
