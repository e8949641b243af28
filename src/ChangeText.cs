using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChangeText : MonoBehaviour {

	public string[] strs;
	public int nowIndex;
	public float changetime=2;

	// Use this for initialization
	void Start () {
		// Start picks a random line, then Change advances one step, so the first text shown is the
		// one after the random index.
		nowIndex=Random.Range(0,strs.Length);
		Change();


	}


	void Change(){
		nowIndex++;

		if(nowIndex>=strs.Length){
			nowIndex=0;
		}
		
		GetComponent<Text>().text=strs[nowIndex];
		// Reschedules itself every changetime seconds while the object lives, with a 0.5 second
		// fade-in each time.
		Invoke("Change",changetime);

		GetComponent<Text>().color=new Color(GetComponent<Text>().color.r,GetComponent<Text>().color.g,GetComponent<Text>().color.b,0);

		GetComponent<Text>().DOFade(1,0.5f);
	}
}
