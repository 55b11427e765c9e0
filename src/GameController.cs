/*
 * Drives one fishing level scene as a scene-wide singleton. It gathers the level managers, makes
 * live one of four assigned player rigs (or a prefab instance) for the ice or normal, VR or
 * desktop case, and switches matching water, sky, terrain and object sets. It also fills and trims
 * the fish spawners. Setup runs in two phases, InitializeAwake then InitializeStart: either from
 * Awake and Start, or, when a FisheryEditor_Game is present, from Update once its loading ends.
 * Each frame it advances fishery stats, the multiplayer, tournament and junk managers, the fishery
 * exit countdown, night objects, weather and cheat hotkeys. It also owns the shared fish
 * materials, which it recolors for hunter vision and re-blends underwater, and restores them on
 * destroy.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using BitStrap;
using Rewired;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UltimateWater;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;
using UnityStandardAssets.ImageEffects;
using uNature.Core.Utility;
using uNature.Core.FoliageClasses;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Spawners without alwaysSpawn, collected and shuffled by InitializeAwake. Only the first
    /// spawnersCount entries stay active, so list order decides both the active set and what
    /// GetRandomFish can return.
    /// </summary>
    [HideInInspector]
    public List<FishSpawner> fishSpawners = new List<FishSpawner>();
    public Vector2 fishSpawnersDisabledDelay = new Vector2(0.8f, 1.2f);
    public Vector2 fishSpawnersEnabledDelay = new Vector2(0.4f, 0.7f);

    /// <summary>
    /// Filled by GetAvailableFishMaterials from every spawner's prefabs with no duplicate check.
    /// Hunter vision rewrites shader, color and emission on each entry, and
    /// ResetHunterFishMaterials puts shader and color back.
    /// </summary>
    [ReadOnly] public List<Material> fishMaterials = new List<Material>();
    /// <summary>
    /// Collected alongside fishMaterials from each prefab's transparentMaterial;
    /// UpdateTransparentFishMaterials switches their blend mode between Fade and Transparent.
    /// </summary>
    public List<Material> fishTransparentMaterials = new List<Material>();

    /// <summary>
    /// Instantiated once in Awake into hudManager and moved under this object's parent.
    /// </summary>
    public HUDManager hudManagerPrefab = null;

    // Managers related to level
    [HideInInspector]
    public GlobalSettings globalSettings;

    [HideInInspector]
    public HUDManager hudManager;
    [HideInInspector]
    public FishingPlayer fishingPlayer;

    [HideInInspector]
    public WeatherSettings weatherSettings;
    [HideInInspector]
    public WeatherLevelManager weatherLevelManager;
    [HideInInspector]
    public LevelSoundManager levelSoundManager;
    [HideInInspector]
    public UniStormWeatherSystem_C uniStormSystem;
    [HideInInspector]
    public FisheryEditor_Game fisheryEditorGame;
    [HideInInspector]
    public TournamentManager tournamentManager;
    [HideInInspector]
    public MultiplayerManager multiplayerManager;
    [HideInInspector]
    public JunkManager junkManager;

    /// <summary>
    /// Initialized near the end of InitializeStart without a null check, so it has to be assigned
    /// in the scene.
    /// </summary>
    public WaterEffectsManager waterEffectsManager;
    public Material waterInteractiveMaterial = null;

    /// <summary>
    /// Read from the levels manager in Awake; while it is set, Update adds each frame's time to its
    /// fisheryStats.timeSpent.
    /// </summary>
    public LevelsManager.FisheryDefinition fisheryDefinition;

    // Players
    [Header("Players")]
    public FishingPlayer normalPlayer;
    /// <summary>
    /// icePlayer and icePlayerVR are optional and null-checked when the rig is chosen, whereas
    /// normalPlayer and normalPlayerVR are switched on or off without checks and must be assigned.
    /// </summary>
    public FishingPlayer icePlayer;
    public FishingPlayer normalPlayerVR;
    public FishingPlayer icePlayerVR;

    /// <summary>
    /// Resolved in InitializeAwake: first any Water in the scene, then normalWater or iceWater by
    /// iceLevel when normalWater is assigned.
    /// </summary>
    [ReadOnly]
    public UltimateWater.Water water;

    /// <summary>
    /// Taken from the water object in InitializeStart, initialized and reset there, and reset again
    /// on destroy.
    /// </summary>
    [ReadOnly]
    public WaterParameters waterParameters;

    // FISH
    [Space(10)]
    public GameObject fishSpawnersParent;
    /// <summary>
    /// fishShaderNormal and fishShaderHunter are swapped onto every entry of fishMaterials when
    /// hunter vision turns off or on.
    /// </summary>
    public Shader fishShaderNormal;
    public Shader fishShaderHunter;

    // TEST
    [Space(10)]
    public int fisheryId = 0;
    /// <summary>
    /// Awake overrides fightTest and the bait flags whenever GlobalSettings exists: with
    /// turnOnMyCheats, fightTest and alwaysWantBait are forced on; otherwise they, both bait-size
    /// flags and thickLine are forced off. Without GlobalSettings the inspector values stand.
    /// </summary>
    public bool fightTest = false;
    public bool jumpTest = false;

    public bool tireAtCatch = false;

    public bool alwaysWantBait = false;
    public bool alwaysWantBaitSize = false;
    public bool alwaysWantBaitExceptSize = false;
    /// <summary>
    /// While set, Update deactivates the water object again on every frame.
    /// </summary>
    public bool hideWater = false;
    public bool thickLine = false;
    /// <summary>
    /// Cleared in Awake whenever GlobalSettings exists, whatever the cheat setting.
    /// </summary>
    public bool fishingNetTest = false;
    public bool stopBaitOnWater = false;
    /// <summary>
    /// Toggled by End plus Keypad1 in cheat mode.
    /// </summary>
    public bool quickCheckBehaviorDistance = false;

    [Space(10)]
    public bool oceanLevel = false;

    //TOURNAMENT
    public bool isTournament = false;

    //MULTIPLAYER
    public bool isMultiplayer = false;
    public bool multiAnyLanguage = false;
    public bool multiPrivateRoom = false;

    // LEVEL
    [Space(10)]
    public GameObject playerPrefab = null;
    /// <summary>
    /// Index 0 is the normal start and index 1 the ice start. When the array is empty,
    /// InitializeAwake fills both slots with the first SPAWN_POINT-tagged object. Every entry needs
    /// a SpawnPoint component, since each is hidden through it.
    /// </summary>
    public GameObject[] spawnPoints = null;
    /// <summary>
    /// Next index into quickJumpPoints; QuickJump wraps it back to 0 after the last point.
    /// </summary>
    int currentQuickJump = 0;

    /// <summary>
    /// Number of exit zones the player is currently inside, raised by FisheryExitEnter and lowered
    /// by FisheryExitExit. The countdown in Update runs only while it is above zero.
    /// </summary>
    public int fisheryExitCounter = 0;
    /// <summary>
    /// Seconds left before the exit action. It is set only when the first zone is entered, so
    /// overlapping zones do not restart it.
    /// </summary>
    public float fisheryExitTimer = 0;
    /// <summary>
    /// True while ResetPlayer or QuickJumpMap runs; Update holds a due fishery exit until it
    /// clears.
    /// </summary>
    [ReadOnly]
    public bool resetingPlayer = false;

    /// <summary>
    /// Boats found once in InitializeAwake and reused by RefreshBoatsRodStands; boats created later
    /// are not in it.
    /// </summary>
    private BoatSimulator[] allBoats = null;
    [HideInInspector]
    public ReflectionProbe reflectionProbe = null;
    /// <summary>
    /// Gathered at the end of InitializeAwake; RenderAllProbes walks this array, which stays null
    /// until then.
    /// </summary>
    public ReflectionProbe[] reflectionProbes = null;

    public bool useConstTaste = false;

    /// <summary>
    /// Set as the last step of InitializeStart. In editor mode Update uses it to run both setup
    /// phases once, and the one-shot first-update work waits for it.
    /// </summary>
    [HideInInspector]
    public bool isInitialized;
    /// <summary>
    /// Sum of count over the spawners kept active in InitializeAwake.
    /// </summary>
    [ReadOnly]
    public int fishCount = 0;
    /// <summary>
    /// Seeded from fishViewDistance in InitializeAwake.
    /// </summary>
    public float fishViewCurrentDistance = 0.0f;
    /// <summary>
    /// How many of the shuffled fishSpawners stay active; also the exclusive upper bound
    /// GetRandomFish draws spawner indexes from.
    /// </summary>
    [ReadOnly]
    public int spawnersCount;

    public bool newSpawnersDeactivateMethod = false;
    /// <summary>
    /// GRASS-tagged objects gathered in InitializeAwake.
    /// </summary>
    [HideInInspector]
    public GameObject[] grassObjects;

    /// <summary>
    /// Every RefreshVRQuality in the scene, gathered in InitializeAwake.
    /// </summary>
    [HideInInspector]
    public RefreshVRQuality[] refreshVRQualityAll;

    // ICE FISHING
    [Header("Ice Fishing")]
    public bool iceLevel = false;
    /// <summary>
    /// normalWater and iceWater are switched so that only the one matching iceLevel stays active.
    /// </summary>
    public UltimateWater.Water normalWater;
    public UltimateWater.Water iceWater;
    /// <summary>
    /// Chosen by InitializeAwake from the NORMAL or WINTER controller by iceLevel, falling back to
    /// any controller in the scene. The level sound manager is read from its object without a
    /// check, so one must exist. UpdateNightObjects does nothing while it is null.
    /// </summary>
    [ReadOnly]
    public AzureSky_Controller azureSkyController;
    public AzureSky_Controller azureSkyController_NORMAL;
    public AzureSky_Controller azureSkyController_WINTER;
    [HideInInspector]
    public UltimateWater.WaterRipples waterRipples = null;
    /// <summary>
    /// ShowIceBottom renders either iceTop or iceBottom, never both at once.
    /// </summary>
    public GameObject iceTop;
    public GameObject iceBottom;

    /// <summary>
    /// x is the relief tile size used above water and y the size used while the underwater camera
    /// is on; UpdateTerrainTile applies the chosen value to both relief axes.
    /// </summary>
    public Vector2 tilesSize = new Vector2(3f, 3f);

    [Header("Use new code params")]
    [Space(10)]
    public bool useNewBaitSizeCheck = false;
    public bool useFishesPool = false;

    /// <summary>
    /// GetFisheryId returns this instead of fisheryId on ice levels when no editor game is present.
    /// </summary>
    public int fisheryIceId = -1;
    /// <summary>
    /// When not empty, shown on the HUD for 15 seconds at the end of InitializeStart.
    /// </summary>
    public string startMessage = string.Empty;
    public bool allowFishing = true;
    public bool useFishRotationDuringFight = true;
    public bool optimalRopeGenerator = true;
    public bool manualFishingNet = true;
    public float fishRotateTweenSpeed = 1f;
    public float youngFishChance = 0.15f;
    public float youngSizeFactor = 0.2f;
    public bool useFastRopeDraw = true;
    public bool endlessWaterArea = true;
    public string harbourScene = string.Empty;
    public string multiRoomName = string.Empty;

    /// <summary>
    /// The first GameController to run Awake claims this. Later ones leave it unchanged but still
    /// run their own setup.
    /// </summary>
    private static GameController instance = null;

    /// <summary>
    /// Keeps other classes from constructing the controller with new; Unity still creates the
    /// component itself.
    /// </summary>
    private GameController() {
    }
    /// <summary>
    /// Null until the first Awake has run.
    /// </summary>
    public static GameController Instance {
        get {
            return instance;
        }
    }

    /// <summary>
    /// Claims the singleton, applies cheat flags, loads the current fishery and checks start
    /// equipment from GlobalSettings, then spawns the HUD before any setup that uses it. Next it
    /// either hands over to FisheryEditor_Game or runs InitializeAwake. When no GlobalSettings
    /// exists, it applies the shadow distance, cascade count and split fields itself.
    /// </summary>
    private void Awake() {

        if (instance == null) {
            instance = this;
        }

        if (GlobalSettings.Instance) {
            if (GlobalSettings.Instance.turnOnMyCheats) {
                fightTest = true;
                alwaysWantBait = true;
            } else {
                fightTest = false;
                thickLine = false;
                alwaysWantBait = false;
                alwaysWantBaitSize = false;
                alwaysWantBaitExceptSize = false;
            }
            fishingNetTest = false;

            fisheryDefinition = GlobalSettings.Instance.levelsManager.GetCurrentFishery();
            GlobalSettings.Instance.equipmentManager.CheckStartEquipment();

            // In VR the controller hands are shown at once with their current visibility flag.
            if (VRManager.IsVROn()) {
                VRControllersManager.Instance.ShowHandsQuick(VRControllersManager.Instance.handsVisible);
            }
        }

        Debug.Log("<b>---------------------- ENTER LEVEL ----------------------</b>");
        Debug.Log(SceneManager.GetActiveScene().name);

        AudioController.PauseMusic(3.0f);

        // Created before InitializeAwake; InitializeStart falls back to HUDManager.Instance only
        // if this left hudManager null.
        hudManager = Instantiate(hudManagerPrefab) as HUDManager;
        hudManager.transform.parent = transform.parent;

        fisheryEditorGame = FindObjectOfType<FisheryEditor_Game>();

        // With an editor game present, only its Initialize runs here; both setup phases run later
        // from Update once loading ends, and Start skips InitializeStart.
        if (fisheryEditorGame) {
            fisheryEditorGame.Initialize();
        } else {
            InitializeAwake();
        }

        if (!GlobalSettings.Instance) {
            // Ice levels use the winter distance and cascade fields.
            float currentShadowDistance = iceLevel ? shadowDistanceWinter : shadowDistance;

            QualitySettings.shadowDistance = currentShadowDistance;
            QualitySettings.shadowCascades = iceLevel ? shadowMaxCascadesWinter : shadowMaxCascades;

            // Example: a shadowDistance of 300 gives a scale of 0.5, so the default split (0.08,
            // 0.13, 0.467) becomes (0.04, 0.065, 0.2335). At 150 the split is used as is.
            if (QualitySettings.shadowCascades == 4) {
                var split = Vector3.zero;
                var scale = 150.0f / currentShadowDistance; // originally the shadow split is designed to 150
                split = instance.shadow4CascadeSplit * scale;
                QualitySettings.shadowCascade4Split = split;
            } else if (QualitySettings.shadowCascades == 2) {
                // The two-cascade split is applied without scaling.
                QualitySettings.shadowCascade2Split = shadow2CascadeSplit;
            }
        }

        if (Application.isEditor) {
        }

    }

    /// <summary>
    /// InitializeStart runs here only without an editor game; otherwise Update runs it after
    /// loading.
    /// </summary>
    void Start() {
        if (fisheryEditorGame == null) {
            InitializeStart();
        }
    }

    /// <summary>
    /// Starts fish spawning through the loading manager and sets its static flag. Then it keeps
    /// only the terrain set for the current mode and destroys the other with assets allowed, so the
    /// removed set cannot come back by re-enabling this component.
    /// </summary>
    private void OnEnable() {
        if (LoadingManager.Instance) {
            LoadingManager.Instance.SpawnFish();
        }
        LoadingManager.spawnFish = true;

        if (iceLevel) {
            for (var i = 0; i < terrainsNormal.Count; i++) {
                DestroyImmediate(terrainsNormal[i], true);
            }
            for (var i = 0; i < terrainsIce.Count; i++) {
                terrainsIce[i].SetActive(true);
            }
        } else {
            for (var i = 0; i < terrainsNormal.Count; i++) {
                terrainsNormal[i].SetActive(true);
            }
            for (var i = 0; i < terrainsIce.Count; i++) {
                DestroyImmediate(terrainsIce[i], true);
            }
        }
    }

    /// <summary>
    /// Cancels every LeanTween tween first, so a running hunter-vision tween cannot touch the
    /// materials afterwards. It then turns hunter vision off at once, restores the normal shader
    /// and white color, sets transparent materials to the Transparent blend and resets the water
    /// parameters.
    /// </summary>
    private void OnDestroy() {
        LeanTween.cancelAll();
        UpdateHunterFishMaterials(false, 0);
        ResetHunterFishMaterials();
        UpdateTransparentFishMaterials(false);

        if (waterParameters) {
            waterParameters.Reset();
        }
    }

    /// <summary>
    /// Outside the editor, remembers the cursor visibility when focus is lost. On regaining focus
    /// it restores that visibility, unlocking the cursor when it is visible and locking it when
    /// hidden.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus) {
        if (!Application.isEditor && !hasFocus && hudManager && hudManager.currentHudState != HUDManager.HUDState.PAUSE && isMultiplayer && !isTournament) {
        }

        if (!UnityEngine.Application.isEditor) {
            if (!hasFocus) {
                cursorVisible = UnityEngine.Cursor.visible;
            } else {
                UnityEngine.Cursor.visible = false;
                UnityEngine.Cursor.lockState = CursorLockMode.Locked;

                UnityEngine.Cursor.visible = cursorVisible;
                UnityEngine.Cursor.lockState = cursorVisible ? CursorLockMode.None : CursorLockMode.Locked;
            }
        }
    }

    /// <summary>
    /// First setup phase. It reads weather, the ice flag and the net setting from GlobalSettings,
    /// resolves the sky, sound, tournament and junk managers, picks and activates the player rig
    /// and its start transform, and selects the water. It then collects, shuffles and trims the
    /// fish spawners and gathers fish materials and reflection probes. Steps depend on earlier
    /// ones: the player must exist before its start transform and the junk manager link are set,
    /// and fishSpawners must be final before the materials are collected.
    /// </summary>
    public void InitializeAwake() {
        globalSettings = GlobalSettings.Instance;
        fishViewCurrentDistance = fishViewDistance;

        weatherLevelManager = GetComponent<WeatherLevelManager>();
        // WeatherLevelManager must sit on this same object; it is used without a check.
        weatherLevelManager.gameController = this;

        if (globalSettings) {
            // A fresh random weather is generated on every level entry before it is copied into
            // weatherSettings.
            globalSettings.weatherSettings.GenerateRandomWeather();
            weatherSettings = globalSettings.weatherSettings;
            // In editor mode the editor game owns iceLevel, so the fishery's flag is not applied.
            if (!fisheryEditorGame) {
                iceLevel = globalSettings.levelsManager.GetCurrentFishery().iceLevel;
            }

            manualFishingNet = globalSettings.playerSettings.manualFishingNet;

            globalSettings.equipmentManager.ResetChanged();
        }

        Debug.Log("iceLevel: " + iceLevel);

        // Both slots point at the same object here, so the normal and ice starts coincide. This
        // needs at least one SPAWN_POINT-tagged object in the scene.
        if (spawnPoints.Length == 0) {
            var spawnPointsList = MultiTags.FindGameObjectsWithMultiTag("SPAWN_POINT");
            spawnPoints = new GameObject[2];
            spawnPoints[0] = spawnPointsList[0];
            spawnPoints[1] = spawnPointsList[0];
        }

        uniStormSystem = FindObjectOfType<UniStormWeatherSystem_C>();

        // The normal controller is used on non-ice levels and the winter one on ice levels, each
        // switching the other off. If the needed one is unassigned, any AzureSky_Controller in the
        // scene is used without switching.
        if (azureSkyController_NORMAL && !iceLevel) {
            azureSkyController_NORMAL.gameObject.SetActive(true);
            if (azureSkyController_WINTER) azureSkyController_WINTER.gameObject.SetActive(false);
            azureSkyController = azureSkyController_NORMAL;
        } else if (azureSkyController_WINTER && iceLevel) {
            if (azureSkyController_NORMAL) azureSkyController_NORMAL.gameObject.SetActive(false);
            azureSkyController_WINTER.gameObject.SetActive(true);
            azureSkyController = azureSkyController_WINTER;
        } else {
            azureSkyController = FindObjectOfType<AzureSky_Controller>();
        }

        // The sound manager is initialized here, before UpdateNightObjects can call StartDay on
        // it.
        levelSoundManager = azureSkyController.GetComponent<LevelSoundManager>();
        levelSoundManager.Initialize();


        if (uniStormSystem) {
            uniStormSystem.gameController = Instance;
        }

        tournamentManager = GetComponent<TournamentManager>();
        junkManager = GetComponent<JunkManager>();

        nightObjects = MultiTags.FindGameObjectsWithMultiTag("NIGHT_OBJECT");
        grassObjects = MultiTags.FindGameObjectsWithMultiTag("GRASS");
        refreshVRQualityAll = FindObjectsOfType<RefreshVRQuality>();


        // Example: VR on an ice level selects icePlayerVR. Each of the four rigs is then active
        // only if it is the selected one.
        var isVR = VRManager.IsVROn();
        if (isVR) {
            fishingPlayer = iceLevel ? icePlayerVR : normalPlayerVR;
        } else {
            fishingPlayer = iceLevel ? icePlayer : normalPlayer;
        }

        normalPlayer.gameObject.SetActive(fishingPlayer == normalPlayer);
        if (icePlayer) {
            icePlayer.gameObject.SetActive(fishingPlayer == icePlayer);
        }
        normalPlayerVR.gameObject.SetActive(fishingPlayer == normalPlayerVR);
        if (icePlayerVR) {
            icePlayerVR.gameObject.SetActive(fishingPlayer == icePlayerVR);
        }

        // If the selected field is null, for instance icePlayer unassigned on an ice level, a
        // playerPrefab instance is spawned at that mode's spawn point.
        if (fishingPlayer) {
            fishingPlayer.gameObject.SetActive(true);
        } else if (fishingPlayer == null && playerPrefab) {
            GameObject player = Instantiate(playerPrefab, spawnPoints[iceLevel ? 1 : 0].transform.position, spawnPoints[iceLevel ? 1 : 0].transform.rotation) as GameObject;
            fishingPlayer = player.GetComponent<FishingPlayer>();
        }
        fishingPlayer.transform = fishingPlayer.GetComponent<Transform>();

        if (fisheryEditorGame) {
            fisheryEditorGame.fakeAudioListener.gameObject.SetActive(false);
        }

        // Ocean levels, or a player who was in a boat, start at the enter position of the first
        // BoatSimulator found, so a boat must exist in the scene.
        if (oceanLevel || FishingPlayer.playerWasInBoat) {
            var boat = FindObjectOfType<BoatSimulator>();
            fishingPlayer.startTransform = boat.enterPosition;
        } else {
            fishingPlayer.startTransform = spawnPoints[iceLevel ? 1 : 0].transform;
        }

        allBoats = FindObjectsOfType<BoatSimulator>();

        // Without cheats the fish indicator is off and the Debug layer is removed from the weapon
        // camera; F11 in cheat mode toggles that layer back.
        if (GlobalSettings.Instance && !GlobalSettings.Instance.turnOnCheats) {
            showFishIndicator = false;
            fishingPlayer.ufpsWeaponCamera.cullingMask = fishingPlayer.ufpsWeaponCamera.cullingMask.RemoveFromLayerMask("Debug");
        }

        junkManager.fishingPlayer = fishingPlayer;

        if (spawnPoints != null) {
            foreach (GameObject sp in spawnPoints) {
                sp.GetComponent<SpawnPoint>().HideSpawnPoint();
            }
        }

        water = FindObjectOfType<UltimateWater.Water>();

        CreateWaterCollider();

        if (normalWater) {
            normalWater.gameObject.SetActive(!iceLevel);
        }
        if (iceWater) {
            iceWater.gameObject.SetActive(iceLevel);
        }
        if (normalWater) {
            water = iceLevel ? iceWater : normalWater;
        }

        if (water) {

        }

        if (LoadingManager.Instance) {
            LoadingManager.Instance.ShowLoadingFishText();
        }

        // On non-ice levels the ice spawners are destroyed immediately and their list is emptied,
        // before the FISH_SPAWNER search below runs.
        if (!iceLevel) {
            for (var i = 0; i < iceFishSpawners.Count; i++) {
                DestroyImmediate(iceFishSpawners[i].gameObject);
                iceFishSpawners[i] = null;
            }
            iceFishSpawners.Clear();
        }

        GameObject[] fishSpawnersArray = MultiTags.FindGameObjectsWithMultiTag("FISH_SPAWNER");
        if (fishSpawnersArray != null) {
            // Runs only when fishFromDLC lists fish, and only the first entry's species is checked
            // for availability. Example: with 10 tagged spawners and fishSpawnersDLCAmount 0.3,
            // the list is shuffled, RoundToInt(3.0) = 3 are kept, the other 7 are removed, and
            // each kept spawner gets every fishFromDLC prefab.
            if (fishFromDLC.Count > 0) {
                if (GlobalSettings.Instance && !GlobalSettings.Instance.fishManager.GetFishDefinition(fishFromDLC[0].species).isAvailableFromDLCs) {
                    Debug.LogError("DLC not available: " + GlobalSettings.Instance.fishManager.GetFishDefinition(fishFromDLC[0].species).fromDLC[0]);
                } else {
                    fishSpawnersDLC.Clear();
                    foreach (GameObject sp in fishSpawnersArray) {
                        fishSpawnersDLC.Add(sp.GetComponent<FishSpawner>());
                    }
                    fishSpawnersDLC.RandomizeList();
                    var newCount = Mathf.RoundToInt(fishSpawnersDLC.Count * fishSpawnersDLCAmount);

                    fishSpawnersDLC.RemoveRange(newCount, fishSpawnersDLC.Count - newCount);
                    foreach (var spawner in fishSpawnersDLC) {
                        spawner.fishPrefabsDLC.Clear();
                        foreach (var fish in fishFromDLC) {
                            spawner.fishPrefabsDLC.Add(fish);
                        }
                    }
                }
            }


            // Spawners flagged alwaysSpawn are spawned, initialized and distance-checked at once.
            // They stay out of fishSpawners, so they are never shuffled, counted or deactivated
            // below.
            foreach (GameObject sp in fishSpawnersArray) {
                FishSpawner spawner = sp.GetComponent<FishSpawner>();
                if (spawner.alwaysSpawn) {
                    spawner.SpawnAllFish();
                    spawner.InitializeAllFish();
                    spawner.CheckBehaviorDistance();
                } else {
                    fishSpawners.Add(spawner);
                }
            }
        }

        // Fisher–Yates shuffle: each position i swaps with a random index from i to the end, since
        // the integer Random.Range excludes its maximum. This gives an even chance for every
        // order, so the active subset changes from load to load.
        for (int i = 0; i < fishSpawners.Count; i++) {
            var temp = fishSpawners[i];
            int randomIndex = Random.Range(i, fishSpawners.Count);
            fishSpawners[i] = fishSpawners[randomIndex];
            fishSpawners[randomIndex] = temp;
        }

        // Example: 7 spawners with fishSpawnersAmount 0.5 give CeilToInt(3.5) = 4, and a quality
        // factor of 0.5 then gives CeilToInt(2.0) = 2. Rounding up keeps at least one spawner
        // whenever both factors are positive and a spawner exists.
        spawnersCount = Mathf.CeilToInt(fishSpawnersAmount * fishSpawners.Count);
        if (GlobalSettings.Instance) {
            spawnersCount = Mathf.CeilToInt(spawnersCount * GlobalSettings.Instance.renderSettings.GetQualityDefinition().fishSpawnersAmount);
        }
        Debug.Log("spawnersCount: " + spawnersCount);

        // The first spawnersCount entries stay active, spawn now if spawnAllAtStart or their own
        // spawnAtStart is set, and add their count to fishCount; the rest are deactivated.
        for (int i = 0; i < fishSpawners.Count; i++) {
            if (i < spawnersCount) {
                if (spawnAllAtStart || fishSpawners[i].spawnAtStart) {
                    fishSpawners[i].SpawnAllFish();
                }

                fishCount += fishSpawners[i].count;
            } else {
                fishSpawners[i].gameObject.SetActive(false);
            }
        }

        // Falls back to the root of the first shuffled spawner; the Keypad5 and fish-count hotkeys
        // use this parent.
        if (fishSpawnersParent == null && fishSpawners.Count > 0) {
            fishSpawnersParent = fishSpawners[0].transform.root.gameObject;
        }

        // Covers every entry in fishSpawners, deactivated ones included, plus their DLC prefabs.
        GetAvailableFishMaterials();
        reflectionProbes = FindObjectsOfType<ReflectionProbe>();
    }

    /// <summary>
    /// Second setup phase. It switches on multiplayer and tournament modes from the levels manager
    /// and links the HUD to this controller and the player. It then initializes the player, map,
    /// weather, boats, water parameters, water effects and every spawner's fish, applies the ice or
    /// normal object sets, and sets isInitialized last. It relies on InitializeAwake having chosen
    /// fishingPlayer and water.
    /// </summary>
    public void InitializeStart() {

        if (globalSettings) {
            isMultiplayer = globalSettings.levelsManager.isMultiplayer;
        }

        multiplayerManager = MultiplayerManager.Instance;
        if (isMultiplayer) {
            multiplayerManager.Initialize();
        }
        // In editor mode isTournament keeps its inspector value.
        if (globalSettings && !fisheryEditorGame) {
            isTournament = globalSettings.levelsManager.isTournament;
        }
        if (isTournament) {
            tournamentManager.Initialize();
        }

        if (hudManager == null) {
            hudManager = HUDManager.Instance;
        }

        hudManager.gameController = Instance;
        hudManager.fishingPlayer = fishingPlayer;
        hudManager.ResetHUD();
        if (MapController.Instance) {
            MapController.Instance.Initialize();
        }

        fishingPlayer.Initialize();

        fishingPlayer.unSeeker.enabled = true;

        // With Oculus Touch controllers in VR, both water cameras switch to the DefaultQueue
        // render mode.
        if (VRManager.IsVROn()) {
            if (VRManager.GetControllerType(true) == OVRInput.OpenVRController.OculusTouch) {
                fishingPlayer.waterCamera.RenderMode = WaterRenderMode.DefaultQueue;
                fishingPlayer.underwaterWaterCamera.RenderMode = WaterRenderMode.DefaultQueue;
            }
        }

        // ShowBaitIndicator may still force the indicator off for non-casual players.
        if (globalSettings) {
            ShowBaitIndicator(globalSettings.playerSettings.showBaitIndicator);
        }

        if (hudManager.kgfMapSystem) {
            hudManager.kgfMapSystem.SetTarget(fishingPlayer.gameObject);
        }

        // WEATHER
        weatherLevelManager.UpdateWeather(true);

        var boats = FindObjectsOfType<BoatSimulator>();
        for (int i = 0; i < boats.Length; i++) {
            boats[i].Initialize();
        }

        // The water is moved to the Water layer recursively. Rain displacement is set up only when
        // its particle system is assigned, and the water parameters are initialized and then
        // reset.
        if (water) {
            Utilities.SetLayerRecursively(water.gameObject, LayerMask.NameToLayer("Water"));
            if (fishingPlayer.rain.GetComponent<WaterParticleDisplacement>()._System) {
                fishingPlayer.rain.GetComponent<WaterParticleDisplacement>().Initialize(water);
            }

            waterParameters = water.GetComponent<WaterParameters>();
            waterParameters.water = water;
            waterParameters.Initialize();
            waterParameters.Reset();
        }
        waterEffectsManager.Initialize();

        // Starts with the ice bottom hidden and only the ice top rendered.
        ShowIceBottom(false);

        for (int i = 0; i < fishSpawners.Count; i++) {
            fishSpawners[i].InitializeAllFish();
        }

        // Calculate total fish size
        var allWantedFishCount = 0;
        // Counts fish by bait size in slot baitSize − 1, so bait sizes must lie in 1..5; only
        // active spawners are counted. The total sums count over all spawners, active or not, then
        // scales it: counts totalling 40 with fishSpawnersAmount 0.5 give 20. Both values are only
        // logged.
        int[] allWantedFish = new int[5];
        for (int i = 0; i < fishSpawners.Count; i++) {
            if (fishSpawners[i].gameObject.activeSelf) {
                foreach (var fish in fishSpawners[i].fishList) {
                    allWantedFish[fish.baitSize - 1]++;
                }
            }
            allWantedFishCount += fishSpawners[i].count;
        }
        allWantedFishCount = Mathf.RoundToInt(allWantedFishCount * fishSpawnersAmount);
        Debug.Log("fishSizes: " + allWantedFish.ToStringFull() + " total: " + allWantedFishCount);

        // ICE LEVEL
        for (var i = 0; i < normalObjects.Count; i++) {
            // Each normalObjects entry is shown only on normal levels and each iceObjects entry
            // only on ice levels; null entries are skipped.
            if (normalObjects[i]) {
                normalObjects[i].SetActive(!iceLevel);
            }
        }
        for (var i = 0; i < iceObjects.Count; i++) {
            if (iceObjects[i]) {
                iceObjects[i].SetActive(iceLevel);
            }
        }

        // The editor game's late setup runs after everything else here has been initialized.
        if (fisheryEditorGame) {
            fisheryEditorGame.LateInitialize();
        }

        UpdateTerrains();

        StartCoroutine(Utilities.CleanUp());

        Utilities.CheckTextureMemory();

        if (startMessage != string.Empty) {
            hudManager.ShowMessage(startMessage, 15.0f);
        }

        // In VR the view is recentered unless controller input is in use, and the XR controller
        // node ids are refreshed.
        if (VRManager.IsVROn()) {
            if (!VRManager.Instance.IsControllersInput()) {
                VRManager.Instance.Recenter();
            }

            OVRInput.UpdateXRControllerNodeIds(true);
        }
        if (globalSettings) {
        }

        isInitialized = true;
    }

    /// <summary>
    /// Per-frame loop. In editor mode it waits for loading, then runs both setup phases once. The
    /// first frame after setup does one-shot render and visual work and returns; after that a
    /// visible bug reporter stops the rest of the frame. Otherwise it updates stats, managers, the
    /// exit countdown, hour hotkeys, freeze, cheat hotkeys, water hiding, night objects and hourly
    /// weather in that order.
    /// </summary>
    private void Update() {
        if (fisheryEditorGame) {
            if (fisheryEditorGame.m_isLoading) {
                return;
            }
            // Setup runs here and the frame ends, so gameplay updates start on the following
            // frame.
            if (!isInitialized) {
                InitializeAwake();
                InitializeStart();
                return;
            }
        }

        // One-shot work after setup: probes are rendered, render settings are refreshed, night
        // objects are forced to the current state, hunter vision is turned off at once and the
        // radar is hidden. Clearing firstUpdate keeps it from repeating.
        if (firstUpdate && isInitialized) {
            RenderAllProbes();
            if (globalSettings) {
                globalSettings.renderSettings.OnSceneChanged();
                globalSettings.renderSettings.RefreshAll();
            }

            UpdateNightObjects(true);
            UpdateHunterFishMaterials(false, 0);
            hudManager.ShowRadar(false);

            if (water) {
            }

            firstUpdate = false;

            LeanTween.delayedCall(2f, () => {
            });
            return;
        }

        if (BugReporter.Instance && BugReporter.Instance.isVisible) {
            return;
        }

        // Uses scaled deltaTime, so no time is added while FREEZE_GAME has timeScale at 0.
        if (fisheryDefinition != null) {
            fisheryDefinition.fisheryStats.timeSpent += Time.deltaTime;
        }

        if (isMultiplayer) {
            multiplayerManager.MakeUpdate();
        }

        if (isTournament) {
            tournamentManager.MakeUpdate();
        }

        if (junkManager) {
            junkManager.MakeUpdate();
        }

        // Example: with fisheryExitDelay 5 the HUD counts 5, 4, 3 down to 0. Once no reset
        // coroutine runs, counter and timer are cleared and the player returns to port on ocean
        // levels, re-enters their boat if they have one, or fades back to the spawn point. While a
        // reset runs, the timer stays at or below 0 and the action waits.
        if (fisheryExitCounter > 0) {
            if (fisheryExitTimer > 0) {
                fisheryExitTimer -= Time.deltaTime;
            }

            if (fisheryExitTimer <= 0 && !resetingPlayer) {
                fisheryExitTimer = 0;
                fisheryExitCounter = 0;
                if (oceanLevel) {
                    hudManager.PortReturn();
                } else if (fishingPlayer.boatSimulator) {
                    StartCoroutine(fishingPlayer.EnterBoat(false, fishingPlayer.boatSimulator));
                } else {
                    StartCoroutine(ResetPlayer(true));
                }
                Debug.Log("ResetPlayer fisheryExit " + fisheryExitCounter + " " + fisheryExitTimer);
                hudManager.infoFisheryExit.SetActive(false);

            }

            // Shows the remaining seconds rounded to a whole number on every frame while the
            // player is inside an exit zone.
            hudManager.infoFisheryExitTimer.text = string.Empty + Mathf.RoundToInt(fisheryExitTimer);
        }

        if (fishingPlayer.boatSimulator && fishingPlayer.boatSimulator.currentState == BoatSimulator.BoatState.PLAYER_DRIVING) {

        } else {

        }

        // Ctrl with plus, equals or period moves the time forward half an hour; with minus,
        // underscore or comma it moves back. ChangeHour applies its own limits.
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
            if (Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.Plus) || Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.Period)) {
                ChangeHour(true);
            }
            if (Input.GetKeyDown(KeyCode.KeypadMinus) || Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown(KeyCode.Underscore) || Input.GetKeyDown(KeyCode.Comma)) {
                ChangeHour(false);
            }
        }

        // FREEZE_GAME flips timeScale between 0 and 1, only when no tournament is active and no
        // HUD state is open; any non-zero scale becomes 0.
        if (!isTournament || (isTournament && !tournamentManager.tournamentActive)) {
            if (UtilitiesInput.GetButtonDown("FREEZE_GAME") && hudManager.currentHudState == HUDManager.HUDState.NONE) {
                Time.timeScale = Time.timeScale == 0f ? 1f : 0f;
            }
        }

        // Cheat hotkeys work when GlobalSettings is absent or its turnOnCheats flag is set.
        if (GlobalSettings.Instance == null || (GlobalSettings.Instance && GlobalSettings.Instance.turnOnCheats)) {

            // Tab flips the cursor. Gameplay input is allowed only while the cursor is hidden and
            // the player is idle or fishing, and camera input is frozen while the cursor is shown.
            if (Input.GetKeyDown(KeyCode.Tab)) {
                Cursor.lockState = Cursor.visible ? CursorLockMode.Locked : CursorLockMode.None;
                Cursor.visible = !Cursor.visible;
                fishingPlayer.ufpsInput.AllowGameplayInput = !Cursor.visible;
                if (fishingPlayer.currentState != FishingPlayer.PlayerState.IDLE && fishingPlayer.currentState != FishingPlayer.PlayerState.FISHING) {
                    fishingPlayer.ufpsInput.AllowGameplayInput = false;
                }
                fishingPlayer.ufpsCamera.freezeInput = Cursor.visible;
            }
            if (Input.GetKeyDown(KeyCode.F11)) {
                showFishIndicator = !showFishIndicator;
                if (showFishIndicator) {
                    fishingPlayer.ufpsWeaponCamera.cullingMask = fishingPlayer.ufpsWeaponCamera.cullingMask.AddToLayerMask("Debug");
                } else {
                    fishingPlayer.ufpsWeaponCamera.cullingMask = fishingPlayer.ufpsWeaponCamera.cullingMask.RemoveFromLayerMask("Debug");
                }
            }

            // Several LeftControl bindings share Space. In one frame it can stop a bait resting on
            // water, toggle alwaysWantBait, toggle the behavior-distance sphere and, in free
            // camera, attach the camera to a random fish.
            if (Input.GetKey(KeyCode.LeftControl)) {
                if (Input.GetKeyDown(KeyCode.Space)) {
                    if (fishingPlayer.currentHands.bait.isOnWater) {
                        fishingPlayer.currentHands.bait.rigidbody.isKinematic = true;
                    }
                }
                if (Input.GetKeyDown(KeyCode.KeypadMultiply)) {
                    weatherLevelManager.SetPrecipitation(weatherLevelManager.GetPercipitation() > 0 ? 0 : 1);
                }
                if (Input.GetKeyDown(KeyCode.Keypad7)) {
                    Terrain[] allTerrains = FindObjectsOfType<Terrain>();
                    foreach (var terrain in allTerrains) {
                        terrain.enabled = !terrain.enabled;
                    }
                }
                if (Input.GetKeyDown(KeyCode.Keypad9)) {
                    fishingPlayer.currentHands.reel.maxLineLength = 1000f;
                }
                if (Input.GetKeyDown(KeyCode.Keypad4)) {
                    foreach (GameObject t in terrainsNormal) {
                        if (t != null) {
                            var tt = t.GetComponent<Terrain>();
                            if (tt != null) {
                                tt.drawTreesAndFoliage = !tt.drawTreesAndFoliage;
                            }
                        }
                    }

                    if (FoliageCore_MainManager.instance == null) {
                        return;
                    }
                    // Foliage density flips between 0 and 1; any non-zero density becomes 0.
                    if (FoliageCore_MainManager.instance.density == 0) {
                        FoliageCore_MainManager.instance.density = 1;
                    } else {
                        FoliageCore_MainManager.instance.density = 0;
                    }
                }
                if (Input.GetKeyDown(KeyCode.Keypad5)) {
                    if (fishSpawnersParent) {
                        fishSpawnersParent.SetActive(!fishSpawnersParent.activeSelf);
                    } else {
                        for (int i = 0; i < fishSpawners.Count; i++) {
                            fishSpawners[i].gameObject.SetActive(!fishSpawners[i].gameObject.activeSelf);
                        }
                    }
                }
                if (Input.GetKeyDown(KeyCode.Keypad6)) {
                    if (water) water.gameObject.SetActive(!water.gameObject.activeSelf);
                }
                if (Input.GetKeyDown(KeyCode.KeypadDivide)) {
                    Debug.LogError("Fish count: " + fishSpawnersParent.GetComponentsInChildren<Fish>(false).Length + " / " + fishSpawnersParent.GetComponentsInChildren<Fish>(true).Length);
                }
                // Physics step cycles 0.02, 0.03, 0.04, then back to 0.02; any other value resets
                // to 0.02.
                if (Input.GetKeyDown(KeyCode.Keypad8)) {
                    if (Time.fixedDeltaTime == 0.02f) {
                        Time.fixedDeltaTime = 0.03f;
                    } else if (Time.fixedDeltaTime == 0.03f) {
                        Time.fixedDeltaTime = 0.04f;
                    } else {
                        Time.fixedDeltaTime = 0.02f;
                    }
                }
            }

            if (Input.GetKey(KeyCode.LeftControl)) {
                if (Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.U)) {
                    SwitchScreenshotMode(!hudManager.gameObject.activeSelf);
                }
                if (Input.GetKeyDown(KeyCode.Keypad2)) {
                    fishingPlayer.currentHands.HideHandsCamera(fishingPlayer.isHandsCameraVisible, true);
                }
                if (Input.GetKeyDown(KeyCode.Keypad3)) {
                    foreach (GameObject g in testHideObjects) {
                        if (g) g.SetActive(!g.activeSelf);
                    }
                }
                if (Input.GetKeyDown(KeyCode.T)) {
                    weatherLevelManager.ChangeTimeScale();
                }
                // Turning fightTest on also sets the rope stretch threshold to 5; turning it off
                // sets it to 0.
                if (Input.GetKeyDown(KeyCode.X)) {
                    fightTest = !fightTest;
                    fishingPlayer.currentHands.FLC.ropeStretchThreshold = fightTest ? 5f : 0f;
                }
                if (Input.GetKeyDown(KeyCode.N) || Input.GetKeyDown(KeyCode.Space)) {
                    alwaysWantBait = !alwaysWantBait;
                }
                // Free camera hides the HUD and bait indicator, and switches off water camera
                // range clipping while it is on.
                if (Input.GetKeyDown(KeyCode.F)) {
                    var toggleFreeCamera = !fishingPlayer.freeCamera.enabled;
                    fishingPlayer.ChangeFreeCamera(toggleFreeCamera);
                    SwitchScreenshotMode(!toggleFreeCamera);
                    WaterProjectSettings.Instance.ClipWaterCameraRange = !toggleFreeCamera;
                }
                if (Input.GetKeyDown(KeyCode.Space) && fishingPlayer.freeCamera.enabled) {
                    fishingPlayer.freeCamera.AttachToTarget(GetRandomFish().transform);
                    fishingPlayer.ufpsWeaponCamera.cullingMask = fishingPlayer.ufpsWeaponCamera.cullingMask.RemoveFromLayerMask("Debug");
                }

                if (Input.GetKeyDown(KeyCode.UpArrow)) {
                    Fish.useAvoidance = !Fish.useAvoidance;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow)) {
                    Fish.disableLogic = !Fish.disableLogic;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow)) {
                    Fish.disableLogic2 = !Fish.disableLogic2;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                    // Behavior distance flips between 150 and 70; any other value becomes 150.
                    fishingPlayer.fishDistanceBehavior = fishingPlayer.fishDistanceBehavior == 150 ? 70 : 150;
                }
                if (Input.GetKeyDown(KeyCode.Space)) {
                    fishingPlayer.fishDistanceBehaviorSphere.gameObject.SetActive(!fishingPlayer.fishDistanceBehaviorSphere.gameObject.activeSelf);
                }

            } else if (Input.GetKey(KeyCode.End)) {
                // This End group is reached only when LeftControl is not held.
                if (Input.GetKeyDown(KeyCode.Keypad1)) {
                    quickCheckBehaviorDistance = !quickCheckBehaviorDistance;
                }

                // Uses GetKey rather than GetKeyDown, so depth and volume rendering flip on every
                // frame while PageDown is held.
                if (Input.GetKey(KeyCode.PageDown)) {
                    fishingPlayer.underwaterWaterCamera.RenderWaterDepth = !fishingPlayer.underwaterWaterCamera.RenderWaterDepth;
                    fishingPlayer.underwaterWaterCamera.RenderVolumes = !fishingPlayer.underwaterWaterCamera.RenderVolumes;
                }
                // Render mode cycles DefaultQueue, ImageEffectForward, ImageEffectDeferred, then
                // back; the underwater camera copies the result.
                if (Input.GetKeyDown(KeyCode.Keypad2)) {
                    var camera = fishingPlayer.waterCamera;

                    if (camera.RenderMode == WaterRenderMode.DefaultQueue)
                        camera.RenderMode = WaterRenderMode.ImageEffectForward;
                    else if (camera.RenderMode == WaterRenderMode.ImageEffectForward)
                        camera.RenderMode = WaterRenderMode.ImageEffectDeferred;
                    else
                        camera.RenderMode = WaterRenderMode.DefaultQueue;

                    fishingPlayer.underwaterWaterCamera.RenderMode = fishingPlayer.waterCamera.RenderMode;
                }
                if (Input.GetKeyDown(KeyCode.Keypad3)) {
                    foreach (GameObject g in testHideObjects2) {
                        if (g) g.SetActive(!g.activeSelf);
                    }
                }
                // Antialiasing cycles FXAA, TAA, None, then back to FXAA.
                if (Input.GetKeyDown(KeyCode.Keypad4)) {
                    var component = fishingPlayer.ufpsCamera.GetComponent<PostProcessLayer>();

                    if (component.antialiasingMode == PostProcessLayer.Antialiasing.FastApproximateAntialiasing)
                        component.antialiasingMode = PostProcessLayer.Antialiasing.TemporalAntialiasing;
                    else if (component.antialiasingMode == PostProcessLayer.Antialiasing.TemporalAntialiasing)
                        component.antialiasingMode = PostProcessLayer.Antialiasing.None;
                    else
                        component.antialiasingMode = PostProcessLayer.Antialiasing.FastApproximateAntialiasing;
                }
                if (Input.GetKeyDown(KeyCode.Keypad6)) {
                    fishingPlayer.dustParticles.gameObject.SetActive(!fishingPlayer.dustParticles.gameObject.activeSelf);
                }
                if (Input.GetKeyDown(KeyCode.Keypad7)) {
                    foreach (GameObject t in terrainsMeshTest) {
                        if (t != null) {
                            t.SetActive(!t.activeSelf);
                        }
                    }
                }
                // Shadow resolution cycles VeryHigh, High, Medium, then back to VeryHigh; Low is
                // left unchanged.
                if (Input.GetKeyDown(KeyCode.Keypad8)) {
                    if (QualitySettings.shadowResolution == ShadowResolution.VeryHigh) {
                        QualitySettings.shadowResolution = ShadowResolution.High;
                    } else if (QualitySettings.shadowResolution == ShadowResolution.High) {
                        QualitySettings.shadowResolution = ShadowResolution.Medium;
                    } else if (QualitySettings.shadowResolution == ShadowResolution.Medium) {
                        QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
                    }
                }
            }

            if (Input.GetKeyDown(KeyCode.F8)) {
                fishingPlayer.currentHands.ToggleArmRenderers();
            }
            if (Input.GetKeyDown(KeyCode.F7)) {
                fishingPlayer.currentHands.ToggleVRArmRenderers();
            }
            // Steps to the next shirt material and wraps: with three materials the index goes 0,
            // 1, 2, 0.
            if (Input.GetKeyDown(KeyCode.Alpha0)) {
                fishingPlayer.currentHands.currentShirtMaterial += 1;
                if (fishingPlayer.currentHands.currentShirtMaterial >= fishingPlayer.currentHands.shirtMaterials.Count) {
                    fishingPlayer.currentHands.currentShirtMaterial = 0;
                }
                fishingPlayer.currentHands.ChangeShirtMaterial(fishingPlayer.currentHands.currentShirtMaterial);
            }

        }

        if (water && hideWater) {
            water.gameObject.SetActive(false);
        }

        // Called every frame, but does more than set the sun shafts only when day turns to night
        // or back.
        UpdateNightObjects();

        weatherLevelManager.UpdateHourWeather();
    }

    void LateUpdate() {

    }

    /// <summary>
    /// Allowed when no fish is hooked and no tournament is active, or whenever cheats are on.
    /// TIME_of_DAY moves by half an hour, then probes and weather are refreshed. The result wraps:
    /// 23.5 + 0.5 = 24 becomes 0, and 0 − 0.5 = −0.5 becomes 23.9. Without a sky controller only
    /// probes and weather refresh.
    /// </summary>
    public void ChangeHour(bool inc) {
        if (!fishingPlayer.fish && (!isTournament || (isTournament && !tournamentManager.tournamentActive)) || (GlobalSettings.Instance && GlobalSettings.Instance.turnOnCheats)) {
            if (inc) {
                if (azureSkyController) {
                    azureSkyController.TIME_of_DAY += 0.5f;
                }
                RenderAllProbes();

                weatherLevelManager.ChangeWeather(true);
            }
            if (!inc) {
                if (azureSkyController) {
                    azureSkyController.TIME_of_DAY -= 0.5f;
                }
                RenderAllProbes();
                weatherLevelManager.ChangeWeather(true);
            }
            if (azureSkyController) {
                if (azureSkyController.TIME_of_DAY >= 24) {
                    azureSkyController.TIME_of_DAY = 0;
                }
                if (azureSkyController.TIME_of_DAY < 0) {
                    azureSkyController.TIME_of_DAY = 23.9f;
                }
            }
        }
    }

    /// <summary>
    /// Re-renders every probe gathered by InitializeAwake, so lighting follows a time-of-day
    /// change.
    /// </summary>
    public void RenderAllProbes() {

        for (int i = 0; i < reflectionProbes.Length; i++) {
            reflectionProbes[i].RenderProbe();
        }
    }

    public void UpdateTerrains() {
    }

    /// <summary>
    /// Night means an hour below 5 or above 19, while sun shafts are on from 6 through 19. For
    /// example, at 5.5 it is day but shafts stay off. The rest runs only when the night flag
    /// changes or init is set: init first hides every night object, then the sun transform is
    /// linked, the state is stored, day or night sound is started and night objects follow the new
    /// state.
    /// </summary>
    public void UpdateNightObjects(bool init = false) {
        if (!azureSkyController) {
            return;
        }

        bool night = weatherLevelManager.GetHour() < 5 || weatherLevelManager.GetHour() > 19;

        if (fishingPlayer.sunShafts) {
            fishingPlayer.sunShafts.enabled = weatherLevelManager.GetHour() >= 6 && !(weatherLevelManager.GetHour() > 19);
        }

        if (night != isNight || init) {
            if (azureSkyController && fishingPlayer.sunShafts) {
                fishingPlayer.sunShafts.sunTransform = azureSkyController.SunShaftTransform;
            }

            if (init && nightObjects != null) {
                for (int i = 0; i < nightObjects.Length; i++) {
                    nightObjects[i].SetActive(false);
                }
            }

            isNight = night;
            levelSoundManager.StartDay(!isNight, init);

            if (nightObjects != null) {
                for (int i = 0; i < nightObjects.Length; i++) {
                    nightObjects[i].SetActive(night);
                }
            }
        }
    }

    public void CreateWaterCollider() {
    }

    /// <summary>
    /// Cleared once the one-shot post-setup work in Update has run.
    /// </summary>
    bool firstUpdate = true;
    [ReadOnly]
    public bool isNight = false;
    [ReadOnly]
    public GameObject[] nightObjects = null;
    [ReadOnly]
    public bool cursorVisible = false;

    [Space(10)]
    public float vrLodBias = .6f;
    public float vrLodBiasIce = .6f;

    /// <summary>
    /// Shadow fields are applied by Awake only when GlobalSettings is absent; the winter variants
    /// apply on ice levels, and the four-cascade split is scaled by 150 divided by the distance.
    /// </summary>
    public int shadowDistance = 150;
    public int shadowDistanceWinter = 150;
    public int shadowMaxCascades = 2;
    public int shadowMaxCascadesWinter = 2;
    public float shadow2CascadeSplit = 0.11f;
    public Vector3 shadow4CascadeSplit = new Vector3(0.08f, 0.13f, 0.467f);
    public ShadowResolution maxShadowResolution = ShadowResolution.High;

    [SpaceAttribute(10)]
    public bool spawnAllAtStart = true;
    public bool showFishIndicator = true;
    /// <summary>
    /// Fraction of the non-alwaysSpawn spawners kept active, rounded up; it also scales the logged
    /// wanted-fish total.
    /// </summary>
    public float fishSpawnersAmount = 0.5f;
    public float fishSizeMultiplier = 1.0f;
    /// <summary>
    /// Starting value copied into fishViewCurrentDistance.
    /// </summary>
    public float fishViewDistance = 25f;

    /// <summary>
    /// CheckGrassMapAndResize resizes any grass map whose prototype is missing from this list.
    /// </summary>
    public List<int> grassIds = new List<int>();  // Prototype IDs
    public Vector2 unityGrassDistance = new Vector2(0, 0);
    public int vrGrassDistance = 30;
    public float vrGrassDensity = 0.2f;

    public List<FishSpawner> fishSpawnersDLC = new List<FishSpawner>();
    /// <summary>
    /// Fraction of tagged spawners that receive DLC fish, rounded to the nearest whole spawner.
    /// </summary>
    public float fishSpawnersDLCAmount = .3f;
    /// <summary>
    /// The first entry's species decides whether DLC fish are handed out at all.
    /// </summary>
    public List<Fish> fishFromDLC = new List<Fish>();

    /// <summary>
    /// testHideObjects toggles with Ctrl plus Keypad3 and testHideObjects2 with End plus Keypad3;
    /// null entries are skipped.
    /// </summary>
    public List<GameObject> testHideObjects = new List<GameObject>();
    public List<GameObject> testHideObjects2 = new List<GameObject>();
    public List<GameObject> normalObjects = new List<GameObject>();
    public List<GameObject> iceObjects = new List<GameObject>();
    /// <summary>
    /// Destroyed in InitializeAwake on non-ice levels.
    /// </summary>
    public List<GameObject> iceFishSpawners = new List<GameObject>();
    /// <summary>
    /// All switched on or off together by ShowFishEscapeColliders.
    /// </summary>
    public List<GameObject> fishEscapeColliders = new List<GameObject>();
    public List<UltimateWater.Water> watersToSwitch = new List<UltimateWater.Water>();

    // Terrains
    [Header("Terrains")]
    public List<TerrainPreset> terrainPresets = new List<TerrainPreset>();
    /// <summary>
    /// OnEnable keeps only the set for the current mode; Ctrl plus Keypad4 flips tree and foliage
    /// drawing on the normal set.
    /// </summary>
    public List<GameObject> terrainsNormal = new List<GameObject>();
    public List<GameObject> terrainsIce = new List<GameObject>();
    public List<GameObject> terrainsMeshTest = new List<GameObject>();

    public float constTaste = -1f;

    /// <summary>
    /// Serializable so terrainPresets can be edited in the inspector. Each pairs a relief terrain
    /// with normal and winter presets and splat textures, two per season by default.
    /// </summary>
    [System.Serializable]
    public class TerrainPreset {
        public ReliefTerrain reliefTerrain;
        public ReliefTerrainPresetHolder presetNormal;
        public ReliefTerrainPresetHolder presetWinter;
        public Texture2D[] splatNormal = new Texture2D[2];
        public Texture2D[] splatWinter = new Texture2D[2];
    }
    /// <summary>
    /// Relief terrains whose tile size UpdateTerrainTile changes above and below water.
    /// </summary>
    public List<ReliefTerrain> reliefTerrainsToChangeTiles = new List<ReliefTerrain>();

    /// <summary>
    /// With fade: it darkens over 0.3 s, waits 0.3 s and then 1.0 s, moves the player to the mode's
    /// spawn point, waits 1.0 s and fades back, about 2.3 s in all. Without fade, every step runs
    /// in the coroutine's first step. resetingPlayer stays set throughout, which holds off fishery
    /// exits.
    /// </summary>
    public IEnumerator ResetPlayer(bool fade) {
        resetingPlayer = true;
        if (fade) {
            hudManager.FadeDark(1, 0.3f, false);
            yield return new WaitForSeconds(0.3f);
        }

        if (fade) {
            yield return new WaitForSeconds(1.0f);
        }

        fishingPlayer.ResetPlayer(spawnPoints[iceLevel ? 1 : 0]);

        if (fade) {
            yield return new WaitForSeconds(1.0f);
        }

        if (fade) {
            hudManager.FadeDark(0, 0.3f, false);
        }
        resetingPlayer = false;
    }

    /// <summary>
    /// Cycles through quickJumpPoints: with three points, successive calls go to 0, 1, 2, then 0
    /// again. An empty list does nothing.
    /// </summary>
    public void QuickJump() {
        if (quickJumpPoints.Count == 0) {
            return;
        }
        fishingPlayer.ResetPlayer(quickJumpPoints[currentQuickJump]);
        currentQuickJump++;
        if (currentQuickJump >= quickJumpPoints.Count) {
            currentQuickJump = 0;
        }
    }

    public List<GameObject> quickJumpPoints = new List<GameObject>();

    /// <summary>
    /// Darkens over 0.3 s, teleports the player, keeps isTeleporting set for 2 s while the player
    /// settles, then fades back; resetingPlayer covers the whole sequence.
    /// </summary>
    public IEnumerator QuickJumpMap(Transform jumpPosition) {
        resetingPlayer = true;
        hudManager.FadeDark(1, 0.3f, false);
        yield return new WaitForSeconds(0.3f);

        fishingPlayer.isTeleporting = true;
        fishingPlayer.ResetPlayer(jumpPosition.gameObject);

        yield return new WaitForSeconds(2f);

        fishingPlayer.isTeleporting = false;
        hudManager.FadeDark(0f, 0.3f, false);
        resetingPlayer = false;
    }

    /// <summary>
    /// Seconds before the exit action when on foot; fisheryExitBoatDelay is used instead when the
    /// player has a boat simulator.
    /// </summary>
    public float fisheryExitDelay = 5;
    public float fisheryExitBoatDelay = 10f;

    /// <summary>
    /// Passing false hides the HUD, bait indicator and tutorial together; TutorialManager.Instance
    /// must exist.
    /// </summary>
    public void SwitchScreenshotMode(bool turnOn) {
        hudManager.gameObject.SetActive(turnOn);
        ShowBaitIndicator(turnOn);
        TutorialManager.Instance.gameObject.SetActive(turnOn);
    }

    /// <summary>
    /// Players who are not casual always get the indicator hidden. In VR it is shown through the
    /// UI3D layer of the main camera; on desktop a dedicated camera is switched.
    /// </summary>
    public void ShowBaitIndicator(bool show) {
        if (globalSettings && !globalSettings.playerSettings.IsCasual()) {
            show = false;
        }

        if (VRManager.IsVROn()) {
            if (!show) {
                fishingPlayer.ufpsCameraCamera.cullingMask = fishingPlayer.ufpsCameraCamera.cullingMask.RemoveFromLayerMask("UI3D");
            } else {
                fishingPlayer.ufpsCameraCamera.cullingMask = fishingPlayer.ufpsCameraCamera.cullingMask.AddToLayerMask("UI3D");
            }
        } else {
            fishingPlayer.baitIndicatorCamera.enabled = show;
        }
    }
    /// <summary>
    /// Only acts while the float camera is on; otherwise the widget keeps its state.
    /// </summary>
    public void ShowFloatWindow(bool show) {
        if (fishingPlayer.floatCamera.isTurnedOn) {
            hudManager.hudFishing.floatCameraWidget.SetActive(show);
        }
    }
    /// <summary>
    /// Example: a size of 2 gives a multiplier of 1.5, and 0 gives 1.
    /// </summary>
    public void SetFloatSizeMultiplier(float size) {
        fishingPlayer.currentHands.floatSizeMultiplier = 1 + size * 0.25f;
    }

    public void SetTensionWidgetType(HUDFishing.TensionWidgetType newType) {
        HUDManager.Instance.hudFishing.ChangeTensionWidget(newType);
    }

    /// <summary>
    /// The editor game's id wins when present; otherwise ice levels return fisheryIceId.
    /// </summary>
    public int GetFisheryId() {
        if (fisheryEditorGame) {
            return fisheryEditorGame.fisheryId;
        } else {
            return (iceLevel ? fisheryIceId : fisheryId);
        }
    }

    /// <summary>
    /// One entry per spawner in fishSpawners, built from its fishPrefab. Spawners sharing a prefab
    /// give repeated entries, and alwaysSpawn spawners are not included.
    /// </summary>
    public List<TournamentManager.TournamentFish> GetAvailableSpecies() {
        List<TournamentManager.TournamentFish> result = new List<TournamentManager.TournamentFish>();

        for (int i = 0; i < fishSpawners.Count; i++) {
            result.Add(TournamentManager.FishToTournamentFish(fishSpawners[i].fishPrefab));
        }

        return result;
    }

    /// <summary>
    /// For each spawner: its DLC prefabs if any, plus either the fishPrefabs list or, when that is
    /// empty, the single fishPrefab.
    /// </summary>
    public void GetAvailableFishMaterials() {
        for (int i = 0; i < fishSpawners.Count; i++) {
            if (fishSpawners[i].fishPrefabsDLC.Count > 0) {
                foreach (var fish in fishSpawners[i].fishPrefabsDLC) {
                    GetAvailableFishMaterials(fish);
                }
            }
            if (fishSpawners[i].fishPrefabs.Count > 0) {
                foreach (var fish in fishSpawners[i].fishPrefabs) {
                    GetAvailableFishMaterials(fish);
                }
            } else {
                GetAvailableFishMaterials(fishSpawners[i].fishPrefab);
            }
        }
    }

    /// <summary>
    /// Adds the main material, each non-null additional main material and the transparent material.
    /// A material shared by several prefabs is added each time and then updated more than once.
    /// </summary>
    void GetAvailableFishMaterials(Fish fishPrefab) {
        if (fishPrefab.mainMaterial != null) {
            fishMaterials.Add(fishPrefab.mainMaterial);
        }
        for (int j = 0; j < fishPrefab.additionalMainMaterials.Count; j++) {
            if (fishPrefab.additionalMainMaterials[j] != null) {
                fishMaterials.Add(fishPrefab.additionalMainMaterials[j]);
            }
        }

        if (fishPrefab.transparentMaterial != null) {
            fishTransparentMaterials.Add(fishPrefab.transparentMaterial);
        }
    }

    /// <summary>
    /// Color given to every fish material when hunter vision switches on.
    /// </summary>
    public Color hunterMaterialColor = Color.yellow;
    /// <summary>
    /// Maps the hunter tween value to the materials' emissive intensity.
    /// </summary>
    public AnimationCurve hunterMaterialCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    public void ResetHunterFishMaterials() {
        for (int j = 0; j < fishMaterials.Count; j++) {
            fishMaterials[j].shader = fishShaderNormal;
            fishMaterials[j].color = Color.white;
        }
    }

    /// <summary>
    /// With tweenTime above 0, tweens a value from 0 to 1 when turning on, or from 1 to 0 when
    /// turning off. Shaders swap partway: on once the value passes 0.1, off once it drops below
    /// 0.2. Each step sets bloom to (value − threshold) × 3 and brightness to Lerp(0.19, 1, 1 −
    /// (value − threshold)); fully on, a value of 1 gives bloom 2.7 and brightness 0.271. With
    /// tweenTime of 0 or less, hunter vision switches off at once.
    /// </summary>
    public void UpdateHunterFishMaterials(bool hunterVision, float tweenTime) {

        if (fishingPlayer == null || fishingPlayer.hunterCamera == null) {
            return;
        }

        if (tweenTime > 0) {
            Vector2 turnOnTime = new Vector2(0.1f, 0.2f);
            LeanTween.value(hunterVision ? 0f : 1f, hunterVision ? 1f : 0f, tweenTime).setOnUpdate((float value) => {
                // Rechecked on every step, since the player or its hunter camera can be gone while
                // the tween runs.
                if (fishingPlayer == null || fishingPlayer.hunterCamera == null) {
                    return;
                }

                if (hunterVision && !fishingPlayer.hunterCamera.enabled && value > turnOnTime.x) {
                    fishingPlayer.hunterCamera.enabled = true;
                    fishingPlayer.hunterBrightness.enabled = true;

                    for (int j = 0; j < fishMaterials.Count; j++) {
                        fishMaterials[j].shader = fishShaderHunter;
                        fishMaterials[j].SetFloat("_FresnelStrength", 1f);
                        fishMaterials[j].color = hunterMaterialColor;
                    }
                } else if (!hunterVision && fishingPlayer.hunterCamera.enabled && value < turnOnTime.y) {
                    fishingPlayer.hunterCamera.enabled = false;
                    fishingPlayer.hunterBrightness.enabled = false;
                    for (int j = 0; j < fishMaterials.Count; j++) {
                        fishMaterials[j].shader = fishShaderNormal;
                        fishMaterials[j].color = Color.white;
                    }

                }
                // Bloom and brightness are written inside the material loop, so they change only
                // when fishMaterials has entries.
                for (int j = 0; j < fishMaterials.Count; j++) {
                    fishingPlayer.hunterCamera.GetComponent<Bloom>().bloomIntensity = (value - (hunterVision ? turnOnTime.x : turnOnTime.y)) * 3f;
                    fishingPlayer.hunterBrightness._Brightness = Mathf.Lerp(0.19f, 1f, 1f - (value - (hunterVision ? turnOnTime.x : turnOnTime.y)));
                    if (fishMaterials[j].HasProperty("_EmissiveIntensity")) {
                        fishMaterials[j].SetFloat("_EmissiveIntensity", hunterMaterialCurve.Evaluate(value));
                    }
                }
            });
        } else {
            // The immediate path zeroes emission wherever the property exists and disables the
            // hunter camera, its bloom and the brightness effect.
            for (int j = 0; j < fishMaterials.Count; j++) {
                if (fishMaterials[j].HasProperty("_EmissiveIntensity")) {
                    fishMaterials[j].SetFloat("_EmissiveIntensity", 0);
                }
            }

            if (fishingPlayer.hunterCamera) {
                fishingPlayer.hunterCamera.enabled = false;
                fishingPlayer.hunterCamera.GetComponent<Bloom>().bloomIntensity = 0f;
            }
            if (fishingPlayer.hunterBrightness) {
                fishingPlayer.hunterBrightness.enabled = false;
            }
        }
    }

    /// <summary>
    /// Fade blending while underwater, Transparent otherwise, applied to every collected
    /// transparent material.
    /// </summary>
    public void UpdateTransparentFishMaterials(bool isUnderwater) {
        for (int j = 0; j < fishTransparentMaterials.Count; j++) {
            Utilities.SetupMaterialWithBlendMode(fishTransparentMaterials[j], isUnderwater ? Utilities.BlendMode.Fade : Utilities.BlendMode.Transparent);
        }
    }

    public bool IsPauseMenu() {
        return hudManager.currentHudState == HUDManager.HUDState.PAUSE;
    }

    public bool IsQuickMenu() {
        return hudManager.vrQuickMenuCanvas.gameObject.activeSelf;
    }

    /// <summary>
    /// Counting lets exit zones overlap. Only the first entry shows the warning and starts the
    /// timer. Example: entering A gives a count of 1 and a 5 s timer; entering B gives 2 with the
    /// timer unchanged; leaving A leaves 1 and the countdown continues.
    /// </summary>
    public void FisheryExitEnter() {
        fisheryExitCounter++;

        if (fisheryExitCounter == 1) {
            hudManager.infoFisheryExit.SetActive(true);
            fisheryExitTimer = fishingPlayer.boatSimulator ? fisheryExitBoatDelay : fisheryExitDelay;
        }
    }

    /// <summary>
    /// Leaving the last zone hides the warning and zeroes the timer. A count that drops below zero
    /// is logged as an error and clamped to 0.
    /// </summary>
    public void FisheryExitExit() {
        fisheryExitCounter--;

        if (fisheryExitCounter <= 0) {
            hudManager.infoFisheryExit.SetActive(false);
            fisheryExitTimer = 0f;
        }

        if (fisheryExitCounter < 0) {
            Debug.LogError("fisheryExitTimer < 0");
            fisheryExitCounter = 0;
        }
        Debug.Log("FisheryExitExit fisheryExitCounter: " + fisheryExitCounter);
    }

    // WATER
    public void ChangeWaterGeometryType(bool isCameraMoving) {

    }

    /// <summary>
    /// The ripple is flattened to height 0 and sent as a single force at that point with the given
    /// radius.
    /// </summary>
    public void PlayWaterRipple(Vector3 position, float force, float radius) {
        position.y = 0f;
        List<WaterForce.Data> forceData = new List<WaterForce.Data> {
            new WaterForce.Data() { Position = position, Force = force }
        };
        WaterRipples.AddForce(forceData, radius);
    }

    /// <summary>
    /// Only acts on ice levels with both ice objects set. When showing the bottom, it is placed
    /// just under the current hole: an ice top at world y 10 with a hole depth of 0.5 puts the
    /// bottom at local y 9.49. Showing it requires the drilling controller to have a current hole.
    /// </summary>
    public void ShowIceBottom(bool showBottom) {
        if (!iceLevel) {
            return;
        }

        if (iceBottom == null || iceTop == null) {
            return;
        }

        iceBottom.GetComponent<MeshRenderer>().enabled = showBottom;
        iceTop.GetComponent<MeshRenderer>().enabled = !showBottom;

        if (showBottom) {
            iceBottom.transform.localPosition = new Vector3(iceBottom.transform.localPosition.x, iceTop.transform.position.y - fishingPlayer.drillingController.currentHole.Data.Depth - 0.01f, iceBottom.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Applies the same state to every escape collider.
    /// </summary>
    public void ShowFishEscapeColliders(bool show) {
        for (int i = 0; i < fishEscapeColliders.Count; i++) {
            fishEscapeColliders[i].SetActive(show);
        }
    }

    public bool MakeDarkDuringRain() {
        return false;
    }

    /// <summary>
    /// Picks a spawner index from 0 to spawnersCount − 1, the active part of the shuffled list,
    /// then a random fish from its fishList. It needs spawnersCount above 0 and a non-empty
    /// fishList on the chosen spawner.
    /// </summary>
    public Fish GetRandomFish() {
        FishSpawner spawner = fishSpawners[UnityEngine.Random.Range(0, spawnersCount)];
        return spawner.fishList[UnityEngine.Random.Range(0, spawner.fishList.Count)];
    }

    /// <summary>
    /// Only spawners that are currently active are checked.
    /// </summary>
    public void CheckBehaviorDistanceQuick() {
        for (int i = 0; i < fishSpawners.Count; i++) {
            if (fishSpawners[i].gameObject.activeSelf) {
                fishSpawners[i].CheckBehaviorDistanceQuick();
            }
        }
    }

    /// <summary>
    /// Shown as an inspector button. It checks every FishSpawner in the scene, alwaysSpawn ones
    /// included, not just fishSpawners.
    /// </summary>
    [Button]
    public void CheckAllSpawnersUnderTerrain() {
        FishSpawner[] all = FindObjectsOfType<FishSpawner>();
        for (int i = 0; i < all.Length; i++) {
            all[i].CheckIsUnderTerrain();
        }
    }

    /// <summary>
    /// Shown as an inspector button. It uses tilesSize.y while the underwater camera is on and
    /// tilesSize.x otherwise, writes it to both relief axes of each listed terrain and refreshes
    /// it; fishingPlayer must be set.
    /// </summary>
    [Button]
    public void UpdateTerrainTile() {
        for (int i = 0; i < reliefTerrainsToChangeTiles.Count; i++) {
            var tile = fishingPlayer.underwaterCamera.isTurnedOn ? tilesSize.y : tilesSize.x;
            reliefTerrainsToChangeTiles[i].globalSettingsHolder.ReliefTransform.x = tile;
            reliefTerrainsToChangeTiles[i].globalSettingsHolder.ReliefTransform.y = tile;

            reliefTerrainsToChangeTiles[i].globalSettingsHolder.RefreshAll();
        }
    }

    /// <summary>
    /// Grass maps whose prototypeID is missing from grassIds are resized with 4; listed prototypes
    /// are left as they are.
    /// </summary>
    public void CheckGrassMapAndResize(FoliageGrassMap grassMap) {
        if (!grassIds.Contains(grassMap.prototypeID)) {
            grassMap.Resize(4);
        }
    }

    /// <summary>
    /// Uses the boats cached by InitializeAwake, so it does nothing before that runs, and it skips
    /// boats that are destroyed or inactive.
    /// </summary>
    public void RefreshBoatsRodStands() {

        if (allBoats == null) {
            return;
        }
        for (int i = 0; i < allBoats.Length; i++) {
            if (allBoats[i] != null) {
                if (allBoats[i].gameObject.activeSelf) {
                    allBoats[i].RefreshRodStands();
                }
            }
        }
    }
}
