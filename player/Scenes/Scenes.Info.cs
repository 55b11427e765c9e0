/*
 * Fills the menu's info and progress panels by adding a managing component to each panel and then
 * pointing that component's fields at child widgets obtained by name through the shared helpers
 * (Child, Label, Picture, MakeButton, Choice, Prefab). Lists with many rows (encyclopedia species,
 * leaderboard entries, the experience widget) get a prefab built here once and handed to their
 * manager or spawner, which owns the rows from then on. FillPanelMore adds extra content to menus
 * that already have content of their own. In each method the component is added before its fields
 * are set, and a prefab is fully wired before it is assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panels that show the player's progress and the game's info: ENCYCLOPEDIA, the skills
/// and stats on PROFILE_SCREEN, LEADERBOARDS, ACHIEVEMENTS, the DLC banners of
/// MAIN_MENU that lead to the DLC window and the store, CREDITS and CHANGELOG.
/// </summary>
public static partial class Scenes
{
    // Additions to panels that have content of their own (one switch, so that more can be asked for).
    static partial void FillPanelMore(MenuManager menu, MenuManager.MenuState state, GameObject panel)
    {
        // Only MAIN_MENU and PROFILE_SCREEN get additions; every other state reaches default and
        // the panel is left as it is.
        switch (state)
        {
            case MenuManager.MenuState.MAIN_MENU:
                // Only one pack gets a banner; another pack needs another call with its own id,
                // which also gives distinct child names.
                AddDLCBanner(menu, panel, DLCManager.DLC_ID.KARIBA_DAM);
                break;
            case MenuManager.MenuState.PROFILE_SCREEN:
                AddPlayerStats(panel);
                AddSkills(panel);
                break;
            default:
                break;
        }
    }

    #region Encyclopedia

    /// <summary>
    /// The scope choice "FishScope" (0 all, 1 base game, 2.. one pack each), a row per listed
    /// species ("SelectFish" picks it, or offers the pack of a locked one) and the chosen species'
    /// details ("EncyclopediaFishName", "EncyclopediaCaught", "EncyclopediaWeight" ...).
    /// </summary>
    static partial void FillEncyclopediaPanel(MenuManager menu, GameObject panel)
    {
        // The manager component sits on the panel itself; everything below is wired into its
        // fields.
        EncyclopediaGUI encyclopedia = panel.AddComponent<EncyclopediaGUI>();
        encyclopedia.sortList = true;
        // A new list copied from the species list, so the GUI can reorder or sort its own copy
        // without touching the shared one.
        encyclopedia.fishSpeciesOrder = new List<Fish.Species>(species);
        encyclopedia.modelViewerManager = menu.modelViewerManager;

        // The scope component goes onto the dropdown's own object, which is why
        // GetComponent<Dropdown> on it finds the dropdown.
        FishScopeDropdown scope = Choice(panel, "FishScope", null).gameObject.AddComponent<FishScopeDropdown>();
        scope.encyclopediaGUI = encyclopedia;
        // The listener discards the new index and calls ValueChanged with no arguments.
        scope.GetComponent<Dropdown>().onValueChanged.AddListener(value => scope.ValueChanged());

        encyclopedia.scrollRectWindow = Child<ScrollRect>(panel, "EncyclopediaList");
        encyclopedia.scrollRectWindow.content = Child<RectTransform>(encyclopedia.scrollRectWindow.gameObject, "EncyclopediaRows");
        encyclopedia.scrollRectWindow.verticalScrollbar = Child<Scrollbar>(encyclopedia.scrollRectWindow.gameObject, "EncyclopediaScrollbar");
        // The rows' parent is the scroll view's content, so spawned rows scroll with it.
        encyclopedia.widgetsParent = encyclopedia.scrollRectWindow.content;
        // The row prefab is built anew each time this panel is filled.
        encyclopedia.encyclopediaWidgetPrefab = EncyclopediaRowPrefab();

        GameObject details = Child(panel, "EncyclopediaDetails");
        encyclopedia.fishNameText = Label(details, "EncyclopediaFishName");
        encyclopedia.fishDescriptionText = Label(details, "EncyclopediaDescription");
        encyclopedia.fishDescriptionText.gameObject.AddComponent<FixLineBreaks>();
        encyclopedia.bestMethodsText = Label(details, "EncyclopediaMethods");
        encyclopedia.bestWeatherText = Label(details, "EncyclopediaWeather");
        encyclopedia.caughtCountText = Label(details, "EncyclopediaCaught");
        encyclopedia.speciesLevelSlider = LevelSlider(details, "EncyclopediaSpeciesLevel");
        encyclopedia.biggestWeightText = Label(details, "EncyclopediaWeight");
        encyclopedia.biggestLengthText = Label(details, "EncyclopediaLength");
        encyclopedia.biggestFisheryText = Label(details, "EncyclopediaFishery");
        MakeButton(details, "EncyclopediaShowFish", "3D", encyclopedia.ShowFish);
    }

    /// <summary>
    /// Builds the row template: every label, picture and button a row needs, named with a "Row"
    /// prefix so they don't clash with the details pane's names.
    /// </summary>
    static EncyclopediaWidget EncyclopediaRowPrefab()
    {
        GameObject row = Prefab("EncyclopediaWidget", typeof(RectTransform));
        EncyclopediaWidget widget = row.AddComponent<EncyclopediaWidget>();
        widget.foreground = Picture(row, "RowForeground");
        widget.fishIcon = Picture(row, "RowIcon");
        widget.fishNameText = Label(row, "RowFishName");
        widget.fishDescriptionText = Label(row, "RowDescription");
        widget.caughtCountText = Label(row, "RowCaught");
        widget.speciesLevelSlider = LevelSlider(row, "RowSpeciesLevel");
        widget.biggestWeightText = Label(row, "RowWeight");
        widget.biggestLengthText = Label(row, "RowLength");
        widget.biggestFisheryText = Label(row, "RowFishery");
        // The DLC picture and its caption sit under one parent, so the row can show or hide them
        // together.
        widget.dlcInfoParent = Child(row, "RowDLCInfo");
        widget.dlcBanner = Picture(widget.dlcInfoParent, "RowDLCBanner");
        Label(widget.dlcInfoParent, "RowDLCText", "GUI/DLC");
        // The row's select button has no caption text; clicking it calls the widget's RefreshGUI.
        MakeButton(row, "SelectFish", string.Empty, widget.RefreshGUI);
        MakeButton(row, "RowShowFish", "3D", widget.ShowFish);
        return widget;
    }

    /// <summary>A species-level bar: the slider and its fill.</summary>
    static Slider LevelSlider(GameObject parent, string name)
    {
        Slider slider = Child<Slider>(parent, name);
        // The fill is looked up under the slider by the slider's name plus "Fill", e.g.
        // "RowSpeciesLevelFill" for "RowSpeciesLevel".
        slider.fillRect = Child<RectTransform>(slider.gameObject, name + "Fill");
        return slider;
    }

    #endregion

    #region Experience and skills

    /// <summary>
    /// The player's stats ("StatsLevel", "StatsExperience", "StatsSkillPoints" ...) and the
    /// experience bar the spawner makes ("ExperienceLevel").
    /// </summary>
    static void AddPlayerStats(GameObject panel)
    {
        GameObject statsParent = Child(panel, "PlayerStats");
        PlayerStatsWidget stats = statsParent.AddComponent<PlayerStatsWidget>();
        stats.playerNameText = Label(statsParent, "StatsPlayerName");
        stats.moneyValueText = Label(statsParent, "StatsMoney");
        stats.experienceValueText = Label(statsParent, "StatsExperience");
        stats.levelValueText = Label(statsParent, "StatsLevel");
        // This label carries the fixed caption; the number itself goes in the separate
        // "StatsSkillPoints" label.
        stats.skillPointsText = Label(statsParent, "StatsSkillPointsLabel", "GUI/SKILL_POINTS");
        stats.skillPointsValueText = Label(statsParent, "StatsSkillPoints");
        stats.difficultyValueText = Label(statsParent, "StatsDifficulty");
        stats.experienceSlider = Child<Slider>(statsParent, "StatsExperienceBar");

        // A template only; it is handed to the spawner below, not placed in the panel.
        GameObject widgetPrefab = Prefab("PlayerExperienceWidget", typeof(RectTransform));
        PlayerExperienceWidget experience = widgetPrefab.AddComponent<PlayerExperienceWidget>();
        experience.levelValueText = Label(widgetPrefab, "ExperienceLevel");
        experience.expEnergyBar = Child<EnergyBar>(widgetPrefab, "ExperienceBar");
        // The bar's renderer is added on the bar's own object and also kept in the widget's field.
        experience.filledRendererUGUI = experience.expEnergyBar.gameObject.AddComponent<EnergyBarToolkit.FilledRendererUGUI>();

        GameObject spawnerObject = Child(panel, "ExperienceWidget");
        spawnerObject.AddComponent<RectTransform>();
        // The spawner gets the prefab's component rather than its GameObject.
        spawnerObject.AddComponent<PlayerExperienceWidgetSpawner>().playerExperienceWidgetPrefab = experience;
    }

    /// <summary>
    /// One line ("SkillText_TYPE") and one unlock button ("Skill_TYPE") per skill, in SkillType
    /// order, and the points left ("SkillPoints").
    /// </summary>
    static void AddSkills(GameObject panel)
    {
        GameObject skillsParent = Child(panel, "Skills");
        SkillsGUI skills = skillsParent.AddComponent<SkillsGUI>();
        skills.skillPointsText = Label(skillsParent, "SkillPoints");
        // Walks every enum value from 0 up to and including STRENGTH_3, so a skill type placed
        // after STRENGTH_3 gets no line or button.
        for (int i = 0; i <= (int)SkillsManager.SkillType.STRENGTH_3; i++)
        {
            // A fresh copy for each pass, because a C# for-loop variable is one shared variable;
            // capturing i directly would make every button unlock the value i has after the loop
            // ends.
            int type = i;
            // Names come from the enum, e.g. the STRENGTH_3 skill gives "SkillText_STRENGTH_3" and
            // "Skill_STRENGTH_3".
            string typeName = ((SkillsManager.SkillType)i).ToString();
            skills.skillTexts.Add(Label(skillsParent, "SkillText_" + typeName));
            // skillTexts and skillButtons grow in step, so index i in both lists belongs to the
            // same skill.
            skills.skillButtons.Add(MakeButton(skillsParent, "Skill_" + typeName, "GUI/SKILL_UNLOCK", () => skills.UnlockSkill(type)));
        }
    }

    #endregion

    #region Leaderboards and achievements

    /// <summary>
    /// The board type ("LeaderboardType": score, fish count, total weight, biggest fish), the
    /// rows of the downloaded entries and the player's own row ("MyRank", "MyName", "MyScore" ...).
    /// </summary>
    static partial void FillLeaderboardsPanel(MenuManager menu, GameObject panel)
    {
        LeaderboardGUI leaderboard = panel.AddComponent<LeaderboardGUI>();
        LeaderboardTypeDropdown type = Choice(panel, "LeaderboardType", null).gameObject.AddComponent<LeaderboardTypeDropdown>();
        // As with the fish scope, the dropdown's index is ignored and UpdateValue is called.
        type.GetComponent<Dropdown>().onValueChanged.AddListener(value => type.UpdateValue());

        leaderboard.widgetsParent = Child<RectTransform>(panel, "LeaderboardRows");
        GameObject rowPrefab = Prefab("LeaderboardWidget", typeof(RectTransform));
        // The same builder fills both the template and the player's own fixed row; only the prefix
        // differs, e.g. "RowRank" in the template and "MyRank" on the panel.
        leaderboard.widgetPrefab = LeaderboardRow(rowPrefab, "Row");
        leaderboard.myWidget = LeaderboardRow(Child(panel, "MyLeaderboardRow"), "My");
    }

    /// <summary>
    /// Adds the widget to the given object and wires its ten fields to children named prefix plus a
    /// fixed suffix.
    /// </summary>
    static LeaderboardWidget LeaderboardRow(GameObject row, string prefix)
    {
        LeaderboardWidget widget = row.AddComponent<LeaderboardWidget>();
        widget.background = Picture(row, prefix + "Background");
        widget.rankText = Label(row, prefix + "Rank");
        widget.nameText = Label(row, prefix + "Name");
        widget.scoreText = Label(row, prefix + "Score");
        widget.levelText = Label(row, prefix + "Level");
        widget.expText = Label(row, prefix + "Exp");
        widget.fishCountText = Label(row, prefix + "FishCount");
        widget.fishTotalWeightText = Label(row, prefix + "TotalWeight");
        widget.biggestSpeciesText = Label(row, prefix + "BiggestSpecies");
        widget.biggestWeightText = Label(row, prefix + "BiggestWeight");
        return widget;
    }

    /// <summary>
    /// The achievements' progress ("Achievement" picks one, "AchievementProgress" shows it).
    /// The tester's controls ("AchievementAmount", "AddAchievementProgress", "ResetAchievement")
    /// carry the game's cheat-button gate and show only with cheats on.
    /// </summary>
    static partial void FillAchievementsPanel(MenuManager menu, GameObject panel)
    {
        AchievementDebugPanel achievements = panel.AddComponent<AchievementDebugPanel>();
        achievements.achivementsDropdown = Choice(panel, "Achievement", null);
        achievements.currentProgressText = Label(panel, "AchievementProgress");
        achievements.numberInput = TextField(panel, "AchievementAmount");
        // Both buttons are made with no click handler here.
        achievements.addProgressButton = MakeButton(panel, "AddAchievementProgress", "+", null);
        achievements.resetButton = MakeButton(panel, "ResetAchievement", "Reset", null);
        // Each of the three tester controls gets the cheat gate, with saveAfter off.
        foreach (Component control in new Component[] { achievements.numberInput, achievements.addProgressButton, achievements.resetButton })
            control.gameObject.AddComponent<BTN_Cheat>().saveAfter = false;
    }

    #endregion

    #region DLC

    /// <summary>
    /// A pack's banner ("DLC_ID" opens its store page) with an info button ("DLCInfo_ID") that
    /// opens the DLC window, where "BuyDLCWindow" is the window's own Buy.
    /// </summary>
    static void AddDLCBanner(MenuManager menu, GameObject panel, DLCManager.DLC_ID dlcId)
    {
        // The child name uses the enum's name, so KARIBA_DAM gives "DLC_KARIBA_DAM".
        GameObject banner = Child(panel, "DLC_" + dlcId);
        DLCWidget widget = banner.AddComponent<DLCWidget>();
        widget.dlcIdSteam = dlcId;
        // The Image and the Button are on the banner object itself, so a click anywhere on the
        // banner opens the pack's page; the info button is a separate child with its own click.
        widget.dlcBanner = banner.AddComponent<Image>();
        widget.dlcBannerBorder = Picture(banner, "DLCBorder_" + dlcId);
        banner.AddComponent<Button>().onClick.AddListener(widget.OpenDLCUrl);
        // The lambda captures the dlcId parameter, so each banner's info button opens the window
        // for its own pack.
        Localized(MakeButton(banner, "DLCInfo_" + dlcId, "GUI/DLC_INFO", () => menu.ShowDLCWindow(dlcId)));
    }

    #endregion

    #region Credits and changelog

    /// <summary>
    /// Two tabs: the team's list with "CreditsNext" (to the next tab) beside it, and the
    /// backers in three columns ("CreditsPrev" back).
    /// </summary>
    static partial void FillCreditsPanel(MenuManager menu, GameObject panel)
    {
        CreditsManager credits = panel.AddComponent<CreditsManager>();
        credits.jobTextPrefab = Prefab("CreditsJob", typeof(Text)).GetComponent<Text>();
        credits.nameTextPrefab = Prefab("CreditsName", typeof(Text)).GetComponent<Text>();

        GameObject team = Child(panel, "CreditsTeam");
        CreditsList list = Child<CreditsList>(team, "CreditsTeamList");
        // The list fills its entries under its own transform.
        list.listParent = list.transform;
        // A single group: two job titles and one name under them.
        CreditsManager.JobGroup group = new CreditsManager.JobGroup();
        group.jobNames.Add("CREDITS/PROGRAMMING");
        group.jobNames.Add("CREDITS/DESIGN");
        group.jobPeople.Add("Team member");
        list.jobGroups.Add(group);
        // The team tab is added first, so it is tab 0 and the backers tab is tab 1, which is what
        // its "next" and "prev" buttons step between.
        CreditsTabButton(credits, team, "CreditsNext", true);
        credits.creditsTabs.Add(team);

        GameObject backers = Child(panel, "CreditsBackers");
        CreditsBakers columns = backers.AddComponent<CreditsBakers>();
        // The backers come as one string with one name per line.
        columns.allBakers = "Backer 1\nBacker 2\nBacker 3\nBacker 4";
        columns.scrollRect = Child<ScrollRect>(backers, "BackersScroll");
        columns.backgroundRect = Child<RectTransform>(columns.scrollRect.gameObject, "BackersBackground");
        // Three column labels, "BackersColumn1" to "BackersColumn3", all under the scroll view.
        for (int i = 1; i <= 3; i++)
            columns.textFields.Add(Label(columns.scrollRect.gameObject, "BackersColumn" + i));
        CreditsTabButton(credits, backers, "CreditsPrev", false);
        credits.creditsTabs.Add(backers);
    }

    static void CreditsTabButton(CreditsManager credits, GameObject tab, string name, bool next)
    {
        // No handler is passed to MakeButton; the click is wired only through CreditsChangeTab
        // below. The caption is ">" for next and "<" for back.
        Button button = MakeButton(tab, name, next ? ">" : "<", null);
        CreditsChangeTab change = button.gameObject.AddComponent<CreditsChangeTab>();
        change.creditsManager = credits;
        change.next = next;
        button.onClick.AddListener(change.Click);
    }

    /// <summary>The changelog text ("ChangelogText"), the last two of three entries, newest first.</summary>
    static partial void FillChangelogPanel(MenuManager menu, GameObject panel)
    {
        ChangelogManager changelog = panel.AddComponent<ChangelogManager>();
        // Caps the number of entries shown; three entries are added below.
        changelog.maxEntries = 2;
        changelog.scrollWindow = Child<RectTransform>(panel, "ChangelogWindow");
        changelog.changelogFullBg = Child<RectTransform>(changelog.scrollWindow.gameObject, "ChangelogBackground");
        changelog.changelogFullText = Label(changelog.scrollWindow.gameObject, "ChangelogText");
        // Entries are added oldest first.
        changelog.changelogEntries.Add("v1.0 - first release");
        changelog.changelogEntries.Add("v1.1 - fixes");
        changelog.changelogEntries.Add("v1.2 - new fishery");
    }

    #endregion
}
