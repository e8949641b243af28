/*
 * Shows the saved money in a label, refreshed every half second starting after a hundredth of a
 * second, and opens the shop scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Coins : MonoBehaviour {

	public Text text;
	// Use this for initialization
	void Start () {
	
		InvokeRepeating("FreashCoins",0.01f,0.5f);
	}
	
	void FreashCoins(){
		text.text = ""+Main.Sington().GetUserData().money;
	}
	
	public void OnShop(){
	
		ChangeScene.StartChange("Shop",2);
	}
}
