using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RemoveAdButton : MonoBehaviour, IPointerUpHandler
{
	// Use this for initialization
	void Start () {
		// The button is greyed out when interstitials are already off, and clicks then do nothing.
		if(!SDKManager.Instance().isAdmobInterstitialOpen)
		{
			GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f,1f);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if(SDKManager.Instance().isAdmobInterstitialOpen)
		{	
			// Time scale is restored before leaving the scene, because pause screens set it to 0.
			TimeManager.scale = 1;
			ChangeScene.StartChange("Shop", 2);
		}
	}
}
