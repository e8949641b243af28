using UnityEngine;
[System.Serializable]
public class MapData{
	public Vector2 inMap;
	public float[] outRotate;
	public Vector2[] outMap ;

}
public class Map : MonoBehaviour {

	public bool easy;
	public bool medium;

	public bool hard;
	UnityEngine.Renderer[] list;

	public MapData[] mapDatas;

	public bool is90;

	public Vector2 outMapVec;
	// Use this for initialization
	void Awake () {
		list=transform.GetComponentsInChildren<UnityEngine.Renderer>();

		// Batching is delayed so that other scripts can place or rotate the tiles first.
		Invoke("BatchObj",0.1f);
	}

	void Start(){
	}

	void BatchObj(){
		StaticBatchingUtility.Combine(gameObject);
	}


	void SetDisVisibal(){
		for(int i=0 ;i < list.Length;i++){

			list[i].enabled = false;

		}
	}
	/// <summary>
	/// Picks an exit at random for the entry direction mapVec and rotates the tile to match. If no
	/// entry matches, the rotation and outMapVec stay the same.
	/// </summary>
	public void ChooseRotateRandom(Vector2 mapVec){

		if(!is90){
			mapDatas = Resources.Load<GameObject>("RoadMapData/0Road").GetComponent<Map>().mapDatas;
		}else{
			mapDatas = Resources.Load<GameObject>("RoadMapData/90Road").GetComponent<Map>().mapDatas;
		}


		for(int i=0;i< mapDatas.Length;i++){
			if(mapDatas[i].inMap == mapVec){
				int ran = Random.Range(0,mapDatas[i].outMap.Length);
				// outRotate and outMap are parallel arrays, so they need the same length.
				transform.eulerAngles = new Vector3(0,mapDatas[i].outRotate[ran],0);
				outMapVec = mapDatas[i].outMap[ran];
				return;
			}
		}


	}

	void SetVisibal(){
		for(int i=0 ;i < list.Length;i++){
						
						list[i].enabled = true;
						
					}
	}

}
