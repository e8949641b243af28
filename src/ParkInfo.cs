using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Progress bar that shows one icon for the parking type.
/// </summary>
public class ParkInfo : MonoBehaviour {

	public Image bar;
	
	public Image[] parkInfoTypes;


	// Use this for initialization
	void Start () {
	
	}


	public void SetBar(float t){
		bar.fillAmount=t;
	}
	
	
	/// <summary>
	/// Only the image at typeIndex is shown. An index out of range hides every icon.
	/// </summary>
	public void SetType(int typeIndex){
		for(int i=0;i<parkInfoTypes.Length;i++){
			if(i==typeIndex){
				parkInfoTypes[i].gameObject.SetActive(true);
			}else{
				parkInfoTypes[i].gameObject.SetActive(false);
			}
		}
		
		if(!gameObject.activeSelf){
			gameObject.SetActive(true);
		}
	}
	
}
