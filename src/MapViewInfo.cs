using UnityEngine;
using UnityEngine.UI;

public class MapViewInfo : MonoBehaviour {

	public Text name;
	public Image  view;

	public Image lockImage;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Locked maps are dimmed to half grey and show the lock icon.
	/// </summary>
	public void Show(Sprite image,string map,bool lockmap){

		Debug.Log("ggg");
		name.text=map;

		view.sprite=image;


		if(lockmap){
			lockImage.enabled=true;

			view.color = new Color(0.5f,0.5f,0.5f,1);
		}else{
			lockImage.enabled=false;

			view.color = Color.white;
		}

	}
}
