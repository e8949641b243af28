using UnityEngine;

/// <summary>
/// The game's time scale, kept in the engine's Time.timeScale: 0 pauses, 0.5 is slow motion, 1 is normal.
/// </summary>
public class TimeManager {

	public static float scale {
		get{ return Time.timeScale;}
		set{ Time.timeScale = value;}
	}
}
