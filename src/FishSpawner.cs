/*
 * Spawns and tracks a group of fish at its own position. The fish come from direct instantiation,
 * from ObjectPool, or from a queue in FishDelaySpawner. A player entering its sphere trigger, or a
 * FishSpawnersGroupCollider acting for it, starts SpawnAllFish. When spawning is done, a distance
 * coroutine runs. While the player is farther than the allowed range from startPosition, it hides
 * the fish and shuts the spawner down. Once the player is in range, it repeatedly asks each fish
 * to check its behaviour distance. wasUsed keeps the spawner from spawning twice until
 * DestroyAllFish clears it. All collider toggling goes through SetSphereColliderActive, which
 * hands the work to the group when one is used.
 */
using LE_LevelEditor.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using BitStrap;

public class FishSpawner : MonoBehaviour
{
    /// <summary>
    /// COUNT stands for no species chosen; Start sets it only in the fishery editor game.
    /// </summary>
    [ReadOnly]
    public Fish.Species species = Fish.Species.COUNT;

    public Fish fishPrefab;
    public List<Fish> fishPrefabs = new List<Fish>();
    public List<Fish> fishPrefabsDLC = new List<Fish>();
    public int count = 1;
    public bool fastDurabilityDrain;
    public bool hideOtherDuringFight;
    public float maxFishAwayDistance = 500;
    public float fishSizeMultiplier = 1f;
    /// <summary>
    /// Set once spawning starts and cleared only by DestroyAllFish, so repeated trigger entries
    /// reactivate the spawner instead of spawning again.
    /// </summary>
    public bool wasUsed;
    public List<Fish> fishList = new List<Fish>();
    /// <summary>
    /// When pooling is on, this list is read with the same index as fishList, entry for entry.
    /// </summary>
    public List<ObjectPool.stFishCopy> fishCopies = new List<ObjectPool.stFishCopy>();

    public bool spawnersParent;
    public bool alwaysSpawn;
    public bool spawnAtStart;

    /// <summary>
    /// Tracked only under newSpawnersDeactivateMethod, so that only one distance coroutine runs at
    /// a time.
    /// </summary>
    Coroutine checkBehaviorCoroutine;
    public SphereCollider sphereCollider;
    [HideInInspector]
    public FishSpawnersGroupCollider spawnersGroup;
    [Header("ColldierGroup")]
    public bool useColliderGroup;

    #region for editor

    /// <summary>
    /// Static, so it switches every spawner between direct spawning and the FishDelaySpawner queue
    /// at once.
    /// </summary>
    public static bool useWelteriaSpawn = false;

    #endregion

    /// <summary>
    /// Every distance check measures from here rather than from the current transform.
    /// </summary>
    private Vector3 startPosition = Vector3.zero;
    private void Awake()
    {
        if (GameController.Instance.useFishesPool)
        {
            // Fish already serialized into fishList each get a blank copy, keeping both lists the
            // same length.
            for (int i = 0; i < fishList.Count; i++)
            {
                fishCopies.Add(new ObjectPool.stFishCopy());
            }
        }

        sphereCollider = GetComponent<SphereCollider>();
        SetSphereColliderActive(true);

        startPosition = transform.position;
        // Inside the fishery editor the trigger stays off and the marker mesh is kept for editing.
        if (FisheryEditor.Instance != null)
        {
            SetSphereColliderActive(false);
            return;
        }

        if (!spawnersParent)
        {
            // Outside the editor, a single spawner drops its child marker mesh; a spawner that is
            // a parent of others keeps it.
            DestroyImmediate(GetComponentInChildren<MeshRenderer>().gameObject);
        }
    }

    void Start()
    {
        if (GlobalSettings.Instance != null && !spawnersParent)
        {
            //different editor
            if (GameController.Instance != null && GameController.Instance.fisheryEditorGame)
            {
                // The level-editor object stores the fish definition index in x and the fish count
                // in y; a negative index means no species.
                var specieIndex = (int)GetComponent<LE_Object>().CustomProperties.x;
                if (specieIndex >= 0)
                {
                    species = GlobalSettings.Instance.fishManager.fishDefinitions[specieIndex].fishPrefab.species;
                }
                else
                {
                    species = Fish.Species.COUNT;
                }

                // A species that was never caught gets count 0, so no fish will spawn from this
                // spawner.
                if (species < Fish.Species.COUNT
                    && GlobalSettings.Instance.fishManager.GetFishDefinition(species).caughtCount > 0)
                {
                    fishPrefab = GlobalSettings.Instance.fishManager.GetFishDefinition(species).fishPrefab;
                    count = (int)GetComponent<LE_Object>().CustomProperties.y;
                }
                else
                {
                    Debug.LogError("Fish not unlocked: " + species);
                    count = 0;
                }
            }
            else
            {
                species = Fish.Species.COUNT;
            }
        }
    }

