using UnityEngine;

public class SpecialOffer : SDKComponent 
{ 
    public string key;

    public int AddCoin;
    public bool removeAd;

    public void ClickBuy()
    {
        SDKManager.Instance().BillItem(this, key);
    }

    /// <summary>
    /// Called by the SDK after a purchase succeeds. The offer removes itself so it cannot be bought
    /// twice.
    /// </summary>
    public override void BuySucceeded()
    {     
        Main.Sington().GetUserData().money += AddCoin;
        Debug.Log("BuyOK");

        if (removeAd)
        {
            SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
        }
        Destroy(gameObject);
    }
}
