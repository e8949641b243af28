/*
 * Drives the cover menu. It syncs the sound and music toggles with the saved volumes and opens or
 * closes the settings panel. It sends the player to the help scene on the first play and to the
 * garage after that.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Cover : MonoBehaviour {

	void Start () {
		UITween.ShowTween("Cover");
		
		// Only a saved volume of exactly 0 unchecks its toggle. Any other value leaves the toggle
		// as it is set in the scene.
		if (PersistentAudioSettings.MixerVolume == 0)
			sound.isOn = false;
		
		if (PersistentAudioSettings.MusicVolume == 0)
			music.isOn = false;
		
		Main.Sington();
	}
	
	public Toggle music;
	
	public Toggle sound;

	public void OnSound(bool ison){
		if(ison){
			PersistentAudioSettings.MixerVolume = 1f;
		}else{
			PersistentAudioSettings.MixerVolume = 0;
		}
	}
	
	public void OnMusic(bool ison){
		if(ison){
			PersistentAudioSettings.MusicVolume = 1f;
		}else{
			PersistentAudioSettings.MusicVolume = 0;
		}
	}
	
	
	bool isSettingOpen;
	
	public void OnSetting(){
		if(!isSettingOpen){
			isSettingOpen = true;
			UITween.ShowTween("Setting");
		}else{
			isSettingOpen = false;
			UITween.HideTween("Setting");
		}
	}
	
	public void OnCloseSetting(){
		isSettingOpen = false;
		UITween.HideTween("Setting");
	}
	
	public void OnHelp(){
		ChangeScene.StartChange("Help",2f);
	}
	
	public void OnPlayer(){
		if(PlayerPrefs.GetInt("FristTime",0)==0){
			ChangeScene.StartChange("Help",2f);
			PlayerPrefs.SetInt("FristTime",1);
		}else{
			OnNext();
		}
		
	}
	
	public void OnNext(){
		Loading.LoadScene("Garage","Loading");
	}
}
