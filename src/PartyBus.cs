using UnityEngine;
using GameDataEditor;

/// <summary>
/// Applies the saved paint, wheel texture and upgrade stats for CarName to the shared materials.
/// </summary>
public class PartyBus : MonoBehaviour {

	public Material body;
	public Material wheel;
	public GameObject[] borads;
	public GameObject[] boradHolders;
	public Transform lan;


	public GameObject nowConnetBody;

	public string CarName="car1";

	void Awake () {
		// Runs once in Awake and again whenever the "FreashPartyBusSurface" notification is
		// posted.
		FreashPartyBusSurface();

		NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface");
	}

	public void FreashPartyBusSurface(){

		GDECarData Cardata;

				
				Main.Sington().GetGameDate().TryGetCustom (CarName, out Cardata);
				
				if(Cardata!=null)
				{
					
					body.SetColor("_Color", Cardata.nowpaint.paintcolor);
					
					Texture tex=Resources.Load("CarTex/"+Cardata.nowwheel.resouce) as Texture;
					wheel.SetTexture("_MainTex",tex);
					
					
					if(GetComponent<RCCCarControllerV2>()!=null){
						
						// Stats grow linearly with level. For example, handl 30, handlAdd 2 and
						// nowLevel 3 give a steerAngle of 36.
						GetComponent<RCCCarControllerV2>().steerAngle = Cardata.handl + 
							Cardata.nowLevel*Cardata.handlAdd;
						GetComponent<RCCCarControllerV2>().maxspeed = Cardata.speed + 
							Cardata.nowLevel*Cardata.speedAdd;
					}
					
					
				}
	}
}
