// The example host: does what Unity would do to play level 1 from the cover to the win screen, and prints the screens.
using System;
using System.Linq;
using UnityEngine;

Host.Reset();
GameScenes.Register();
Application.LoadLevel("Cover");
Host.Run(1);
Console.WriteLine($"[{Application.loadedLevelName}] coins {GameScenes.Coins.text.text}");
GameScenes.Cover.OnPlayer();   // Play: the first time it opens Help
Host.Run(0.5f);
Console.WriteLine($"[{Application.loadedLevelName}] press play");
GameScenes.Cover.OnNext();
Host.Run(0.5f);
Console.WriteLine($"[{Application.loadedLevelName}] start level {Main.Sington().GetUserData().nowlevel}");
// The garage's start button is scene wiring: it loads the level's scene, as this line does.
Application.LoadLevel(GameScenes.Level);

CarParkUICtrl ui = GameScenes.Ui;
void Hud(string what) => Console.WriteLine($"[{Application.loadedLevelName}] {what}: timer {ui.gameTimeText.text}  next star by {ui.bestTime.text}  info \"{ui.infoText.text}\"");
Host.Run(0.1f);
Hud("start");
for (int i = 0; i < 3; i++) { Host.Run(5); Hud("driving"); }

// The car drives into the final bay; physics reports its ParkCube inside the centre trigger, and it stays still.
ParkArea bay = GameScenes.FinalBay;
GameScenes.Car.transform.position = bay.transform.position;
bay.center.gameObject.SendMessage("OnTriggerEnter", GameScenes.CarParkCube);
Host.Run(1);
Console.WriteLine($"[{Application.loadedLevelName}] parking bar {bay.bar.bar.fillAmount:0.00}");
for (int i = 0; i < 600 && !ui.win.activeInHierarchy; i++) Host.Step();
Host.Run(3);
Hud("won");
int stars = new[] { "Star1", "Star2", "Star3" }.Count(n => GameObject.Find(n) != null);
Console.WriteLine($"Win panel: stars {stars}/3  star bonus {ui.starBonue.text} ({ui.starInfo.text})  time bonus {ui.timeBonus.text} ({ui.timeInfo.text})  total {ui.totalBonus.text}");
Console.WriteLine($"Coins {Main.Sington().GetUserData().money}, level 2 unlocked: {Main.Sington().GetNowLevelData(2).isunlcok}");

GameScenes.Rule.OnMenu();   // the win panel's menu button
Host.Run(1);
Console.WriteLine($"[{Application.loadedLevelName}] coins {GameScenes.Coins.text.text}");
foreach (Exception e in Host.Errors) Console.WriteLine("Error: " + e);
