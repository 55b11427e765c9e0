using System;
using Steamworks;
using UnityEngine;

// One Steam leaderboard of the online tournament: its handle once found and the entries last
// downloaded (read one by one with SteamUserStats.GetDownloadedLeaderboardEntry). Needs a running
// Steam; until then it holds no entries.
[Serializable]
public class LeaderboardSettings
{
    /// <summary>
    /// Passed to Steam as is, with no type suffix added.
    /// </summary>
    public string leaderboardName = string.Empty;
    public int entriesToDownload = 100;

    [HideInInspector]
    public bool leaderboardFound = false;
    [HideInInspector]
    public SteamLeaderboard_t steamLeaderboard;
    [HideInInspector]
    public LeaderboardScoresDownloaded_t scoresDownloaded_t;
    [HideInInspector]
    public LeaderboardEntry_t[] leaderboardEntries = new LeaderboardEntry_t[0];
    [HideInInspector]
    public int leaderboardEntriesCount = 0;

    private CallResult<LeaderboardFindResult_t> onLeaderboardFound;
    private CallResult<LeaderboardScoresDownloaded_t> onScoresDownloaded;

    public LeaderboardSettings(string name)
    {
        leaderboardName = name;
    }

    public void FindLeaderboard()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        // Created once, on the first call made while Steam is running.
        if (onLeaderboardFound == null)
        {
            onLeaderboardFound = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFound);
        }
        onLeaderboardFound.Set(SteamUserStats.FindLeaderboard(leaderboardName));
    }

    private void OnLeaderboardFound(LeaderboardFindResult_t result, bool ioFailure)
    {
        // A failed find clears the flag, so DownloadScores does nothing until a later find
        // succeeds; steamLeaderboard keeps any older handle.
        leaderboardFound = !ioFailure && result.m_bLeaderboardFound != 0;
        if (!leaderboardFound)
        {
            Debug.LogError("Tournament leaderboard not found: " + leaderboardName);
            return;
        }
        steamLeaderboard = result.m_hSteamLeaderboard;
    }

    // When done, the tournament screen that asked for it redraws its ranking.
    public void DownloadScores()
    {
        if (!SteamManager.Initialized || !leaderboardFound)
        {
            return;
        }
        if (onScoresDownloaded == null)
        {
            onScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnScoresDownloaded);
        }
        onScoresDownloaded.Set(SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard,
            ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, entriesToDownload));
    }

    private void OnScoresDownloaded(LeaderboardScoresDownloaded_t result, bool ioFailure)
    {
        // On failure the previously downloaded entries and count stay as they were.
        if (ioFailure)
        {
            Debug.LogError("Tournament leaderboard download failed: " + leaderboardName);
            return;
        }
        scoresDownloaded_t = result;
        leaderboardEntriesCount = result.m_cEntryCount;
        // Only sized here; the entries themselves are read from
        // scoresDownloaded_t.m_hSteamLeaderboardEntries.
        leaderboardEntries = new LeaderboardEntry_t[leaderboardEntriesCount];

        GlobalTournamentSteamworks steamworks = GlobalTournamentSteamworks.Instance;
        if (steamworks && steamworks.globalTournamentScreen)
        {
            steamworks.globalTournamentScreen.RefreshRanking();
        }
    }
}
