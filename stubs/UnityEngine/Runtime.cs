// Stand-in for Unity's player loop and its small static services (Time, Application, Resources, PlayerPrefs,
// Input, Screen, Debug, GUI.Button), written for this project's scripts. Host is the test/example side: it
// builds scenes in code, steps frames, and feeds input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static bool Verbose { get; set; }
		public static bool QuitRequested { get; internal set; }
		// Exceptions thrown by script messages; Unity logs them and goes on, and so does the host.
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static int building;
		static bool inFrame, dirty;
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<(Object o, double at)> timed = new List<(Object, double)>();
		static readonly List<Inv> invokes = new List<Inv>();
		static long invokeSeq;
		static string pendingLevel;
		static int pendingIndex;
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

		public static void Reset(int seed = 1)
		{
			inFrame = false;
			building = 0;
			foreach (var g in objects.ToArray()) if (g.tr.p is null) Kill(g);
			foreach (var r in resources.Values) Kill(r);
			objects.Clear(); behaviours.Clear(); invokes.Clear(); doomed.Clear(); timed.Clear();
			pendingAwake.Clear(); scenes.Clear(); resources.Clear();
			PlayerPrefs.DeleteAll();
			Input.Clear();
			Time.Reset();
			Random.InitState(seed);
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			QuitRequested = false;
			pendingLevel = null;
			Errors.Clear();
			dirty = false;
		}

		public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject g) { g.asset = true; dirty = true; Compact(); }
		}

		// Runs build as a scene load: Awakes of what it creates wait until it returns.
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building > 0) return;
			var list = pendingAwake;
			pendingAwake = new List<MonoBehaviour>();
			foreach (var b in list) TryAwake(b);
			Compact();
		}

		public static void Step(float dt = 1 / 60f)
		{
			inFrame = true;
			Time.Advance(dt);
			int frame = Time.frameCount;
			for (int i = 0; i < behaviours.Count; i++)
			{
				var b = behaviours[i];
				if (!b.started && b.awoken && b.enabled && b.Live)
				{
					b.started = true;
					Call(b, b.Msgs.Start);
				}
			}
			int n = behaviours.Count;
			Run(n, m => m.Update);
			for (int i = 0; i < behaviours.Count; i++)
			{
				var b = behaviours[i];
				if (b.routines is { Count: > 0 } && b.Live) b.Resume(frame);
			}
			RunInvokes();
			Run(n, m => m.LateUpdate);
			Run(n, m => m.OnGUI);
			for (int i = timed.Count - 1; i >= 0; i--)
				if (timed[i].at <= Time.scaled) { doomed.Add(timed[i].o); timed.RemoveAt(i); }
			while (doomed.Count > 0)
			{
				var l = doomed.ToArray();
				doomed.Clear();
				foreach (var o in l) Kill(o);
			}
			inFrame = false;
			Compact();
			if (pendingLevel != null)
			{
				var s = pendingLevel;
				pendingLevel = null;
				LoadNow(s, pendingIndex);
			}
			Input.Clear();
		}

		public static void Run(float seconds, float dt = 1 / 60f)
		{
			double end = Time.unscaled + seconds - 1e-6;
			while (Time.unscaled < end) Step(dt);
		}

		static void Run(int n, Func<Msgs, MethodInfo> pick)
		{
			for (int i = 0; i < n; i++)
			{
				var b = behaviours[i];
				var m = pick(b.Msgs);
				if (m != null && b.started && b.enabled && b.Live) Call(b, m);
			}
		}

		// ---- lifecycle ----

		internal static void Wake(MonoBehaviour b)
		{
			if (building > 0) pendingAwake.Add(b);
			else TryAwake(b);
		}

		static void TryAwake(MonoBehaviour b)
		{
			if (b.awoken || !b.Live) return;
			b.awoken = true;
			Call(b, b.Msgs.Awake);
		}

		internal static void Defer(Object o, float t)
		{
			if (o is null) return;
			if (t > 0f) timed.Add((o, Time.scaled + t));
			else doomed.Add(o);
		}

		internal static void Kill(Object o)
		{
			if (o is null || o.destroyed || o.dying) return;
			dirty = true;
			if (o is GameObject g)
			{
				var all = new List<GameObject>();
				g.Collect(all);
				foreach (var x in all) x.dying = true;
				foreach (var x in all)
					foreach (var c in x.comps.ToArray()) Farewell(c);
				foreach (var x in all)
				{
					x.destroyed = true;
					foreach (var c in x.comps) End(c);
				}
				g.tr.p?.kids.Remove(g.tr);
				g.tr.p = null;
			}
			else if (o is Component c)
			{
				if (c is Transform) return;
				c.dying = true;
				Farewell(c);
				End(c);
				c.go.comps.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Farewell(Component c)
		{
			if (c is MonoBehaviour b && b.awoken && !b.go.InAsset) Call(b, b.Msgs.OnDestroy);
		}

		static void End(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour b) b.routines = null;
		}

		static void Compact()
		{
			if (inFrame || !dirty) return;
			dirty = false;
			objects.RemoveAll(g => g.destroyed || g.InAsset);
			behaviours.RemoveAll(b => b.destroyed || b.go.InAsset);
			invokes.RemoveAll(i => i.dead || i.b.destroyed);
		}

		// ---- scenes ----

		internal static void LoadLevel(string name, int index)
		{
			if (inFrame) { pendingLevel = name; pendingIndex = index; }
			else LoadNow(name, index);
		}

		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
		internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : "";

		static void LoadNow(string name, int index)
		{
			foreach (var g in objects.ToArray())
				if (g.tr.p is null && !g.keep && !g.InAsset) Kill(g);
			Compact();
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			var i = SceneIndex(name);
			if (i >= 0) Build(scenes[i].build);
		}

		// ---- messages ----

		internal sealed class Msgs
		{
			/// <summary>
			/// The loop only ever sends these six messages; FixedUpdate, OnEnable and OnDisable,
			/// which Unity calls, are never looked up.
			/// </summary>
			internal MethodInfo Awake, Start, Update, LateUpdate, OnGUI, OnDestroy;
		}

		static readonly Dictionary<Type, Msgs> msgCache = new Dictionary<Type, Msgs>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static Msgs MsgsFor(Type t)
		{
			if (msgCache.TryGetValue(t, out var m)) return m;
			return msgCache[t] = new Msgs
			{
				Awake = Method(t, "Awake", 0), Start = Method(t, "Start", 0), Update = Method(t, "Update", 0),
				LateUpdate = Method(t, "LateUpdate", 0), OnGUI = Method(t, "OnGUI", 0), OnDestroy = Method(t, "OnDestroy", 0),
			};
		}

		// A method by name and parameter count, private included, on the type or its bases below MonoBehaviour.
		static MethodInfo Method(Type type, string name, int argc)
		{
			if (methodCache.TryGetValue((type, name, argc), out var found)) return found;
			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
			return methodCache[(type, name, argc)] = found;
		}

		static void Call(MonoBehaviour b, MethodInfo m, params object[] args)
		{
			if (m == null) return;
			try { m.Invoke(b, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e);
		}

		internal static void Send(MonoBehaviour b, string name, object value)
		{
			var t = b.GetType();
			var m1 = Method(t, name, 1);
			var p = m1?.GetParameters()[0].ParameterType;
			if (m1 != null && (value == null ? !p.IsValueType : p.IsInstanceOfType(value))) Call(b, m1, value);
			else Call(b, Method(t, name, 0));
		}

		internal static bool Advance(Routine r)
		{
			try { return r.e.MoveNext(); }
			catch (Exception e) { Report(e); return false; }
		}

		// ---- Invoke timers (scaled time) ----

		sealed class Inv
		{
			internal MonoBehaviour b;
			internal string name;
			internal double due;
			internal float rate;
			internal long seq;
			internal bool dead;
		}

		internal static void AddInvoke(MonoBehaviour b, string name, float time, float rate) =>
			invokes.Add(new Inv { b = b, name = name, due = Time.scaled + time, rate = rate, seq = invokeSeq++ });

		internal static void CancelInvoke(MonoBehaviour b, string name)
		{
			foreach (var i in invokes) if (i.b == (object)b && (name == null || i.name == name)) i.dead = true;
		}

		static void RunInvokes()
		{
			var due = invokes.Where(i => !i.dead && i.due <= Time.scaled).OrderBy(i => i.due).ThenBy(i => i.seq).ToList();
			foreach (var i in due)
			{
				if (i.dead || i.b.destroyed) continue;
				if (i.rate > 0f) i.due += i.rate;
				else i.dead = true;
				Call(i.b, Method(i.b.GetType(), i.name, 0));
			}
			invokes.RemoveAll(i => i.dead || i.b.destroyed);
		}
	}

	public static class Time
	{
		internal static double scaled, unscaled;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time => (float)scaled;
		public static float unscaledTime => (float)unscaled;
		/// <summary>
		/// Reads the stepped unscaled clock that Step advances, not wall-clock time as in Unity, so
		/// it stands still between Steps.
		/// </summary>
		public static float realtimeSinceStartup => (float)unscaled;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			scaled += deltaTime;
			unscaled += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			scaled = unscaled = 0;
			deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// A name that was never registered gives index -1, and LoadNow still destroys the scene's
		/// root objects and sets loadedLevelName; Unity instead refuses to load a scene that is not
		/// in the build.
		/// </summary>
		public static void LoadLevel(string name) => Host.LoadLevel(name, Host.SceneIndex(name));
		public static void LoadLevel(int index) => Host.LoadLevel(Host.SceneName(index), index);
		/// <summary>
		/// Only raises Host.QuitRequested, and frames keep stepping, while Unity shuts the player
		/// down.
		/// </summary>
		public static void Quit() => Host.QuitRequested = true;
	}

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; } = "";
	}

	public static class Resources
	{
		public static Object Load(string path) => Load<Object>(path);

		// Registered assets first; text files shipped under Resources/ for TextAsset; a blank prefab for GameObject.
		public static T Load<T>(string path) where T : Object
		{
			if (Host.resources.TryGetValue(path, out var o)) return o as T;
			if (typeof(T) == typeof(TextAsset))
			{
				var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
				var file = Directory.Exists(dir)
					? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault()
					: null;
				return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
			}
			// An unregistered path loaded as GameObject or Object creates an empty GameObject and
			// registers it as an asset, while Unity returns null for a missing resource.
			if (!typeof(T).IsAssignableFrom(typeof(GameObject))) return null;
			var g = new GameObject(Path.GetFileName(path));
			Host.RegisterResource(path, g);
			return g as T;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static T Get<T>(string key, T d) => prefs.TryGetValue(key, out var v) && v is T t ? t : d;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void DeleteKey(string key) => prefs.Remove(key);
		public static void DeleteAll() => prefs.Clear();
		/// <summary>
		/// Writes nothing; prefs live only in memory and Host.Reset clears them, while Unity
		/// persists them to disk.
		/// </summary>
		public static void Save() { }
	}

	// Presses set by the host are seen during the next Step and cleared after it.
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<int> buttons = new HashSet<int>();
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
		public static void SetKeyDown(KeyCode key) => keys.Add(key);
		public static void SetMouseButtonDown(int button) => buttons.Add(button);
		internal static void Clear()
		{
			keys.Clear();
			buttons.Clear();
			GUI.pressed.Clear();
		}
	}

	public static partial class GUI
	{
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		/// <summary>
		/// A button counts as clicked only if Press was called with its exact text; position is
		/// ignored, and there is no mouse handling as in Unity.
		/// </summary>
		public static bool Button(Rect position, string text) => pressed.Contains(text);
		public static void Press(string text) => pressed.Add(text);
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, while Unity reports the real window size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class Debug
	{
		/// <summary>
		/// Prints only when Host.Verbose is set, while Unity always logs. LogError also goes
		/// through here for every reported script exception.
		/// </summary>
		public static void Log(object message) { if (Host.Verbose) Console.WriteLine(message); }
		public static void LogWarning(object message) { if (Host.Verbose) Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { if (Host.Verbose) Console.WriteLine("Error: " + message); }
	}
}
