using UnityEngine;

public class SetScreen : MonoBehaviour
{
	void Awake()
	{
		// The scaled height is computed but never stored or applied.
		float v = Screen.height * 1280.0f / 768;

		Debug.Log ("SetScreen");
	}

	// Use this for initialization
	void Start () {
	}
}
