// Replacement for Standard Assets' ImageEffectBase and ImageEffects, written from this project's callers: the
// effect's material is made on first use; RenderDistortion puts its values on the material and blits through it.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	Material made;
	protected Material material => made ?? (made = new Material { name = GetType().Name });
}

public class ImageEffects
{
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		material.SetFloat("_Angle", angle);
		material.SetFloat("_CenterX", center.x);
		material.SetFloat("_CenterY", center.y);
		material.SetFloat("_RadiusX", radius.x);
		material.SetFloat("_RadiusY", radius.y);
		Graphics.Blit(source, destination, material);
	}
}
