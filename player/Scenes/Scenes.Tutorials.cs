using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu scene's extras: the tutorial panels under the TutorialManager (the HELP chain
/// START_01 -> START_02, and one panel for each other tutorial the game shows) and the tutorial
/// options, the top-bar button to the friends list, the pause menu's button to the online
/// tournament, the cheat buttons (they hide themselves unless cheats are on), the online
/// tournament's definition, Steam side and screen, and the PLAYERS panel.
/// </summary>
public static partial class Scenes
{
    static partial void BuildMainMenuMore()
    {
        // The scene's own copies: still inactive, so every field is set before their Awake.
        TutorialManager tutorials = Pending<TutorialManager>();
        Tutorial(tutorials.gameObject, TutorialManager.TutorialsId.START_01, TutorialManager.TutorialsId.START_02, TutorialManager.TutorialsId.NONE);
        Tutorial(tutorials.gameObject, TutorialManager.TutorialsId.START_02, TutorialManager.TutorialsId.NONE, TutorialManager.TutorialsId.START_01);
        // The single panels that the game looks up or shows: the menu's, then the fishery's.
        foreach (TutorialManager.TutorialsId id in menuTutorials)
            Tutorial(tutorials.gameObject, id, TutorialManager.TutorialsId.NONE, TutorialManager.TutorialsId.NONE);
        foreach (TutorialManager.TutorialsId id in fisheryTutorials)
            Tutorial(tutorials.gameObject, id, TutorialManager.TutorialsId.NONE, TutorialManager.TutorialsId.NONE).isMenuTutorial = false;

        MenuManager menu = Pending<MenuManager>();
        TutorialOptions(menu.gamePanels[(int)MenuManager.MenuState.OPTIONS].GetComponent<OptionsManager>().tabs[(int)OptionsManager.OptionsTabs.OPTIONS]);
        Localized(MakeButton(menu.topPanel, "Friends", "GUI/BTN_FRIENDS", () => menu.ChangeState("PLAYERS")));
        // The online tournament's info shows in TOURNAMENT only in a fishery: the button is in the pause menu.
        Button onlineTournament = MakeButton(menu.pauseBackground.gameObject, "OnlineTournament", "Tournament", () => menu.ChangeState("TOURNAMENT"));

        GameObject cheats = Root("CheatCanvas");
        cheats.AddComponent<Canvas>();
        MakeButton(cheats, "CheatMoney", "+1000 $", null).gameObject.AddComponent<BTN_Cheat>().addMoney = true;
        MakeButton(cheats, "CheatSkillPoints", "+5 skill points", null).gameObject.AddComponent<BTN_Cheat>().addSkillPoints = true;
        foreach (BTN_Cheat cheat in cheats.GetComponentsInChildren<BTN_Cheat>(true))
        {
            cheat.amount = cheat.addMoney ? 1000 : 5;
            cheat.GetComponent<Button>().onClick.AddListener(cheat.Cheat);
        }

        FillOnlineTournament(Pending<GlobalTournamentManager>().currentTournament);
        Root("GlobalTournamentSteamworks").AddComponent<GlobalTournamentSteamworks>();
        GlobalTournamentScreen screen = BuildGlobalTournamentScreen(menu.gamePanels[(int)MenuManager.MenuState.TOURNAMENT].GetComponent<FisherySettings>().globalTournamentInfoWindow);
        BuildMenuWidgets(menu, onlineTournament, screen);
    }

    static readonly TutorialManager.TutorialsId[] menuTutorials =
    {
        TutorialManager.TutorialsId.EQUIPMENT_01, TutorialManager.TutorialsId.SKILLS_01, TutorialManager.TutorialsId.FLOAT_PARAMS_01,
    };

    static readonly TutorialManager.TutorialsId[] fisheryTutorials =
    {
        TutorialManager.TutorialsId.THROW_NEAR_01, TutorialManager.TutorialsId.THROW_FAR_01, TutorialManager.TutorialsId.REEL_01,
        TutorialManager.TutorialsId.STRIKE_01, TutorialManager.TutorialsId.FIGHT_01, TutorialManager.TutorialsId.FISHING_NET_START,
        TutorialManager.TutorialsId.FISHING_NET, TutorialManager.TutorialsId.WATCH_FISH_01, TutorialManager.TutorialsId.FLY_FISHING_01,
        TutorialManager.TutorialsId.FLY_FISHING_02, TutorialManager.TutorialsId.BOAT_01, TutorialManager.TutorialsId.DRILL_01,
        TutorialManager.TutorialsId.ICE_FISHING_01, TutorialManager.TutorialsId.BEER_FOOD_01,
    };

