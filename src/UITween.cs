using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A named show/hide tween. ShowTween activates the elements and scales them up from 0 to their own
/// scale; HideTween scales them down to 0 and then deactivates them. It runs on unscaled time, so it
/// also plays while the game is paused. With no elements set it tweens its own object.
/// </summary>
public class UITween : MonoBehaviour {

	public string tweenName;
	public GameObject[] elements;
	public float duration = 0.3f;
	public bool shown;

	static Dictionary<string, UITween> tweens = new Dictionary<string, UITween>();

	Vector3[] scales;
	float progress = 1;

	void Awake(){
		if(elements == null || elements.Length == 0){
			elements = new GameObject[]{ gameObject };
		}
		scales = new Vector3[elements.Length];
		for(int i = 0; i < elements.Length; i++){
			scales[i] = elements[i].transform.localScale;
		}
		tweens[tweenName] = this;
	}

	void Update(){
		if(progress < 1){
			progress = Mathf.Min(1, progress + Time.unscaledDeltaTime / duration);
			Apply();
		}
	}

	void Apply(){
		float k = shown ? progress : 1 - progress;
		for(int i = 0; i < elements.Length; i++){
			elements[i].transform.localScale = scales[i] * k;
			if(!shown && progress >= 1){
				elements[i].SetActive(false);
			}
		}
	}

	// Unknown names and destroyed tweens give null, so the calls below do nothing for them.
	static UITween Get(string name){
		UITween tween;
		if(tweens.TryGetValue(name, out tween) && tween){
			return tween;
		}
		return null;
	}

	public static void ShowTween(string name){
		UITween tween = Get(name);
		if(tween == null) return;
		tween.shown = true;
		tween.progress = 0;
		for(int i = 0; i < tween.elements.Length; i++){
			tween.elements[i].SetActive(true);
		}
		tween.Apply();
	}

	public static void HideTween(string name){
		UITween tween = Get(name);
		if(tween == null) return;
		tween.shown = false;
		tween.progress = 0;
		tween.Apply();
	}

	public static void SetTweenHide(string name){
		UITween tween = Get(name);
		if(tween == null) return;
		tween.shown = false;
		tween.progress = 1;
		tween.Apply();
	}
}
