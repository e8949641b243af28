using UnityEngine;
using DG.Tweening;

public class Tip : MonoBehaviour {

	public bool readOver;
	// Use this for initialization
	void Start () {
		// The game is paused at once. The tap to close only works after 1 second, so the tip is
		// not dismissed by accident.
		DOVirtual.DelayedCall(1,ReadOver);
		TimeManager.scale = 0;
	}

	void ReadOver(){
		readOver = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(readOver && Input.GetMouseButtonDown(0)){
			Destroy(gameObject);
			TimeManager.scale = 1;
		}
	}
}
