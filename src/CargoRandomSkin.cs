/*
 * Gives a cargo object a random mesh and material from its lists when it starts, storing the
 * chosen indices so FreshCargo can apply them again.
 */
using UnityEngine;

public class CargoRandomSkin : MonoBehaviour {
	 public MeshFilter targetCargoMeshFilter;
	 public MeshRenderer targetCargoRenderer;
	 public Mesh[] cargoMeshes;
	 public MeshFilter[] cargoMeshFilters;
	 public Material[] cargoMaterials;
	public int meshIndex;
	public  int materialIndex;
	
	/// <summary>
	/// Unity calls this when the component is added or reset in the editor, filling both targets
	/// from the same object.
	/// </summary>
	public void  Reset (){
		targetCargoMeshFilter=gameObject.GetComponent<MeshFilter>();
		targetCargoRenderer=gameObject.GetComponent<MeshRenderer>();
	}
	void  Start (){
		RandomCargoSkin ();
	}
	
	[ContextMenu("RandomCargoSkin")]
	public void RandomCargoSkin (){
		// Each pick falls in 0 to Length-1: with 3 meshes, a value from 0 to 299 modulo 3 gives 0,
		// 1 or 2.
		if (cargoMeshes.Length>0)meshIndex = Random.Range(0,cargoMeshes.Length*100)%cargoMeshes.Length;
		if (cargoMaterials.Length>0)materialIndex = Random.Range(0,cargoMaterials.Length*100)%cargoMaterials.Length;
		FreshCargo ();
	}
	
	[ContextMenu("FreshCargo")]
	public void FreshCargo (){
		if (cargoMeshes.Length>0) targetCargoMeshFilter.sharedMesh=cargoMeshes [meshIndex];
		if (cargoMaterials.Length>0) targetCargoRenderer.sharedMaterial =cargoMaterials[materialIndex];
	}
	
	[ContextMenu("GetCargoMesh")]
	public void GetCargoMesh ()
	{
		cargoMeshes = new Mesh[cargoMeshFilters.Length];
		for (int i = 0; i < cargoMeshFilters.Length; i++) {
			cargoMeshes [i] = cargoMeshFilters [i].sharedMesh;
		}
	}
}
