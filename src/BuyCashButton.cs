/*
 * Starts a purchase for key on click; on success it adds AddCoin to the user's money and, if
 * removeAd is set, turns off interstitial ads.
 */
using UnityEngine;

public class BuyCashButton : SDKComponent
{
	public string key;
	public int AddCoin;
	public bool removeAd;

	// Use this for initialization
	void Start () {
		
	}
	
	public void ClickBuy()
	{
		SDKManager.Instance ().BillItem (this, key);
	}

	public override void BuySucceeded ()
	{
		Main.Sington ().GetUserData ().money += AddCoin;
		Debug.Log ("BuyOK");
		if (removeAd == true)
		{
			SDKManager.Instance ().CloseAdMobeInterstitialAllTheTime ();
		}
	}
}