    public void CheckBehaviorDistance()
    {
        // The old method starts a fresh coroutine on every call, while the new one reuses the
        // running one.
        if (GameController.Instance.newSpawnersDeactivateMethod)
        {
            if (checkBehaviorCoroutine == null)
            {
                checkBehaviorCoroutine = StartCoroutine(CheckBehaviorDistanceCoroutine());
            }
        }
        else
        {
            StartCoroutine(CheckBehaviorDistanceCoroutine());
        }
    }

    public void ActivateSpawner(bool activate)
    {
        if (!GameController.Instance.newSpawnersDeactivateMethod)
        {
            return;
        }

        // The trigger is armed while the spawner is inactive, so that a returning player can
        // reactivate it through DoOnTrigger.
        SetSphereColliderActive(!activate);
        if (activate)
        {
            if (checkBehaviorCoroutine == null)
            {
                checkBehaviorCoroutine = StartCoroutine(CheckBehaviorDistanceCoroutine());
            }
        }
        else
        {
            if (checkBehaviorCoroutine != null)
            {
                StopCoroutine(checkBehaviorCoroutine);
                checkBehaviorCoroutine = null;
            }
            DestroyAllFish();
        }
    }

    public IEnumerator CheckBehaviorDistanceCoroutine()
    {
        while (true)
        {
            // The threshold is the player's fish behaviour distance plus maxFishAwayDistance; for
            // example 100 + 500 means the player must be more than 600 units from startPosition.
            if (Vector3.Distance(startPosition, GameController.Instance.fishingPlayer.transform.position) > GameController.Instance.fishingPlayer.fishDistanceBoatBehavior + maxFishAwayDistance)
            {
                if (!GameController.Instance.useFishesPool)
                {
                    for (int i = 0; i < fishList.Count; i++)
                    {
                        // Fish that are fighting or under boat update stay active even when the
                        // player is far away.
                        if (!fishList[i].isFighting && !fishList[i].isBoatUpdate)
                        {
                            fishList[i].gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < fishList.Count; i++)
                    {
                        if (!fishCopies[i].isFighting)
                        {
                            if (!fishCopies[i].isBoatUpdate)
                            {
                                ObjectPool.Instance.SetFishActive(ref fishList, ref fishCopies, i, false);
                            }
                        }
                    }
                }

                // Under the new method this stops the running coroutine through
                // checkBehaviorCoroutine and destroys all fish; under the old method it returns at
                // once, and the loop waits and checks again.
                ActivateSpawner(false);

                yield return new WaitForSeconds(Random.Range(GameController.Instance.fishSpawnersDisabledDelay.x, GameController.Instance.fishSpawnersDisabledDelay.y));
            }
            else
            {
                break;
            }
        }

        // Reached once the player is within range, this loop then repeats for as long as the
        // coroutine runs.
        while (true)
        {
            if (GameController.Instance.quickCheckBehaviorDistance)
            {
                for (int i = 0; i < fishList.Count; i++)
                {
                    // A missing or destroyed fish entry falls back to its stored copy, which
                    // brings the fish back from the pool once the player is close enough.
                    if (fishList[i])
                        fishList[i].CheckBehaviorDistance();
                    else if (fishCopies[i].IsBehaviorDistance(GameController.Instance.fishingPlayer))
                        ObjectPool.Instance.SetFishActive(ref fishList, ref fishCopies, i, true);

                }
            }
            yield return new WaitForSeconds(Random.Range(GameController.Instance.fishSpawnersEnabledDelay.x, GameController.Instance.fishSpawnersEnabledDelay.y));
        }
    }

    [Button]
    public void CheckBehaviorDistanceQuick()
    {
        for (int i = 0; i < fishList.Count; i++)
        {
            if (fishList[i])
                fishList[i].CheckBehaviorDistance();
        }
    }

    Fish GetFishPrefab()
    {
        // DLC prefabs take priority, then the single fishPrefab when the list is empty;
        // Random.Range with ints excludes the upper bound, so every index can be picked.
        if (fishPrefabsDLC.Count > 0)
        {
            return fishPrefabsDLC[Random.Range(0, fishPrefabsDLC.Count)];
        }
        if (fishPrefabs.Count == 0)
        {
            return fishPrefab;
        }
        return fishPrefabs[Random.Range(0, fishPrefabs.Count)];
    }
    public Fish SpawnFish()
    {
        Fish spawnedFish = null;
        if (GameController.Instance.useFishesPool)
        {
            spawnedFish = ObjectPool.Instance.GetFish(GetFishPrefab());
        }
        else
        {
            spawnedFish = Instantiate(GetFishPrefab());
        }
        // Each fish starts at the spawner's origin as its child and keeps a reference back to this
        // spawner.
        spawnedFish.transform.parent = transform;
        spawnedFish.transform.localPosition = Vector3.zero;
        spawnedFish.fastDurabilityDrain = fastDurabilityDrain;
        spawnedFish.fishSpawner = this;

        fishList.Add(spawnedFish);
        return spawnedFish;
    }

    public void SpawnStart(int amount)
    {
        if (wasUsed) return;
        // Each call uses up count, so with count 5, SpawnStart(3) spawns 3 fish and leaves 2, and
        // the next SpawnStart(3) spawns only 2; wasUsed is not set here.
        if (amount > count) amount = count;
        for (int i = 0; i < amount; i++)
        {
            SpawnFish();
        }

        count -= amount;
    }

    public IEnumerator SpawnAllFish(float delay)
    {
        if (SceneManager.GetActiveScene().name != "FisheryEditor" && !wasUsed && count > 0)
        {
            // In group mode the group owns the trigger, so this spawner's collider is left to the
            // group.
            if (!useColliderGroup)
            {
                SetSphereColliderActive(false);
            }
            // Set before the first yield, so a second trigger entry during the delayed spawning
            // does not start another run.
            wasUsed = true;
            if (!useWelteriaSpawn)
            {
                for (int i = 0; i < count; i++)
                {
                    var f = SpawnFish();

                    f.Initialize();

                    // Fish appear one per delay, so 4 fish with delay 0.5 finish after about 2
                    // seconds, and only then do the distance checks start.
                    yield return new WaitForSeconds(delay);
                }

                CheckBehaviorDistanceQuick();
                CheckBehaviorDistance();
            }
            else
            {
                // isLock is a plain flag shared by all spawners; yielding a float waits one frame
                // and then tests the flag again.
                while (FishDelaySpawner.Instance.isLock)
                {
                    yield return 0.01f;
                }

                FishDelaySpawner.Instance.isLock = true;
                for (int i = 0; i < count; i++)
                    FishDelaySpawner.Instance.AddFish(this);
                FishDelaySpawner.Instance.isLock = false;
            }
        }
    }

    public void DestroyAllFish()
    {
        // Re-arms the trigger and clears wasUsed so the next player entry spawns again; count is
        // left as it is.
        SetSphereColliderActive(true);

        wasUsed = false;
        for (int i = 0; i < fishList.Count; i++)
        {
            if (GameController.Instance.useFishesPool)
            {
                ObjectPool.Instance.ReturnFish(fishList[i], false);
            }
            else
            {
                Destroy(fishList[i].gameObject);
            }
        }

        fishList.Clear();
    }

    public IEnumerator InitializeAllFish(float delay)
    {
        // Initializes fish already in fishList, such as those from SpawnStart, and marks the
        // spawner as used.
        if (SceneManager.GetActiveScene().name != "FisheryEditor" && !wasUsed && count > 0)
        {
            Debug.Log("Initialize FishSpawner");
            SetSphereColliderActive(false);
            wasUsed = true;

            for (int i = 0; i < fishList.Count; i++)
            {
                fishList[i].Initialize();

                yield return new WaitForSeconds(delay);
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        Debug.Log("FISHSPAWENER-----------------------FISHSPAWENER_ONTRIGGER-------------------------FISHSPAWENER");
        // In group mode this trigger is ignored, because the group collider calls DoOnTrigger
        // instead.
        if (!useColliderGroup)
        {
            DoOnTrigger(col);
        }
    }

    public void DoOnTrigger(Collider col)
    {
        // The first PLAYER entry spawns fish unless everything spawns at start; later entries only
        // reactivate the spawner.
        if (col.gameObject.HasTag("PLAYER") && !wasUsed && !GameController.Instance.spawnAllAtStart)
        {
            StartCoroutine(SpawnAllFish(GameController.Instance.newSpawnersDeactivateMethod ? Random.Range(0.4f, 0.7f) : 1f));
        }
        else if (col.gameObject.HasTag("PLAYER") && wasUsed)
        {
            ActivateSpawner(true);
        }
    }

    public void HideOtherDuringFight(Fish fish, bool hide)
    {
        if (hideOtherDuringFight)
        {
            for (int i = 0; i < fishList.Count; i++)
            {
                // Every fish except the one passed in is hidden or shown again.
                if (fishList[i] != fish)
                {
                    if (GameController.Instance.useFishesPool)
                    {
                        ObjectPool.Instance.SetFishActive(ref fishList, ref fishCopies, i, !hide);
                    }
                    else
                    {
                        fishList[i].gameObject.SetActive(!hide);
                    }
                }
            }
        }
    }

    void SetSphereColliderActive(bool value)
    {
        // Without its own collider the spawner changes nothing, not even the group collider.
        if (sphereCollider == null) return;
        // In group mode the spawner's own collider is always kept off, and the requested state
        // goes to the shared group collider.
        if (useColliderGroup)
        {
            if (spawnersGroup != null)
            {
                spawnersGroup.SetShpereColliderEnabled(value);
            }
            sphereCollider.enabled = false;
        }
        else
        {
            sphereCollider.enabled = value;
        }
    }

    #region Editor

    [Button]
    public void SpawnAllFish()
    {
        // This editor version spawns every fish at once, with no delay and no Initialize call, and
        // records the current position as startPosition.
        if (wasUsed) return;
        if (spawnersParent) return;

        startPosition = transform.position;

        SetSphereColliderActive(false);

        wasUsed = true;
        for (int i = 0; i < count; i++)
        {
            SpawnFish();
        }
    }

    public void InitializeAllFish()
    {
        for (int i = 0; i < fishList.Count; i++)
        {
            fishList[i].Initialize();

            // Unless alwaysSpawn is set, each fish is hidden right after Initialize and waits for
            // the distance checks to show it.
            if (!alwaysSpawn)
            {
                if (GameController.Instance.useFishesPool)
                {
                    ObjectPool.Instance.SetFishActive(ref fishList, ref fishCopies, i, false);
                }
                else
                {
                    fishList[i].gameObject.SetActive(false);
                }
            }
        }
    }

    [Button]
    public void SpawnAllFishParent()
    {
        if (!spawnersParent) return;
        // GetComponentsInChildren also returns this spawner, but its own SpawnAllFish call returns
        // early because spawnersParent is set.
        var all = GetComponentsInChildren<FishSpawner>();
        for (int i = 0; i < all.Length; i++)
        {
            all[i].SpawnAllFish();
        }
    }

    [Button]
    public void DestroyAllFishParent()
    {
        if (!spawnersParent) return;
        var all = GetComponentsInChildren<FishSpawner>();
        for (int i = 0; i < all.Length; i++)
        {
            all[i].DestroyAllFish();
        }
    }

    public void DeactivateAllFish(bool deactivate)
    {
        for (int i = 0; i < fishList.Count; i++)
        {
            if (GameController.Instance.useFishesPool)
            {
                // The flag is inverted, so true hides the fish and false shows them.
                ObjectPool.Instance.SetFishActive(ref fishList, ref fishCopies, i, !deactivate);
            }
            else
            {
                fishList[i].gameObject.SetActive(!deactivate);
            }
        }
    }

    [Button]
    public void CheckIsUnderTerrain()
    {
        RaycastHit h = new RaycastHit();
        // Casts down up to 100 units from half a unit below the spawner and logs an error when
        // nothing is hit.
        if (!Physics.Raycast(transform.position + Vector3.down * 0.5f, Vector3.down, out h, 100))
        {
            Debug.LogError("CheckIsUnderTerrain " + name);
        }
    }
    #endregion
}
