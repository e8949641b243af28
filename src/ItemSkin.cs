using UnityEngine;

/// <summary>
/// Replaces this placeholder with a random prefab from the skin set at index in
/// Resources/Skin/type. The placeholder is always destroyed.
/// </summary>
public class ItemSkin : MonoBehaviour
{
	public static ItemSkin loadSkinItem;

	public ItemSkinMember[] skinList;

	public string type = "Tree";
	// Use this for initialization
	void Start ()
	{ 
		if(Application.loadedLevelName=="Garage"){
			ChangeSkin(SceneChanger.index);
		}
	}
	
	public void ChangeSkin(int index)
	{
		loadSkinItem = Resources.Load<GameObject>("Skin/"  + type).GetComponent<ItemSkin>();

		
		// density is the chance to keep an item. For example, 0.3 leaves about 30% of the
		// placeholders filled.
		if(Random.Range(0f,1f) > loadSkinItem.skinList[index].density)
		{
			Destroy(gameObject);
			return ;
		}
		GameObject go = Instantiate(loadSkinItem.skinList[index].GetNewItem(),transform.position,transform.rotation) as GameObject;
		go.transform.parent = transform.parent;
		go.transform.localScale = transform.localScale;
		Destroy(gameObject);
	}
}
