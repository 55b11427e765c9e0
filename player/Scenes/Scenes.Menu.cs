using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The menu of "MainMenu": MenuManager with one panel Canvas per MenuState (in enum order), the top
/// bar with the panel name and the category buttons, the model viewer and the EventSystem. It
/// stays for the whole run (the pause menu in a fishery).
/// </summary>
public static partial class Scenes
{
    static void BuildMenu()
    {
        GameObject root = Root("Menu");
        root.AddComponent<Canvas>();
        MenuManager menu = root.AddComponent<MenuManager>();
        menu.dontDestroyOnLoad = true;
        menu.menuParent = root;
        menu.guiCamera = Child<Camera>(root, "GUICamera");
        Child<EventSystem>(root, "EventSystem");
        menu.pauseBackground = Picture(root, "PauseBackground");
        menu.logo = Picture(root, "Logo").gameObject;

        GameObject topPanel = Child(root, "TopPanel");
        topPanel.AddComponent<Canvas>();
        menu.topPanel = topPanel;
        menu.lblPanelName = Label(topPanel, "PanelName");
        // The order of these calls fixes the order of categoryButtons and categoryToState, which
        // CHANGE_CATEGORY_LEFT/RIGHT step through.
        Category(menu, topPanel, "Missions", MenuManager.MenuState.LEVELS);
        Category(menu, topPanel, "Equipment", MenuManager.MenuState.INVENTORY);
        Category(menu, topPanel, "Profile", MenuManager.MenuState.PROFILE_SCREEN);
        Category(menu, topPanel, "Encyclopedia", MenuManager.MenuState.ENCYCLOPEDIA);
        Category(menu, topPanel, "Achievements", MenuManager.MenuState.ACHIEVEMENTS);
        Category(menu, topPanel, "Leaderboards", MenuManager.MenuState.LEADERBOARDS);
        Category(menu, topPanel, "Options", MenuManager.MenuState.OPTIONS);
        // Help and Back are localized like the categories but stay out of categoryButtons, so
        // category stepping skips them.
        Localized(MakeButton(topPanel, "Help", "GUI/BTN_HELP", () => menu.ChangeState("HELP")));
        Localized(MakeButton(topPanel, "Back", "GUI/BTN_BACK", () => menu.ChangeState("BACK")));

        GameObject viewer = Child(root, "ModelViewer", false);
        ModelViewerManager modelViewer = viewer.AddComponent<ModelViewerManager>();
        modelViewer.modelCamera = Child<Camera>(viewer, "ModelCamera");
        modelViewer.modelParent = Child<Rigidbody>(viewer, "ModelParent").transform;
        modelViewer.header = Label(viewer, "ModelName");
        menu.modelViewerManager = modelViewer;

        // Every state below UNKNOWN gets a panel at gamePanels[i], so UNKNOWN must stay after the
        // real states and gamePanels must hold at least that many entries.
        for (int i = 0; i < (int)MenuManager.MenuState.UNKNOWN; i++)
        {
            MenuManager.MenuState state = (MenuManager.MenuState)i;
            // The name is the enum's name plus "Panel", for example "LEVELSPanel".
            Canvas panel = Panel(root, state + "Panel");
            menu.gamePanels[i] = panel;
            // Filled before MenuState is added, so the panel's own buttons are already there to
            // collect.
            FillPanel(menu, state, panel.gameObject);
            // Keyboard and gamepad focus: the first active of the panel's buttons is selected.
            MenuState focus = panel.gameObject.AddComponent<MenuState>();
            // includeInactive is true, so buttons under inactive children are listed as well.
            foreach (Button button in panel.GetComponentsInChildren<Button>(true))
                focus.firstSelected.Add(button.gameObject);
        }

        // The pause menu in a fishery is the INVENTORY panel with these three buttons; they sit on
        // the pause background, which MenuManager shows only while a level is paused.
        GameObject pauseButtons = Child(menu.pauseBackground.gameObject, "PauseButtons");
        // These captions are not passed through Localized, so they show as written.
        MakeButton(pauseButtons, "Resume", "Resume", menu.ResumeLevel);
        MakeButton(pauseButtons, "ReturnToPort", "Return to port", menu.ResturnPortLevel);
        MakeButton(pauseButtons, "ExitLevel", "Exit", menu.ExitLevel);
    }

