// Stand-in for Unity's renderers, materials, effects, audio and animation, written for this project's scripts:
// holds values, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material instance;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		// The first read gives this renderer its own copy of the shared material (Unity's ".material" rule).
		public Material material
		{
			get
			{
				if (instance == null || !ReferenceEquals(instance, sharedMaterial))
				{
					instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					instance.name += " (Instance)";
					sharedMaterial = instance;
				}
				return instance;
			}
			set { sharedMaterial = instance = value; }
		}

		internal override void Cloned() { base.Cloned(); instance = null; }
	}

	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Mesh : Object { }
	public class Texture : Object { }
	public class Sprite : Object { }

	public class RenderTexture : Texture
	{
		public Material lastBlitMaterial;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Material() { values["_Color"] = Color.white; }
		public Material(Material source)
		{
			name = source.name;
			values = new Dictionary<string, object>(source.values);
		}

		T Get<T>(string n) => values.TryGetValue(n, out object v) && v is T t ? t : default;

		public Color color { get => GetColor("_Color"); set => values["_Color"] = value; }
		public void SetColor(string name, Color value) { values[name] = value; }
		public Color GetColor(string name) => Get<Color>(name);
		public void SetTexture(string name, Texture value) { values[name] = value; }
		public Texture GetTexture(string name) => Get<Texture>(name);
		public void SetFloat(string name, float value) { values[name] = value; }
		public float GetFloat(string name) => Get<float>(name);
		public void SetVector(string name, Vector3 value) { values[name] = value; }
		public Vector3 GetVector(string name) => Get<Vector3>(name);
	}

	public class ParticleSystem : Component
	{
		public float startSpeed { get; set; }
		public float emissionRate { get; set; }
		public float startLifetime { get; set; }
		public int maxParticles { get; set; } = 1000;
		// Plays from the start (Unity's "play on awake"); alive until stopped.
		public bool isPlaying { get; private set; } = true;
		public bool isStopped => !isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Goes false as soon as Stop is called, while Unity's IsAlive stays true until every
		/// emitted particle has died.
		/// </summary>
		public bool IsAlive() => isPlaying;
	}

	public class ParticleEmitter : Component
	{
		public float maxEmission { get; set; }
		public float minEmission { get; set; }
		public bool emit { get; set; } = true;
	}

	public class Projector : Behaviour
	{
		public float orthographicSize { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		/// <summary>
		/// No clip is played, so isPlaying stays true until Stop is called, while Unity clears it
		/// when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		string state;
		public float speed { get; set; } = 1f;
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = stateName; }
		/// <summary>
		/// transitionDuration, layer and normalizedTime are ignored, so the state is replaced at
		/// once with no blend, unlike Unity's timed transition.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = state };
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static partial class GUI
	{
		public static string lastLabel;
		public static void Label(Rect position, string text) { lastLabel = text; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			// No pixels are copied. The call only records mat on dest, while Unity renders source
			// into dest through mat.
			if (dest != null) dest.lastBlitMaterial = mat;
		}
	}

	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot) { }
	}
}
