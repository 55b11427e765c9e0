using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "MainMenu": the root singletons, then the menu. The singletons keep themselves across scenes
/// (DontDestroyOnLoad in their own Awake); on a later visit the copies built here destroy
/// themselves in Awake, as the scene's copies do in the game.
/// </summary>
public static partial class Scenes
{
    static void BuildMainMenu()
    {
        BuildGlobalSettings();

        GameObject tutorials = Root("TutorialManager");
        TutorialManager tutorialManager = tutorials.AddComponent<TutorialManager>();
        tutorialManager.inputBlock = Picture(tutorials, "InputBlock").gameObject;
        tutorialManager.buildInfoParent = Child(tutorials, "BuildInfo").transform;

        Root("SteamStatsManager").AddComponent<SteamStatsManager>();
        // The Steam manager (kept across scenes) holds the game's app id, its forum's: the review link names it.
        SteamManager.Instance.gameId = 468920;

        // The input manager keeps itself across scenes and refuses a second copy, as Rewired's does.
        if (Object.FindObjectOfType<UtilitiesInput>() == null)
        {
            GameObject input = Root("RewiredInputManager");
            input.AddComponent<Rewired.InputManager>();
            input.AddComponent<UtilitiesInput>();
            // Rewired keeps the player's bindings through the user data store on its input manager
            // object; ControlsManager saves through it whenever the tab closes.
            input.AddComponent<Rewired.Data.UserDataStore_PlayerPrefs>();
            Object.DontDestroyOnLoad(input);
        }

        GameObject vr = Root("VRManager");
        VRManager vrManager = vr.AddComponent<VRManager>();
        vrManager.pointerInputParent = Child(vr, "PointerInput", false);
        vrManager.pointerInputParent.AddComponent<HandedInputSelector>();
        Child<VRControllersManager>(vr, "VRControllers");

        RadioManager radioManager = Root("RadioManager").AddComponent<RadioManager>();
        radioManager.stations.Add(new RadioManager.RadioStation { Name = "Radio 1", audioId = "Radio1" });
        radioManager.stations.Add(new RadioManager.RadioStation { Name = "Radio 2", audioId = "Radio2" });

        AchievementManager achievementManager = Root("AchievementManager").AddComponent<AchievementManager>();
        achievementManager.achievements.Add(new AchievementManager.Achievement { nameId = "PLAYER_LEVEL_5", statName = "LEVEL", type = AchievementManager.AchievementType.PLAYER_LEVEL, progressMax = 5 });
        achievementManager.achievements.Add(new AchievementManager.Achievement { nameId = "PLAYER_LEVEL_20", statName = "LEVEL", type = AchievementManager.AchievementType.PLAYER_LEVEL, progressMax = 20 });

        Root("LeaderboardsManager").AddComponent<LeaderboardsManager>();
        Root("GlobalTournamentManager").AddComponent<GlobalTournamentManager>();

        GameObject loading = Root("LoadingScreen");
        loading.AddComponent<Canvas>();
        loading.AddComponent<LoadingManager>().loadingFishText = Label(loading, "LoadingFishText");

        BuildMenu();
        BuildMainMenuMore();
    }

    // Other roots of the menu scene that a job needs (tutorial panels ...), in files of their own.
    static partial void BuildMainMenuMore();

