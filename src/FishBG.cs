/*
 * Keeps at most one background fish alive by checking every f_UpdateInterval seconds. It drops
 * destroyed entries and, when the list is empty, spawns a fish on a random path from
 * FishPathManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishBG : MonoBehaviour
{
	
	public List<GameObject> listFish;
	
	public string sceneSolo="Solo4";
	
	public float f_UpdateInterval=5;

	void Start ()
	{
		InvokeRepeating("SpawnFish", 0, f_UpdateInterval);
	}

	void SpawnFish()
	{
		int i=19;
		// Removal runs backwards so that RemoveAt does not shift entries still to be checked.
		for(int j = listFish.Count - 1; j >= 0; j--) {
			if(listFish[j] == null) {
				listFish.RemoveAt(j);
			}
		}
		if(listFish.Count < 1)
		{
			int ran=0;
			GameObject go = FishPathManager.getRandomPath(sceneSolo,i,ran,"Solo");
			if(go == null) return;

			GameObject obj=Instantiate(go) as GameObject;
			FishPathManager.addFishToPath(obj,i,null);
			listFish.Add(obj);
		}
	}
}
