// Plain stand-ins for the publisher's ads, billing, rating, analytics and cross-promotion SDK (not rebuilt):
// they record what was asked. No ad is ever available and billing answers unpaid, unless a test's own code
// sets SDKManager.answerPaidForTests.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SDKManager
{
	public enum InterstitialAdsType { InterstitialHouseAd }

	static readonly SDKManager instance = new SDKManager();
	public static SDKManager Instance() => instance;

	public bool isAdmobInterstitialOpen { get; set; } = true;
	public int interstitialRequests;
	public string lastBillKey;
	public bool answerPaidForTests;   // only a test sets this

	public void ShowInterstitialAds(InterstitialAdsType type) { if (isAdmobInterstitialOpen) interstitialRequests++; }
	public void CloseAdMobeInterstitialAllTheTime() { isAdmobInterstitialOpen = false; }

	public void BillItem(SDKComponent component, string key)
	{
		lastBillKey = key;
		if (answerPaidForTests) component.BuySucceeded();
	}
}

public class SDKComponent : MonoBehaviour
{
	public virtual void BuySucceeded() { }
}

public class WatchAdButtonWithTwoStates : MonoBehaviour
{
	public UnityEvent onNoAvailable = new UnityEvent();
	public UnityEvent OnReward = new UnityEvent();   // a test delivers a reward by invoking this itself

	public void OnClick() { onNoAvailable.Invoke(); }
}

public class WatchAdToUnlockItem
{
	public static string noAdsAvailable = "No ads available";
}

public class InfoWindowsCtrl
{
	public static string lastInfo;
	public static void AddInfo(GameObject owner, string message, string title, bool autoClose, string button) { lastInfo = message; }
}

public class MessageBox
{
	public static string lastTip;
	public static void ShowTip(string message, string buttonText, System.Action onClose) { lastTip = message; }
}

public class MoreGameButton
{
	// Records that the publisher's more-games page was opened, and from where; the flag is not used here.
	public static string lastSource;
	public static void OpenMoreGames(bool flag, string source)
	{
		lastSource = source;
	}
}

public class RatemeLevelHandler
{
	static readonly RatemeLevelHandler instance = new RatemeLevelHandler();
	public static RatemeLevelHandler GetInstance() => instance;

	public readonly List<string> completedLevels = new List<string>();

	// The rate prompt is offered after every level.
	public void CompleteLevel(string levelId, System.Action callback)
	{
		completedLevels.Add(levelId);
		callback?.Invoke();
	}
}

public class GoogleAnalyticsV4
{
	public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();
	public string lastEvent;
	public void LogEvent(string category, string action, string label, long value) { lastEvent = category + "|" + action + "|" + label + "|" + value; }
}
