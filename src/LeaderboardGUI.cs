using System.Collections.Generic;
using Steamworks;
using UnityEngine;

// The leaderboards screen: finds the Steam leaderboard of the chosen type, sends the player's
// stats, downloads the top entries into rows and shows the player's own row. Without a running
// Steam the list stays empty.
public class LeaderboardGUI : MonoBehaviour
{
    public LeaderboardWidget widgetPrefab;
    public Transform widgetsParent;
    public LeaderboardWidget myWidget;
    public float widgetsOffset = 40f;
    public int entriesToDownload = 100;

    [HideInInspector]
    public LeaderboardsManager.LeaderboardType currentLeaderboardType = LeaderboardsManager.LeaderboardType.Score;
    [HideInInspector]
    public string currentLeaderboardName = LeaderboardsManager.MAIN_LEADERBOARD;
    [HideInInspector]
    public List<LeaderboardWidget> widgetsList = new List<LeaderboardWidget>();

    private SteamLeaderboard_t steamLeaderboard;
    private CallResult<LeaderboardFindResult_t> onLeaderboardFound;
    private CallResult<LeaderboardScoresDownloaded_t> onScoresDownloaded;

    //---------------------------------------------------------------------------------------------
    void Awake()
    {
        if (LeaderboardsManager.Instance)
        {
            LeaderboardsManager.Instance.leaderboardGUI = this;
        }
    }

    private void OnEnable()
    {
        if (SteamManager.Initialized)
        {
            onLeaderboardFound = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFound);
            onScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnScoresDownloaded);
        }
        FindLeaderboard();
    }

    private void OnDisable()
    {
        ClearWidgets();
    }

    //---------------------------------------------------------------------------------------------
    public void FindLeaderboard()
    {
        // Rows and the player's row are reset before any Steam check, so without Steam the screen
        // shows an empty list and an empty own row.
        ClearWidgets();
        RefreshMyWidget(-1);
        // The CallResults exist only if Steam was running at OnEnable; if they are null, nothing
        // can be queried.
        if (!SteamManager.Initialized || onLeaderboardFound == null)
        {
            return;
        }
        SteamAPICall_t call = SteamUserStats.FindLeaderboard(
            LeaderboardsManager.GetSteamLeaderboardName(currentLeaderboardName, currentLeaderboardType));
        // Setting a new call on the same CallResult drops the result still pending, so switching
        // type quickly shows only the latest leaderboard.
        onLeaderboardFound.Set(call);
    }

    private void OnLeaderboardFound(LeaderboardFindResult_t result, bool ioFailure)
    {
        if (ioFailure || result.m_bLeaderboardFound == 0)
        {
            Debug.LogError("Leaderboard not found: " + currentLeaderboardName + " " + currentLeaderboardType);
            return;
        }
        steamLeaderboard = result.m_hSteamLeaderboard;
        if (LeaderboardsManager.Instance)
        {
            // Upload first so the downloaded list already holds the player's fresh score; the
            // manager calls DownloadScores on every path, skipped uploads included.
            LeaderboardsManager.Instance.UploadPlayerStats(steamLeaderboard, currentLeaderboardName, currentLeaderboardType, DownloadScores);
        }
        else
        {
            DownloadScores();
        }
    }

    private void DownloadScores()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        SteamAPICall_t call = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard,
            ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, entriesToDownload);
        onScoresDownloaded.Set(call);
    }

    // Entries that fail the integrity check are left out of the list.
    private void OnScoresDownloaded(LeaderboardScoresDownloaded_t result, bool ioFailure)
    {
        // The result can arrive after the screen was closed; OnDisable already cleared the rows,
        // so none are built for a hidden screen.
        if (ioFailure || !isActiveAndEnabled)
        {
            return;
        }
        ClearWidgets();
        int myRank = -1;
        // Counts only entries that pass the checks, so shown ranks are positions in the filtered
        // list, not Steam's global rank: if the second entry fails, Steam's third shows as 2.
        int listPosition = 0;
        ulong myId = GlobalSettings.Instance.GetPlatformProfileID();
        for (int i = 0; i < result.m_cEntryCount; i++)
        {
            LeaderboardEntry_t entry = new LeaderboardEntry_t();
            // A fresh array per entry; details an entry was uploaded without stay 0.
            int[] details = new int[LeaderboardsManager.DETAILS_COUNT];
            if (!SteamUserStats.GetDownloadedLeaderboardEntry(result.m_hSteamLeaderboardEntries, i, ref entry, details, details.Length))
            {
                continue;
            }
            if (!GlobalSettings.Instance.playerSettings.CheckStatsIntegrity(currentLeaderboardType, currentLeaderboardName, entry.m_nScore, details))
            {
                continue;
            }
            listPosition++;
            // myRank stays -1 when the player is outside the downloaded range or was filtered out.
            if (entry.m_steamIDUser.m_SteamID == myId)
            {
                myRank = listPosition;
            }
            // Without a prefab the player's rank is still worked out.
            if (widgetPrefab == null)
            {
                continue;
            }
            LeaderboardWidget widget = Instantiate(widgetPrefab, widgetsParent);
            // Rows stack downward: with an offset of 40, position 3 sits at y = -80.
            widget.transform.localPosition = new Vector3(0f, -(listPosition - 1) * widgetsOffset, 0f);
            widget.transform.localScale = Vector3.one;
            widget.RefreshWidget(entry.m_steamIDUser.m_SteamID, SteamFriends.GetFriendPersonaName(entry.m_steamIDUser), details, listPosition);
            widgetsList.Add(widget);
        }
        RefreshMyWidget(myRank);
    }

    //---------------------------------------------------------------------------------------------
    private void RefreshMyWidget(int rank)
    {
        if (myWidget == null)
        {
            return;
        }
        LeaderboardsManager.LeaderboardPlayerStats stats = null;
        if (LeaderboardsManager.Instance)
        {
            stats = LeaderboardsManager.Instance.GetCurrentLeaderboardPlayerStats(currentLeaderboardName);
        }
        // -1 means the player's line was never read from Steam; 0 means it was read but had no
        // entry.
        if (stats == null || stats.leaderboardScore == -1)
        {
            myWidget.RefreshEmptyWidget();
            return;
        }
        myWidget.RefreshMyWidget(rank, stats);
    }

    private void ClearWidgets()
    {
        for (int i = 0; i < widgetsList.Count; i++)
        {
            // Unity's null check skips rows already destroyed elsewhere.
            if (widgetsList[i])
            {
                Destroy(widgetsList[i].gameObject);
            }
        }
        widgetsList.Clear();
    }
}
