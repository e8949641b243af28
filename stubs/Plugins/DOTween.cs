// Replacement for DOTween (DG.Tweening), written from this project's callers: delayed calls, colour and
// alpha tweens and looping sequences, advanced every frame by a runner component created on first use.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum LoopType { Restart }
	public enum Ease { Linear }

	public class Tween
	{
		internal Object target;          // the tween is dropped once this is destroyed
		internal bool hasTarget;
		internal bool unscaled;          // advance by unscaled time
		internal int loops = 1;          // -1 = forever
		internal float duration;
		internal float elapsed;
		internal bool begun;

		internal virtual void Begin() { }
		internal virtual void Apply(float t) { }
		internal virtual void Complete() { }

		internal bool TargetGone => hasTarget && target == null;

		// Advances by dt; true when the tween has finished.
		internal bool Advance(float dt)
		{
			if (!begun) { begun = true; Begin(); }
			elapsed += dt;
			while (elapsed + 1e-4f >= duration)   // a little slack for summed frame times
			{
				Apply(1f);
				Complete();
				if (loops > 0 && --loops == 0) return true;
				elapsed = Mathf.Max(0, elapsed - duration);
				Begin();
				if (duration <= 0) return false;   // an empty endless loop waits for the next frame
			}
			Apply(elapsed / duration);
			return false;
		}
	}

	public class Tweener : Tween
	{
		internal Action begin;
		internal Action<float> apply;
		internal override void Begin() { begin?.Invoke(); }
		internal override void Apply(float t) { apply?.Invoke(t); }
	}

	public class Sequence : Tween
	{
		readonly List<Tween> items = new List<Tween>();
		int current;
		float start;

		public Sequence Append(Tween t)
		{
			TweenRunner.Remove(t);   // the sequence plays it from now on
			items.Add(t);
			duration += t.duration;
			if (t.hasTarget && !hasTarget) { hasTarget = true; target = t.target; }
			return this;
		}

		internal override void Begin()
		{
			current = 0;
			start = 0;
			foreach (Tween t in items) t.begun = false;
		}

		internal override void Apply(float t)
		{
			float p = t * duration;
			while (current < items.Count)
			{
				Tween c = items[current];
				if (!c.begun) { c.begun = true; c.Begin(); }
				if (p < start + c.duration) { c.Apply((p - start) / c.duration); return; }
				c.Apply(1f);
				c.Complete();
				start += c.duration;
				current++;
			}
		}
	}

	class DelayedCallTween : Tween
	{
		internal TweenCallback callback;
		internal override void Complete() { callback(); }
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			return TweenRunner.Add(new DelayedCallTween { callback = callback, duration = delay, unscaled = ignoreTimeScale }, callback.Target as Object);
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence() => TweenRunner.Add(new Sequence(), null);
	}

	public static class TweenExtensions
	{
		public static Tweener DOColor(this Material target, Color endValue, float duration)
		{
			Color from = default;
			return TweenRunner.Add(new Tweener
			{
				duration = duration,
				begin = () => from = target.color,
				apply = t => target.color = Color.Lerp(from, endValue, t),
			}, target);
		}

		public static Tweener DOFade(this Text target, float endValue, float duration)
		{
			float from = 0;
			return TweenRunner.Add(new Tweener
			{
				duration = duration,
				begin = () => from = target.color.a,
				apply = t => { Color c = target.color; c.a = from + (endValue - from) * t; target.color = c; },
			}, target);
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			return t;
		}

		// Only Ease.Linear exists, which is how every tween already runs.
		public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
	}

	// Advances the running tweens once per frame (scaled game time; unscaled for DelayedCall by default).
	public class TweenRunner : MonoBehaviour
	{
		static TweenRunner instance;
		static readonly List<Tween> tweens = new List<Tween>();

		public static int ActiveCount => tweens.Count;

		internal static T Add<T>(T t, Object target) where T : Tween
		{
			if (target != null) { t.hasTarget = true; t.target = target; }
			if (instance == null)
			{
				if (!ReferenceEquals(instance, null)) tweens.Clear();   // the runner was destroyed with its world
				GameObject go = new GameObject("[DOTween]");
				instance = go.AddComponent<TweenRunner>();
				Object.DontDestroyOnLoad(go);
			}
			tweens.Add(t);
			return t;
		}

		internal static void Remove(Tween t) { tweens.Remove(t); }

		void Update()
		{
			if (instance != this) return;
			foreach (Tween t in tweens.ToArray())
			{
				if (!tweens.Contains(t)) continue;
				bool done;
				try { done = t.TargetGone || t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
				catch (Exception e) { Host.Errors.Add(e); Debug.LogError(e); done = true; }   // logged like a failing script message
				if (done) tweens.Remove(t);
			}
		}
	}
}
