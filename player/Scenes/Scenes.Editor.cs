using System.Reflection;
using LapinerTools.uMyGUI;
using LE_LevelEditor;
using LE_LevelEditor.Commands;
using LE_LevelEditor.Core;
using LE_LevelEditor.UI;
using UltimateWater;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fishery editor ("FisheryEditor") and its test level ("FisheryEditor_Game"). The level
/// editor plug-in's own UI is host UI: its object browser is one "Place..." button per game-logic
/// object (spawn point, water), "Load" is its load button and the popups are uMyGUI's.
/// </summary>
public static partial class Scenes
{
    public const string FisheryEditorScene = "FisheryEditor";
    public const string FisheryEditorGameScene = "FisheryEditor_Game";

    // Resource paths of the placeable objects, as FisheryEditor.Initialize places them.
    const string SpawnPointPath = "SpawnPoint";
    const string WaterPath = "Water/WaterEditor";
    const string StartStandPath = "TestObjects/Cube";

    /// <summary>The placeable objects, registered under their resource paths.</summary>
    class EditorObjects
    {
        /// <summary>
        /// Building an instance registers all three prefabs with LE_Object under their paths. The
        /// editor and its test level each do this once.
        /// </summary>
        public readonly LE_Object spawnPoint = EditorObject(SpawnPointPath, "SpawnPoint");
        public readonly LE_Object water = EditorWater();
        public readonly LE_Object startStand = EditorObject(StartStandPath, "Cube");
    }

    static LE_Object EditorObject(string path, string name)
    {
        GameObject prefab = EngineHost.NewPrefab(name);
        LE_Object placeable = prefab.AddComponent<LE_Object>();
        Child(prefab, "Marker").AddComponent<MeshRenderer>();
        if (path == SpawnPointPath)
        {
            // Unity throws if the tag is not defined in the project's tag list. Only the spawn
            // point gets the tag and a SpawnPoint; every other object gets a BoxCollider instead.
            prefab.tag = "SPAWN_POINT";
            prefab.AddComponent<SpawnPoint>();
        }
        else
        {
            prefab.AddComponent<BoxCollider>();
        }
        LE_Object.RegisterPrefab(path, placeable);
        return placeable;
    }

    // The water surface with the light and heavy weather profiles the water settings write to.
    static LE_Object EditorWater()
    {
        GameObject prefab = EngineHost.NewPrefab("WaterEditor");
        LE_Object placeable = prefab.AddComponent<LE_Object>();
        Water water = prefab.AddComponent<Water>();
        // The first profile has weight 1 and the second 0, so at start the surface shows only the
        // light profile.
        water.ProfilesManager.SetProfiles(new Water.WeightedProfile(new WaterProfile(), 1f), new Water.WeightedProfile(new WaterProfile(), 0f));
        prefab.AddComponent<WaterParameters>();
        LE_Object.RegisterPrefab(WaterPath, placeable);
        return placeable;
    }

    #region Editor

