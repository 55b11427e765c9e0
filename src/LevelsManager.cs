/*
 * Keeps the ordered list of fisheries with their unlock state, entry licences and per-fishery
 * catch statistics, and stores them per save profile. Awake sorts the list by orderId, so the list
 * positions used by currentFishery, GetFishery and the licence methods follow that order. Index 0
 * is treated as the first fishery, always unlocked and given unlimited entries (-1). Each catch
 * updates the current fishery's stats and the matching leaderboard stats, then saves. Load reads
 * every stat back, forces the first fishery's entries to -1, may unlock everything (which saves
 * again) and recomputes DLC availability, while Reset clears the state and saves.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelsManager : MonoBehaviour
{
    /// <summary>
    /// When set, Load and Reset unlock every fishery, and each of those calls also saves.
    /// </summary>
    public bool unlockAll = true;
    public bool sortFisheries = true;
    /// <summary>
    /// Position in the sorted fisheryDefinitions list, not a fisheryId.
    /// </summary>
    public int currentFishery = 0;
    public bool isTournament = false;
    public bool createTournament = false;
    public bool isMultiplayer = false;
    public bool multiAnyLanguage = false;
    public bool multiPrivateRoom = false;
    public List<FisheryDefinition> missions = new List<FisheryDefinition>();
    public List<FisheryDefinition> fisheryDefinitions = new List<FisheryDefinition>();
    public string multiRoomName = string.Empty;
    public string multiRoomNameLast = string.Empty;
    public string multiRoomNameArcade = string.Empty;

    PlayerSettingsMy playerSettings = null;

    public LevelsManager()
    {
    }

    [Serializable]
    public class FisheryDefinition
    {
        /// <summary>
        /// Sort key applied in Awake; it decides each fishery's list position.
        /// </summary>
        public int orderId = 0;
        public int fisheryId = 0;
        public bool iceLevel = false;
        public string unitySceneName = "TODO";
        public ObscuredBool isUnlocked = false;
        public ObscuredBool isAvailable = true;
        public ObscuredBool isAvailableFromDLCs = true;
        public ObscuredBool onlyInBeta = false;
        public ObscuredBool onlyCheat = false;
        public List<DLCManager.DLC_ID> fromDLC = new List<DLCManager.DLC_ID>();

        /// <summary>
        /// Remaining licences: 0 blocks entry, a positive value counts licences, and -1 marks
        /// unlimited entries, as given to the first fishery.
        /// </summary>
        public ObscuredInt availableEntries = 0;
        public Sprite thumbnail = null;

        public ObscuredInt entryPriceSmall = 100;

        public Sprite loadingBackground = null;
        public Texture loadingBackgroundVR = null;

        public int requiredLevel = 1;
        public string name = "TODO";
        public string description = "TODO";
        public string location = "TODO";
        public string leaderboardName = "TODO";

        public float[] temperatureNormal = new float[3];

        public List<Fish.Species> fishSpecies = new List<Fish.Species>();

        public FisheryStats fisheryStats = new FisheryStats();
    }

    [Serializable]
    public class FisheryStats
    {
        public ObscuredFloat timeSpent = 0;
        public ObscuredInt bitesAmount = 0;
        public ObscuredInt score = 0;
        public ObscuredInt fishCaught = 0;

        public ObscuredFloat weightSum = 0;

        public Fish.Species biggestFish = Fish.Species.AMBERJACK;
        public ObscuredFloat biggestWeight = 0;
        public ObscuredFloat biggestLength = 0;
    }

    void Awake()
    {
        // Sorting happens in Awake, before any Start, so every index-based lookup sees the sorted
        // order.
        if (sortFisheries)
        {
            fisheryDefinitions.Sort(delegate (FisheryDefinition i1, FisheryDefinition i2) { return i1.orderId.CompareTo(i2.orderId); });
        }
    }

    // Use this for initialization
    void Start()
    {
        // Needs GlobalSettings.Instance to be set already and at least one fishery in the list.
        playerSettings = GlobalSettings.Instance.playerSettings;

        //First level always open
        fisheryDefinitions[0].isUnlocked = true;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Returns null and logs an error for numbers at or past the end of the list; the argument is a
    /// list position, not a fisheryId.
    /// </summary>
    public FisheryDefinition GetFishery(int fisheryNumber)
    {
        if (fisheryDefinitions.Count <= fisheryNumber)
        {
            Debug.LogError("Level not found: " + fisheryNumber);
            return null;
        }

        return fisheryDefinitions[fisheryNumber];
    }

    /// <summary>
    /// This lookup, GetFisheryByName and GetFisheryByLeaderboardName each return the first match in
    /// list order, or null when nothing matches.
    /// </summary>
    public FisheryDefinition GetFisheryById(int id)
    {
        for (int i = 0; i < fisheryDefinitions.Count; i++)
        {
            if (fisheryDefinitions[i].fisheryId == id)
            {
                return fisheryDefinitions[i];
            }
        }
        return null;
    }

    public FisheryDefinition GetFisheryByName(string fisheryName)
    {
        for (int i = 0; i < fisheryDefinitions.Count; i++)
        {
            if (fisheryDefinitions[i].unitySceneName == fisheryName)
            {
                return fisheryDefinitions[i];
            }
        }
        return null;
    }

    public FisheryDefinition GetFisheryByLeaderboardName(string fisheryName)
    {
        for (int i = 0; i < fisheryDefinitions.Count; i++)
        {
            if (fisheryDefinitions[i].leaderboardName == fisheryName)
            {
                return fisheryDefinitions[i];
            }
        }
        return null;
    }

    public FisheryDefinition GetCurrentFishery()
    {
        return GetFishery(currentFishery);
    }

    /// <summary>
    /// Gives the list position of the entry with the same fisheryId, or -1 if there is none, which
    /// turns a definition back into an index for the index-based methods.
    /// </summary>
    public int GetFisheryMissionNumber(FisheryDefinition fisheryDefinition)
    {
        for (int i = 0; i < fisheryDefinitions.Count; i++)
        {
            if (fisheryDefinitions[i].fisheryId == fisheryDefinition.fisheryId)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Adds the fish to the current fishery's stats and replaces the biggest-fish record only when
    /// the new fish is strictly heavier.
    /// </summary>
    public void PlayerCaughtFish(Fish fish)
    {
        FisheryDefinition currentFishery = GetCurrentFishery();
        currentFishery.fisheryStats.score += fish.GetExpPrize();
        currentFishery.fisheryStats.fishCaught++;
        currentFishery.fisheryStats.weightSum += fish.Weight;
        if (fish.Weight > currentFishery.fisheryStats.biggestWeight)
        {
            currentFishery.fisheryStats.biggestFish = fish.species;
            currentFishery.fisheryStats.biggestWeight = fish.Weight;
            currentFishery.fisheryStats.biggestLength = fish.Length;
        }

        // Pass 0 updates the main leaderboard stats and pass 1 the current fishery's own board;
        // stats that are missing or have a score of -1 are skipped.
        for (int i = 0; i < 2; i++)
        {
            var stats = LeaderboardsManager.Instance.GetCurrentLeaderboardPlayerStats(i == 0 ? ".MAIN." : GetCurrentFishery().leaderboardName);
            if (stats != null)
            {
                if (stats.leaderboardScore != -1)
                {
                    // Leaderboard weight and length are stored as whole thousandths, e.g. a weight
                    // of 2.3456 rounds to 2346 and a length of 0.81 becomes 810.
                    int weight = Mathf.RoundToInt(fish.Weight * 1000);
                    stats.leaderboardTotalFishCount++;
                    stats.leaderboardTotalFishWeight += weight;

                    if (weight > stats.leaderboardBiggestFishWeight)
                    {
                        stats.leaderboardBiggestFishSpecies = (int)fish.species;
                        stats.leaderboardBiggestFishWeight = weight;
                        stats.leaderboardBiggestFishLength = Mathf.RoundToInt(fish.Length * 1000);
                    }
                }
            }
        }
        // Every catch is written to the save straight away.
        Save();
    }

    #region Save/Load

    /// <summary>
    /// Writes each fishery's licences and stats under keys made of its name plus a suffix, followed
    /// by the two multiplayer flags, and Load must use the same keys. The first fishery's entries
    /// are forced to -1 only after writing, so its stored value can differ, and Load forces -1
    /// again after reading.
    /// </summary>
    public void Save()
    {
        string saveProfile = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();
        using (ES2Writer writer = ES2Writer.Create(saveProfile))
        {
            for (int i = 0; i < fisheryDefinitions.Count; i++)
            {
                writer.Write((int)fisheryDefinitions[i].availableEntries, fisheryDefinitions[i].name + "_availableEntries");

                writer.Write((float)fisheryDefinitions[i].fisheryStats.timeSpent, fisheryDefinitions[i].name + "_Stats_timeSpent");
                writer.Write((int)fisheryDefinitions[i].fisheryStats.bitesAmount, fisheryDefinitions[i].name + "_Stats_bitesAmount");
                writer.Write((int)fisheryDefinitions[i].fisheryStats.score, fisheryDefinitions[i].name + "_Stats_score");
                writer.Write((int)fisheryDefinitions[i].fisheryStats.fishCaught, fisheryDefinitions[i].name + "_Stats_fishCaught");
                writer.Write((float)fisheryDefinitions[i].fisheryStats.weightSum, fisheryDefinitions[i].name + "_Stats_weightSum");
                writer.Write((int)fisheryDefinitions[i].fisheryStats.biggestFish, fisheryDefinitions[i].name + "_Stats_biggestFish");
                writer.Write((float)fisheryDefinitions[i].fisheryStats.biggestWeight, fisheryDefinitions[i].name + "_Stats_biggestWeight");
                writer.Write((float)fisheryDefinitions[i].fisheryStats.biggestLength, fisheryDefinitions[i].name + "_Stats_biggestLength");
            }

            writer.Write(isMultiplayer, "isMultiplayer");
            writer.Write(multiAnyLanguage, "multiAnyLanguage");

            try
            {
                // A failed write is logged and not rethrown, so callers such as PlayerCaughtFish
                // carry on.
                writer.Save();
            }
            catch (Exception e)
            {
                Debug.LogException(e, this);
            }

            Debug.Log("Save LevelsManager");
        }

        // VERY IMPORTANT LINE OF CODE
        // DO NOT DELETE !!!
        // VERY IMPORTANT LINE OF CODE
        fisheryDefinitions[0].availableEntries = -1;
    }

    /// <summary>
    /// Missing keys fall back to zero stats and to true for both multiplayer flags.
    /// </summary>
    public void Load()
    {
        string saveProfile = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();
        using (ES2Reader reader = ES2Reader.Create(saveProfile))
        {
            for (int i = 0; i < fisheryDefinitions.Count; i++)
            {
                fisheryDefinitions[i].availableEntries = SaveManager.Read(reader, fisheryDefinitions[i].name + "_availableEntries", 0);

                fisheryDefinitions[i].fisheryStats.timeSpent = SaveManager.Read(reader, fisheryDefinitions[i].name + "_Stats_timeSpent", 0f);
                fisheryDefinitions[i].fisheryStats.bitesAmount = SaveManager.Read(reader, fisheryDefinitions[i].name + "_Stats_bitesAmount", 0);
                fisheryDefinitions[i].fisheryStats.score = SaveManager.Read(reader, fisheryDefinitions[i].name + "_Stats_score", 0);
                fisheryDefinitions[i].fisheryStats.fishCaught = SaveManager.Read(reader, fisheryDefinitions[i].name + "_Stats_fishCaught", 0);
                fisheryDefinitions[i].fisheryStats.weightSum = SaveManager.Read(reader, fisheryDefinitions[i].name + "_Stats_weightSum", 0f);
                fisheryDefinitions[i].fisheryStats.biggestFish = (Fish.Species)SaveManager.Read(reader, fisheryDefinitions[i].name + "_Stats_biggestFish", 0);
                fisheryDefinitions[i].fisheryStats.biggestWeight = SaveManager.Read(reader, fisheryDefinitions[i].name + "_Stats_biggestWeight", 0f);
                fisheryDefinitions[i].fisheryStats.biggestLength = SaveManager.Read(reader, fisheryDefinitions[i].name + "_Stats_biggestLength", 0f);
            }

            isMultiplayer = SaveManager.Read(reader, "isMultiplayer", true);
            // Arcade builds always start single-player, whatever was saved.
            if (GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE)
            {
                isMultiplayer = false;
            }
            multiAnyLanguage = SaveManager.Read(reader, "multiAnyLanguage", true);
        }

        // VERY IMPORTANT LINE OF CODE
        // DO NOT DELETE !!!
        // VERY IMPORTANT LINE OF CODE
        fisheryDefinitions[0].availableEntries = -1;

        // UnlockAll saves, so a load with unlockAll set writes the data back at once.
        if (unlockAll)
        {
            UnlockAll();
        }

        // DLC availability is recomputed after every load rather than read from the save.
        UpdateDLCSettings();
    }

    /// <summary>
    /// Does nothing on the arcade platform. Otherwise it clears unlocks, licences and stats for
    /// every fishery, reopens the first with unlimited entries, restores the multiplayer defaults
    /// and saves.
    /// </summary>
    public void Reset()
    {
        if (GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE)
        {
            return;
        }

        for (int i = 0; i < fisheryDefinitions.Count; i++)
        {
            fisheryDefinitions[i].isUnlocked = false;
            fisheryDefinitions[i].availableEntries = 0;

            fisheryDefinitions[i].fisheryStats.timeSpent = 0;
            fisheryDefinitions[i].fisheryStats.bitesAmount = 0;
            fisheryDefinitions[i].fisheryStats.score = 0;
            fisheryDefinitions[i].fisheryStats.fishCaught = 0;
            fisheryDefinitions[i].fisheryStats.weightSum = 0;
            fisheryDefinitions[i].fisheryStats.biggestFish = Fish.Species.AMBERJACK;
            fisheryDefinitions[i].fisheryStats.biggestWeight = 0;
            fisheryDefinitions[i].fisheryStats.biggestLength = 0;
        }

        //First level always open
        fisheryDefinitions[0].isUnlocked = true;

        //First level is available forever
        fisheryDefinitions[0].availableEntries = -1;

        if (unlockAll)
        {
            UnlockAll();
        }

        isMultiplayer = GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE ? false : true;
        multiAnyLanguage = true;
        multiPrivateRoom = false;

        Save();
    }
    #endregion

    /// <summary>
    /// Opens only the fishery right after currentFishery; on the last fishery nothing changes, and
    /// nothing is saved here.
    /// </summary>
    public void UnlockNext()
    {
        if (currentFishery < fisheryDefinitions.Count - 1)
        {
            //Open next level
            if (fisheryDefinitions[currentFishery + 1].isUnlocked == false)
            {
                fisheryDefinitions[currentFishery + 1].isUnlocked = true;
            }
        }
    }

    public void UnlockAll()
    {
        for (int i = 0; i < fisheryDefinitions.Count; i++)
        {
            fisheryDefinitions[i].isUnlocked = true;
        }
        Save();
    }

    /// <summary>
    /// True when the fishery is available and its licence count is nonzero, so -1 (unlimited)
    /// passes while 0 does not.
    /// </summary>
    public bool IsLevelAvailable(int levelId)
    {
        return fisheryDefinitions[levelId].isAvailable && fisheryDefinitions[levelId].availableEntries != 0;
    }

    /// <summary>
    /// The requirement is met when the player's level is at least requiredLevel, e.g. level 3
    /// against a required 4 fails.
    /// </summary>
    public bool CheckMissionRequirements(int fisheryNumber)
    {
        bool unlocked = true;

        FisheryDefinition fisheryDefinition = fisheryDefinitions[fisheryNumber];

        if (GlobalSettings.Instance.playerSettings.playersLevel < fisheryDefinition.requiredLevel)
        {
            unlocked = false;
        }

        return unlocked;
    }

    public void AddLicences(int missionNumber, int count)
    {
        FisheryDefinition fisheryDefinition = fisheryDefinitions[missionNumber];
        fisheryDefinition.availableEntries += count;
        Save();
    }

    /// <summary>
    /// Skips fisheries with negative entries so the -1 unlimited marker is kept, e.g. with amount 3
    /// a count of 2 becomes 5 while -1 stays -1.
    /// </summary>
    public void AddAllLicences(int amount)
    {
        for (int i = 0; i < fisheryDefinitions.Count; i++)
        {
            if (fisheryDefinitions[i].availableEntries >= 0)
            {
                fisheryDefinitions[i].availableEntries += amount;
            }
        }
        Save();
    }

    [BitStrap.Button]
    public void UpdateDLCSettings()
    {
        for (int i = 0; i < fisheryDefinitions.Count; i++)
        {
            if (fisheryDefinitions[i].fromDLC.Count > 0)
            {
                fisheryDefinitions[i].isAvailableFromDLCs = DLCManager.Instance.IsAnyDLCInstalled(fisheryDefinitions[i].fromDLC);
            }
            else
            {
                fisheryDefinitions[i].isAvailableFromDLCs = fisheryDefinitions[i].isAvailable || GlobalSettings.Instance.turnOnMyCheats;
            }
        }
    }

    /// <summary>
    /// Sums time, catches, weight and bites over all fisheries; score and the biggest-fish fields
    /// keep their default values.
    /// </summary>
    public FisheryStats GetGlobalFisheryStats()
    {
        FisheryStats fisheryStats = new FisheryStats();

        for (int i = 0; i < fisheryDefinitions.Count; i++)
        {
            fisheryStats.timeSpent += fisheryDefinitions[i].fisheryStats.timeSpent;
            fisheryStats.fishCaught += fisheryDefinitions[i].fisheryStats.fishCaught;
            fisheryStats.weightSum += fisheryDefinitions[i].fisheryStats.weightSum;
            fisheryStats.bitesAmount += fisheryDefinitions[i].fisheryStats.bitesAmount;
        }

        return fisheryStats;
    }
}
