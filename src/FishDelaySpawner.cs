/*
 * Queues fish spawners and spawns them over several frames in a coroutine, at most
 * maxSpawnPerFrame per frame. Update starts one coroutine when the list is not empty, and
 * spawnIsRun stops a second one from starting until the list is drained.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using BitStrap;

public class FishDelaySpawner : MonoBehaviour
{
  [System.Serializable]
  public struct stFish
  {
    public FishSpawner fishSpawner;

    public stFish(FishSpawner fishSpawner_)
    {
      fishSpawner = fishSpawner_;
    }
  }

  private static FishDelaySpawner instance = null;
  private bool spawnIsRun;

  [ReadOnly]
  public List<stFish> fishes = new List<stFish>();
  public bool isLock;
  public int maxSpawnPerFrame = 5;

  public static FishDelaySpawner Instance
  {
    get
    {
      if (!instance)
      {
        instance = FindObjectOfType<FishDelaySpawner>();
      }

      return instance;
    }
  }

  private void Update()
  {
    if (fishes.Count > 0 && !spawnIsRun)
    {
      spawnIsRun = true;

      StartCoroutine(SpawnAllFish(0.1f));
    }
  }

  public IEnumerator SpawnAllFish(float delay)
  {
    //поскольку на спавн тратится не так много, лучше сразу ставить рыбу в нужные места
    var spawnedThisFrame = 0;

    while (fishes.Count > 0)
    {
      // Walking backwards lets RemoveAt(i) shrink the list without skipping entries, and the outer
      // while loop picks up spawners added while the coroutine was paused.
      for (var i = fishes.Count - 1; i >= 0; i--)
      {
        // With the default of 5, the sixth spawn waits for the next frame; a value of zero or less
        // removes the limit.
        if (maxSpawnPerFrame > 0 && spawnedThisFrame >= maxSpawnPerFrame)
        {
          spawnedThisFrame = 0;
          yield return null;
        }

        spawnedThisFrame++;

        var fish = fishes[i];
        fish.fishSpawner.SpawnFish().Initialize();
        fishes.RemoveAt(i);
      }
    }

    spawnIsRun = false;

    yield break;
  }

  public void AddFish(FishSpawner fishSpawner_)
  {
    fishes.Add(new stFish(fishSpawner_));
  }
}
