using UnityEngine;
using PrefabEvolution;

//给场景合批的代码
public class BatchScene : MonoBehaviour
{
	//开始的时候合批
	//为了美术调整的时候 不合批 自动检错
	public bool dontDestoy;

	void Start()
	{
		// Batching happens at runtime so artists can still edit the objects in the editor.
		StaticBatchingUtility.Combine (gameObject);
		if (dontDestoy == true)
		{
			DontDestroyOnLoad (gameObject);
		}
	}

	//清除预制用代码
	//把当前场景的所有预制体修改器直接删掉
	//用在正式版的时候 做好场景后会用 防止关联到预制
	//没有错误，他就变成自己场景独有了
	[ContextMenu ("clear")]
	void ClearPre()
	{
		// Removing the prefab links makes this scene's objects its own.
		EvolvePrefab[] evs = transform.GetComponentsInChildren<EvolvePrefab> ();
		for (int i = 0; i < evs.Length; i++)
		{
			DestroyImmediate (evs [i]);
		}
	}
}
