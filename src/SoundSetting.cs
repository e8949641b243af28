using UnityEngine;
using UnityEngine.UI;

public class SoundSetting : MonoBehaviour {

	public Toggle music;
	public Toggle sound;
	// Use this for initialization
	void Start () {
		// A volume of exactly 0 counts as off. Any other value leaves the toggle as it is.
		if(PersistentAudioSettings.MixerVolume==0){
			sound.isOn=false;
		}

		if(PersistentAudioSettings.MusicVolume==0){
			music.isOn=false;
		}
	}

	/// <summary>
	/// The toggle stores only full or mute, never a partial volume.
	/// </summary>
	public void OnSound(bool ison){
		if(ison){
			PersistentAudioSettings.MixerVolume =1;
		}else{
			PersistentAudioSettings.MixerVolume =0;
		}
	}

	public void OnMusic(bool ison){

		if(ison){
			PersistentAudioSettings.MusicVolume =1;
		}else{
			PersistentAudioSettings.MusicVolume =0;
		}

	}
}
