/*
 * Keeps one LoadingManager instance and picks the fish shown on the loading screen. A root-level
 * instance survives scene loads, and any later copy destroys itself in Awake. LoadScene records
 * the previous and the new scene name. Once spawnFish is set, it also calls SpawnFish, which shows
 * one random fish with its caption hidden, before SceneManager loads the scene.
 * ShowLoadingFishText later fills the caption with the translated name of the Fish found under
 * that fish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
    #region Static

    static LoadingManager instance = null;

    public static LoadingManager Instance
    {
        get { return instance; }
    }

    // Scene asked for by the last LoadScene, and the one asked for before it.
    public static string chosenLevel = string.Empty;
    public static string chosenLevelPrev = string.Empty;

    // Set once a level has started; from then on every loading screen shows a fish.
    public static bool spawnFish = false;

    #endregion

    #region Fields

    public List<GameObject> loadingFishes = new List<GameObject>();
    public Text loadingFishText;

    [HideInInspector]
    public GameObject currentLoadingFish;

    #endregion

    #region Methods

    //-------------------------------------------------------
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // DontDestroyOnLoad only works on root objects, so a parented instance stays in its
            // scene and goes when that scene unloads.
            if (transform.parent == null)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
        else
        {
            // The duplicate is removed at once and never registers, so instance keeps pointing at
            // the first copy.
            DestroyImmediate(gameObject);
        }
    }

    //-------------------------------------------------------
    void OnDestroy()
    {
        if (instance == this)
        {
            // Only the registered instance clears the slot, so a later Awake can claim it; a
            // destroyed duplicate leaves it alone.
            instance = null;
        }
    }

    //-------------------------------------------------------
    public static void LoadScene(string sceneName)
    {
        // Example: loading "A" and then "B" leaves chosenLevelPrev "A" and chosenLevel "B".
        chosenLevelPrev = chosenLevel;
        chosenLevel = sceneName;

        Debug.Log("LoadingManager.LoadScene: " + chosenLevelPrev + " -> " + chosenLevel);

        if (instance && spawnFish)
        {
            instance.SpawnFish();
        }

        SceneManager.LoadScene(sceneName);
    }

    //-------------------------------------------------------
    // One fish from the list, picked at random, is shown; the others are hidden.
    public void SpawnFish()
    {
        if (loadingFishText)
        {
            loadingFishText.gameObject.SetActive(false);
        }

        currentLoadingFish = null;
        if (loadingFishes.Count == 0)
        {
            return;
        }

        // The int overload excludes the upper bound, so with three fish chosen is 0, 1 or 2.
        int chosen = Random.Range(0, loadingFishes.Count);
        for (int i = 0; i < loadingFishes.Count; i++)
        {
            if (loadingFishes[i])
            {
                loadingFishes[i].SetActive(i == chosen);
            }
        }
        // A destroyed entry is skipped above but still stored here, and ShowLoadingFishText then
        // returns early on its null check.
        currentLoadingFish = loadingFishes[chosen];
    }

    //-------------------------------------------------------
    // The caption shows the name of the fish on the loading screen.
    public void ShowLoadingFishText()
    {
        if (loadingFishText == null || currentLoadingFish == null)
        {
            return;
        }

        // Passing true also searches inactive children.
        Fish fish = currentLoadingFish.GetComponentInChildren<Fish>(true);
        if (fish == null)
        {
            return;
        }

        loadingFishText.text = Utilities.GetTranslation(fish.fishName);
        loadingFishText.gameObject.SetActive(true);
    }

    #endregion
}
