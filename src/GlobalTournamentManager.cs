using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The online tournament: the current definition (restrictions, goal, rewards, start and finish in
// UTC) and its state and time left, counted from the clock once a second. The ranking itself is
// kept on Steam (GlobalTournamentSteamworks).
public class GlobalTournamentManager : MonoBehaviour
{
    public enum TournamentState
    {
        STARTS_SOON,
        ACTIVE,
        FINISHED
    }

    public enum GoalType
    {
        AMOUNT,
        WEIGHT_SUM,
        WEIGHT_MAX
    }

    [Serializable]
    public class GlobalTournamentDefinition
    {
        public string tournamentName = "TODO";
        public string leaderboardName = "TODO";
        public Sprite icon = null;
        public DateTime startTime;
        public DateTime finishTime;
        public GoalType goalType = GoalType.WEIGHT_SUM;
        public float limit = 0f;
        public List<int> moneyRewards = new List<int>();

        [Header("Restrictions")]
        public List<int> fisheryIds = new List<int>();
        public List<int> fishIds = new List<int>();
        /// <summary>
        /// x is the minimum level and y the maximum, both inclusive. 0..666 counts as no limit in
        /// HasAnyRestrictions.
        /// </summary>
        public Vector2 playerLevel = new Vector2(0f, 666f);
        public List<PlayerSettingsMy.Difficulty> difficulties = new List<PlayerSettingsMy.Difficulty>();
        public bool techniqueSpinning = true;
        public bool techniqueFloat = true;
        public bool techniqueFly = true;
        public bool techniqueGround = true;
        public bool fromBoat = true;
        public bool fromCoast = true;
        public Vector2 hours = new Vector2(0f, 24f);

        [HideInInspector]
        public TournamentState state = TournamentState.STARTS_SOON;
        [HideInInspector]
        public string timeLeftString = string.Empty;
        [HideInInspector]
        public bool isSignedUp = false;

        public bool CheckPlayerLevel(int level)
        {
            return level >= playerLevel.x && level <= playerLevel.y;
        }

        public bool CheckPlayerDifficulty(PlayerSettingsMy.Difficulty difficulty)
        {
            // An empty list allows every difficulty.
            return difficulties.Count == 0 || difficulties.Contains(difficulty);
        }

        // Same "no limit" values that GlobalTournamentScreen leaves out of the restrictions text.
        public bool HasAnyRestrictions()
        {
            // fromBoat and fromCoast count as a restriction only when they differ; both true or
            // both false do not.
            return playerLevel.x != 0 || playerLevel.y != 666 || difficulties.Count > 0 ||
                   !techniqueSpinning || !techniqueFloat || !techniqueFly || !techniqueGround ||
                   fromBoat != fromCoast || hours.x != 0 || hours.y != 24;
        }

        // place counts from 0.
        public int GetMoneyReward(int place)
        {
            // A negative place, or a place past the list, earns 0.
            if (place < 0 || place >= moneyRewards.Count)
            {
                return 0;
            }
            return moneyRewards[place];
        }

        public string GetStateName()
        {
            return Utilities.GetTranslation("TOURNAMENT/" + state);
        }

        public void UpdateState(DateTime now)
        {
            TimeSpan timeLeft;
            // DateTime comparison ignores Kind, so startTime and finishTime must hold UTC values
            // to match the DateTime.UtcNow passed in.
            if (now < startTime)
            {
                state = TournamentState.STARTS_SOON;
                timeLeft = startTime - now;
            }
            else if (now < finishTime)
            {
                state = TournamentState.ACTIVE;
                timeLeft = finishTime - now;
            }
            else
            {
                state = TournamentState.FINISHED;
                timeLeft = TimeSpan.Zero;
            }
            // Seconds are dropped, so the text changes about once a minute. For example, 1 day 3 h
            // 5 min 30 s gives "1d 03:05", and 3 h 5 min gives "03:05".
            timeLeftString = (timeLeft.Days > 0 ? timeLeft.Days + "d " : string.Empty) +
                             timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00");
        }
    }

    private static GlobalTournamentManager instance = null;
    public static GlobalTournamentManager Instance { get { return instance; } }

    public GlobalTournamentDefinition currentTournament = new GlobalTournamentDefinition();

    private float refreshTimer = 0f;

    //---------------------------------------------------------------------------------------------
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // The state is set at once, so screens read before the first Update see it.
            currentTournament.UpdateState(DateTime.UtcNow);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    // Counted once a second; the open tournament screen is told when the state or the time left
    // it shows has changed.
    void Update()
    {
        // Unscaled time keeps the count running while a pause sets timeScale to 0.
        refreshTimer -= Time.unscaledDeltaTime;
        if (refreshTimer > 0f)
        {
            return;
        }
        // refreshTimer starts at 0, so the first Update refreshes right away.
        refreshTimer = 1f;

        TournamentState oldState = currentTournament.state;
        string oldTimeLeft = currentTournament.timeLeftString;
        currentTournament.UpdateState(DateTime.UtcNow);
        // Because timeLeftString has minute resolution, the screen is told only about once a
        // minute, or on a state change.
        if (oldState == currentTournament.state && oldTimeLeft == currentTournament.timeLeftString)
        {
            return;
        }

        GlobalTournamentSteamworks steamworks = GlobalTournamentSteamworks.Instance;
        if (steamworks && steamworks.globalTournamentScreen && steamworks.globalTournamentScreen.isVisible)
        {
            steamworks.globalTournamentScreen.ServerTimeUpdated();
        }
    }

    //---------------------------------------------------------------------------------------------
    public string GetDateString(DateTime date)
    {
        // Invariant culture keeps the digits and separators the same for every player locale.
        return date.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture) + " UTC";
    }
}