    /// <summary>The component on a root of the scene being built (not yet awake).</summary>
    static T Pending<T>() where T : Component
    {
        foreach (GameObject root in pendingRoots)
        {
            T component = root.GetComponent<T>();
            if (component != null)
                return component;
        }
        return null;
    }

    /// <summary>
    /// A tutorial (a menu one unless the caller says otherwise): its text, the continue hint (fades
    /// in once it can be closed), "TutorialClose" and "TutorialSkip" (turns all tutorials off).
    /// </summary>
    static TutorialPanel Tutorial(GameObject manager, TutorialManager.TutorialsId id, TutorialManager.TutorialsId next, TutorialManager.TutorialsId prev)
    {
        TutorialPanel panel = Child<TutorialPanel>(manager, "Tutorial_" + id);
        panel.tutorialId = id;
        panel.nextTutorial = next;
        panel.prevTutorial = prev;
        panel.isMenuTutorial = true;
        panel.voiceOver = "VO_" + id;
        Label(panel.gameObject, "TutorialText", "TUTORIAL/" + id);
        // The hint's alpha is tweened through its RectTransform.
        panel.skipInfo = Child(panel.gameObject, "TutorialContinue");
        panel.skipInfo.AddComponent<RectTransform>();
        panel.skipInfo.AddComponent<Text>().text = "TUTORIAL/PRESS_TO_CONTINUE";
        // Skipping is offered on the last panel of a chain only (a skip button that is not
        // interactable stays hidden).
        Button skip = MakeButton(panel.gameObject, "TutorialSkip", "Skip tutorials", panel.SkipTutorials);
        skip.interactable = next == TutorialManager.TutorialsId.NONE;
        panel.skipButton = skip.gameObject.AddComponent<BTN_TutorialSkip>();
        Button close = MakeButton(panel.gameObject, "TutorialClose", "Close", null);
        close.onClick.AddListener(close.gameObject.AddComponent<BTN_TutorialClose>().OnClick);
        return panel;
    }

    /// <summary>In the options' first tab: "SkipTutorials" (on = no tutorials) and "ResetTutorials".</summary>
    static void TutorialOptions(GameObject tab)
    {
        Toggle toggle = Child<Toggle>(tab, "SkipTutorials");
        Label(toggle.gameObject, "SkipTutorialsText", "GUI/OPTIONS_SKIP_TUTORIALS");
        BTN_OptionsSkipTutorials skip = toggle.gameObject.AddComponent<BTN_OptionsSkipTutorials>();
        toggle.onValueChanged.AddListener(on => skip.ValueChanged());
        Button reset = MakeButton(tab, "ResetTutorials", "GUI/OPTIONS_RESET_TUTORIALS", null);
        BTN_ResetTutorials resetTutorials = reset.gameObject.AddComponent<BTN_ResetTutorials>();
        resetTutorials.btnSkipTutorials = skip;
        reset.onClick.AddListener(resetTutorials.ResetTutorials);
    }

    /// <summary>The current online tournament as the Inspector would hold it: a week from yesterday.</summary>
    static void FillOnlineTournament(GlobalTournamentManager.GlobalTournamentDefinition tournament)
    {
        tournament.tournamentName = "TOURNAMENT/WEEKLY";
        tournament.leaderboardName = "TOURNAMENT_WEEKLY";
        tournament.startTime = DateTime.UtcNow.Date.AddDays(-1);
        tournament.finishTime = tournament.startTime.AddDays(7);
        tournament.goalType = GlobalTournamentManager.GoalType.WEIGHT_SUM;
        tournament.limit = 10f;
        tournament.moneyRewards = new List<int> { 1000, 500, 250 };
        tournament.fisheryIds.Add(0);
    }

