/*
 * Holds the level's UI. It redraws the timer from gameRule.time every frame as mm:ss, shows the
 * info banner and goods count, and opens the pause, win and fail panels through UITween. The
 * control scheme saved in settings decides which entry in ctrls is active.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CarParkUICtrl : MonoBehaviour {

	public CarParkGameRule gameRule;

	public Text gameTimeText;
	public Text goodText;
	public Text infoText;
	
	public GameObject pause,win,fail;
	
	public Text starBonue;
	public Text timeBonus;
	public Text totalBonus;
	public Text starInfo;
	public Text timeInfo;
	
	public Text bestTime;
	
	public GameObject blackmask;
	
	public bool isShowFail;
	
	public GameObject[] ctrls;
	
	// Use this for initialization
	void Start () {
		Destroy(blackmask,0.5f);
		FreashCtrl();
	}
	
	
	
	public void OpenPause(){
		pause.SetActive(true);
		UITween.ShowTween("Pause");
	}
	
	/// <summary>
	/// Refreshes the controls first. The panel is deactivated one second later so the hide tween
	/// has time to play.
	/// </summary>
	public void ClosePause(){
		FreashCtrl();
		UITween.HideTween("Pause");
		DOVirtual.DelayedCall(1,()=>{pause.SetActive(false);});
	}
	
	public void OpenFail()
	{
		// isShowFail lets the fail panel open only once per scene, even when several failure paths
		// call this.
		if(!isShowFail){
			fail.SetActive(true);
			UITween.ShowTween("Fail");
			isShowFail=true;
		}
	}
	
	public void FreashCtrl(){
		for (int i = 0; i < ctrls.Length; i++)
		{
			ctrls[i].SetActive(false);
		}
		// The value CtrlChoose saves under "vehicleCtrlType" indexes ctrls, so it must stay below ctrls.Length.
		ctrls[PlayerPrefs.GetInt("vehicleCtrlType",0)].SetActive(true);
	}
	
	public void OpenWin()
	{
		win.SetActive(true);
		UITween.ShowTween("win");
	}
	
	/// <summary>
	/// Example: 125.7 seconds gives 2 minutes and 5 seconds, shown as "02:05".
	/// </summary>
	public string GetTimeString(float mtime){
		int mimuteTime = (int)(mtime /60);
		int secondsTime = (int)(mtime - mimuteTime*60);
			return ((mimuteTime)).ToString("00")+":"+(secondsTime).ToString("00");
	}
	
	public void SetWinInfo(int starB,int timeB,string starsinfoB,string timeinfoB){
		starBonue.text = ""+starB;
		timeBonus.text = ""+timeB;
		totalBonus.text = ""+(starB+timeB);
		starInfo.text = starsinfoB;
		timeInfo.text = timeinfoB;
	}
	
	// Update is called once per frame
	void Update () {
		FreashTime();
	}
	
	public void ShowInfo(string info){
		infoText.text = info;
		UITween.ShowTween("ShowInfo");
	}
	
	public void FreashGoodData(string info){
		goodText.text = info;
	}
	
	void FreashTime(){
		int mimuteTime = (int)(gameRule.time /60);
		int secondsTime = (int)(gameRule.time - mimuteTime*60);
		gameTimeText.text = ((mimuteTime)).ToString("00")+":"+(secondsTime).ToString("00");
	}
}