    /// <summary>
    /// The local tournament's controls: "FinishCondition", "GoalType", "Players", "Duration"
    /// (minutes) and "GoalAmount", each with its value text.
    /// </summary>
    static void FillTournamentSettings(FisherySettings settings, GameObject window)
    {
        settings.finishConditionDropdown = Choice(window, "FinishCondition", settings.SetFinishCondition);
        settings.goalTypeDropdown = Choice(window, "GoalType", settings.SetGoalType);
        settings.nrOfPlayersSlider = OptionsSlider(window, "Players", 1f, 8f, true);
        settings.nrOfPlayersSlider.onValueChanged.AddListener(settings.SetNrOfPlayers);
        settings.nrOfPlayersText = Label(settings.nrOfPlayersSlider.gameObject, "PlayersText");
        // Whole minutes, 1 to 120; GoalAmount below likewise runs 1 to 100 in whole steps.
        settings.durationSlider = OptionsSlider(window, "Duration", 1f, 120f, true);
        settings.durationSlider.onValueChanged.AddListener(settings.SetDuration);
        settings.durationText = Label(settings.durationSlider.gameObject, "DurationText");
        settings.goalAmountSlider = OptionsSlider(window, "GoalAmount", 1f, 100f, true);
        settings.goalAmountSlider.onValueChanged.AddListener(settings.SetGoalAmount);
        settings.goalAmountText = Label(settings.goalAmountSlider.gameObject, "GoalAmountText");
    }

    /// <summary>A top-bar button that opens a panel; CHANGE_CATEGORY_LEFT/RIGHT step through them.</summary>
    static void Category(MenuManager menu, GameObject topPanel, string name, MenuManager.MenuState state)
    {
        string stateName = state.ToString();
        // ChangeState gets the state's name, e.g. "LEVELS", and the term is the upper-cased
        // caption: "Missions" gives "GUI/BTN_MISSIONS".
        menu.categoryButtons.Add(Localized(MakeButton(topPanel, name, "GUI/BTN_" + name.ToUpper(), () => menu.ChangeState(stateName))));
        // Added right after its button, so categoryToState[i] is the state of categoryButtons[i].
        menu.categoryToState.Add(state);
    }

    /// <summary>A button whose caption is a term: I2's Localize shows its text in the current language.</summary>
    static Button Localized(Button button)
    {
        // MakeButton must give the button a Text child; the first one, active or not, takes the
        // term, and with none the next line throws.
        Text caption = button.GetComponentInChildren<Text>(true);
        // The term is the caption given to MakeButton, e.g. "GUI/BTN_HELP".
        caption.gameObject.AddComponent<I2.Loc.Localize>().mTerm = caption.text;
        return button;
    }

