/*
 * Runs one parking level. It loads the level prefab and time limit, counts the clock down each
 * frame, and reacts to notifications for parking, passengers, lost goods, leaving the area and
 * mission completion. Each failure path reaches ShowFail after a delay, while MissionComplete
 * leads to ShowWinUI, which awards stars and money from the time left. The shared flags isFail,
 * notIngame and iswin keep the timeout, crash and win paths from stacking. ChangeVehicle and
 * FreshPlayerTarget swap between driving a vehicle and working its crane, and point the follow
 * camera, traffic center and camera culling at it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class CarParkGameRule : MonoBehaviour {

	public VehicleType currentVehicleType;
	public SmoothFollow followCamera;
	public CameraCullByDistanceWithLayer followCameraCull;
	public GameObject player;
	public RCCCarControllerV2 userCar;
	public RCCCarControllerV2 userCraneTruck;
	public CraneControl userCraneTruckCrane;
	public VehicleTypeCameraList cameraList;
	public CarParkUICtrl uiCtrl;
	public int nowCameraIndex=0;
	
	public bool loadExcelData;
	
	public int level {
		get{ return Main.Sington().GetUserData().nowlevel;}
	}
	
	public bool isFail,iswin;
	public int missionCount=0;
	public GameObject finalPoint;
	public bool EditorLevel;
	static CarParkGameRule _instnce;
	
	/// <summary>
	/// Returns the cached instance and falls back to a scene search when Awake has not run yet. The
	/// result is null if no object of this type exists.
	/// </summary>
	public static CarParkGameRule Instance {
		get {
			if (_instnce) {
				return _instnce;
			}
			
			_instnce = FindObjectOfType(typeof(CarParkGameRule)) as CarParkGameRule;
			return _instnce;
		}
	}
	
	
	public TrafficCtrlCenter frafficCtrlCenter;
	public bool isPause;
	public float time=100;
	public float hp=3;
	
	int nowGoods;
	
	float s1Time;
	float s2Time;
	float s3Time;
	
	public List<CargoZoneInVehicle> truckCargoZoneList=new List<CargoZoneInVehicle>();
	
	

	
	public CraneControl CurrentCraneControl(){
		return userCraneTruckCrane;
	}

	// Use this for initialization
	void Awake () {
		_instnce = this;
		
		
		SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
		
	}
	

	
	void OnDestroy(){
		MasterAudio.StopAllOfSound("Slime_Flow_Loop");
	}
	
	public bool notIngame = true;
	
	void Start (){
		CityScene.CheckCityScene();
		UITween.SetTweenHide("Door");
		
		NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete");
		NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoInOver");
		NotificationCenter.DefaultCenter.AddObserver(this, "MissionComplete");
		NotificationCenter.DefaultCenter.AddObserver(this, "OutSide");
		
		NotificationCenter.DefaultCenter.AddObserver(this, "GoodChange");
		
		Invoke("PlayMusic",0.1f);
		// Editor levels skip loading the prefab. Their clock starts at 1 second and counts up, so
		// the timeout in Update never fires there.
		if(!EditorLevel){
			Instantiate(Resources.Load("Level/Level"+Main.Sington().GetUserData().nowlevel));
			time = Main.Sington().GetNowLevelData(level).Time;
		}else{
			time = 1f;
		}
		
		StartCoroutine(DetactTime());
		
		GoogleAnalyticsV4.instance.LogEvent("Level :", Main.Sington().GetUserData().nowlevel.ToString(), " Level :", Main.Sington().GetUserData().nowlevel);
	}
	
	/// <summary>
	/// Updates the best-time label as the clock passes each threshold. It shows s3Time and waits
	/// for time to drop to it, then does the same for s2Time and s1Time, revealing one star marker
	/// at each step. If a threshold is already at or above the current time, its wait ends in the
	/// same frame.
	/// </summary>
	IEnumerator DetactTime(){
		
		s1Time = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).g1st;
		s2Time = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).g2st;
		s3Time = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).g3st;
		
		uiCtrl.bestTime.text = uiCtrl.GetTimeString(s3Time);
		while(time>s3Time){
			yield return null;
		}
		UITween.ShowTween("BestStar1");
		uiCtrl.bestTime.text = uiCtrl.GetTimeString(s2Time);
		while(time>s2Time){
			yield return null;
		}
		UITween.ShowTween("BestStar2");
		uiCtrl.bestTime.text = uiCtrl.GetTimeString(s1Time);
		while(time>s1Time){
			yield return null;
		}
		UITween.ShowTween("BestStar3");
		uiCtrl.bestTime.text = uiCtrl.GetTimeString(s1Time);
		
	}
	
	void ShowTip1(){
	}
	
	void ShowTip2(){
	}
	
	public void PlayMusic(){
		MasterAudio.StartPlaylist("InGame");
	}


	
	// Update is called once per frame
	void Update () {
		

		if(!EditorLevel){
			if(time>0&&!iswin&&!isFail&&!isPause){
				time -= Time.deltaTime;
			}
		}else{
			time += Time.deltaTime;
		}
		
		// The isFail guard makes the timeout fire once; the failure screen opens 1 second later.
		// notIngame turns false once the mission completes, so the clock running out during the
		// win delay is no time out.
		if(time <= 0 && !isFail && notIngame){
			isFail = true;
			notIngame=false;
			uiCtrl.ShowInfo("Time Out!");
			DOVirtual.DelayedCall(1,ShowFail);
			MasterAudio.PlaySound("TimeOut");
		}	

		truckCargoZoneList = CargoZoneInVehicle.truckCargoZoneList;
	}
	
	/// <summary>
	/// Reached through a delayed call from the timeout, crash and lost-goods paths. OpenFail
	/// ignores repeat calls, so the panel opens once even when two paths fire.
	/// </summary>
	void ShowFail(){
		SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
		
		TimeManager.scale = 0f;
		
		uiCtrl.OpenFail();
	}
	
	void ParkComplete(NotificationCenter.Notification note){
		followCamera.ChangeCameraByName("Camera2",true);
		
		currentVehicleType.ToggleVehicleControl(false);
	}
	
	/// <summary>
	/// Switches to the "Dead" camera and raises the center of mass 5 units, which makes the vehicle
	/// easier to tip over. The crash message is queued only if no failure is already under way.
	/// isFail is set afterward, so a second call queues nothing.
	/// </summary>
	void OutSide(NotificationCenter.Notification note){
		followCamera.ChangeCameraByName("Dead",true);
		currentVehicleType.ToggleVehicleControl(false);
		if(!isFail)
		Invoke("ShowOutSideOver",1.5f);
		TimeManager.scale = 0.5f;
		currentVehicleType.targetVehicle.GetComponent<Rigidbody>().centerOfMass=new Vector3(0,5f,0);
		
		isFail= true;
	}
	

	/// <summary>
	/// The sender must be a GoodTriger. The label shows remaining goods over the total, for example
	/// "3/5". At zero the check waits one second, and ShowGoodLoseOver reads nowGoods again, so
	/// goods regained in that second cancel the failure.
	/// </summary>
	void GoodChange(NotificationCenter.Notification note){
		nowGoods = (note.sender as GoodTriger).totleGoods;
		uiCtrl.FreashGoodData((note.sender as GoodTriger).totleGoods+"/"+(note.sender as GoodTriger).goods.Length);
		
		if(nowGoods==0&& !isFail)
			Invoke("ShowGoodLoseOver",1);
		
	
	}
	
	void ShowGoodLoseOver(){
		if(nowGoods==0){
			isFail = true;
			uiCtrl.ShowInfo("All the goods lost!");
			DOVirtual.DelayedCall(2,ShowFail);
			MasterAudio.PlaySound("TimeOut");
		}
	}
	
	void ShowOutSideOver(){
		TimeManager.scale = 0.5f;
		uiCtrl.ShowInfo("Your vehicle crashed!");
		
		DOVirtual.DelayedCall(2,ShowFail);
		MasterAudio.PlaySound("TimeOut");
	}
	
	/// <summary>
	/// Gives control back and returns to the vehicle's first camera. finalPoint is activated only
	/// by the notification that brings missionCount to exactly zero.
	/// </summary>
	void BusPeopleGoInOver(NotificationCenter.Notification note){
		
		currentVehicleType.ToggleVehicleControl(true);
		followCamera.ChangeCameraByName(cameraList.GetCameraName(0),true);
		
		missionCount --;
		if(missionCount==0){
			finalPoint.SetActive(true);
		}
	}
	
	
	void MissionComplete(NotificationCenter.Notification note){
		
		notIngame=false;
		
		TimeManager.scale = 0.5f;
		
		MasterAudio.StopAllPlaylists();
		
		MasterAudio.PlaySound("LevelComplete");
		
		DOVirtual.DelayedCall(2,ShowWinUI);
		
		VehicleType.ClosedAllVehicle();
	}
	
	/// <summary>
	/// Each star threshold the time left exceeds adds a star and 0.3 s before the final tween.
	/// Example: time 45 with g1st 20, g2st 40 and g3st 60 gives 2 stars and showTime 1.6. If
	/// nowStars was 1, starStar is 1 and starBonue is one times money. The time bonus is (int)(45 ×
	/// exmoney) and is paid on every win.
	/// </summary>
	void ShowWinUI(){
		iswin = true;
		SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
		
		TimeManager.scale = 0f;
		
		uiCtrl.OpenWin();
		
		UITween.SetTweenHide("winOver");
		UITween.SetTweenHide("Star1");
		UITween.SetTweenHide("Star2");
		UITween.SetTweenHide("Star3");
		
		
		int star = 0;
		
		float showTime = 1.0f;
		
		if(time>Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).g1st){
			showTime += 0.3f;
			UITween.ShowTween("Star1");
			star ++;
		}
		
		if(time>Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).g2st){
			UITween.ShowTween("Star2");
			showTime += 0.3f;
			star ++;
		}
		
		if(time>Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).g3st){
			UITween.ShowTween("Star3");
			showTime += 0.3f;
			star ++;
		}
		
		int starBonue = 0;
		int starStar = 0;
		
		if(star>Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars){
			starStar = star - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars;
			// Pays only for stars above the stored best and saves the higher count, so winning
			// again with the same stars earns no star bonus.
			starBonue = (star - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars)*Main.Sington().GetNowLevelData(level).money;
			Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars = star;
			
		}
		
		// Unlocks the next level's data entry on every win; the last level has none.
		if(Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel+1)!=null)
		Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel+1).isunlcok=true;
		
		uiCtrl.SetWinInfo(starBonue,(int)(time*Main.Sington().GetNowLevelData(level).exmoney) ,"x"+starStar+"    x"+Main.Sington().GetNowLevelData(level).money,"x"+(int)time+"    x"+Main.Sington().GetNowLevelData(level).exmoney);
		
		Main.Sington().GetUserData().money += starBonue + (int)(time*Main.Sington().GetNowLevelData(level).exmoney) ;
		
		
		DOVirtual.DelayedCall(showTime,()=>{
			UITween.ShowTween("winOver");
		});
		
		UITween.HideTween("RateOver");
		// The rating step starts half a second after the star tweens, and RateOver is shown again
		// from CompleteLevel's callback.
		DOVirtual.DelayedCall(showTime+0.5f,()=>{
			RatemeLevelHandler.GetInstance().CompleteLevel(level.ToString(),()=>{
				UITween.ShowTween("RateOver");
			});
		});
		
	}
	
	[ContextMenu("AddLevelId")]
	public void AddLevelId(){
		RatemeLevelHandler.GetInstance().CompleteLevel(Random.Range(int.MinValue,int.MaxValue).ToString(),()=>{
			MessageBox.ShowTip("Show Button","OK",null);
		});
	}
	
	void HitSomeThing(NotificationCenter.Notification note){
	}
	
		
	#region Control
	
	
	/// <summary>
	/// Does nothing when neither the vehicle nor its crane accepts control. Otherwise it switches
	/// to the second camera in the list.
	/// </summary>
	public void CameraNextChange(){
		if(!currentVehicleType.canControl){
			if(currentVehicleType.targetCrane == null || !currentVehicleType.targetCrane.canControl){
				return;
			}
		}
		followCamera.ChangeCameraByName(cameraList.GetCameraName(1),true);
	}
	
	public void ShowPause(){
		
		
		
		// Returns early if the game is already paused or vehicle control is off, for example after
		// ParkComplete or OutSide has turned control off.
		if(isPause)return;
		if(!currentVehicleType.canControl) return;
		
		SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
		
		
		TimeManager.scale = 0;
		uiCtrl.OpenPause();
		isPause=true;
	}
	
	public void HidePause(){
		if(!isPause)return;
		TimeManager.scale = 1;
		isPause=false;
		uiCtrl.ClosePause();
	}
	
	public void OnMenu()
	{
		// Every scene exit sets the time scale back to 1, because pause, failure and the win
		// screen set it to 0.
		TimeManager.scale = 1;
		Loading.LoadScene("Cover","Loading");
	}
	
	public void OnLevelSelect(){
		TimeManager.scale = 1;
		Loading.LoadScene("Garage","Loading");
	}
	
	public void OnReset(){
		TimeManager.scale = 1;
		Loading.LoadScene(Application.loadedLevelName,"Loading");
	}
	
	/// <summary>
	/// With no next level it returns to the cover. If the next level belongs to another scene, it
	/// opens scene select without advancing nowlevel. Otherwise it advances nowlevel and loads the
	/// garage.
	/// </summary>
	public void OnNextLevel(){
		TimeManager.scale = 1;
		if(Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel+1)==null){
			Loading.LoadScene("Cover","Loading");
			return;
		}
		
		if(Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel+1).belongscene != Main.Sington().GetUserData().nowScene ){
			Loading.LoadScene("SceneSelect","Loading");
			return;
		}
		
		Main.Sington().GetUserData().nowlevel++;
		Loading.LoadScene("Garage","Loading");
	}

	/// <summary>
	/// Handles three cases. The same vehicle without a crane is re-enabled only if its control was
	/// off, and the method returns without a camera refresh when it already had control. The same
	/// vehicle with a crane switches between driving and crane control by isCraneControl. A
	/// different vehicle disables the old one, enables the new one and becomes current.
	/// currentVehicleType may be null on the first call.
	/// </summary>
	public void ChangeVehicle(VehicleType vehicleType,bool isCraneControl,float cameraDelay){
		
		
		VehicleType targetVehicle = VehicleType.GetVehicle(vehicleType,true);
		
		
		if(targetVehicle == null){
			Debug.LogError("Can not find Target Vehicle");
			return;
		}
		
		if(targetVehicle == currentVehicleType){
			
			if(currentVehicleType.targetCrane==null){
				
				if(!currentVehicleType.canControl){
					currentVehicleType.ToggleVehicleType(true,false);
					FreshPlayerTarget(currentVehicleType,isCraneControl,cameraDelay);
				}
				return;
			}else{
				currentVehicleType.ToggleVehicleType(!isCraneControl,isCraneControl);
				FreshPlayerTarget(currentVehicleType,isCraneControl,cameraDelay);
			}
			
			
			
			return;
		}else{
			
			if(targetVehicle.targetCrane == null){
				if(currentVehicleType!=null){
					currentVehicleType.ToggleVehicleType(false,false);
				}
				targetVehicle.ToggleVehicleType(true,false);
			}else{
				if(currentVehicleType!=null){
					currentVehicleType.ToggleVehicleType(false,false);
				}
				targetVehicle.ToggleVehicleType(!isCraneControl,isCraneControl);
			}
			
			
		}

		currentVehicleType = targetVehicle;

		FreshPlayerTarget(currentVehicleType,isCraneControl,cameraDelay);
	}
	
	public void FreshPlayerTarget(VehicleType targetVehicle,bool isCraneControl,float delayTime){
		// A delay of zero or less refreshes at once. Otherwise the refresh waits delayTime, and
		// the false argument makes DOTween count that delay in scaled time.
		if(delayTime <= 0){
			FreshPlayerTarget(targetVehicle,isCraneControl);
		}else{
			cameraList.GetCameraName(0,targetVehicle,isCraneControl);
			DOVirtual.DelayedCall(delayTime,()=>{
				FreshPlayerTarget(targetVehicle,isCraneControl);
			},false);
		}
	}
	
	/// <summary>
	/// Points the traffic center, follow camera and culling at the vehicle. It then posts whether
	/// the city water collider should be hidden, which happens only in crane mode on a vehicle that
	/// has a crane. The cull component is looked up under the camera once and then kept.
	/// </summary>
	public void FreshPlayerTarget(VehicleType targetVehicle,bool isCraneControl){
		frafficCtrlCenter.playerTarget = targetVehicle.transform;
		
		followCamera.target = targetVehicle.CameraTarget(isCraneControl);
		followCamera.ChangeCameraByName(cameraList.GetCameraName(0,targetVehicle,isCraneControl),true);
		
		if(followCameraCull==null)
		followCameraCull = followCamera.gameObject.GetComponentInChildren<CameraCullByDistanceWithLayer>();
		
		cameraList.CheckCameraCullConf(followCameraCull);
		
		if(isCraneControl && currentVehicleType.targetCrane != null){
			NotificationCenter.DefaultCenter.PostNotification(this, "HideCityWaterSroundCollider");
		}else{
			NotificationCenter.DefaultCenter.PostNotification(this, "ShowCityWaterSroundCollider");
		}
	}

	#endregion
	
}
