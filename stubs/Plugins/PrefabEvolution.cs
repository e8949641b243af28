// Plain stand-in for PrefabEvolution (not rebuilt): EvolvePrefab is an editor link between a scene object and its
// prefab, with no runtime behaviour.
namespace PrefabEvolution
{
	public class EvolvePrefab : UnityEngine.MonoBehaviour { }
}
