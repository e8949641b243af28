using UnityEngine;

/// <summary>
/// Goes to a scene through a loading scene: the loading scene opens first, and on the next frame this
/// object, kept across the load, opens the scene asked for and goes.
/// </summary>
public class Loading : MonoBehaviour {

	string sceneName;

	public static void LoadScene(string sceneName, string loadingSceneName){
		GameObject loader = new GameObject("Loading");
		DontDestroyOnLoad(loader);
		loader.AddComponent<Loading>().sceneName = sceneName;
		Application.LoadLevel(loadingSceneName);
	}

	void Update(){
		Destroy(gameObject);
		Application.LoadLevel(sceneName);
	}
}