    /// <summary>
    /// The online tournament screen in the TOURNAMENT panel's global info window (shown there
    /// during a game): the info texts, "TournamentSignIn", "TournamentRewards" and the reward
    /// windows, the ranking list and the player's own row.
    /// </summary>
    static GlobalTournamentScreen BuildGlobalTournamentScreen(GameObject infoWindow)
    {
        GameObject node = Child(infoWindow, "GlobalTournamentScreen");
        GlobalTournamentScreen screen = node.AddComponent<GlobalTournamentScreen>();
        screen.iconImage = Picture(node, "TournamentIcon");
        screen.nameText = Label(node, "TournamentName");
        screen.wholeInfoText = Label(node, "TournamentInfo");
        // The single values are folded into the info text.
        GameObject values = Child(node, "TournamentValues", false);
        screen.fisheriesValue = Label(values, "TournamentFisheries");
        screen.fishValue = Label(values, "TournamentFish");
        screen.restrictionsValue = Label(values, "TournamentRestrictions");
        screen.startValue = Label(values, "TournamentStart");
        screen.finishValue = Label(values, "TournamentFinish");
        screen.timeLeftValue = Label(values, "TournamentTimeLeft");
        screen.goalTypeValue = Label(values, "TournamentGoal");

        screen.signInButton = MakeButton(node, "TournamentSignIn", "Sign up", screen.SignIn);
        screen.signInText = Label(node, "TournamentSignedUp", "TOURNAMENT/SIGNED_UP");
        MakeButton(node, "TournamentRewards", "Rewards", () => screen.ShowRewardsWindow(true));
        screen.getRewardButton = MakeButton(node, "TournamentGetReward", "Get reward", () => screen.ShowGetRewardWindow(true));
        screen.getRewardButton.gameObject.SetActive(false);
        screen.getRewardWindow = Child(node, "GetRewardWindow", false);
        screen.getRewardWholeText = Label(screen.getRewardWindow, "GetRewardText");
        MakeButton(screen.getRewardWindow, "CloseGetReward", "OK", () => screen.ShowGetRewardWindow(false));
        screen.rewardsWindow = Child(node, "RewardsWindow", false);
        screen.rewardsWholeText = Label(screen.rewardsWindow, "RewardsText");
        MakeButton(screen.rewardsWindow, "CloseRewards", "OK", () => screen.ShowRewardsWindow(false));

        screen.scrollWindow = ScrollList(node, "TournamentRanking");
        screen.widgetsParent = screen.scrollWindow.content;
        screen.widgetPrefab = TournamentRow(EngineHost.NewPrefab("TournamentScreenWidget", typeof(RectTransform)));
        screen.myWidget = TournamentRow(Child(node, "MyTournamentRow"));
        return screen;
    }

    static TournamentScreenWidget TournamentRow(GameObject node)
    {
        TournamentScreenWidget row = node.AddComponent<TournamentScreenWidget>();
        row.background = Picture(node, "Background");
        row.rankText = Label(node, "Rank");
        row.nameText = Label(node, "Name");
        row.scoreText = Label(node, "Score");
        row.levelText = Label(node, "Level");
        row.expText = Label(node, "Experience");
        row.fishCountText = Label(node, "FishCount");
        row.fishTotalWeightText = Label(node, "FishTotalWeight");
        row.biggestSpeciesText = Label(node, "BiggestSpecies");
        row.biggestWeightText = Label(node, "BiggestWeight");
        return row;
    }

    /// <summary>
    /// A scroll view (moved by the wheel only, its scrollbar starting at the top): the content rows
    /// go under its "Content" RectTransform.
    /// </summary>
    static ScrollRect ScrollList(GameObject parent, string name)
    {
        ScrollRect scroll = Child<MyScrollRect>(parent, name);
        scroll.content = Child(scroll.gameObject, name + "Content").AddComponent<RectTransform>();
        scroll.verticalScrollbar = Child<Scrollbar>(scroll.gameObject, name + "Scrollbar");
        scroll.verticalScrollbar.gameObject.AddComponent<FixScrollbar>();
        return scroll;
    }

