/*
 * Lets the player pick one of three control schemes, saved under keyId plus "CtrlType", and marks
 * the choice by activating the matching object in yess. Each choice posts FreshControlType, so
 * every CtrlChoose registered in Start reloads the saved value and updates its marks, not only the
 * one clicked.
 */
using UnityEngine;

public class CtrlChoose : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		FreshControlType();
		NotificationCenter.DefaultCenter.AddObserver(this, "FreshControlType");
	}
	
	public GameObject[] yess;
	
	public int nowChoose;
	
	public string keyId = "vehicle";
	
	void FreshControlType(){
		nowChoose = GetPlayerPrefs(0);
		
		for (int i = 0; i < yess.Length; i++)
		{
			yess[i].SetActive(false);
		}
		
		yess[nowChoose].SetActive(true);
	}
	
	public void Choose1(){
		nowChoose = 0;
		SetPlayerPrefs(nowChoose);
		NotificationCenter.DefaultCenter.PostNotification(this, "FreshControlType");
	}
	
	public void Choose2(){
		nowChoose = 1;
		SetPlayerPrefs(nowChoose);
		NotificationCenter.DefaultCenter.PostNotification(this, "FreshControlType");
	}
	
	public void Choose3(){
		nowChoose = 2;
		SetPlayerPrefs(nowChoose);
		NotificationCenter.DefaultCenter.PostNotification(this, "FreshControlType");
	}
	
	public void SetPlayerPrefs(int value){
		PlayerPrefs.SetInt(keyId+"CtrlType", value);
	}
	
	public int GetPlayerPrefs(int defaultValue){
		return PlayerPrefs.GetInt(keyId+"CtrlType", defaultValue);
	}
}
