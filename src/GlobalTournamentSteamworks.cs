using Steamworks;
using UnityEngine;

// Steam side of the online tournament: the leaderboard of the current tournament, the upload of the
// player's tournament result (then a fresh download for the screen that asked). Needs a running
// Steam; a cracked profile, a player not signed up or failing the integrity check uploads nothing.
public class GlobalTournamentSteamworks : MonoBehaviour
{
    /// <summary>
    /// Six details, in the order TournamentScreenWidget reads them back.
    /// </summary>
    private const int DETAILS_COUNT = 6;

    private static GlobalTournamentSteamworks instance = null;
    public static GlobalTournamentSteamworks Instance { get { return instance; } }

    [HideInInspector]
    public GlobalTournamentScreen globalTournamentScreen;
    [HideInInspector]
    public LeaderboardSettings currentLeaderboardSettings;

    private LeaderboardSettings uploadingSettings;
    private CallResult<LeaderboardScoreUploaded_t> onScoreUploaded;

    //---------------------------------------------------------------------------------------------
    void Awake()
    {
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
        if (SteamManager.Initialized)
        {
            // onScoreUploaded exists only with Steam running. UploadScore returns before using it
            // when Steam is not initialized.
            onScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnScoreUploaded);
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    //---------------------------------------------------------------------------------------------
    // Made again (and looked up on Steam) when the current tournament changes.
    public LeaderboardSettings GetCurrentLeaderboardSettings()
    {
        if (!GlobalTournamentManager.Instance)
        {
            return null;
        }
        string leaderboardName = GlobalTournamentManager.Instance.currentTournament.leaderboardName;
        if (currentLeaderboardSettings == null || currentLeaderboardSettings.leaderboardName != leaderboardName)
        {
            currentLeaderboardSettings = new LeaderboardSettings(leaderboardName);
            currentLeaderboardSettings.FindLeaderboard();
        }
        return currentLeaderboardSettings;
    }

    // Score by the tournament's goal, details as TournamentScreenWidget reads them: level, exp,
    // fish count, total weight, biggest species, biggest weight.
    public void UploadScore(LeaderboardSettings leaderboardSettings)
    {
        if (!SteamManager.Initialized || leaderboardSettings == null || !leaderboardSettings.leaderboardFound)
        {
            return;
        }
        GlobalSettings globalSettings = GlobalSettings.Instance;
        GlobalTournamentManager.GlobalTournamentDefinition tournament = GlobalTournamentManager.Instance.currentTournament;
        // A player who may not upload still gets a fresh download, so the screen shows the
        // ranking.
        if (tournament.state != GlobalTournamentManager.TournamentState.ACTIVE || !tournament.isSignedUp ||
            !SteamStatsManager.Instance || globalSettings == null || globalSettings.IsMyProfileCracked() ||
            !globalSettings.playerSettings.CheckMyStatsIntegrity())
        {
            leaderboardSettings.DownloadScores();
            return;
        }

        SteamStatsManager.SteamUser user = SteamStatsManager.Instance.mySteamUser;
        // The default score is the weight sum, used for WEIGHT_SUM.
        int score = user.tournamentTotalFishWeight;
        if (tournament.goalType == GlobalTournamentManager.GoalType.AMOUNT)
        {
            score = user.tournamentTotalFishCount;
        }
        else if (tournament.goalType == GlobalTournamentManager.GoalType.WEIGHT_MAX)
        {
            score = user.tournamentBiggestFishWeight;
        }
        int[] details = new int[DETAILS_COUNT];
        details[0] = globalSettings.playerSettings.playersLevel;
        details[1] = globalSettings.playerSettings.playersExperience;
        details[2] = user.tournamentTotalFishCount;
        details[3] = user.tournamentTotalFishWeight;
        details[4] = user.tournamentBiggestFishSpecies;
        details[5] = user.tournamentBiggestFishWeight;

        // The callback downloads these settings. A second upload before the first answers replaces
        // them.
        uploadingSettings = leaderboardSettings;
        // ForceUpdate makes the new score replace the stored one even when it is lower.
        onScoreUploaded.Set(SteamUserStats.UploadLeaderboardScore(leaderboardSettings.steamLeaderboard,
            ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, score, details, DETAILS_COUNT));
    }

    private void OnScoreUploaded(LeaderboardScoreUploaded_t result, bool ioFailure)
    {
        // A failure is only logged; the ranking is still downloaded below.
        if (ioFailure || result.m_bSuccess == 0)
        {
            Debug.LogError("Tournament score upload failed");
        }
        if (uploadingSettings != null)
        {
            uploadingSettings.DownloadScores();
            // Cleared so that a later callback with no new upload does not download again.
            uploadingSettings = null;
        }
    }
}
