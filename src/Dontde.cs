using UnityEngine;

public class Dontde : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}


	[ContextMenu("fgfgd")]
	void DestroyTrees(){
		while(GameObject.Find("Tree")!=null){
			DestroyImmediate(GameObject.Find("Tree"));
		}
	}
}
