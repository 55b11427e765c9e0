/*
 * Collects debug statistics about fishing and the fish in the scene, and shows some of them in UI
 * texts and a log window. The static Instance finds the scene object on first use and runs Init.
 * Every static entry point first checks Instance and returns quietly when none exists. Spawn
 * counts, active counts per weight band and named timers build up on that instance.
 * ShowFishStatistics gathers bait ranges and per-species length and weight figures on demand, and
 * Update keeps the bait height text current.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BitStrap;

public class welteriaStatistic : MonoBehaviour
{
    [System.Serializable]
    public struct stTimer
    {
        [SerializeField]
        public string name;
        [SerializeField]
        public float  deltaTime;
        [SerializeField]
        public int    counter;

        public float  startTime;
        public float  endTime;

        /// <summary>
        /// A new timer sets startTime and endTime to now; deltaTime stays 0 until End records the
        /// elapsed time.
        /// </summary>
        public stTimer(string name)
        {
            this.name = name;
            startTime = Time.time;
            endTime   = Time.time;
            counter   = 0;
            deltaTime = 0;
        }
        public void End()
        {
            endTime   = Time.time;
            deltaTime = endTime - startTime;
        }
        public void AddToCountr(int num)
        {
            counter += num;
        }
    }

    [System.Serializable]
    public struct stFishesWeight
    {
        /// <summary>
        /// rang is a display string combining the band's count with its weight bounds, rebuilt by
        /// AddActiveFish.
        /// </summary>
        [SerializeField]
        public string rang;
        [SerializeField]
        public int    nActive;
    }   

    public welteriaFishPanel fishPanel;
    public Text         baitPosY;
    public Text         baitRange;
    public Text         spinnigMethod;

    [ReadOnly]
    public int              numSpawnPoints;
    [ReadOnly]
    [SerializeField]
    public int              numSpawnFish;
    [SerializeField]
    [ReadOnly]
    private int             numActiveFish;

    /// <summary>
    /// Holds one entry per weight band, indexed like fishManager.hookToFishWeight; Init creates 18
    /// of them.
    /// </summary>
    [SerializeField]
    private stFishesWeight[] numActiveFishInBaitSize;

    [SerializeField]
    public List<stTimer>     timers = new List<stTimer>();

    public LogsWindow        logsWindow;

    public Bait             activeBait;

    public FishDebugMarker  fishDebugMarkerPrefab;

    private static welteriaStatistic instance = null;

    void Awake()
    {
        // The statistics object persists across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    [Button]
    public void ShowFishStatistics()
    {
        // The log window is optional; without it the lines go only to the console.
        if (logsWindow)
        {
            logsWindow.ShowWindow(true);
            logsWindow.text.text = string.Empty;
        }

        HUDMultiplayer hud = FindObjectOfType<HUDMultiplayer>();

        Bait[] baits = FindObjectsOfType<Bait>();
        foreach (Bait bait in baits)
        {
            string text = bait.name + " length range = " + bait.fishLengthRange + ", weight range = " + bait.fishWeightRang;
            if (logsWindow)
            {
                logsWindow.text.text += text + " \n";
            }
            Debug.Log("<color=blue>" + text + " </color>");
        }

        

        Debug.Log("<color=blue>-----------------------------------------------</color>");

        Fish[]      fishes = FindObjectsOfType<Fish>();
        // Fish are grouped by species, and each list keeps the order in which fish were found.
        Dictionary<Fish.Species, List<Fish>> specieses = new Dictionary<Fish.Species, List<Fish>>();
        foreach (Fish fish in fishes)
        {
            List<Fish> fishList;
            if (!specieses.TryGetValue(fish.species, out fishList))
            {
                specieses[fish.species] = new List<Fish>();
            }
            specieses[fish.species].Add(fish);
        }

        foreach (List<Fish> fishList in specieses.Values)
        {
            // Each Vector3 holds (min, sum, max), and the sum becomes the mean after the loop. The
            // 99999 and -99999 starting values are replaced by any fish value that lies between
            // them. For lengths 10, 20 and 30 the result is (10, 20, 30).
            Vector3 weight = new Vector3(99999, 0, -99999);
            Vector3 length = new Vector3(99999, 0, -99999);
            foreach (Fish fish in fishList)
            {
                if (length.x > fish.Length)
                {
                    length.x = fish.Length;
                }
                if (length.z < fish.Length)
                {
                    length.z = fish.Length;
                }
                length.y += fish.Length;


                if (weight.x > fish.Weight)
                {
                    weight.x = fish.Weight;
                }
                if (weight.z < fish.Weight)
                {
                    weight.z = fish.Weight;
                }
                weight.y += fish.Weight;
            }

            length.y /= fishList.Count;
            weight.y /= fishList.Count;
            // The species label uses the first fish's object name.
            string text = fishList[0].name + " number = " + fishList.Count + ", length(min,med,max) = " + length + ", weight = " + weight;

            foreach (Bait bait in baits)
            {
                // Every bait must carry FishLikesParams. For each bait, only the first interest
                // matching this species is appended.
                FishLikesParams fishLikesParams = bait.GetComponent<FishLikesParams>();
                foreach (var fishInterest in fishLikesParams.fishInterests)
                {
                    if (fishInterest.species == fishList[0].species)
                    {
                        text += ",Like(" + bait.name + ", " + fishInterest.interest + " )";
                        break;
                    }
                }

            }

            if (logsWindow)
            {
                logsWindow.text.text += text + " \n";
            }
            Debug.Log("<color=blue>" + text + " </color>");
        }
    }

    static public welteriaStatistic Instance
    {
        get
        {
            if(!instance)
            {
                instance = FindObjectOfType<welteriaStatistic>();
                if(instance)
                {
                    instance.Init();
                }
            }
            return instance;
        }
    }

    void Init()
    {
        // Creates eighteen empty bands. AddActiveFish indexes this array by position in
        // hookToFishWeight, so that list must not be longer.
        numActiveFishInBaitSize = new stFishesWeight[18];
        for (int n = 0; n < numActiveFishInBaitSize.Length; n++)
        {
            numActiveFishInBaitSize[n] = new stFishesWeight();
            numActiveFishInBaitSize[n].nActive = 0;
        }
    }

    static public void AddSpawnedFish()
    {
        // Reading Instance triggers the lazy lookup, which sets the instance field used next.
        if(Instance == null)
        {
            return;
        }
        instance.numSpawnFish++;  
    }

    static public void AddActiveFish(Fish fish, int num)
    {
        if (Instance == null)
        {
            return;
        }

        // The total takes num as given, but a 0 counts as 1 for the bands below.
        instance.numActiveFish += num;

        if(num == 0)
        {
            num = 1;
        }
        if(GlobalSettings.Instance && GlobalSettings.Instance.fishManager)
        {
            // A fish counts in every band whose inclusive weight range contains it. For example,
            // weight 2.5 fits a band (2,3), and with count 0 and num 1 the entry becomes "1
            // (2=>3)". A negative num is applied only while the band count is above 0.
            for (int n = 0; n < GlobalSettings.Instance.fishManager.hookToFishWeight.Count; n++)
            {
                if (fish.Weight >= GlobalSettings.Instance.fishManager.hookToFishWeight[n].x)
                {
                    if (fish.Weight <= GlobalSettings.Instance.fishManager.hookToFishWeight[n].y)
                    {
                        if (num > 0 || instance.numActiveFishInBaitSize[n].nActive > 0)
                        {
                            instance.numActiveFishInBaitSize[n].nActive += num;
                        }
                        
                        instance.numActiveFishInBaitSize[n].rang = instance.numActiveFishInBaitSize[n].nActive + " (" + GlobalSettings.Instance.fishManager.hookToFishWeight[n].x + "=>" + GlobalSettings.Instance.fishManager.hookToFishWeight[n].y + ")";
                    }
                }
            }
        }
    }

    static public int AddTimeCounter(string name)
    {
        // Returns the timer's index in timers, or -1 when no statistics object exists.
        stTimer timer = new stTimer(name);
        if (Instance)
        {
            instance.timers.Add(timer);
            return instance.timers.Count - 1;
        }
        return -1;
    }

    static public void EndTimeCounter(int timerId)
    {
        if (Instance == null)
        {
            return;
        }

        // A -1 id from AddTimeCounter is ignored.
        if(timerId < 0)
        {
            return;
        }

        // stTimer is a struct, so the list item is copied, ended and written back. Ending the copy
        // alone would leave the list unchanged.
        stTimer timer = instance.timers[timerId];
        timer.End();
        instance.timers[timerId] = timer;
    }

    // Update is called once per frame
    void Update()
    {
        // The text updates only while activeBait is set.
        if(activeBait)
        {
            baitPosY.text = "BaitPosY = " + activeBait.transform.position.y;
        }
        
    }

    public static void NewBaitSize(Bait bait)
    {
        if(!Instance)
        {
            return;
        }
        // Stores the bait for Update, passes it to every FishDebugMarker in the scene and shows
        // its weight range.
        instance.activeBait = bait;
        FishDebugMarker[] markers = FindObjectsOfType<FishDebugMarker>();
        foreach(FishDebugMarker marker in markers)
        {
            marker.NewBait(bait);
        }
        Instance.baitRange.text = "BaitRang:" + bait.fishWeightRang;
    }
}
