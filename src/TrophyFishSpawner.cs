/*
 * Fills a trophy room with fish on start. Spawn point renderers are hidden first. Without a loaded
 * profile every listed prefab spawns. With a profile, each definition's prefab spawns only if it
 * was caught, is available and matches this room's isSaltwater. Each fish goes to a random spawn
 * point, so several fish can share one point.
 */
using UnityEngine;
using BitStrap;
using System.Collections.Generic;

public class TrophyFishSpawner : MonoBehaviour{
	
	public bool isSaltwater = false;

	public List<Transform> spawnPoints = new List<Transform>();
	public List<Fish> fishPrefabs = new List<Fish>();
	
	private void Awake(){
		for(int i = 0;i < spawnPoints.Count;i++){
			spawnPoints[i].GetComponent<MeshRenderer>().enabled = false;
		}

		if(GlobalSettings.Instance.saveManager.isProfileLoaded == false){
			for(int i = 0;i < fishPrefabs.Count;i++){
				SpawnFish(fishPrefabs[i]);
			}					
		}else{
			for(int i = 0;i < GlobalSettings.Instance.fishManager.fishDefinitions.Count;i++){
				SpawnFish(GlobalSettings.Instance.fishManager.fishDefinitions[i].fishPrefab);
			}
		}
	}
		
	public void SpawnFish(Fish fishPrefab)
	{
		FishManager.FishDefinition fishDefinition = null;

		if(GlobalSettings.Instance.saveManager.isProfileLoaded){			
			fishDefinition = GlobalSettings.Instance.fishManager.GetFishDefinition(fishPrefab.species);
			if(fishDefinition == null){
				return;
			}
			if(fishDefinition.caughtCount == 0 || fishDefinition.isAvailable == false){
				return;
			}
			if(isSaltwater != fishDefinition.fishPrefab.isSaltwater){
				return;
			}
		}

		Fish fish = null;
		
		fish = Instantiate(fishPrefab);		
		// spawnPoints must not be empty once any fish spawns.
		fish.transform.parent = spawnPoints[Random.Range(0,spawnPoints.Count)];
		fish.transform.localPosition = Vector3.zero;
		fish.InitializeTrophyRoom(fishDefinition);
	}
}
