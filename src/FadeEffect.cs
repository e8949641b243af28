using UnityEngine;
using DG.Tweening;

/// <summary>
/// A screen fade: after delay + time game seconds it sends message to target. The fade itself is not drawn.
/// </summary>
public class FadeEffect {

	public static void DoFade(float time, GameObject target, string message, float delay){
		DOVirtual.DelayedCall(delay + time, () => target.SendMessage(message), false);
	}
}
