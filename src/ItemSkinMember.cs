using UnityEngine;

[System.Serializable]
public class ItemSkinMember {
	
	public string skinName;
	
	public GameObject[] skinList;

	public float density = 1f;

	/// <summary>
	/// Picks a prefab at random. An empty list throws an exception.
	/// </summary>
	public GameObject GetNewItem () {
		return skinList[Random.Range(0,skinList.Length)];
	}
}
