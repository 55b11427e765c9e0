/*
 * Drives the tournament screen by reading the current tournament from GlobalTournamentManager and
 * filling both the separate info fields and one combined rich-text summary. When enabled it
 * registers itself on GlobalTournamentSteamworks and asks for leaderboard data: it uploads the
 * score while the tournament is active and only downloads otherwise. RefreshRanking then reads the
 * downloaded entries through SteamUserStats, rebuilds the ranking rows and works out myPlace.
 * myPlace decides whether the reward button appears, and ShowGetRewardWindow uses it to pay the
 * money reward, add a trophy and clear the claim flag. Disabling the object destroys every ranking
 * row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using CodeStage.AntiCheat.ObscuredTypes;

public class GlobalTournamentScreen : MonoBehaviour
{
    [Header("Info")]
    public Image iconImage;
    public Text nameText;
    public Text wholeInfoText;
    public Text fisheriesValue;
    public Text fishValue;
    public Text restrictionsValue;
    public Text startValue;
    public Text finishValue;
    public Text timeLeftValue;
    public Text goalTypeValue;
    public Button getRewardButton;
    public GameObject getRewardWindow;
    public Text getRewardWholeText;
    public GameObject rewardsWindow;
    public Text rewardsWholeText;
    public Button signInButton;
    public Text signInText;
    [Header("Ranking")]
    public TournamentScreenWidget widgetPrefab;
    public Transform widgetsParent;
    public ScrollRect scrollWindow;
    public bool sortList = false;
    /// <summary>
    /// Vertical spacing of one ranking row in the content's local units; RefreshRanking also uses
    /// it to size the scroll content.
    /// </summary>
    public float scrollWidgetsOffset = 100f;
    private Vector2 scrollParentStartPos = Vector2.zero;
    /// <summary>
    /// The player's place, counted only when their entry has a positive widgetData[2]; 0 means no
    /// place can be claimed. ShowGetRewardWindow reads moneyRewards[myPlace - 1].
    /// </summary>
    public int myPlace = 0;
    public int topPlayersToPrint = 3;
    [HideInInspector]
    public bool isVisible = false;
    [HideInInspector]
    public List<TournamentScreenWidget> widgetsList = new List<TournamentScreenWidget>();
    public TournamentScreenWidget myWidget;
    [HideInInspector]
    public GlobalTournamentSteamworks globalTournamentSteamworks;
    [HideInInspector]
    public GlobalTournamentManager.GlobalTournamentDefinition tournamentDefinition;
    [HideInInspector]
    public LeaderboardSettings currentLeaderboardSettings;
    /// <summary>
    /// Summary widgets that ServerTimeUpdated refreshes.
    /// </summary>
    public List<GlobalTournamentWidget> globalTournamentWidgets = new List<GlobalTournamentWidget>();

    public void OnEnable()
    {
        // Without the Steamworks instance nothing is requested and isVisible stays false.
        if (!GlobalTournamentSteamworks.Instance)
        {
            return;
        }
        globalTournamentSteamworks = GlobalTournamentSteamworks.Instance;
        // Passing false only hides the popups and skips the reward payout branch.
        ShowGetRewardWindow(false);
        ShowRewardsWindow(false);
        // Must run before FindLeaderboard, because RefreshRanking reads tournamentDefinition,
        // which RefreshInfo assigns.
        RefreshInfo();
        isVisible = true;
        if (myWidget)
        {
            // Clears the player's own row until RefreshRanking fills it.
            myWidget.RefreshEmptyWidget();
        }
        currentLeaderboardSettings = globalTournamentSteamworks.GetCurrentLeaderboardSettings();
        FindLeaderboard();
    }

    void OnDisable()
    {
        // Destroying the rows here lets the next enable start from an empty list.
        foreach (var widget in widgetsList)
        {
            Destroy(widget.gameObject);
        }
        widgetsList.Clear();
        isVisible = false;
    }

    public void Update()
    {
        
    }

    public void FindLeaderboard()
    {
        // Both are set in OnEnable; if either is missing there is nothing to request.
        if (globalTournamentSteamworks == null || currentLeaderboardSettings == null)
        {
            return;
        }
        globalTournamentSteamworks.globalTournamentScreen = this;
        // Only an active tournament posts a new score; upcoming or finished ones just fetch the
        // existing board.
        if (GlobalTournamentManager.Instance.currentTournament.state == GlobalTournamentManager.TournamentState.ACTIVE)
        {
            UploadScores();
        }
        else
        {
            DownloadScores();
        }
    }

    public void UploadScores()
    {
        if (globalTournamentSteamworks == null)
        {
            return;
        }
        // Reassigned here as well, so the Steamworks object refers to this screen even when this
        // method is called directly.
        globalTournamentSteamworks.globalTournamentScreen = this;
        globalTournamentSteamworks.UploadScore(currentLeaderboardSettings);
        // Pushes the player's stats right after the score upload is requested.
        SteamStatsManager.Instance.StoreStats();
    }

    public void DownloadScores()
    {
        if (globalTournamentSteamworks == null)
        {
            return;
        }
        globalTournamentSteamworks.globalTournamentScreen = this;
        // The settings object performs the download itself; this screen only registers as the
        // target.
        currentLeaderboardSettings.DownloadScores();
    }

    /// <summary>
    /// Rebuilds all text from scratch on every call. Each section goes into its own Text field and
    /// is also appended to wholeInfoText as an italic header plus a size-15 value, with a blank
    /// line between sections.
    /// </summary>
    public void RefreshInfo()
    {
        if (!GlobalTournamentManager.Instance)
        {
            return;
        }
        Debug.Log("GlobalTournamentScreen.Refresh()");
        tournamentDefinition = GlobalTournamentManager.Instance.currentTournament;
        // Not finished and not signed up shows the button; not finished and signed up shows the
        // text; a finished tournament hides both.
        signInButton.gameObject.SetActive(tournamentDefinition.state != GlobalTournamentManager.TournamentState.FINISHED && !tournamentDefinition.isSignedUp);
        signInText.gameObject.SetActive(tournamentDefinition.state != GlobalTournamentManager.TournamentState.FINISHED && tournamentDefinition.isSignedUp);
        // The level and difficulty checks can only hide the sign-in button, never show it.
        if (!tournamentDefinition.CheckPlayerLevel((int)GlobalSettings.Instance.playerSettings.playersLevel))
        {
            Debug.LogError("!tournamentDefinition.CheckPlayerLevel");
            signInButton.gameObject.SetActive(false);
        }
        if (!tournamentDefinition.CheckPlayerDifficulty(GlobalSettings.Instance.playerSettings.difficulty))
        {
            Debug.LogError("!tournamentDefinition.CheckPlayerDifficulty");
            signInButton.gameObject.SetActive(false);
        }

        iconImage.sprite = tournamentDefinition.icon;
        nameText.text = tournamentDefinition.tournamentName;
        
        wholeInfoText.text = string.Empty;
        goalTypeValue.text = string.Empty;
        wholeInfoText.text += MakeHeaderString(Utilities.GetTranslation("GUI/TOURNAMENTS_GOAL_TYPE")) + ":\n";
        // A one-element argument array, so the translated goal text receives the limit, cast to
        // int, as {0}. Goal types other than the three below append only the header.
        string[] temp = new string[1];
        temp[0] = ((int)tournamentDefinition.limit).ToString();
        if (tournamentDefinition.goalType == GlobalTournamentManager.GoalType.WEIGHT_SUM)
        {   
            wholeInfoText.text += string.Format(Utilities.GetTranslation("TOURNAMENT/GOAL_TOTAL_WEIGHT"), temp);
        }        
        else if (tournamentDefinition.goalType == GlobalTournamentManager.GoalType.WEIGHT_MAX)
        {   
            wholeInfoText.text += string.Format(Utilities.GetTranslation("TOURNAMENT/GOAL_BIGGEST_WEIGHT"), temp);
        }
        else if (tournamentDefinition.goalType == GlobalTournamentManager.GoalType.AMOUNT)
        {   
            wholeInfoText.text += string.Format(Utilities.GetTranslation("Amount"), temp);
        }
        wholeInfoText.text += "\n\n";

        fisheriesValue.text = string.Empty;
        // An empty id list means no fishery restriction and shows the ANY translation.
        if (tournamentDefinition.fisheryIds.Count == 0)
        {
            fisheriesValue.text = Utilities.GetTranslation("TOURNAMENT/ANY");
        }
        else
        {
            for (int i = 0; i < tournamentDefinition.fisheryIds.Count; i++)
            {
                fisheriesValue.text += Utilities.GetTranslation(GlobalSettings.Instance.levelsManager.GetFisheryById(tournamentDefinition.fisheryIds[i]).name) + ",\n";
            }
            // Each name ends with ",\n", so cutting two characters removes only the last
            // separator; "A,\nB,\n" becomes "A,\nB". Count is above zero here, so the text has at
            // least two characters.
            fisheriesValue.text = fisheriesValue.text.Remove(fisheriesValue.text.Length - 2, 2);
        }        
        wholeInfoText.text += MakeHeaderString(Utilities.GetTranslation("GUI_HEADERS/FISHERIES")) + ":\n";
        wholeInfoText.text += MakeValueString(fisheriesValue.text) + "\n\n";

        fishValue.text = string.Empty;
        if (tournamentDefinition.fishIds.Count == 0)
        {
            fishValue.text = Utilities.GetTranslation("TOURNAMENT/ANY");
        }
        else
        {
            for (int i = 0; i < tournamentDefinition.fishIds.Count; i++)
            {
                fishValue.text += GlobalSettings.Instance.fishManager.GetFishName((Fish.Species)tournamentDefinition.fishIds[i]) + ", ";
            }
            // Same trimming as for fisheries, but with the ", " separator; "X, Y, " becomes "X,
            // Y".
            fishValue.text = fishValue.text.Remove(fishValue.text.Length - 2, 2);
        }
        wholeInfoText.text += MakeHeaderString(Utilities.GetTranslation("LEVELS/FISH_SPECIES")) + ":\n";
        wholeInfoText.text += MakeValueString(fishValue.text) + "\n\n";

        if (!tournamentDefinition.HasAnyRestrictions())
        {
            restrictionsValue.text = Utilities.GetTranslation("TOURNAMENT/NO_RESTRICTIONS");
        }
        else
        {
            restrictionsValue.text = string.Empty;
            // The level range is printed unless it is exactly 0–666, with both ends rounded to
            // whole numbers.
            if (tournamentDefinition.playerLevel.x != 0 || tournamentDefinition.playerLevel.y != 666)
            {
                restrictionsValue.text += Utilities.GetTranslation("LEADERBOARDS/LEVEL") + ": " + Mathf.RoundToInt(tournamentDefinition.playerLevel.x) + "-" + Mathf.RoundToInt(tournamentDefinition.playerLevel.y) + ",\n";
            }
            if (tournamentDefinition.difficulties.Count > 0)
            {
                restrictionsValue.text += Utilities.GetTranslation("GUI/PROFILES_DIFFICULTY") + ": ";
                for (int i = 0; i < tournamentDefinition.difficulties.Count; i++)
                {
                    restrictionsValue.text += PlayerSettingsMy.GetDifficultyTranslation(tournamentDefinition.difficulties[i]);
                }
                restrictionsValue.text += ",\n";
            }
            // Techniques are listed only when at least one is switched off, and then only the
            // allowed ones are named; if all four are off, nothing is added.
            if (!tournamentDefinition.techniqueSpinning || !tournamentDefinition.techniqueFloat || !tournamentDefinition.techniqueFly || !tournamentDefinition.techniqueGround)
            {
                if (tournamentDefinition.techniqueSpinning)
                {
                    restrictionsValue.text += Utilities.GetTranslation("GUI/METHODS_SPINNING") + ", ";
                }
                if (tournamentDefinition.techniqueFloat)
                {
                    restrictionsValue.text += Utilities.GetTranslation("GUI/METHODS_FLOAT") + ", ";
                }
                if (tournamentDefinition.techniqueFly)
                {
                    restrictionsValue.text += Utilities.GetTranslation("GUI/METHODS_FLY") + ", ";
                }
                if (tournamentDefinition.techniqueGround)
                {
                    restrictionsValue.text += Utilities.GetTranslation("GUI/METHODS_BOTTOM") + ", ";
                }
            }
            // A boat rule is shown only when exactly one of boat or coast is allowed. Both or
            // neither adds nothing.
            if (tournamentDefinition.fromBoat && !tournamentDefinition.fromCoast)
            {
                if (restrictionsValue.text.Length > 0)
                {
                    restrictionsValue.text += "\n";
                }
                restrictionsValue.text += Utilities.GetTranslation("TOURNAMENT/ONLY_BOAT") + ", ";
            }
            else if (!tournamentDefinition.fromBoat && tournamentDefinition.fromCoast)
            {
                if (restrictionsValue.text.Length > 0)
                {
                    restrictionsValue.text += "\n";
                }
                restrictionsValue.text += Utilities.GetTranslation("TOURNAMENT/NO_BOAT") + ", ";
            }
            // Shown unless the window is the full 0–24 range; hours.x = 6 and hours.y = 18 produce
            // "6:00-18:00".
            if (tournamentDefinition.hours.x != 0 || tournamentDefinition.hours.y != 24)
            {
                if (restrictionsValue.text.Length > 0)
                {
                    restrictionsValue.text += "\n";
                }
                restrictionsValue.text += string.Empty + Mathf.RoundToInt(tournamentDefinition.hours.x) + ":00-" + Mathf.RoundToInt(tournamentDefinition.hours.y) + ":00, ";
            }
            // Removes the last two characters, which every entry ends with as ", " or ",\n".
            if (restrictionsValue.text.Length >= 2)
            {
                // If HasAnyRestrictions is true but none of the checks above added text, the text
                // stays empty and the guard skips the cut.
                restrictionsValue.text = restrictionsValue.text.Remove(restrictionsValue.text.Length - 2, 2);
            }
        }
        wholeInfoText.text += MakeHeaderString(Utilities.GetTranslation("TOURNAMENT/RESTRICTIONS")) + ":\n";
        wholeInfoText.text += MakeValueString(restrictionsValue.text) + "\n\n";

        startValue.text = GlobalTournamentManager.Instance.GetDateString(tournamentDefinition.startTime);
        wholeInfoText.text += MakeHeaderString(Utilities.GetTranslation("TOURNAMENT/START_TIME")) + ":\n";
        wholeInfoText.text += MakeValueString(startValue.text) + "\n\n";

        finishValue.text = GlobalTournamentManager.Instance.GetDateString(tournamentDefinition.finishTime);
        wholeInfoText.text += MakeHeaderString(Utilities.GetTranslation("TOURNAMENT/FINISH_TIME")) + ":\n";
        wholeInfoText.text += MakeValueString(finishValue.text) + "\n\n";

        // Only these three states add a time or status section; any other state adds none.
        if (tournamentDefinition.state == GlobalTournamentManager.TournamentState.STARTS_SOON)
        {
            wholeInfoText.text += MakeHeaderString(Utilities.GetTranslation("TOURNAMENT/TIME_TO_START")) + ":\n";
            wholeInfoText.text += MakeValueString(tournamentDefinition.timeLeftString) + "\n\n";
        }
        else if (tournamentDefinition.state == GlobalTournamentManager.TournamentState.ACTIVE)
        {
            wholeInfoText.text += MakeHeaderString(Utilities.GetTranslation("TOURNAMENT/TIME_LEFT")) + ":\n";
            wholeInfoText.text += MakeValueString(tournamentDefinition.timeLeftString) + "\n\n";
        }
        else if (tournamentDefinition.state == GlobalTournamentManager.TournamentState.FINISHED)
        {
            wholeInfoText.text += MakeHeaderString(Utilities.GetTranslation("TOURNAMENT/STATUS")) + ":\n";
            wholeInfoText.text += MakeValueString(tournamentDefinition.GetStateName()) + "\n\n";
        }
        // Removes the "\n\n" left after the last section.
        wholeInfoText.text = wholeInfoText.text.Trim();
    }

    /// <summary>
    /// Needs initialized Steam and leaderboard settings. Reads leaderboardEntriesCount entries from
    /// scoresDownloaded_t into leaderboardEntries and builds one row per entry, padded with empty
    /// rows.
    /// </summary>
    public void RefreshRanking()
    {
        if (currentLeaderboardSettings == null)
        {
            return;
        }
        if (!SteamManager.Initialized)
        {
            return;
        }
        // At least 20 rows are laid out. The content height is offset × max(count, 20), so 7
        // entries at offset 100 give 2000.
        int scrollWidgetNumber = 20;        
        int[] widgetData = new int[6];
        // The content position is saved before the resize and restored after it. The canvases are
        // then forced to update around setting the scrollbar to 1, so the scroll starts at the top
        // of the new size.
        scrollParentStartPos = scrollWindow.content.transform.localPosition;
        scrollWindow.content.sizeDelta = new Vector2(scrollWindow.content.sizeDelta.x, scrollWidgetsOffset * Mathf.Max(currentLeaderboardSettings.leaderboardEntriesCount, scrollWidgetNumber));
        scrollWindow.content.transform.localPosition = scrollParentStartPos;
        Canvas.ForceUpdateCanvases();
        scrollWindow.verticalScrollbar.value = 1;
        Canvas.ForceUpdateCanvases();

        foreach (var widget in widgetsList)
        {
            Destroy(widget.gameObject);
        }
        widgetsList.Clear();

        // For an upcoming tournament the list stays empty; the player's row and the reward button
        // are not updated.
        if (tournamentDefinition.state == GlobalTournamentManager.TournamentState.STARTS_SOON)
        {
            return;
        }

        int currentPlace = 0;
        // Starting at -1 means a first entry with any other score opens place 1.
        int currentScore = -1;
        int myRank = -1;
        int counter = 0;
        myPlace = 0;
        string nickname = string.Empty;
        ulong steamID = 0;
        for (int i = 0; i < currentLeaderboardSettings.leaderboardEntriesCount; i++)
        {
            for (int j = 0; j < widgetData.Length; j++)
            {
                // Zeroed for every entry, so details from the previous entry never carry over.
                widgetData[j] = 0;
            }
            SteamUserStats.GetDownloadedLeaderboardEntry(currentLeaderboardSettings.scoresDownloaded_t.m_hSteamLeaderboardEntries, i, ref currentLeaderboardSettings.leaderboardEntries[i], widgetData, 6);
            steamID = currentLeaderboardSettings.leaderboardEntries[i].m_steamIDUser.m_SteamID;
            nickname = SteamFriends.GetFriendPersonaName(currentLeaderboardSettings.leaderboardEntries[i].m_steamIDUser);

            // Equal scores share a place, and the next different score takes its position in the
            // list. Scores 50, 50 and 40 give places 1, 1 and 3.
            if (currentLeaderboardSettings.leaderboardEntries[i].m_nScore != currentScore)
            {
                currentPlace = counter + 1;
                currentScore = currentLeaderboardSettings.leaderboardEntries[i].m_nScore;
            }

            // Forces detail 0 into the tournament's level range.
            widgetData[0] = Mathf.Clamp(widgetData[0], (int)tournamentDefinition.playerLevel.x, (int)tournamentDefinition.playerLevel.y);

            TournamentScreenWidget widget = Instantiate(widgetPrefab);
            widget.transform.SetParent(widgetsParent);
            // Row i sits at y = offset − i × offset; with offset 100 the rows fall at 100, 0,
            // -100, and so on.
            widget.transform.localPosition = Vector3.zero + new Vector3(0, -counter * scrollWidgetsOffset + scrollWidgetsOffset, 0);
            widget.transform.localScale = Vector3.one;

            widget.RefreshWidget(steamID, nickname, widgetData, currentPlace, currentScore);
            // myRank records any matching entry, but myPlace is set only when the Steam user
            // object exists and detail 2 is positive.
            if (steamID == GlobalSettings.Instance.GetPlatformProfileID())
            {
                myRank = currentPlace;
                if (SteamStatsManager.Instance.GetMySteamUser() != null && widgetData[2] > 0)
                {
                    myPlace = currentPlace;
                }
            }
            counter++;
            widgetsList.Add(widget);
        }

        if (currentLeaderboardSettings.leaderboardEntriesCount < scrollWidgetNumber)
        {
            // Pads with empty rows from counter up to 20, continuing the same positions.
            for (int i = counter; i < scrollWidgetNumber; i++)
            {
                TournamentScreenWidget widget = Instantiate(widgetPrefab);
                widget.transform.SetParent(widgetsParent);
                widget.transform.localPosition = Vector3.zero + new Vector3(0, -i * scrollWidgetsOffset + scrollWidgetsOffset, 0);
                widget.transform.localScale = Vector3.one;
                widget.RefreshEmptyWidget();
                widgetsList.Add(widget);
            }            
        }

        // myRank stays -1 here when the player's own entry was not in the downloaded list.
        if (myWidget)
        {
            myWidget.RefreshMyWidget(myRank);
        }
        scrollWindow.verticalNormalizedPosition = 1;
        // The button shows only for a finished tournament, a place from 1 to the number of
        // rewards, and a claim flag equal to 1. That range keeps moneyRewards[myPlace - 1] valid
        // in ShowGetRewardWindow.
        getRewardButton.gameObject.SetActive(tournamentDefinition.state == GlobalTournamentManager.TournamentState.FINISHED
            && myPlace > 0 && myPlace <= tournamentDefinition.moneyRewards.Count && (int)SteamStatsManager.Instance.mySteamUser.tournamentCanGatherReward == 1);
    }
    
    public void ServerTimeUpdated()
    {
        foreach (var tournament in globalTournamentWidgets)
        {
            tournament.Refresh();
        }
        // The info panel is rebuilt only while the parent object is active.
        if (transform.parent.gameObject.activeSelf)
        {
            RefreshInfo();
        }
    }

    public void SignIn()
    {
        // RefreshInfo then swaps the sign-in button for the signed-up text before the player
        // settings are saved.
        tournamentDefinition.isSignedUp = true;
        RefreshInfo();
        GlobalSettings.Instance.playerSettings.Save();
    }

    public void ShowGetRewardWindow(bool show)
    {
        // Expects myPlace between 1 and the reward count, which the button's visibility condition
        // guarantees. The reward is paid once: the claim flag is cleared and stored, money is
        // added and the button is hidden.
        if (show)
        {
            getRewardWholeText.text = "<b>" + Utilities.GetTranslation("TOURNAMENT/CONGRATULATIONS") + "!</b>\n\n";
            getRewardWholeText.text += Utilities.GetTranslation("TOURNAMENT/YOUR_PLACE") + ": " + myPlace + ".\n\n";
            getRewardWholeText.text += Utilities.GetTranslation("TOURNAMENT/YOUR_REWARD") + ": " + tournamentDefinition.moneyRewards[myPlace - 1] + " $";
            // Only places 1–3 add a gold, silver or bronze trophy; other rewarded places get money
            // only.
            if (myPlace == 1)
            {
                SteamStatsManager.Instance.mySteamUser.tournamentTrophyGold++;
            }
            else if (myPlace == 2)
            {
                SteamStatsManager.Instance.mySteamUser.tournamentTrophySilver++;
            }
            else if (myPlace == 3)
            {
                SteamStatsManager.Instance.mySteamUser.tournamentTrophyBronze++;
            }
            SteamStatsManager.Instance.mySteamUser.tournamentCanGatherReward = 0;
            SteamStatsManager.Instance.StoreStats();
            GlobalSettings.Instance.playerSettings.AddMoney(tournamentDefinition.moneyRewards[myPlace - 1]);
            getRewardButton.gameObject.SetActive(false);
        }
        getRewardWindow.SetActive(show);
    }

    public void ShowRewardsWindow(bool show)
    {
        if (show)
        {
            rewardsWholeText.text = string.Empty;
            for (int i = 0; i < tournamentDefinition.moneyRewards.Count; i++)
            {
                // Places 1–9 get a leading space and an extra tab so they line up with two-digit
                // places, for example " 1.\t\t\t500 $" and "10.\t\t500 $".
                if (i < 9)
                {
                    rewardsWholeText.text += " ";
                }
                rewardsWholeText.text += string.Empty + (i + 1) + ".\t\t";
                if (i < 9)
                {
                    rewardsWholeText.text += "\t";
                }
                rewardsWholeText.text += tournamentDefinition.GetMoneyReward(i) + " $";
                // No newline after the last line.
                if (i < (tournamentDefinition.moneyRewards.Count - 1))
                {
                    rewardsWholeText.text += "\n";
                }
            }
        }
        rewardsWindow.SetActive(show);
    }

    public string MakeHeaderString(string text)
    {
        // Wraps headers in italic rich-text tags for wholeInfoText.
        return "<i>" + text + "</i>";
    }

    public string MakeValueString(string text)
    {
        // Wraps values in a size-15 rich-text tag for wholeInfoText.
        return "<size=15>" + text + "</size>";
    }
}
