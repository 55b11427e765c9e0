using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

// Steam leaderboards of the profile: the player's own stats on each leaderboard (".MAIN." and every
// fishery's leaderboardName) as read back from Steam, then kept up to date by the game on each catch
// and uploaded when a leaderboard is shown. Without a running Steam no stats are known.
public class LeaderboardsManager : MonoBehaviour
{
    // Indexes into the details array of a leaderboard entry.
    public enum LeaderboardStats
    {
        LEVEL = 0,
        EXP = 1,
        FISH_COUNT = 2,
        FISH_WEIGHT = 3,
        BIGGEST_SPECIES = 4,
        BIGGEST_WEIGHT = 5,
        SCORE = 6
    }

    public enum LeaderboardType
    {
        Score,
        FishCount,
        FishWeight,
        BiggestWeight
    }

    /// <summary>
    /// Must match the number of LeaderboardStats values (SCORE = 6 is the last); every details
    /// array is sized from it.
    /// </summary>
    public const int DETAILS_COUNT = 7;

    /// <summary>
    /// A prefix: the Steam name adds the type, giving ".MAIN.Score".
    /// </summary>
    public const string MAIN_LEADERBOARD = ".MAIN.";

    // The player's own line on one leaderboard; weights and lengths in thousandths, -1 = none.
    [Serializable]
    public class LeaderboardPlayerStats
    {
        public string leaderboardName = string.Empty;
        /// <summary>
        /// -1 marks stats not read from Steam; the GUI and UploadPlayerStats treat it as no stats.
        /// </summary>
        public int leaderboardScore = -1;
        public int leaderboardLevel = 1;
        public int leaderboardExp = 0;
        public int leaderboardTotalFishCount = 0;
        public int leaderboardTotalFishWeight = 0;
        public int leaderboardBiggestFishSpecies = -1;
        public int leaderboardBiggestFishWeight = -1;
        /// <summary>
        /// Not part of the details array, so never uploaded or read back.
        /// </summary>
        public int leaderboardBiggestFishLength = -1;

        public LeaderboardPlayerStats(string name)
        {
            leaderboardName = name;
        }

        /// <summary>
        /// Needs at least DETAILS_COUNT items.
        /// </summary>
        public void SetDetails(int[] details)
        {
            leaderboardLevel = details[(int)LeaderboardStats.LEVEL];
            leaderboardExp = details[(int)LeaderboardStats.EXP];
            leaderboardTotalFishCount = details[(int)LeaderboardStats.FISH_COUNT];
            leaderboardTotalFishWeight = details[(int)LeaderboardStats.FISH_WEIGHT];
            leaderboardBiggestFishSpecies = details[(int)LeaderboardStats.BIGGEST_SPECIES];
            leaderboardBiggestFishWeight = details[(int)LeaderboardStats.BIGGEST_WEIGHT];
            leaderboardScore = details[(int)LeaderboardStats.SCORE];
        }

        public int[] GetDetails()
        {
            int[] details = new int[DETAILS_COUNT];
            details[(int)LeaderboardStats.LEVEL] = leaderboardLevel;
            details[(int)LeaderboardStats.EXP] = leaderboardExp;
            details[(int)LeaderboardStats.FISH_COUNT] = leaderboardTotalFishCount;
            details[(int)LeaderboardStats.FISH_WEIGHT] = leaderboardTotalFishWeight;
            details[(int)LeaderboardStats.BIGGEST_SPECIES] = leaderboardBiggestFishSpecies;
            details[(int)LeaderboardStats.BIGGEST_WEIGHT] = leaderboardBiggestFishWeight;
            details[(int)LeaderboardStats.SCORE] = leaderboardScore;
            return details;
        }

        public int GetScore(LeaderboardType leaderboardType)
        {
            switch (leaderboardType)
            {
                case LeaderboardType.FishCount:
                    return leaderboardTotalFishCount;
                case LeaderboardType.FishWeight:
                    return leaderboardTotalFishWeight;
                case LeaderboardType.BiggestWeight:
                    return leaderboardBiggestFishWeight;
                // Score and any other type fall back to the overall score.
                default:
                    return leaderboardScore;
            }
        }
    }

    private static LeaderboardsManager instance = null;
    public static LeaderboardsManager Instance { get { return instance; } }

    [HideInInspector]
    public LeaderboardGUI leaderboardGUI;

    private List<LeaderboardPlayerStats> playerStats = new List<LeaderboardPlayerStats>();

    private Queue<string> statsToRead = new Queue<string>();
    private Action uploadFinished;

    private CallResult<LeaderboardFindResult_t> onLeaderboardFound;
    private CallResult<LeaderboardScoresDownloaded_t> onPlayerEntryDownloaded;
    private CallResult<LeaderboardScoreUploaded_t> onScoreUploaded;

    //---------------------------------------------------------------------------------------------
    #region Unity

