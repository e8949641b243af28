using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	public void Back(){

		// The Garage goes through the loading screen; other scenes change directly.
		if(ChangeScene.lastSceneName=="Garage"){

			Loading.LoadScene(ChangeScene.lastSceneName,"Loading");
			return;
			
		}
		ChangeScene.StartChange( ChangeScene.lastSceneName,2);
	}

	/// <summary>
	/// Reward for a video ad: 10000 coins.
	/// </summary>
	public void GetVideoRew(){

		Main.Sington().GetUserData().money += 10000;
		MasterAudio.PlaySound("Buy");
	}
	void OnBuy1(){
	}


	void OnBuy2(){
	}
	
	void OnBuy3(){
	}



    void OnBuy4()
    {
    }

    void OnBuy5()
    {
  
    }

    void OnBuy6()
    {

    }


}
