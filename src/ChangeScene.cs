using UnityEngine;

/// <summary>
/// Changes scene straight away, without the loading scene, and remembers the scene left so the shop's
/// Back can return there.
/// </summary>
public class ChangeScene {

	public static string lastSceneName;

	public static void StartChange(string sceneName, float time){
		lastSceneName = Application.loadedLevelName;
		Application.LoadLevel(sceneName);
	}
}
