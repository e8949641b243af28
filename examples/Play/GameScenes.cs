// The example host's scenes: what the scene files (Cover, Help, Loading, Garage, City) and the Level/Level1 prefab hold.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameScenes
{
	public const string Level = "City";

	// Set again each time a scene is built: the Cover component of Cover or Help, and the level's parts.
	public static Cover Cover;
	public static Coins Coins;
	public static CarParkGameRule Rule;
	public static CarParkUICtrl Ui;
	public static VehicleType Car;
	public static Collider CarParkCube;
	public static SmoothFollow FollowCamera;

	// The level prefab's bay: live once CarParkGameRule.Start has instantiated Level/Level1.
	public static ParkArea FinalBay => Object.FindObjectOfType<ParkArea>();

	public static void Register()
	{
		Host.RegisterScene("Cover", () => {
			Cover = Menu("Cover");
			Tween(Cover.transform, "Cover", true);
			Tween(Cover.transform, "Setting", false);
			Coins = Make<Coins>(Cover.transform, "Coins");
			Coins.text = Coins.gameObject.AddComponent<Text>();
		});
		// Help's play button calls Cover.OnNext.
		Host.RegisterScene("Help", () => Cover = Menu("Help"));
		Host.RegisterScene("Loading", () => { });
		Host.RegisterScene("Garage", () => { });
		Host.RegisterScene(Level, LevelScene);
		// Prefab assets: once registered they stay out of the running scene and do not wake.
		Host.Build(() => {
			GameObject car = MakeCar();
			Host.RegisterResource("Vehicles/Car1", car);
			Host.RegisterResource("Level/Level1", LevelPrefab(car.GetComponent<VehicleType>()));
		});
	}

	static Cover Menu(string name)
	{
		Cover cover = new GameObject(name).AddComponent<Cover>();
		cover.music = Make<Toggle>(cover.transform, "Music");
		cover.sound = Make<Toggle>(cover.transform, "Sound");
		cover.music.isOn = cover.sound.isOn = true;
		return cover;
	}

	static void LevelScene()
	{
		GameObject car = MakeCar();
		Car = car.GetComponent<VehicleType>();
		CarParkCube = car.transform.Find("ParkCube").GetComponent<Collider>();

		FollowCamera = Make<SmoothFollow>(null, "Main Camera");
		FollowCamera.views = new[] { View("Normal", 5, -10), View("Camera2", 12, -4), View("Dead", 8, -14) };
		FollowCamera.gameObject.AddComponent<CameraCullByDistanceWithLayer>();

		TrafficCtrlCenter traffic = Make<TrafficCtrlCenter>(null, "TrafficCtrlCenter");
		traffic.cars = new List<AICar>();
		traffic.peoples = new List<RoadNPCAI>();
		Make<Transform>(traffic.transform, "CarPath");
		Make<Transform>(traffic.transform, "WalkPath");

		Rule = Make<CarParkGameRule>(null, "GameRule");
		Rule.cameraList = Rule.gameObject.AddComponent<VehicleTypeCameraList>();
		Rule.cameraList.entries = new[] { new VehicleTypeCameraList.Entry { vehicle = Car, names = new[] { "Normal", "Camera2" } } };
		Rule.followCamera = FollowCamera;
		Rule.frafficCtrlCenter = traffic;
		Rule.currentVehicleType = Car;

		Ui = Make<CarParkUICtrl>(null, "Canvas");
		Ui.gameRule = Rule;
		Rule.uiCtrl = Ui;
		Transform hud = Ui.transform;
		Ui.gameTimeText = Txt(hud, "Time");
		Ui.bestTime = Txt(hud, "BestTime");
		Ui.goodText = Txt(hud, "Goods");
		Ui.infoText = Tween(hud, "ShowInfo", false).AddComponent<Text>();
		for (int i = 1; i <= 3; i++) Tween(hud, "BestStar" + i, false);
		Tween(hud, "Door", true);
		Ui.blackmask = Make<Image>(hud, "BlackMask").gameObject;
		Ui.ctrls = new[] { Make<Transform>(hud, "SteeringCtrl").gameObject, Make<Transform>(hud, "ButtonCtrl").gameObject };
		Ui.pause = Tween(hud, "Pause", false);
		Ui.fail = Tween(hud, "Fail", false);
		Ui.win = Tween(hud, "win", false);
		Transform win = Ui.win.transform;
		Ui.starBonue = Txt(win, "StarBonus");
		Ui.timeBonus = Txt(win, "TimeBonus");
		Ui.totalBonus = Txt(win, "TotalBonus");
		Ui.starInfo = Txt(win, "StarInfo");
		Ui.timeInfo = Txt(win, "TimeInfo");
		for (int i = 1; i <= 3; i++) Tween(win, "Star" + i, false);
		Tween(win, "winOver", false);
		Tween(win, "RateOver", false);
	}

	// The car prefab; the scene holds an instance of it with the same name.
	static GameObject MakeCar()
	{
		GameObject car = new GameObject("Car1") { tag = "Player" };
		car.AddComponent<Rigidbody>();
		car.AddComponent<RCCCarControllerV2>().canControl = false;
		car.AddComponent<VehicleType>();
		Make<Collider>(car.transform, "ParkCube");
		return car;
	}

	// Level 1: the mission gives control to the scene's car (found by its name), and the final bay wins the level.
	static GameObject LevelPrefab(VehicleType car)
	{
		GameObject level = new GameObject("Level1");
		MissionHandle missions = Make<MissionHandle>(level.transform, "Missions");
		Make<ChangeVehicleNode>(missions.transform, "DriveCar1").targetVehicleType = car;

		ParkArea bay = Make<ParkArea>(level.transform, "FinalBay");
		bay.transform.position = new Vector3(0, 0, 30);
		bay.ParkCompleteSendMessge = "MissionComplete";
		bay.center = Trigger(bay.transform, "Center");
		bay.Sides = new[] { Trigger(bay.transform, "Left"), Trigger(bay.transform, "Right"), Trigger(bay.transform, "Front"), Trigger(bay.transform, "Back") };
		ParkInfo info = Make<ParkInfo>(bay.transform, "ParkInfo");
		info.bar = Make<Image>(info.transform, "Bar");
		info.parkInfoTypes = new[] { Make<Image>(info.transform, "CarIcon"), Make<Image>(info.transform, "BusIcon") };
		info.gameObject.SetActive(false);
		bay.parkinfo = info.gameObject;
		return level;
	}

	static ParkTriger Trigger(Transform bay, string name)
	{
		ParkTriger trigger = Make<ParkTriger>(bay, name);
		trigger.gameObject.AddComponent<Collider>().isTrigger = true;
		return trigger;
	}

	// A named UITween on an always-active holder; it shows and hides the object returned.
	static GameObject Tween(Transform parent, string name, bool visible)
	{
		UITween tween = Make<UITween>(parent, name + "Tween");
		tween.tweenName = name;
		GameObject shown = Make<Transform>(tween.transform, name).gameObject;
		shown.SetActive(visible);
		tween.elements = new[] { shown };
		return shown;
	}

	static Text Txt(Transform parent, string name) => Make<Text>(parent, name);

	static SmoothFollow.View View(string name, float up, float back) => new SmoothFollow.View { name = name, offset = new Vector3(0, up, back) };

	static T Make<T>(Transform parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}
}
