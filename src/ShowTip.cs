/*
 * A tip panel that, on pointer release, loads the Tips/NextTip prefab from Resources, puts it at
 * the anchored origin and destroys itself; isEnd skips loading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShowTip : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
	public string NextTip;
	public bool isEnd;

	public void ShowNextTip()
	{
		if (NextTip != null && isEnd == false) 
		{
			GameObject tip = Instantiate (Resources.Load<GameObject>("Tips/" + NextTip)) as GameObject;	
			RectTransform trans = (RectTransform)tip.GetComponent (typeof(RectTransform));
			trans.anchoredPosition = Vector3.zero;
		}
		Destroy (gameObject);
	}

	/// <summary>
	/// Empty, but Unity only sends pointer-up to objects that also handle pointer-down.
	/// </summary>
	public void OnPointerDown(PointerEventData data)
	{

	}

	public void OnPointerUp(PointerEventData data)
	{
		Debug.Log ("click!");
		ShowNextTip ();
	}
}