    /// <summary>
    /// PLAYERS: the friends list (Steam), the players of the room (Photon) with the tabs
    /// "FriendsTab"/"PlayersTab" (shown only in a room), and a user's stats with "StatsBack".
    /// </summary>
    static partial void FillPlayersPanel(MenuManager menu, GameObject panel)
    {
        PlayersGUI players = panel.AddComponent<PlayersGUI>();
        players.friendsBtn = MakeButton(panel, "FriendsTab", "Friends", () => players.ChangeState("FRIENDS"));
        players.playersBtn = MakeButton(panel, "PlayersTab", "Players", () => players.ChangeState("PLAYERS"));

        players.friendsParent = Child(panel, "FriendsList");
        players.scrollRectWindow = ScrollList(players.friendsParent, "FriendsScroll");
        players.friendListWidgetsParent = players.scrollRectWindow.content;
        players.friendListWidgetPrefab = FriendRow();

        players.playersParent = Child(panel, "PlayersList", false);
        players.playersScrollRectWindow = ScrollList(players.playersParent, "PlayersScroll");
        players.playersListWidgetsParent = players.playersScrollRectWindow.content;
        players.playerListWidgetPrefab = PlayerRow();

        players.userStatsParent = Child(panel, "UserStats", false);
        players.steamUserWidget = UserStats(players.userStatsParent);
        MakeButton(players.userStatsParent, "StatsBack", "Back", players.SetPrevState);
    }

    static FriendListWidget FriendRow()
    {
        GameObject row = EngineHost.NewPrefab("FriendListWidget", typeof(RectTransform));
        FriendListWidget widget = row.AddComponent<FriendListWidget>();
        widget.avatarImage = Picture(row, "Avatar");
        widget.stateImage = Picture(row, "State");
        widget.nameText = Label(row, "FriendName");
        widget.stateText = Label(row, "FriendState");
        widget.levelText = Label(row, "FriendLevel");
        widget.showStatsBtn = MakeButton(row, "FriendStats", "Stats", widget.ShowStats);
        widget.inviteBtn = MakeButton(row, "FriendInvite", "Invite", widget.InviteFriend);
        return widget;
    }

    static PlayerListWidget PlayerRow()
    {
        GameObject row = EngineHost.NewPrefab("PlayerListWidget", typeof(RectTransform));
        PlayerListWidget widget = row.AddComponent<PlayerListWidget>();
        widget.avatarImage = Picture(row, "Avatar");
        widget.stateImage = Picture(row, "State");
        widget.nameText = Label(row, "PlayerName");
        widget.stateText = Label(row, "PlayerState");
        widget.levelText = Label(row, "PlayerLevel");
        widget.showStatsBtn = MakeButton(row, "PlayerStats", "Stats", widget.ShowStats);
        widget.addFriendBtn = MakeButton(row, "PlayerAddFriend", "Add friend", widget.AddFriend);
        widget.muteToggle = Child<Toggle>(row, "PlayerMute");
        widget.muteToggle.isOn = true;
        return widget;
    }

    static SteamUserWidget UserStats(GameObject parent)
    {
        SteamUserWidget widget = parent.AddComponent<SteamUserWidget>();
        // A serialized user, never null, as the Inspector keeps it.
        widget.steamUser = new SteamStatsManager.SteamUser();
        widget.mediumAvatar = Picture(parent, "UserAvatar");
        widget.stateImage = Picture(parent, "UserState");
        widget.nameText = Label(parent, "UserName");
        widget.scoreText = Label(parent, "UserScore");
        widget.levelText = Label(parent, "UserLevel");
        widget.experienceText = Label(parent, "UserExperience");
        widget.totalFishCountText = Label(parent, "UserFishCount");
        widget.totalFishWeightText = Label(parent, "UserFishWeight");
        widget.biggestFishSpeciesText = Label(parent, "UserBiggestSpecies");
        widget.biggestFishWeightText = Label(parent, "UserBiggestWeight");
        widget.inviteBtn = MakeButton(parent, "UserInvite", "Invite", widget.InviteFriend);
        widget.addFriendBtn = MakeButton(parent, "UserAddFriend", "Add friend", widget.AddFriend);
        Button steam = MakeButton(parent, "UserSteamProfile", "Steam", widget.ShowSteamUser);
        widget.showSteamBtnText = steam.GetComponentInChildren<Text>();
        return widget;
    }
}