    static void BuildFisheryEditor()
    {
        EditorObjects objects = new EditorObjects();

        GameObject cameraObject = Root("EditorCamera");
        // Tagged so that Camera.main finds this camera.
        cameraObject.tag = "MainCamera";
        Camera editorCamera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<UnderwaterIME>();

        Root("Objects").tag = "OBJECTS_ORIGIN";
        AzureSky_Controller sky = EditorSky(Root("Sky"));
        Transform directionPointer = Root("WaterDirectionPointer").transform;

        GameObject popups = Root("uMyGUI_PopupManager");
        popups.AddComponent<uMyGUI_PopupManager>();
        Child(popups, "loading", false).AddComponent<uMyGUI_Popup>();
        uMyGUI_PopupText textPopup = Child(popups, "text", false).AddComponent<uMyGUI_PopupText>();
        textPopup.m_header = Label(textPopup.gameObject, "PopupHeader");
        textPopup.m_body = Label(textPopup.gameObject, "PopupMessage");
        // The OK button reports "ok" to the popup.
        MakeButton(textPopup.gameObject, "PopupOk", "OK", () => textPopup.OnButtonClick("ok"));

        GameObject levelEditor = Root("LevelEditor");
        LE_LevelEditorMain main = levelEditor.AddComponent<LE_LevelEditorMain>();
        levelEditor.AddComponent<LE_GUIInterface>();
        LE_GUIInterface_uGUIimpl gui = levelEditor.AddComponent<LE_GUIInterface_uGUIimpl>();
        // The level's terrain, as the level editor gives one: flat, 500 m square, up to 200 m high.
        Terrain terrain = Root("Terrain").AddComponent<Terrain>();
        terrain.terrainData = new TerrainData { size = new Vector3(500f, 200f, 500f) };
        // The editor edits this terrain instead of creating one.
        main.m_logicTerrain.m_GUI3dTerrain.TerrainInstance = terrain;
        MakeButton(levelEditor, "Load", "Load", () => main.m_logicLevel.LoadLevel());
        Transform spawnPose = Child(levelEditor, "SpawnPointPose").transform;
        // Spawn point 1 m above the origin, water 20 m ahead of it, and the start stand 0.5 m
        // below it.
        spawnPose.position = new Vector3(0f, 1f, 0f);
        Transform waterPose = Child(levelEditor, "WaterPose").transform;
        waterPose.position = new Vector3(0f, 0f, 20f);
        Transform standPose = Child(levelEditor, "StartStandPose").transform;
        standPose.position = new Vector3(0f, -0.5f, 0f);
        // Each button places a fresh object at its pose and records it under the resource path it
        // was registered with.
        MakeButton(levelEditor, "PlaceSpawnPoint", "Spawn point", () => new LE_CmdPlaceObject(main.m_GUI3dObject, objects.spawnPoint, spawnPose, SpawnPointPath).Execute());
        MakeButton(levelEditor, "PlaceWater", "Water", () => new LE_CmdPlaceObject(main.m_GUI3dObject, objects.water, waterPose, WaterPath).Execute());

        // The test game's type: always local in the editor (the menu's choice comes back on exit).
        GameObject gameTypeNode = Root("EditorGameTypeBar");
        // The listener reads gameType only when the dropdown's value changes, so it starts null
        // and is set on the next line once the dropdown exists.
        BTN_MultiplayerType gameType = null;
        Dropdown gameTypeDropdown = Choice(gameTypeNode, "EditorGameType", value => gameType.UpdateValue());
        gameType = gameTypeDropdown.gameObject.AddComponent<BTN_MultiplayerType>();

        GameObject ui = Root("FisheryEditor");
        ui.AddComponent<Canvas>();
        FisheryEditor editor = ui.AddComponent<FisheryEditor>();
        // The level is always saved under this one name.
        editor.CURRENT_LEVEL_FILE_NAME = "level";
        editor.editorCamera = editorCamera;
        editor.le_GUIInterface_uGUIimpl = gui;
        editor.popupTextRoot = textPopup.gameObject;
        editor.spawnPointPrefab = objects.spawnPoint;
        editor.spawnPointTransform = spawnPose;
        editor.waterPrefab = objects.water;
        editor.waterTransform = waterPose;
        editor.startStandPrefab = objects.startStand;
        editor.startStandTransform = standPose;

        editor.saveButton = MakeButton(ui, "Save", "Save", editor.OnSaveBtn);
        MakeButton(ui, "Play", "Play", editor.OnPlayButtonClick);
        MakeButton(ui, "New", "New", editor.OnNewBtn);
        MakeButton(ui, "Exit", "Exit", editor.OnExitBtn);
        MakeButton(ui, "SelectPlayer", "Player", editor.SelectPlayer);
        MakeButton(ui, "SelectWater", "Water", editor.SelectWater);
        MakeButton(ui, "MoveMode", "Move", editor.ChangeMode);
        MakeButton(ui, "FisheryParams", "Fishery", () => editor.ShowFisheryParams(true));
        MakeButton(ui, "SkySettings", "Sky", () => editor.ShowSkySettings(true));
        MakeButton(ui, "WaterSettings", "Water settings", () => editor.ShowWaterSettings(true));
        editor.fisheryNameText = Label(ui, "FisheryFileName");
        editor.fisheryVersionText = Label(ui, "EditorVersion");
        editor.rightNavBg = Child<uMyGUI_TabBox>(ui, "RightNav");
        editor.objectEditButtons = Child(ui, "ObjectEditButtons");
        editor.helpWindow = EditorHelpWindow(ui);
        ui.AddComponent<FisheryEditor_SceneChecker>();
        // The foliage goes back from its edit layer as the editor starts.
        GameObject foliage = Root("Foliage");
        foliage.AddComponent<StartEditGrass>().foliageManager = Child(foliage, "FoliageManager");
        TerrainTools(ui);

        editor.fisheryEditorParams = FisheryParamsWindow(ui, editor);
        // The editor and the params window use the same input field, so the params window must be
        // built first.
        editor.fisheryNameIF = editor.fisheryEditorParams.nameInputField;
        editor.skySettings = SkyWindow(ui, sky, editor);
        editor.waterSettings = WaterWindow(ui, directionPointer, editor);
        editor.fishDropdown = FishSpeciesWindow(ui);
    }

