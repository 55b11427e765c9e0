/*
 * Gives several FishSpawners one shared sphere trigger. On a PLAYER entry it reactivates the
 * spawners already used and collects the unused ones, then a single coroutine spawns them one
 * after another. Member spawners push their trigger state back through SetShpereColliderEnabled.
 * Editor buttons fill the spawner list, mark the spawners as group members, and arrange them in a
 * grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BitStrap;

public class FishSpawnersGroupCollider : MonoBehaviour
{
    [SerializeField]
    SphereCollider sphereCollider;

    [Header("Spawners Grid")]
    [SerializeField]
    int rows;
    public List<FishSpawner> spawners = new List<FishSpawner>();
    /// <summary>
    /// A scratch list rebuilt on every trigger entry; it holds only the spawners that still have to
    /// spawn.
    /// </summary>
    List<FishSpawner> spawnersToUse = new List<FishSpawner>();

    [SerializeField]
    float distanceX = 5f;
    [SerializeField]
    float distanceY = 5f;
    [SerializeField]
    float randomizer = 3f;
    void Start()
    {
        // Every active spawner gets the group reference, then GetSphereCollider runs when the
        // collider was not assigned.
        for (int i = 0; i < spawners.Count; i++)
        {
            if (spawners[i].isActiveAndEnabled)
            {
                spawners[i].spawnersGroup = this;
                continue;
            }
        }
        if (sphereCollider == null)
        {
            GetSphereCollider();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        DoOnTrigger(col);
    }

    public void DoOnTrigger(Collider col)
    {
        spawnersToUse.Clear();
        for (int i = 0; i < spawners.Count; i++)
        {
            FishSpawner s = spawners[i];
            if (!s.isActiveAndEnabled)
            {
                continue;
            }

            // When everything spawns at start, unused spawners are not collected here.
            if (col.gameObject.HasTag("PLAYER") && !s.wasUsed && !GameController.Instance.spawnAllAtStart)
            {
                spawnersToUse.Add(s);
            }
            else if (col.gameObject.HasTag("PLAYER") && s.wasUsed)
            {
                s.ActivateSpawner(true);
            }
        }

        if(spawnersToUse.Count > 0)
            StartCoroutine(SpawnAllFish(GameController.Instance.newSpawnersDeactivateMethod ? Random.Range(0.4f, 0.7f) : 1f));
    }

    public IEnumerator SpawnAllFish(float delay)
    {
        var _spawnersToUse = new List<FishSpawner>();
        // The coroutine works on its own copy, so a later trigger that clears spawnersToUse does
        // not change a spawn run already going.
        _spawnersToUse.AddRange(spawnersToUse);

        for (int _s = 0; _s < _spawnersToUse.Count; _s++)
        {
            FishSpawner s = _spawnersToUse[_s];
            if (!s.isActiveAndEnabled)
            {
                continue;
            }

            if (!s.wasUsed && s.count > 0)
            {
                // Turned off once the first spawner in the run starts; it comes back on only when
                // a member spawner re-enables it through SetSphereColliderActive.
                sphereCollider.enabled = false;
                s.wasUsed = true;
                if (FishSpawner.useWelteriaSpawn)
                {
                    while (FishDelaySpawner.Instance.isLock)
                    {
                        yield return 0.01f;
                    }

                    FishDelaySpawner.Instance.isLock = true;
                    for (int i = 0; i < s.count; i++)
                        FishDelaySpawner.Instance.AddFish(s);
                    FishDelaySpawner.Instance.isLock = false;
                    // The queued path hands every fish to FishDelaySpawner and moves on to the
                    // next spawner.
                    continue;
                }
                else
                {
                    for (int i = 0; i < s.count; i++)
                    {
                        var f = s.SpawnFish();

                        f.Initialize();

                        // Spawners take turns, so two spawners with 3 fish each and delay 1 take
                        // about 6 seconds in all.
                        yield return new WaitForSeconds(delay);
                    }
                }

                s.CheckBehaviorDistanceQuick();
                s.CheckBehaviorDistance();
            }
            else
            {
                // Skips a spawner already used or empty and moves on to the later spawners in the
                // list.
                continue;
            }
        }
    }

#region Editor

    [Button]
    public void FillSpawners()
    {
        // GetComponentsInChildren by default returns only active children, so inactive spawners
        // are left out of the list.
        spawners = GetComponentsInChildren<FishSpawner>().ToDynList();
    }

    [Button]
    public void InitilizeSpawners()
    {
        for (int i = 0; i < spawners.Count; i++)
        {
            spawners[i].useColliderGroup = true;
            // Each spawner's own collider is turned off so that only the group trigger reacts to
            // the player.
            spawners[i].GetComponent<SphereCollider>().enabled = false;
        }
    }

    [Button]
    public void PlaceSpawnersInGrid()
    {
        int spawnersCount = spawners.Count;
        // Columns are the spawner count divided by rows, at least 1; with 10 spawners and 3 rows
        // that gives 3 columns and 4 rows of 3, 3, 3 and 1.
        int columns = Mathf.Max(1, spawnersCount / Mathf.Max(1, rows));
        // Integer division truncates toward zero, so 3 columns give -3 / 2 = -1, and the grid
        // starts at -5 on both x and z with distance 5.
        Vector3 firstPosition = new Vector3(-columns / 2 * distanceX, 0, -columns / 2 * distanceY);
        Vector3 currentPos = firstPosition;
        int totalSpawners = 0;
        // Every row places columns spawners; the last row stops at the end of the list.
        while (totalSpawners < spawnersCount)
        {
            for (int j = 0; j < columns && totalSpawners < spawnersCount; j++)
            {
                spawners[totalSpawners].transform.localPosition = currentPos;
                currentPos.x += distanceX;
                totalSpawners++;
            }
            currentPos.x = firstPosition.x;
            // Rows advance along z by distanceY, while columns advance along x.
            currentPos.z += distanceY;
        }
    }

    [Button]
    public void RandomisePositions()
    {
        for (int i = 0; i < spawners.Count; i++)
        {
            // Adds an offset of up to randomizer on x and z to the current position, so repeated
            // presses keep adding up.
            Vector3 randomtOffset = new Vector3(Random.Range(-randomizer, randomizer), 0, Random.Range(-randomizer, randomizer));
            spawners[i].transform.localPosition += randomtOffset;
        }
    }

    [Button]
    public void ShuffleList()
    {
        // The order of the list sets the order in which the group's coroutine spawns its spawners.
        vp_Utility.RandomizeList(spawners);
    }

    [Button]
    public void GetSphereCollider()
    {
        sphereCollider = GetComponent<SphereCollider>();
    }

    public void SetShpereColliderEnabled(bool value)
    {
        sphereCollider.enabled = value;
    }

#endregion
}
