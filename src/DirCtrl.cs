using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class DirCtrl : MonoBehaviour {

	public AxisTouchButton button;
	public Image  dButton;
	public Image  rButton;

	public bool useGameObjectActive=true;
	// Use this for initialization
	void Start () {

		// The game starts in forward drive.
		OnDown();
	}


	public void OnUp(){

		ToggleDirCtrl(true);

	}

	public void OnDown(){
		
		ToggleDirCtrl(false);
		
	}

	/// <summary>
	/// upFlag selects reverse (axis -1) and shows the R icon. Otherwise it drives forward (axis 1)
	/// and shows the D icon.
	/// </summary>
	public void ToggleDirCtrl(bool upFlag)
	{
		button.axisValue=upFlag? -1:1;
		dButton.enabled=!upFlag;
		rButton.enabled=upFlag;

		if(useGameObjectActive){
			dButton.gameObject.SetActive(!upFlag);
			rButton.gameObject.SetActive(upFlag);
		}
	}
}