    // The sky with its curves flat at the editor's default altitude and colour.
    static AzureSky_Controller EditorSky(GameObject node)
    {
        AzureSky_Controller sky = node.AddComponent<AzureSky_Controller>();
        sky.TIME_of_DAY = 12f;
        sky.SunShaftTransform = Child(node, "SunShaft").transform;
        sky.sunLightWaterEffects = Child<Light>(node, "SunLightWaterEffects");
        sky.moonLightWaterEffects = Child<Light>(node, "MoonLightWaterEffects");
        // Each curve has the same value at hour 0 and hour 24, so the sky keeps it at any time of
        // day. The values 0.05, 650, 570 and 475 are also the sky sliders' starting values in
        // SkyWindow; change both together.
        sky.AltitudeCurve[0] = AnimationCurve.Linear(0f, 0.05f, 24f, 0.05f);
        sky.LambdaCurveR[0] = AnimationCurve.Linear(0f, 650f, 24f, 650f);
        sky.LambdaCurveG[0] = AnimationCurve.Linear(0f, 570f, 24f, 570f);
        sky.LambdaCurveB[0] = AnimationCurve.Linear(0f, 475f, 24f, 475f);
        return sky;
    }

    /// <summary>Name ("FisheryNameInput"), temperature, pressure, ice; "CloseFisheryParams".</summary>
    static FisheryEditorParams FisheryParamsWindow(GameObject ui, FisheryEditor editor)
    {
        FisheryEditorParams window = Child<FisheryEditorParams>(ui, "FisheryParamsWindow", false);
        GameObject node = window.gameObject;
        window.nameInputField = TextField(node, "FisheryNameInput");
        window.nameInputField.text = "Fishery Name";
        window.temperatureText = Label(node, "TemperatureText");
        // -10 to 40, starting at 22.
        window.temperatureSlider = Range(node, "Temperature", -10f, 40f, 22f, window.UpdateTemperatureText);
        window.pressureText = Label(node, "PressureText");
        // 950 to 1050, starting at 1000.
        window.pressureSlider = Range(node, "Pressure", 950f, 1050f, 1000f, window.UpdatePressureText);
        window.isIceToggle = Child<Toggle>(node, "IceFishing");
        MakeButton(node, "CloseFisheryParams", "OK", () => editor.ShowFisheryParams(false));
        return window;
    }

    static Slider Range(GameObject parent, string name, float min, float max, float value, UnityEngine.Events.UnityAction changed)
    {
        Slider slider = Child<Slider>(parent, name);
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = value;
        // The slider's new value is dropped; the callback takes no argument.
        slider.onValueChanged.AddListener(v => changed());
        return slider;
    }

    /// <summary>One slider a sky setting ("SkyAltitude", "SkyColorR/G/B"); "CloseSky".</summary>
    static SkySettings SkyWindow(GameObject ui, AzureSky_Controller sky, FisheryEditor editor)
    {
        GameObject node = Child(ui, "SkyWindow", false);
        SkySettings settings = node.AddComponent<SkySettings>();
        settings.azureSky_Controller = sky;
        // Altitude runs 0 to 1. The three colour sliders run 380 to 780, and each starts where
        // EditorSky sets its curve.
        settings.altitudeSlider = SkySlider(node, "SkyAltitude", SkySettingsSlider.SettingType.ALTITUDE, 0f, 1f, 0.05f, settings);
        settings.colorRSlider = SkySlider(node, "SkyColorR", SkySettingsSlider.SettingType.COLOR_R, 380f, 780f, 650f, settings);
        settings.colorGSlider = SkySlider(node, "SkyColorG", SkySettingsSlider.SettingType.COLOR_G, 380f, 780f, 570f, settings);
        settings.colorBSlider = SkySlider(node, "SkyColorB", SkySettingsSlider.SettingType.COLOR_B, 380f, 780f, 475f, settings);
        MakeButton(node, "CloseSky", "OK", () => editor.ShowSkySettings(false));
        return settings;
    }

    static SkySettingsSlider SkySlider(GameObject parent, string name, SkySettingsSlider.SettingType type, float min, float max, float value, SkySettings settings)
    {
        GameObject node = Child(parent, name + "Setting");
        SkySettingsSlider setting = node.AddComponent<SkySettingsSlider>();
        setting.settingType = type;
        setting.skySettings = settings;
        setting.label = Label(node, name + "Label");
        setting.slider = Child<Slider>(node, name);
        setting.slider.minValue = min;
        setting.slider.maxValue = max;
        setting.slider.value = value;
        setting.slider.onValueChanged.AddListener(v => setting.UpdateValue());
        return setting;
    }