    /// <summary>
    /// Builds the contents of one state's panel; states with no case here get only what
    /// FillPanelMore adds.
    /// </summary>
    static void FillPanel(MenuManager menu, MenuManager.MenuState state, GameObject panel)
    {
        switch (state)
        {
            case MenuManager.MenuState.MAIN_MENU:
                Localized(MakeButton(panel, "Fisheries", "GUI/BTN_FISHERIES", () => menu.ChangeState("LEVELS")));
                Localized(MakeButton(panel, "GameModes", "GUI/BTN_GAMEMODES", () => menu.ChangeState("GAME_MODES_1")));
                Localized(MakeButton(panel, "Profiles", "GUI/BTN_PROFILES", menu.ChangeProfile));
                Localized(MakeButton(panel, "Credits", "GUI/BTN_CREDITS", () => menu.ChangeState("CREDITS")));
                Localized(MakeButton(panel, "Changelog", "GUI/BTN_CHANGELOG", () => menu.ChangeState("CHANGELOG")));
                Localized(MakeButton(panel, "Review", "GUI/BTN_REVIEW", menu.OpenReviewUrl));
                Localized(MakeButton(panel, "Forum", "GUI/BTN_FORUM", menu.OpenForumUrl));
                Localized(MakeButton(panel, "Quit", "GUI/BTN_QUIT", menu.ExitGame));
                break;
            case MenuManager.MenuState.PROFILES:
                BuildProfilesPanel(panel);
                break;
            case MenuManager.MenuState.LEVELS:
                BuildLevelsPanel(menu, panel);
                break;
            case MenuManager.MenuState.PROFILE_SCREEN:
                Label(panel, "ProfileScreenName").gameObject.AddComponent<ProfileName>();
                MakeButton(panel, "RenameProfile", "Rename", menu.ChangeProfileName);
                MakeButton(panel, "ChangeDifficulty", "Difficulty", menu.ChangeDifficulty);
                break;
            case MenuManager.MenuState.TOURNAMENT:
                FisherySettings settings = panel.AddComponent<FisherySettings>();
                settings.globalTournamentInfoWindow = Child(panel, "GlobalTournamentInfo");
                settings.playerTournamentWindow = Child(panel, "PlayerTournament");
                settings.fisheryNameText = Label(settings.playerTournamentWindow, "TournamentFishery");
                // The tournament controls go into PlayerTournament; GlobalTournamentInfo gets
                // nothing here.
                FillTournamentSettings(settings, settings.playerTournamentWindow);
                MakeButton(settings.playerTournamentWindow, "StartTournament", "Start", settings.StartTournament);
                break;
            case MenuManager.MenuState.HELP:
                BuildHelpPanel(panel);
                break;
            case MenuManager.MenuState.DLC:
                BuildDLCPanel(panel);
                break;
            case MenuManager.MenuState.INVENTORY:
                FillInventoryPanel(menu, panel);
                break;
            case MenuManager.MenuState.OPTIONS:
                FillOptionsPanel(menu, panel);
                break;
            case MenuManager.MenuState.CREDITS:
                FillCreditsPanel(menu, panel);
                break;
            case MenuManager.MenuState.ACHIEVEMENTS:
                FillAchievementsPanel(menu, panel);
                break;
            case MenuManager.MenuState.GAME_MODES_1:
                FillGameModes1Panel(menu, panel);
                break;
            case MenuManager.MenuState.GAME_MODES_2:
                FillGameModes2Panel(menu, panel);
                break;
            case MenuManager.MenuState.ENCYCLOPEDIA:
                FillEncyclopediaPanel(menu, panel);
                break;
            case MenuManager.MenuState.LEADERBOARDS:
                FillLeaderboardsPanel(menu, panel);
                break;
            case MenuManager.MenuState.MODEL_VIEWER:
                FillModelViewerPanel(menu, panel);
                break;
            case MenuManager.MenuState.CHANGELOG:
                FillChangelogPanel(menu, panel);
                break;
            case MenuManager.MenuState.PLAYERS:
                FillPlayersPanel(menu, panel);
                break;
            case MenuManager.MenuState.RADIO:
                FillRadioPanel(menu, panel);
                break;
            default:
                break;
        }
        // Runs for every state, default included, after the state's own contents.
        FillPanelMore(menu, state, panel);
    }

    // Each job's part of the menu fills its panel in a file of its own.
    static partial void FillInventoryPanel(MenuManager menu, GameObject panel);
    static partial void FillOptionsPanel(MenuManager menu, GameObject panel);
    static partial void FillCreditsPanel(MenuManager menu, GameObject panel);
    static partial void FillAchievementsPanel(MenuManager menu, GameObject panel);
    static partial void FillGameModes1Panel(MenuManager menu, GameObject panel);
    static partial void FillGameModes2Panel(MenuManager menu, GameObject panel);
    static partial void FillEncyclopediaPanel(MenuManager menu, GameObject panel);
    static partial void FillLeaderboardsPanel(MenuManager menu, GameObject panel);
    static partial void FillModelViewerPanel(MenuManager menu, GameObject panel);
    static partial void FillChangelogPanel(MenuManager menu, GameObject panel);
    static partial void FillPlayersPanel(MenuManager menu, GameObject panel);
    static partial void FillRadioPanel(MenuManager menu, GameObject panel);
    /// <summary>
    /// A partial void with no body in any file is dropped by C# together with its calls, so a state
    /// without one gets only what FillPanelMore adds.
    /// </summary>
    static partial void FillPanelMore(MenuManager menu, MenuManager.MenuState state, GameObject panel);
}