    void Awake()
    {
        // The first instance survives scene loads; later copies destroy themselves.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        // Without Steam at this point the CallResults stay null; ReadPlayerStats and
        // UploadPlayerStats return early on the same condition.
        if (SteamManager.Initialized)
        {
            onLeaderboardFound = CallResult<LeaderboardFindResult_t>.Create(OnPlayerLeaderboardFound);
            onPlayerEntryDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnPlayerEntryDownloaded);
            onScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnScoreUploaded);
        }
    }

    private void Start()
    {
        ReadPlayerStats();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    #endregion

    //---------------------------------------------------------------------------------------------
    #region Player stats

    // Null while the player's line on that leaderboard has not been read from Steam.
    public LeaderboardPlayerStats GetCurrentLeaderboardPlayerStats(string leaderboardName)
    {
        for (int i = 0; i < playerStats.Count; i++)
        {
            if (playerStats[i].leaderboardName == leaderboardName)
            {
                return playerStats[i];
            }
        }
        return null;
    }

    public static string GetSteamLeaderboardName(string leaderboardName, LeaderboardType leaderboardType)
    {
        // Uses the enum name: ".MAIN." with Score gives ".MAIN.Score".
        return leaderboardName + leaderboardType;
    }

    // Reads the player's own entry of the main leaderboard and of every fishery's leaderboard, one
    // after another.
    private void ReadPlayerStats()
    {
        if (!SteamManager.Initialized || GlobalSettings.Instance == null)
        {
            return;
        }
        // The queue head is the leaderboard in flight; each callback dequeues it before starting
        // the next, so only one request is pending at a time.
        statsToRead.Clear();
        statsToRead.Enqueue(MAIN_LEADERBOARD);
        List<LevelsManager.FisheryDefinition> fisheries = GlobalSettings.Instance.levelsManager.fisheryDefinitions;
        for (int i = 0; i < fisheries.Count; i++)
        {
            // Fisheries sharing a leaderboard name are read once.
            if (!statsToRead.Contains(fisheries[i].leaderboardName))
            {
                statsToRead.Enqueue(fisheries[i].leaderboardName);
            }
        }
        ReadNextPlayerStats();
    }

    private void ReadNextPlayerStats()
    {
        if (!SteamManager.Initialized || statsToRead.Count == 0)
        {
            return;
        }
        // Only the Score board is read; its details carry every stat, and uploads to all types
        // send the same details.
        SteamAPICall_t call = SteamUserStats.FindLeaderboard(GetSteamLeaderboardName(statsToRead.Peek(), LeaderboardType.Score));
        onLeaderboardFound.Set(call);
    }

    private void OnPlayerLeaderboardFound(LeaderboardFindResult_t result, bool ioFailure)
    {
        if (ioFailure || result.m_bLeaderboardFound == 0)
        {
            // Peek before Dequeue so the log names the board; it is skipped and gets no stats, so
            // GetCurrentLeaderboardPlayerStats returns null for it.
            Debug.LogError("Leaderboard not found: " + statsToRead.Peek());
            statsToRead.Dequeue();
            ReadNextPlayerStats();
            return;
        }
        SteamAPICall_t call = SteamUserStats.DownloadLeaderboardEntries(result.m_hSteamLeaderboard,
            ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 0, 0);
        onPlayerEntryDownloaded.Set(call);
    }

    // A player with no entry yet starts that leaderboard from zero.
    private void OnPlayerEntryDownloaded(LeaderboardScoresDownloaded_t result, bool ioFailure)
    {
        // Dequeued first so the queue moves on even after an IO failure, which stores no stats.
        string leaderboardName = statsToRead.Dequeue();
        if (!ioFailure)
        {
            LeaderboardPlayerStats stats = new LeaderboardPlayerStats(leaderboardName);
            // 0 rather than -1 marks the line as read, so uploads are allowed from zero.
            stats.leaderboardScore = 0;
            LeaderboardEntry_t entry = new LeaderboardEntry_t();
            int[] details = new int[DETAILS_COUNT];
            if (result.m_cEntryCount > 0 &&
                SteamUserStats.GetDownloadedLeaderboardEntry(result.m_hSteamLeaderboardEntries, 0, ref entry, details, DETAILS_COUNT) &&
                entry.m_steamIDUser == SteamUser.GetSteamID())
            {
                stats.SetDetails(details);
            }
            // Keeps at most one stats object per leaderboard name.
            playerStats.RemoveAll(s => s.leaderboardName == leaderboardName);
            playerStats.Add(stats);
        }
        ReadNextPlayerStats();
    }

    #endregion

    //---------------------------------------------------------------------------------------------
    #region Upload

    // Sends the player's stats of that leaderboard to Steam, then calls onFinished. Nothing is sent
    // for a cracked profile or stats that fail the integrity check.
    public void UploadPlayerStats(SteamLeaderboard_t steamLeaderboard, string leaderboardName, LeaderboardType leaderboardType, Action onFinished)
    {
        LeaderboardPlayerStats stats = GetCurrentLeaderboardPlayerStats(leaderboardName);
        GlobalSettings globalSettings = GlobalSettings.Instance;
        if (!SteamManager.Initialized || stats == null || stats.leaderboardScore == -1 || globalSettings == null ||
            globalSettings.IsMyProfileCracked())
        {
            // onFinished runs on every skip path so the caller's download still happens.
            onFinished?.Invoke();
            return;
        }

        // Level and experience are refreshed from the player settings just before sending.
        stats.leaderboardLevel = globalSettings.playerSettings.playersLevel;
        stats.leaderboardExp = globalSettings.playerSettings.playersExperience;
        int score = stats.GetScore(leaderboardType);
        int[] details = stats.GetDetails();
        if (!globalSettings.playerSettings.CheckStatsIntegrity(leaderboardType, leaderboardName, score, details))
        {
            onFinished?.Invoke();
            return;
        }

        uploadFinished = onFinished;
        SteamAPICall_t call = SteamUserStats.UploadLeaderboardScore(steamLeaderboard,
            ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, score, details, DETAILS_COUNT);
        onScoreUploaded.Set(call);
    }

    private void OnScoreUploaded(LeaderboardScoreUploaded_t result, bool ioFailure)
    {
        if (ioFailure || result.m_bSuccess == 0)
        {
            // A failed upload still calls onFinished so the list is downloaded anyway.
            Debug.LogError("Leaderboard upload failed");
        }
        // Cleared before invoking, so a callback that starts another upload keeps its own
        // onFinished.
        Action finished = uploadFinished;
        uploadFinished = null;
        finished?.Invoke();
    }

    #endregion
}
