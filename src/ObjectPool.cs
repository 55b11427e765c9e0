/*
 * Keeps inactive Fish instances in per-prefab lists so fish can be parked and later restored with
 * their state. GetFish hands out a pooled or new instance. ReturnFish deactivates a fish, files it
 * back by name and returns an stFishCopy snapshot whose objectGroupID indexes objects;
 * GetFish(stFishCopy) later takes an instance from that group and applies the snapshot.
 * SetFishActive swaps slots between a live fish list and a parallel snapshot list. The static
 * Instance finds the scene's pool on first use and prefills it when the game controller enables
 * fish pooling.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ObjectPool : MonoBehaviour
{
    private static ObjectPool instance = null;

    /// <summary>
    /// A snapshot of one fish's state, filled by Fish.FillFishCopy and read back by
    /// Fish.SetParamFromCopy. An objectGroupID of -1 means the slot holds no snapshot.
    /// </summary>
    [System.Serializable]
    public struct stFishCopy
    {
        public int        objectGroupID;
        public Vector3    position;
        public Quaternion rotation;
        public Vector3    scale;
        public float      weight;
        public float      length;
        public float      strength;
        public bool       isYoung;

        public int                 baitSize;
        public Fish.WatchStyle     watchStyle;

        public float               startStrength;
        public Vector2             durabilityStartRange;
        public float               durabilityStart;

        public Vector3             fishSpeed;
        public float               hungerLevel;
        public float               jumpTimer;
        public float               jumpGravity;
        public Vector2             jumpRotateSpeed;
        public bool                notPulling;
        public float               notPullingTimer;
        public float               durabilityFightSpeed;
        public float               durabilityJerkFactor;
        public float               durabilityJerkSpeed;
        public float               durabilityHandsRotationFactor;

        public float               changeDirectionDelay;
        public Vector3             targetDirection;

        public float               nextBaitEvaluation; 

        internal Transform parent;

        internal float aggressivenessFight;
        internal float depthAggressivenessFight;
        internal float fromPlayerAggressiveness;
        internal Fish.DepthStyle normalDepthStyle;
        internal float normalDepthLevel;
        internal Fish.DepthStyle fightDepthStyle;
        internal float fightDepthLevel;
        internal float aggressiveness;
        internal float depthAggressiveness;
        internal bool useJumps;
        internal bool useFightJumps;
        internal float durabilityCurrent;      
        internal float lastTargetTime;
        internal float waterInteractive_Multiplier;

        internal float depthSensorCheckTimer;
        internal bool isFighting;
        internal float waterDepth;

        internal Vector3 terrainLevel;
        internal Transform terrainTransform;
        internal float nextTerrainCheck;

        internal bool isWatchingFish;
        internal float distanceToBait;

        public FishSpawner fishSpawner;

        internal bool disableLogic;

        internal bool isInSearchDistance;

        internal bool isBoatUpdate;

        public void Init(Fish fish, int objectGroupID_ = -1)
        {
            // Only the group index is stored; the default -1 marks the snapshot as having no pool
            // group.
            objectGroupID = objectGroupID_;
        }

        public bool IsBehaviorDistance(FishingPlayer fishingPlayer)
        {
            // A fish that is fighting always counts as in range.
            if(isFighting)
            {
                return true;
            }

            // Distance is measured from the underwater camera while it is on, otherwise from the
            // first-person camera.
            float dist = Vector3.Distance ( fishingPlayer.underwaterCamera.isTurnedOn ? fishingPlayer.underwaterCamera.transform.position :  fishingPlayer.ufpsCamera.transform.position, position);

            // distanceToBait stays -1 unless the player has hands, no hooked fish, and the bait is
            // on the water.
            distanceToBait = -1;
            if (fishingPlayer.currentHands && !fishingPlayer.fish && fishingPlayer.currentHands.bait.isOnWater)
			{
                distanceToBait = Vector3.Distance ( fishingPlayer.currentHands.bait.transform.position, position);
            }

            // In search range means within the player's behaviour distance or within 70 units of
            // the bait. With hunter vision the fish must also be closer than 110 units, so a
            // camera distance of 120 with the bait 50 away is in search range but returns false.
            // Without hunter vision the result is false when the spawner hides others during a
            // fight and a fish is hooked.
            isInSearchDistance = dist < fishingPlayer.currentFishDistanceBehavior || (distanceToBait > -1 && distanceToBait < 70);
            bool result = false;
            if (fishingPlayer.isHunterVisionOn)
            {
                result = isInSearchDistance && dist < 110;
            }
            else if (!fishSpawner.hideOtherDuringFight || !fishingPlayer.fish)
            {
                result = isInSearchDistance;
            }

            return result;
        }
    }

    [System.Serializable]
    public struct stObject
    {
        public Fish fishPrefab;
        public int  startSize;
        public Transform parent;
        public List<Fish> fishes;

        public stObject(Fish fishPrefab_, int startSize_, Transform parent_)
        {
            fishPrefab = fishPrefab_;
            startSize = startSize_;
            parent = parent_;
            fishes = new List<Fish>();

            // startSize fish are spawned at once, so a pool made with size 1 holds one ready
            // instance.
            SpawnAllFish();
        }

        public void SpawnAllFish()
        {
            for (int n = 0; n < startSize; n++)
            {
                fishes.Add(CreateNewFish());
            }
        }

        Fish CreateNewFish()
        {
            Fish fish    = Object.Instantiate(fishPrefab, parent);
            Debug.Log("WELTERIA Create new fish " + fishPrefab.name);
            // The clone is renamed to the prefab name because ReturnFish matches pools by name.
            fish.name    = fishPrefab.name;

            // Spawned fish are counted in the statistics only while fish pooling is on.
            if(GameController.Instance.useFishesPool)
            {
                welteriaStatistic.AddSpawnedFish();
            }       
            return fish;
        }

        public Fish GetFish()
        {
            // Takes the first stored fish; an empty pool instantiates a new one instead.
            if (fishes.Count > 0)
            {
                Fish fish = fishes[0];
                fishes.Remove(fish);

                return fish;
            }
            else
            {
                return CreateNewFish();
            }
        }

        internal void Add(Fish fish)
        {
            fishes.Add(fish);
            // Reparenting puts the returned fish back under the pool's parent.
            fish.transform.parent = parent;
        }
    }

    /// <summary>
    /// Pools are structs, but every copy shares the same fishes list, so adding or removing fish
    /// through a copied element still changes the stored pool.
    /// </summary>
    public List<stObject> objects;

    static public ObjectPool Instance
    {
        get
        {
            // Lookup and prefill happen on first access while instance is unset. Prefilling
            // through foreach copies works because the copies share each pool's list.
            if(!instance)
            {
                 instance = FindObjectOfType<ObjectPool>();
                 if (GameController.Instance.useFishesPool)
                 {
                     foreach (var obj in instance.objects)
                     {
                         obj.SpawnAllFish();
                     }
                 }
            }
            return instance;
        }
    }

    public Fish GetFish(Fish fishPrefab)
    {
        // Pools are matched by prefab reference. An unknown prefab gets a new pool under this
        // object with one instance, which is then taken out and activated.
        for (int n = 0; n < objects.Count; n++)
        {
            if (fishPrefab == objects[n].fishPrefab)
            {
                return objects[n].GetFish();
            }
        }
        stObject newFishPool = new stObject(fishPrefab, 1, transform);
        objects.Add(newFishPool);
        
        Fish fish = newFishPool.GetFish();
        fish.gameObject.SetActive(true);
        return fish;
    }

    public Fish GetFish(stFishCopy fishCopy)
    {
        // objectGroupID must be a valid index into objects; SetFishActive filters out -1 before
        // calling this. A fish that was never initialized gets the snapshot's spawner and is
        // initialized before the snapshot state is applied.
        Fish fish =  objects[fishCopy.objectGroupID].GetFish();
        if (!fish.isInitialized)
        {
            fish.fishSpawner = fishCopy.fishSpawner;
            fish.Initialize();
        }
        
        fish.SetParamFromCopy(fishCopy);      
        fish.gameObject.SetActive(true);
      
        return fish;
    }
    
    public stFishCopy ReturnFish(Fish fish, bool returnCopy = true)
    {
        // The fish is deactivated first, then matched to a pool by name, which works because
        // CreateNewFish names instances after their prefab.
        fish.gameObject.SetActive(false);
        for (int n = 0; n < objects.Count; n++)
        {
            if (fish.name == objects[n].fishPrefab.name)
            {
                var copy = new stFishCopy();
                copy.objectGroupID = -1;

                // Without returnCopy the result keeps objectGroupID -1, so the fish cannot be
                // restored from it later.
                if(returnCopy)
                {
                    copy.objectGroupID = n;
                    fish.FillFishCopy(ref copy);
                }
                
                objects[n].Add(fish);

                return copy;
            }
        }

        // A fish with no matching pool becomes the prefab of a new, empty pool, and its snapshot
        // refers to the index of that newly appended pool.
        stObject newFishPool = new stObject(fish, 0, transform);
        objects.Add(newFishPool);

        var copy2 = new stFishCopy();
        copy2.objectGroupID = -1;

        if(returnCopy)
        {
            copy2.objectGroupID = objects.Count - 1;
            fish.FillFishCopy(ref copy2);
        }
        newFishPool.Add(fish);
        return copy2;
    }

    public void SetFishActive(ref List<Fish> fishList, ref List<stFishCopy> fishCopies, int fishIndex, bool show)
    {
        if (show)
        {
            // A slot that holds no snapshot is left untouched.
            if (fishCopies[fishIndex].objectGroupID == -1)
            {
                return;
            }

            fishList[fishIndex] = GetFish(fishCopies[fishIndex]);       
            // The snapshot slot is cleared so the same fish is not restored twice.
            fishCopies[fishIndex] = new stFishCopy { objectGroupID = -1 };
        }
        else 
        {
            if (!fishList[fishIndex])
            {
                return;
            }
            
            // The snapshot list is padded with empty entries so that fishIndex is valid in it. For
            // example, 5 fish and 2 snapshots gives 3 added entries with id -1.
            SetSameSizeInCopyList(ref fishCopies, fishList.Count);          
            fishCopies[fishIndex] = ReturnFish(fishList[fishIndex]);
            fishList[fishIndex] = null;
        }
    }

    private void SetSameSizeInCopyList(ref List<stFishCopy> fishCopies, int size)
    {
        while(fishCopies.Count < size)
        {
            stFishCopy copy = new stFishCopy();
            copy.objectGroupID = -1;

            fishCopies.Add(copy);
        }
    }
}
