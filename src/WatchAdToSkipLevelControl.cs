using UnityEngine;

/// <summary>
/// Shows skip-level ad buttons and, after a rewarded ad, unlocks and loads the next level.
/// </summary>
public class WatchAdToSkipLevelControl : MonoBehaviour
{
	public WatchAdButtonWithTwoStates[] skipButtons;

	public void Reset()
	{
		GetSkipButtons();
	}

	[ContextMenu("GetSkipButtons")]
	public void GetSkipButtons()
	{
		skipButtons = gameObject.GetComponentsInChildren<WatchAdButtonWithTwoStates>(true);
	}

	// Use this for initialization
	void Start () 
	{
		// An empty array, for example from an unset inspector field, is filled from the children,
		// including inactive ones.
		if(skipButtons.Length == 0)GetSkipButtons();

		if(CanShowSkipButton())
		{	
			for(int i=0; i < skipButtons.Length; i++)
			{
				skipButtons[i].onNoAvailable.AddListener(OnAdNoAvailable);
				skipButtons[i].OnReward.AddListener(OnSkilLevel);
			}
		}
		else
		{
			for(int i=0; i < skipButtons.Length; i++)
			{
				skipButtons[i].gameObject.SetActive(false);
			}
		}
	}
	
	private void OnAdNoAvailable()
	{
		InfoWindowsCtrl.AddInfo(gameObject, WatchAdToUnlockItem.noAdsAvailable, string.Empty, true, string.Empty);
	}
	
	/// <summary>
	/// The condition is checked again in case the level state changed while the ad was playing.
	/// </summary>
	private void OnSkilLevel()
	{
		if(CanShowSkipButton())
		{
			// Turning off enabled marks the skip as used, so CanShowSkipButton returns false from
			// then on.
			enabled = false;
			Main.Sington().GetUserData().nowlevel ++;
			Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).isunlcok = true;
			MasterAudio.StopEverything();
			TimeManager.scale = 1;
			
			// The current scene is reloaded, and it picks up the raised nowlevel.
			Loading.LoadScene(Application.loadedLevelName,"Loading");
		}
	}
	
	/// <summary>
	/// A skip is offered only if a next level exists with Time greater than 0, it is still locked,
	/// and no skip has been used yet.
	/// </summary>
	private bool CanShowSkipButton()
	{
		
		bool can = true;
		
		if(can && (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel  + 1) == null || Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel  + 1).Time <=0))
		{
			Debug.Log(" Last Level");
			
			can = false;
		}
		else
		{
			Debug.Log(Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel  + 1).Key);
		}
		if(can && Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel  + 1).isunlcok)
		{
			Debug.Log("Next Level unlocked");
			
			can = false;
		}
		
		if(can && !enabled)
		{
			Debug.Log("Has Skip Level");
			can = false;
		}
		
		Debug.Log("Can Show Skip Button : " + Main.Sington().GetUserData().nowlevel + " --> " + can);
		return can;
	}
}