    /// <summary>
    /// The help window ("ShowEditorHelp" opens it): three pages turned by "EditorHelpNext" and
    /// "EditorHelpPrev"; "CloseEditorHelp".
    /// </summary>
    static GameObject EditorHelpWindow(GameObject ui)
    {
        GameObject window = Child(ui, "EditorHelp", false);
        FisheryEditorHelp help = window.AddComponent<FisheryEditorHelp>();
        // Pages 1 to 3, each labelled with the key "EDITOR/HELP_" followed by its number.
        for (int i = 1; i <= 3; i++)
            help.helpPages.Add(Label(window, "EditorHelpPage" + i, "EDITOR/HELP_" + i).gameObject);
        help.nextBtn = MakeButton(window, "EditorHelpNext", "Next", help.NextPage);
        help.prevBtn = MakeButton(window, "EditorHelpPrev", "Previous", help.PrevPage);
        MakeButton(window, "CloseEditorHelp", "OK", () => window.SetActive(false));
        MakeButton(ui, "ShowEditorHelp", "Help", () => window.SetActive(true));
        return window;
    }

    /// <summary>The terrain brush's sliders, each with its value text: "TerrainSize", "TerrainStrength", "TerrainHeight", "TerrainPaint".</summary>
    static void TerrainTools(GameObject ui)
    {
        GameObject node = Child(ui, "TerrainTools");
        string[] names = { "TerrainSize", "TerrainStrength", "TerrainHeight", "TerrainPaint" };
        for (int i = 0; i < names.Length; i++)
        {
            Slider slider = Child<Slider>(node, names[i]);
            TerrainSlider terrainSlider = slider.gameObject.AddComponent<TerrainSlider>();
            // The index becomes the slider type, so the order of names must match the order of
            // TerrainSlider.SliderType.
            terrainSlider.sliderType = (TerrainSlider.SliderType)i;
            terrainSlider.valueText = Label(slider.gameObject, names[i] + "Text");
            slider.onValueChanged.AddListener(v => terrainSlider.UpdateValue());
        }
    }

    /// <summary>The water colours, the wave direction and directionality, "UnderwaterEffect" and "CloseWater".</summary>
    static WaterSettings WaterWindow(GameObject ui, Transform directionPointer, FisheryEditor editor)
    {
        GameObject node = Child(ui, "WaterWindow", false);
        WaterSettings settings = node.AddComponent<WaterSettings>();
        FillWaterSettings(settings, directionPointer);
        settings.colorPickerDiffuse = Child<UIWidgets.ColorPicker>(node, "WaterDiffuse");
        settings.colorPickerAbsorption = Child<UIWidgets.ColorPicker>(node, "WaterAbsorption");
        settings.colorPickerAbsorptionUnderwater = Child<UIWidgets.ColorPicker>(node, "WaterAbsorptionUnderwater");
        settings.underwaterEffectToggle = Child<Toggle>(node, "UnderwaterEffect");
        settings.underwaterEffectToggle.onValueChanged.AddListener(on => settings.UpdateUnderwaterEffect());
        // Only the maximum is set, 360 for direction and 1 for directionality. The minimum and
        // starting value are left at the slider's own defaults.
        WaterDirection(node, "WaterDirection", WaterDirectionSlider.SettingType.DIRECTION, 360f, settings);
        WaterDirection(node, "WaterDirectionality", WaterDirectionSlider.SettingType.DIRECTIONALITY, 1f, settings);
        MakeButton(node, "CloseWater", "OK", () => editor.ShowWaterSettings(false));
        return settings;
    }

    static void WaterDirection(GameObject parent, string name, WaterDirectionSlider.SettingType type, float max, WaterSettings settings)
    {
        WaterDirectionSlider setting = Child(parent, name + "Setting").AddComponent<WaterDirectionSlider>();
        setting.settingType = type;
        setting.waterSettings = settings;
        setting.label = Label(setting.gameObject, name + "Label");
        setting.slider = Child<Slider>(setting.gameObject, name);
        setting.slider.maxValue = max;
        setting.slider.onValueChanged.AddListener(v => setting.UpdateValue());
    }

    // The editor's default water, the same in the editor and in its test level.
    static void FillWaterSettings(WaterSettings settings, Transform directionPointer)
    {
        settings.waterDirectionPointer = directionPointer;
        settings.waterProfileLight = new WaterProfile();
        settings.waterProfileHeavy = new WaterProfile();
        settings.diffuseColor = new Color(0.907f, 0.944f, 0.963f);
        settings.absorptionColor = new Color(0.490f, 0.694f, 0.725f);
        settings.absorptionColorUnderwater = new Color(0.3f, 0.5f, 0.55f);
        // Keeps the starting underwater colour; Color is a struct, so later changes to
        // absorptionColorUnderwater leave this copy alone.
        settings.startAbsorptionColorUnderwater = settings.absorptionColorUnderwater;
    }

