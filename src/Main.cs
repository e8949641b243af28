using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using GameDataEditor;

/// <summary>
/// The game's data for a run: the player's progress, the level table and the cars, read once from
/// Resources/GameData. Callers write progress straight into these objects; it lasts until the game quits.
/// </summary>
public class Main {

	static Main _instance;

	UserData userData = new UserData();
	List<LevelData> levels = new List<LevelData>();
	GDEDataDictionary gameData = new GDEDataDictionary();

	public static Main Sington(){
		if(_instance == null){
			_instance = new Main();
		}
		return _instance;
	}

	Main(){
		// Each row starts with its kind: "level" rows are levels 1, 2, ... in order, "car" rows are cars.
		// Lines starting with '#' name the columns.
		foreach(string line in Resources.Load<TextAsset>("GameData").text.Split('\n')){
			string[] fields = line.Trim().Split(',');
			if(fields[0] == "level"){
				LevelData level = new LevelData();
				level.Key = fields[1];
				level.Time = ParseFloat(fields[2]);
				level.g1st = ParseFloat(fields[3]);
				level.g2st = ParseFloat(fields[4]);
				level.g3st = ParseFloat(fields[5]);
				level.money = int.Parse(fields[6]);
				level.exmoney = ParseFloat(fields[7]);
				level.belongscene = int.Parse(fields[8]);
				level.isunlcok = fields[9] == "1";
				levels.Add(level);
			}else if(fields[0] == "car"){
				GDECarData car = new GDECarData();
				car.Key = fields[1];
				car.nowpaint.paintcolor = new Color(ParseFloat(fields[2]), ParseFloat(fields[3]), ParseFloat(fields[4]), 1);
				car.nowwheel.resouce = fields[5];
				car.handl = ParseFloat(fields[6]);
				car.handlAdd = ParseFloat(fields[7]);
				car.speed = ParseFloat(fields[8]);
				car.speedAdd = ParseFloat(fields[9]);
				car.nowLevel = int.Parse(fields[10]);
				gameData[car.Key] = car;
			}
		}
	}

	static float ParseFloat(string s){
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	public UserData GetUserData(){
		return userData;
	}

	/// <summary>
	/// Levels are numbered from 1, as in Resources "Level/Level1". Null past the last level.
	/// </summary>
	public LevelData GetNowLevelData(int level){
		if(level < 1 || level > levels.Count){
			return null;
		}
		return levels[level - 1];
	}

	public GDEDataDictionary GetGameDate(){
		return gameData;
	}
}

/// <summary>
/// The player's progress. nowScene is the scene of the levels being played (LevelData.belongscene).
/// </summary>
public class UserData {
	public int money;
	public int nowlevel = 1;
	public int nowScene = 1;
}

/// <summary>
/// One level: its time limit, the star thresholds on the remaining time (g3st > g2st > g1st), the money
/// paid per new star and per remaining second, and the best stars so far.
/// </summary>
public class LevelData {
	public string Key;
	public float Time;
	public float g1st, g2st, g3st;
	public int nowStars;
	public int money;
	public float exmoney;
	public bool isunlcok;
	public int belongscene;
}