    /// <summary>
    /// The GlobalSettings root: its five sibling components and the language source, the managers as children, the
    /// build/bug-report labels and the bug reporter window.
    /// </summary>
    static void BuildGlobalSettings()
    {
        GameObject root = Root("GlobalSettings");
        GlobalSettings globalSettings = root.AddComponent<GlobalSettings>();
        globalSettings.gameVersion = 1;
        globalSettings.resetOldSaves = true;

        PlayerSettingsMy playerSettings = root.AddComponent<PlayerSettingsMy>();
        playerSettings.CalculateExperienceLevels();

        RenderSettingsMy renderSettings = root.AddComponent<RenderSettingsMy>();
        for (int i = 0; i < (int)RenderSettingsMy.RenderQuality.COUNT; i++)
        {
            renderSettings.qualityDefinitions[i] = Quality((RenderSettingsMy.RenderQuality)i);
            renderSettings.qualityDefinitionsVR[i] = Quality((RenderSettingsMy.RenderQuality)i);
        }

        // The scene's language source: two languages, the language names and the main menu's and
        // top bar's buttons; every other term reads as itself.
        I2.Loc.LanguageSource languages = root.AddComponent<I2.Loc.LanguageSource>();
        languages.mLanguages.Add(new I2.Loc.LanguageData { Name = "English", Code = "en" });
        languages.mLanguages.Add(new I2.Loc.LanguageData { Name = "German", Code = "de" });
        foreach (string[] term in menuTerms)
            languages.mTerms.Add(new I2.Loc.TermData { Term = term[0], Languages = new[] { term[1], term[2] } });

        root.AddComponent<SoundSettings>().startVolumes = new float[] { 1f, 0.5f, 1f, 1f };
        root.AddComponent<WeatherSettings>();
        root.AddComponent<SaveManager>();

        DLCManager dlcManager = Child<DLCManager>(root, "DLCManager");
        for (int i = 0; i < (int)DLCManager.DLC_ID.COUNT; i++)
        {
            dlcManager.dlcSettings.Add(new DLCManager.DLCSettings { dlcId = (DLCManager.DLC_ID)i, dlcName = ((DLCManager.DLC_ID)i).ToString() });
        }

        FillLevels(Child<LevelsManager>(root, "LevelsManager"));
        FillEquipment(Child<EquipmentManager>(root, "EquipmentManager"));
        FillSkills(Child<SkillsManager>(root, "SkillsManager"));
        FillFish(Child<FishManager>(root, "FishManager"));

        GameObject filters = Child(root, "CameraFilters");
        renderSettings.cameraFilters = filters.AddComponent<Camera>();
        filters.AddComponent<Colorful.BrightnessContrastGamma>();

        GameObject info = Child(root, "InfoCanvas");
        info.AddComponent<Canvas>();
        globalSettings.buildNumberText = Label(info, "BuildNumber");
        globalSettings.bugReportText = Label(info, "BugReportInfo");

        BugReporter bugReporter = info.AddComponent<BugReporter>();
        bugReporter.reportWindow = Child(info, "BugReportWindow");
        bugReporter.descriptionInput = TextField(bugReporter.reportWindow, "BugDescription");
        MakeButton(bugReporter.reportWindow, "SendBugReport", "Send", bugReporter.ReportBug);
    }

    static readonly string[][] menuTerms =
    {
        new[] { "GUI/OPTIONS_LANGUAGE_NAME", "English", "Deutsch" },
        new[] { "GUI/BTN_FISHERIES", "Fisheries", "Angelgewässer" },
        new[] { "GUI/BTN_GAMEMODES", "Game modes", "Spielmodi" },
        new[] { "GUI/BTN_PROFILES", "Profiles", "Profile" },
        new[] { "GUI/BTN_CREDITS", "Credits", "Mitwirkende" },
        new[] { "GUI/BTN_CHANGELOG", "Changelog", "Änderungen" },
        new[] { "GUI/BTN_REVIEW", "Review", "Bewerten" },
        new[] { "GUI/BTN_FORUM", "Forum", "Forum" },
        new[] { "GUI/BTN_QUIT", "Quit", "Beenden" },
        new[] { "GUI/DLC_INFO", "Info", "Info" },
        new[] { "GUI/BTN_MISSIONS", "Missions", "Missionen" },
        new[] { "GUI/BTN_EQUIPMENT", "Equipment", "Ausrüstung" },
        new[] { "GUI/BTN_PROFILE", "Profile", "Profil" },
        new[] { "GUI/BTN_ENCYCLOPEDIA", "Encyclopedia", "Lexikon" },
        new[] { "GUI/BTN_ACHIEVEMENTS", "Achievements", "Erfolge" },
        new[] { "GUI/BTN_LEADERBOARDS", "Leaderboards", "Bestenlisten" },
        new[] { "GUI/BTN_OPTIONS", "Options", "Optionen" },
        new[] { "GUI/BTN_HELP", "Help", "Hilfe" },
        new[] { "GUI/BTN_BACK", "Back", "Zurück" },
        new[] { "GUI/BTN_FRIENDS", "Friends", "Freunde" },
    };

    static RenderSettingsMy.QualityDefinition Quality(RenderSettingsMy.RenderQuality quality)
    {
        float t = (int)quality / 4f;
        return new RenderSettingsMy.QualityDefinition
        {
            name = quality.ToString(),
            qualityLevel = (int)quality,
            useBirds = t > 0.4f,
            useCameraWaterDrops = t > 0.2f,
            grassDensity = Mathf.Lerp(0.2f, 1f, t),
            grassGlobalDistance = Mathf.RoundToInt(Mathf.Lerp(65f, 120f, t)),
            shadowsFactor = Mathf.Lerp(0.3f, 1f, t),
            windWavesResolution = 64 << (int)quality / 2,
            waterRipplesQuality = 8 << (int)quality / 2,
            useCaustics = t > 0.4f,
            fishDistanceBehaviorMultiplier = Mathf.Lerp(0.5f, 1f, t),
            fishDistanceAnimationMultiplier = Mathf.Lerp(0.5f, 1f, t),
            fishSpawnersAmount = Mathf.Lerp(0.5f, 1f, t)
        };
    }
}