    static FisheryEditorFishDropdown FishSpeciesWindow(GameObject ui)
    {
        FisheryEditorFishDropdown window = Child<FisheryEditorFishDropdown>(ui, "FishSpeciesWindow", false);
        GameObject node = window.gameObject;
        window.dropdown = Choice(node, "FishSpecies", value => window.UpdateFishSpecies());
        window.infoNoSpeciesText = Label(node, "FishSpeciesInfo");
        window.sliderText = Label(node, "FishAmountText");
        // 1 to 20 fish, starting at 1.
        window.slider = Range(node, "FishAmount", 1f, 20f, 1f, window.UpdateFishAmount);
        return window;
    }

    #endregion

    #region Test level

    /// <summary>
    /// The saved level played as a fishery: the fishery level of the start (player, HUD, exits)
    /// with the editor level's loader, sky and water settings; its own spawn point, fish, sky and water
    /// give way to the saved level's.
    /// </summary>
    static void BuildFisheryEditorGame()
    {
        // The saved objects are made again from these.
        new EditorObjects();

        // The test level keeps the editor's default sky and water, so a saved level's settings are
        // applied on top of the same starting values.
        GameObject node = new GameObject("EditorLevelLoader");
        // Components added while the node is inactive get no Awake or OnEnable until it is
        // activated further down, so every field below is set before FisheryEditor_Game first
        // runs.
        node.SetActive(false);
        FisheryEditor_Game game = node.AddComponent<FisheryEditor_Game>();
        // The field is private and found by name, so renaming it makes GetField return null and
        // SetValue throw a NullReferenceException here rather than fail to compile.
        typeof(FisheryEditor_Game).GetField("TERRAIN_TEXTURE_CONFIG", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game, new LE_TerrainTextureConfig());
        game.fakeAudioListener = Child<AudioListener>(node, "FakeAudioListener");

        GameObject sky = Child(node, "AzureSky_Controller");
        game.skySettings = sky.AddComponent<SkySettings>();
        game.skySettings.azureSky_Controller = EditorSky(sky);
        LevelSoundManager sounds = sky.AddComponent<LevelSoundManager>();
        sounds.ambientsDay.Add("Ambient_Day_01");
        sounds.ambientsNight.Add("Ambient_Night_01");
        sounds.effectsDay = "Birds_01";
        sounds.effectsNight = "Crickets_01";
        GameObject iceSky = Child(node, "AzureSky_Controller_Winter", false);
        game.skySettingsIce = iceSky.AddComponent<SkySettings>();
        game.skySettingsIce.azureSky_Controller = EditorSky(iceSky);
        iceSky.AddComponent<LevelSoundManager>();

        game.waterSettings = Child<WaterSettings>(node, "WaterSettings");
        // Takes the same defaults as the editor's water window.
        FillWaterSettings(game.waterSettings, Child(node, "WaterDirectionPointer").transform);
        node.SetActive(true);

        BuildFishery(FisheryEditorGameScene);
        // The fishery's level objects sit under GameController's parent.
        Transform level = GameController.Instance.transform.parent;
        // Find returns null for a missing child and the .gameObject call then throws, so
        // BuildFishery must always create all four. DestroyImmediate removes them at once, before
        // GameController is pointed at the replacements below.
        foreach (string part in new[] { "SpawnPoint", "FishSpawners", "AzureSky_Controller", "Water" })
        {
            Object.DestroyImmediate(level.Find(part).gameObject);
        }
        // GameController picks the player only once the load is done, after the hands have
        // started; they register with GameController's player, so here the level holds it (and
        // the player its GameController) from the start.
        GameController.Instance.fishingPlayer = GameController.Instance.normalPlayer;
        // The back-reference is set here too, so the player does not wait for the load to get it.
        GameController.Instance.normalPlayer.gameController = GameController.Instance;
        // Cleared because its FishSpawners object was destroyed above; the fish come from the
        // saved level.
        GameController.Instance.fishSpawnersParent = null;
        // The controller that EditorSky added to the loader's sky, not the fishery's own, which is
        // destroyed above.
        GameController.Instance.azureSkyController_NORMAL = sky.GetComponent<AzureSky_Controller>();
        GameController.Instance.azureSkyController_WINTER = iceSky.GetComponent<AzureSky_Controller>();
    }

    #endregion
}
