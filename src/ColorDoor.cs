/*
 * Cycles this renderer's own material copy through half-bright red, green and yellow for 0.3
 * seconds each, looping forever.
 */
using UnityEngine;
using DG.Tweening;

public class ColorDoor : MonoBehaviour {

	private Material mat;
	// Use this for initialization
	void Start () {
	
		mat = GetComponent<Renderer>().material;
		
			Sequence s = DOTween.Sequence();
			
			s.Append(mat.DOColor(Color.red*0.5f,0.3f));
			s.Append(mat.DOColor(Color.green*0.5f,0.3f));
			s.Append(mat.DOColor(Color.yellow*0.5f,0.3f));
			s.SetLoops(-1,LoopType.Restart).SetEase(Ease.Linear);
	}
	
	
}
