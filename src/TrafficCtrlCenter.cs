/*
 * Fills every spline under the CarPath and WalkPath children with evenly spaced cars and
 * pedestrians. Each frame it switches a few of them between visible and ghost mode by their
 * horizontal distance to the player. Start refreshes each spline once and turns off its
 * auto-refresh before spawning, and only then applies activePaths and enableCurvySpline. Update
 * walks the people and car lists in round-robin, detectTimes entries of each per frame. It
 * advances ghosts and flips their state as they enter or leave their show range.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficCtrlCenter : MonoBehaviour {

	public bool activePaths;
	public float creatCarDistance=10f;
	public float creatCarChance=1f;
	public float creatPeopleDistance=10f;
	public float creatPeopleChance=1f;
	public int detectTimes=5;
	public float carShowRange=200f;
	public float peopleShowRange=100f;
	public bool enableCurvySpline=true;
	public CurvySpline[] roadList;
	public CurvySpline[] walkList;
	public GameObject[] carPrefab;
	public GameObject[] peoplePrefab;
	public List<RoadNPCAI> peoples;
	public Transform playerTarget;
	public List<AICar> cars;
	public int peopleIndex=0;
	public int carIndex=0;
	public List<Vector2> activeAreas=new List<Vector2>();
	Vector2 areaSave=new Vector2();
	Vector3 vec1=new Vector3();
	Vector3 vec2=new Vector3();

	// Use this for initialization
	void Start () {
		// The children must be named CarPath and WalkPath; every CurvySpline beneath them is
		// collected.
		roadList=transform.FindChild("CarPath").GetComponentsInChildren<CurvySpline>();
		walkList=transform.FindChild("WalkPath").GetComponentsInChildren<CurvySpline>();
		for(int i=0;i<roadList.Length;i++)
		{
			// Each spline is refreshed before spawning, so its Length is computed before CreatCars
			// and CreatPeople read it.
			roadList[i].RefreshImmediately(true,true,true);
			roadList[i].AutoRefresh=false;
			roadList[i].AutoRefreshLength=false;
			roadList[i].AutoRefreshOrientation=false;
		}
		for(int i=0;i<walkList.Length;i++)
		{
			walkList[i].RefreshImmediately(true,true,true);
			walkList[i].AutoRefresh=false;
			walkList[i].AutoRefreshLength=false;
			walkList[i].AutoRefreshOrientation=false;
		}

		// Spawning runs while the path objects are still in their scene state; activePaths and
		// enableCurvySpline are applied only afterwards.
		CreatCars();
		CreatPeople();
		for(int i=0;i<roadList.Length;i++)
		{
			if(roadList[i].gameObject.activeSelf!=activePaths)
			{
				roadList[i].gameObject.SetActive(activePaths);
			}
			roadList[i].enabled=enableCurvySpline;
		}
		for(int i=0;i<walkList.Length;i++)
		{
			if(walkList[i].gameObject.activeSelf!=activePaths)
			{
				walkList[i].gameObject.SetActive(activePaths);
			}
			walkList[i].enabled=enableCurvySpline;
		}
	}

	void CreatCars()
	{
		GameObject saveCar;
		CurvySpline savePath;
		float nowTF;
		int dir;
		float chance;
		AICar aiCar;
		for(int roadId=0;roadId<roadList.Length;roadId++)
		{
			savePath=roadList[roadId];
			nowTF=0;
			dir=1;
			// chance is the spacing as a fraction of the spline. A spacing of 10 on a 45-unit road
			// gives about 0.222, so cars are placed at 0.222, 0.444, 0.667 and 0.889, and the next
			// step past 1 ends the loop. No car is placed at 0.
			chance=creatCarDistance/savePath.Length;
			while(nowTF<1)
			{
				nowTF+=chance;
				if(nowTF>1)
					break;
				// With int arguments, Random.Range excludes the maximum, so any prefab index can
				// be chosen.
				saveCar=Instantiate(carPrefab[Random.Range(0,carPrefab.Length)]) as GameObject;
				saveCar.transform.parent=transform;
				aiCar=saveCar.GetComponent<AICar>();
				aiCar.nowTF=nowTF;
				aiCar.path=savePath;
				cars.Add(aiCar);
			}
		}
	}

	void CreatPeople()
	{
		GameObject savePeople;
		CurvySpline savePath;
		float nowTF;
		int dir;
		float chance;
		for(int roadId=0;roadId<walkList.Length;roadId++)
		{
			savePath=walkList[roadId];
			nowTF=0;
			dir=1;
			chance=creatPeopleDistance/savePath.Length;
			while(nowTF<1)
			{
				nowTF+=chance;
				if(nowTF>1)
					break;
				savePeople=Instantiate(peoplePrefab[Random.Range(0,peoplePrefab.Length)]) as GameObject;
				savePeople.transform.parent=transform;
				RoadNPCAI roadNpc=savePeople.GetComponent<RoadNPCAI>();
				roadNpc.nowTF=nowTF;
				roadNpc.path=savePath;
				// Random.Range(0,100) returns 0 to 99, so 49 values out of 100 send the walker
				// backwards.
				if(Random.Range(0,100)>50)
					roadNpc.dir=-1;
				peoples.Add(roadNpc);
			}
		}
	}

	void Update()
	{
		// Nothing is updated while TimeManager.scale is zero or no player is assigned.
		if(TimeManager.scale==0f||playerTarget==null)
			return;
		for(int z=0;z<detectTimes;z++)
		{
			if(peoples.Count!=0)
			{
				// Incrementing before the modulo means index 1 is handled first. The modulo wraps
				// the index around the list and keeps it in range if the list gets shorter.
				peopleIndex++;//update the A.I to move to it's path;
				peopleIndex=peopleIndex%peoples.Count;
				// A ghost moves first, so its new position decides whether it becomes visible in
				// this same step.
				if(peoples[peopleIndex].isGhost)
				{//let the ghost move;
					peoples[peopleIndex].GhostMove();
				}
				if(DetectIsInArea(peoples[peopleIndex].GetNowPosition(),peopleShowRange))
				{
					if(peoples[peopleIndex].isGhost)
					{
						peoples[peopleIndex].SetGhost(false);
					}
				}
				else if(!peoples[peopleIndex].isGhost)
				{
					peoples[peopleIndex].SetGhost(true);
				}
			}
			if(cars.Count!=0)
			{
				carIndex++;
				carIndex=carIndex%cars.Count;
				if(cars[carIndex].isGhost)
				{//let the ghost move;
					cars[carIndex].GhostMove();
				}
				if(DetectIsInArea(cars[carIndex].NowPosition(),carShowRange))
				{
					if(cars[carIndex].isGhost)
					{
						cars[carIndex].SetGhost(false);
					}
				}
				else if(!cars[carIndex].isGhost)
				{
					cars[carIndex].SetGhost(true);
				}
			}
		}
	}

	bool DetectIsInActiveArea(Vector2 vec)
	{
		for(int i=0;i<activeAreas.Count;i++)
		{
			if(vec==activeAreas[i])
				return true;
		}
		return false;
	}

	/// <summary>
	/// Zeroing y compares distance on the XZ plane only, so height differences from the player are
	/// ignored.
	/// </summary>
	bool DetectIsInArea(Vector3 position,float distance=50)
	{
		vec1=position;
		vec2=playerTarget.transform.position;
		vec1.y=0;
		vec2.y=0;
		if(Vector3.Distance(vec1,vec2)<distance)//50必须是显示范围;
		{
			return true;
		}
		return false;
	}

	void FreashActiveArea()
	{
		// Rebuilds activeAreas as the single grid cell that holds the player.
		activeAreas.Clear();
		areaSave=GetArea(playerTarget.position);
		activeAreas.Add(areaSave);

	}

	Vector2 GetArea(Vector3 position)
	{
		// 0.0061728396 is 1/162, so x = 400 falls in cell 2 (400/162 ≈ 2.47, truncated). Casting
		// to int truncates toward zero, so x = -100 also falls in cell 0.
		return new Vector2((int)(position.x*0.0061728396f)
		                   ,(int)(position.z*0.0061728396f));
	}
}
