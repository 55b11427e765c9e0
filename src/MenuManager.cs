/*
 * Runs the main menu as a single persistent instance that shows at most one panel canvas at a time
 * from gamePanels, indexed by MenuState. ChangeState(MenuState) is the central path: it sets the
 * header label, logo and common buttons for the target, runs leaving-side effects for the old
 * state, closes the old panel (animated via HideState or directly), opens the new one and records
 * prevState and currentState. Awake keeps the first MenuManager; any later one resets that
 * instance through RefreshInstance and destroys itself. Update drives gamepad category cycling
 * over categoryButtons and right-stick scrolling, while the remaining methods switch between the
 * in-level pause menu and the menu, and load scenes after storing the current state in
 * prevMenuState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using BitStrap;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Requested action for ToggleWholeMenu: Nothing makes the call a no-op, and Toggle inverts
    /// menuParent's current active state.
    /// </summary>
    public enum ChangeType
    {
        Show,
        Hide,
        Toggle,
        Nothing
    }

    #region Variables

    /// <summary>
    /// Static so it outlives a scene change; LoadScene, LoadFishery and LoadInviteFishery write the
    /// state that was current just before loading, and nothing in this class reads it back.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public static MenuState prevMenuState = MenuState.GAME_MODES_1;

    /// <summary>
    /// Each value below UNKNOWN doubles as an index into gamePanels, so the panels assigned in the
    /// inspector must follow this order, e.g. LEVELS is 2 and TOURNAMENT is 7. UNKNOWN is both the
    /// "no panel" sentinel and the panel count (19).
    /// </summary>
    public enum MenuState
    {
        MAIN_MENU,
        PROFILES,
        LEVELS,
        INVENTORY,
        OPTIONS,
        CREDITS,
        ACHIEVEMENTS,
        TOURNAMENT,
        GAME_MODES_1,
        GAME_MODES_2,
        PROFILE_SCREEN,
        ENCYCLOPEDIA,
        LEADERBOARDS,
        MODEL_VIEWER,
        HELP,
        CHANGELOG,
        PLAYERS,
        RADIO,
        DLC,
        UNKNOWN,
    }

    public enum CameraPosition
    {
        START, MISSIONS, EOD, MINI, DRONE, SUB
    }

    /// <summary>
    /// Set by the first Awake only; later MenuManagers never replace it.
    /// </summary>
    private static MenuManager instance;

    public static MenuManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// When true the first instance survives scene loads, and the load methods deactivate it
    /// instead of leaving it active in the next scene.
    /// </summary>
    public bool dontDestroyOnLoad = false;

    [Header("Test")]
    [HelpBox("Test")]
    public GameObject menuParent;
    public UnityEngine.Canvas commonButtons;
    public UnityEngine.UI.Text lblPanelName;
    public GameObject logo;
    public UnityEngine.UI.Image pauseBackground;
    [ReadOnly]
    public MenuState currentState = MenuState.UNKNOWN;
    [ReadOnly]
    public MenuState prevState = MenuState.UNKNOWN;
    /// <summary>
    /// One slot per MenuState below UNKNOWN (19 slots); ChangeState and the helpers index it with
    /// the enum cast directly, so every slot must hold a canvas.
    /// </summary>
    public UnityEngine.Canvas[] gamePanels = new Canvas[(int)MenuState.UNKNOWN];
    public GameObject topPanel;

    [HideInInspector]
    public CameraPosition currentCameraPosition;

    public List<Transform> cameraPositions = new List<Transform>();

    public ModelViewerManager modelViewerManager;

    #region Background

    [Header("Background")]
    public UnityEngine.UI.Image backgroundBack;
    public UnityEngine.UI.Image backgroundFront;

    /// <summary>
    /// Cleared by Update only when its one-time block runs; while a profile is loaded on a
    /// non-arcade platform it stays true and the check repeats each frame.
    /// </summary>
    [ReadOnly]
    public bool firstUpdate = true;
    /// <summary>
    /// Sprites cycled by ChangeBackground; currentBackground wraps back to 0 after the last one.
    /// </summary>
    public List<Sprite> backgroundTextures = new List<Sprite>();
    /// <summary>
    /// Seconds each background stays before the next swap, and seconds each alpha fade takes.
    /// </summary>
    public float backgroundStayTime = 10f;
    public float backgroundFadeTime = 3f;
    public int currentBackground = 0;

    public AzureSky_Controller[] azureSkyControllers;

    #endregion

    [ReadOnly]
    public RefreshMenuObject[] refreshMenuObjects;
    /// <summary>
    /// Parallel by index with categoryToState: categoryToState[i] is the state that
    /// categoryButtons[i] leads to.
    /// </summary>
    public List<UnityEngine.UI.Button> categoryButtons = new List<UnityEngine.UI.Button>();
    /// <summary>
    /// Buttons listed here still get selected by ChangeCategory, but their onClick is not invoked.
    /// </summary>
    public List<UnityEngine.UI.Button> categoryDontInvokeButtons = new List<UnityEngine.UI.Button>();
    public List<MenuState> categoryToState = new List<MenuState>();
    [ReadOnly]
    public int currentCategoryButton;
    public List<GameObject> backgroundObjectsToHide = new List<GameObject>();
    /// <summary>
    /// Only those active in the hierarchy are moved by the SCROLLBAR_AXIS input in Update.
    /// </summary>
    public List<UnityEngine.UI.Scrollbar> rightStickScrollbars = new List<UnityEngine.UI.Scrollbar>();
    public float rightStickScrollbarSpeed = 0.05f;

    public UnityEngine.UI.Button equipmentButton;

    [Header("VR Changes")]
    public Vector3 commonCanvasPosVR = Vector3.zero;
    public Vector2 commonCanvasSizeVR = Vector2.zero;

    [ReadOnly]
    [Header("Test")]
    public int currentTestCounter = 0;

    public Camera guiCamera;
    public GameObject gameCamera;

    /// <summary>
    /// When true, RefreshInstance destroys water textures; the width and height below feed
    /// ChangeSystemResolution.
    /// </summary>
    public bool clearWaterTextures = true;
    public int systemScreenWidth = 1920;
    public int systemScreenHeight = 1080;

    #endregion Variables
    private static System.Action cachedAction; private static Dictionary<string, int> cachedLookup;
    MenuManager()
    {
    }

    #region Unity functions

    /// <summary>
    /// Keeps one MenuManager. The first one registers itself, optionally persists, activates the
    /// model viewer, gathers RefreshMenuObject children and refreshes them. A later one resets the
    /// kept instance through RefreshInstance, resumes menu music or the radio, then removes itself
    /// at once.
    /// </summary>
    void Awake()
    {
        // Runs before the singleton check, so even a copy that is about to be destroyed starts
        // with no open panel.
        prevState = currentState = MenuState.UNKNOWN;
        if (VRManager.IsVROn()) OVRInput.canChangeGamepad = true;

        if (instance == null)
        {
            instance = this;
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
            modelViewerManager.gameObject.SetActive(true);
            refreshMenuObjects = GetComponentsInChildren<RefreshMenuObject>(true);
            RefreshMenuObjects();
        }
        else
        {
            instance.RefreshInstance();
            instance.RefreshMenuObjects();
            // If the radio is not set to play, menu music is unpaused with a zero fade; otherwise
            // the radio is started unless it is already playing.
            if (RadioManager.Instance.isSetToPlay == false) AudioController.UnpauseMusic(0f);
            else if (RadioManager.Instance.isPlaying == false) RadioManager.Instance.Play(true);
            // Removes the copy immediately, so only the kept instance goes on to Start and Update.
            DestroyImmediate(gameObject);
        }

        // Goes through the static instance rather than this, so it also reaches the survivor when
        // the copy is the one running Awake.
        instance.pauseBackground.gameObject.SetActive(false);

        GlobalSettings.Instance.ShowInfo(true);

        // Fixed shadow distance and cascade split applied whenever a MenuManager awakes.
        QualitySettings.shadowDistance = 50f;
        QualitySettings.shadowCascade2Split = 0.33f;
    }

    /// <summary>
    /// The global info display is shown while the menu is enabled and hidden in OnDisable, e.g.
    /// when ShowDuringGame(false) or a load method deactivates the object.
    /// </summary>
    void OnEnable()
    {
        WindowMod.GetCurrentSettings();
        GlobalSettings.Instance.ShowInfo(true);
    }

    void OnDisable()
    {
        GlobalSettings.Instance.ShowInfo(false);
    }

    /// <summary>
    /// Inspector button that applies systemScreenWidth by systemScreenHeight through WindowMod.
    /// </summary>
    [Button]
    public void ChangeSystemResolution()
    {
        WindowMod.ChangeDisplaySettings(systemScreenWidth, systemScreenHeight);
    }

    /// <summary>
    /// Reinitialises the persisted instance for a fresh menu scene: VR camera and UI setup, closing
    /// every panel, choosing the starting panel, restoring the cursor, clearing the multiplayer
    /// room, halting sky controller updates, refreshing render settings and freeing memory.
    /// </summary>
    public void RefreshInstance()
    {
        #region VR

        if (VRManager.Instance && VRManager.IsVROn())
        {
            VRManager.Instance.TurnOnUIController(true);
            VRManager.Instance.ShowMenuEnviro(true);
            VRControllersManager.Instance.ShowHandsQuick(VRControllersManager.Instance.handsVisible);

            // Far clip just beyond near clip plus a solid-colour clear leaves the VR eye showing
            // only the clear colour; the delayed call restores a 30 far clip and skybox clearing
            // one second later.
            VRManager.Instance.eyeCenterTransform.GetComponent<Camera>().farClipPlane = VRManager.Instance.eyeCenterTransform.GetComponent<Camera>().nearClipPlane + 0.01f;
            VRManager.Instance.eyeCenterTransform.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
            LeanTween.delayedCall(1f, () =>
            {
                VRManager.Instance.eyeCenterTransform.GetComponent<Camera>().farClipPlane = 30f;
                VRManager.Instance.eyeCenterTransform.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
            });
        }

        // Without VR, but with a VRManager present, curved UI is switched off.
        if (VRManager.Instance && VRManager.IsVROn() == false) VRManager.Instance.SetCurvedUI(false, true);

        #endregion VR

        // Closes every panel directly, without animation, before a starting panel is chosen.
        for (int i = 0; i < (int)MenuState.UNKNOWN; i++)
        {
            gamePanels[i].gameObject.SetActive(false);
        }

        instance.prevState = MenuState.UNKNOWN;

        instance.gameObject.SetActive(true);

        // With a profile loaded and no pending return from the equipment test, the menu opens on
        // the tournament panel in tournament mode unless the previous level was TrophyRoom or
        // FisheryEditor, otherwise on LEVELS.
        if (GlobalSettings.Instance.saveManager.isProfileLoaded && EquipmentPreviewManager.wasInEquipmentTest == false)
        {
            if (GlobalSettings.Instance.levelsManager.isTournament && LoadingManager.chosenLevelPrev != "TrophyRoom" && LoadingManager.chosenLevelPrev != "FisheryEditor")
            {
                ChangeState(MenuState.TOURNAMENT);
            }
            else
            {
                ChangeState(MenuState.LEVELS);
            }
            // ChangeState has just recorded the old state as prevState; clearing it makes the back
            // action do nothing on this first panel.
            prevState = MenuState.UNKNOWN;
        }
        else
        {
            // The equipment-test flag is consumed here, so the next refresh takes the normal
            // profile-loaded path.
            EquipmentPreviewManager.wasInEquipmentTest = false;

            ChangeState(MenuState.PROFILES);
        }

        FishingPlayer.playerWasInBoat = false;

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        GlobalSettings.Instance.levelsManager.multiRoomName = string.Empty;

        //Change sky
        instance.azureSkyControllers = FindObjectsOfType<AzureSky_Controller>();
        for (int i = 0; i < azureSkyControllers.Length; i++)
        {
            instance.azureSkyControllers[i].makeUpdate = false;
        }

        GlobalSettings.Instance.renderSettings.OnSceneChanged();
        GlobalSettings.Instance.renderSettings.RefreshAll();

        // Starts the cleanup coroutine, optionally destroys water textures, then checks texture
        // memory.
        StartCoroutine(Utilities.CleanUp());
        if (clearWaterTextures) Utilities.DestroyWaterTextures();
        Utilities.CheckTextureMemory();
    }

    /// <summary>
    /// Runs only on the kept instance and mirrors the start-up half of RefreshInstance, without the
    /// tournament branch; it also starts the menu music.
    /// </summary>
    void Start()
    {
        VRManager.Instance.InitializeMainMenu();

        AudioController.PlayMusic("MenuMusic");

        for (int i = 0; i < (int)MenuState.UNKNOWN; i++)
        {
            gamePanels[i].gameObject.SetActive(false);
        }

        if (GlobalSettings.Instance.saveManager.isProfileLoaded && EquipmentPreviewManager.wasInEquipmentTest == false)
        {
            ChangeState(MenuState.LEVELS);
            prevState = MenuState.UNKNOWN;
        }
        else
        {
            EquipmentPreviewManager.wasInEquipmentTest = false;
            ChangeState(MenuState.PROFILES);
            // Command line arguments are checked only on the path that opens the profiles panel.
            Utilities.CheckCommanLineArguments();
        }


        FishingPlayer.playerWasInBoat = false;

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        //Sky controllers
        instance.azureSkyControllers = FindObjectsOfType<AzureSky_Controller>();
        for (int i = 0; i < azureSkyControllers.Length; i++)
        {
            instance.azureSkyControllers[i].makeUpdate = false;
        }

        GlobalSettings.Instance.renderSettings.OnSceneChanged();
        GlobalSettings.Instance.renderSettings.RefreshAll();
    }

    /// <summary>
    /// Does nothing while the bug reporter is visible, so its input cannot also drive the menu.
    /// </summary>
    void Update()
    {
        if (BugReporter.Instance && BugReporter.Instance.isVisible) return;

        if (firstUpdate)
        {
            // The one-time block runs once no profile is loaded, or at once on the arcade
            // platform.
            if (GlobalSettings.Instance.saveManager.isProfileLoaded == false || GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE)
            {
                firstUpdate = false;

                CodeStage.AdvancedFPSCounter.AFPSCounter fpsCounter = FindObjectOfType<CodeStage.AdvancedFPSCounter.AFPSCounter>();
                if (fpsCounter) fpsCounter.TurnOffCounter();

                // In VR the top panel is resized and moved to the VR values, then its
                // RectTransform is forced to update.
                if (VRManager.IsVROn())
                {
                    RectTransform topRT = topPanel.GetComponent<RectTransform>();
                    topRT.sizeDelta = commonCanvasSizeVR;

                    topRT.anchoredPosition3D = commonCanvasPosVR;
                    topRT.ForceUpdateRectTransforms();
                }
            }
        }

        // With cheats on, LeftControl plus Keypad1 or U toggles the GUI camera, and the tutorial
        // manager follows its new enabled state.
        if (GlobalSettings.Instance.turnOnCheats)
        {
            if (Input.GetKey(KeyCode.LeftControl))
            {
                if (Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.U))
                {
                    guiCamera.enabled = !guiCamera.enabled;
                    TutorialManager.Instance.gameObject.SetActive(guiCamera.enabled);
                }
            }
        }

        // Left is checked first, so if both category buttons go down in the same frame only the
        // left one acts.
        if (UtilitiesInput.GetButtonDown("CHANGE_CATEGORY_LEFT"))
        {
            ChangeCategory(false);
        }
        else if (UtilitiesInput.GetButtonDown("CHANGE_CATEGORY_RIGHT"))
        {
            ChangeCategory(true);
        }

        if (UtilitiesInput.GetAxis("SCROLLBAR_AXIS") != 0f)
        {
            for (int i = 0; i < rightStickScrollbars.Count; i++)
            {
                if (rightStickScrollbars[i].gameObject.activeInHierarchy)
                {
                    // The step scales with each scrollbar's handle size and is applied per frame:
                    // axis 1, speed 0.05 and size 0.2 add 0.01 to value each frame.
                    rightStickScrollbars[i].value += UtilitiesInput.GetAxis("SCROLLBAR_AXIS") * rightStickScrollbarSpeed * rightStickScrollbars[i].size;
                }
            }
        }
    }

    #endregion

    #region Functions

    #region Change State

    /// <summary>
    /// Lets UI events pass a state by name; names must match the enum members exactly. "BACK" goes
    /// to SetPrevState, and any name without a case, including "DLC" and "UNKNOWN", leaves newState
    /// UNKNOWN so nothing changes.
    /// </summary>
    public void ChangeState(string stateName)
    {
        if (stateName == "BACK")
        {
            SetPrevState();
            return;
        }

        MenuState newState = MenuState.UNKNOWN;

        switch (stateName)
        {
            case "MAIN_MENU":
                newState = MenuState.MAIN_MENU;
                break;
            case "PROFILES":
                newState = MenuState.PROFILES;
                break;
            case "LEVELS":
                newState = MenuState.LEVELS;
                break;
            case "INVENTORY":
                newState = MenuState.INVENTORY;
                break;
            case "OPTIONS":
                newState = MenuState.OPTIONS;
                break;
            case "CREDITS":
                newState = MenuState.CREDITS;
                break;
            case "ACHIEVEMENTS":
                newState = MenuState.ACHIEVEMENTS;
                break;
            case "TOURNAMENT":
                newState = MenuState.TOURNAMENT;
                break;
            case "GAME_MODES_1":
                newState = MenuState.GAME_MODES_1;
                break;
            case "GAME_MODES_2":
                newState = MenuState.GAME_MODES_2;
                break;
            case "PROFILE_SCREEN":
                newState = MenuState.PROFILE_SCREEN;
                break;
            case "ENCYCLOPEDIA":
                newState = MenuState.ENCYCLOPEDIA;
                break;
            case "LEADERBOARDS":
                newState = MenuState.LEADERBOARDS;
                break;
            case "MODEL_VIEWER":
                newState = MenuState.MODEL_VIEWER;
                break;
            case "HELP":
                newState = MenuState.HELP;
                break;
            case "CHANGELOG":
                newState = MenuState.CHANGELOG;
                break;
            case "PLAYERS":
                newState = MenuState.PLAYERS;
                break;
            case "RADIO":
                newState = MenuState.RADIO;
                break;
            default:
                break;
        }

        if (newState != MenuState.UNKNOWN) ChangeState(newState);
    }

    /// <summary>
    /// Steps to the next or previous category button, wrapping at both ends, and skips inactive
    /// buttons by recursing in the same direction. The initial scan returns early when no button is
    /// active, which keeps the recursion from running forever. Example with 4 buttons: index 3,
    /// next, wraps to 0; if button 0 is inactive the recursion moves on to 1.
    /// </summary>
    public void ChangeCategory(bool next)
    {
        bool foundCategoryButton = false;
        for (int i = 0; i < categoryToState.Count; i++)
        {
            if (categoryButtons[i].gameObject.activeInHierarchy)
            {
                foundCategoryButton = true;
                break;
            }
        }

        if (foundCategoryButton == false) return;

        currentCategoryButton += next ? 1 : -1;

        if (currentCategoryButton >= categoryButtons.Count) currentCategoryButton = 0;
        else if (currentCategoryButton < 0) currentCategoryButton = categoryButtons.Count - 1;

        if (categoryButtons[currentCategoryButton].gameObject.activeInHierarchy)
        {
            ChangeCategory(currentCategoryButton);
        }
        else
        {
            ChangeCategory(next);
        }
    }

    /// <summary>
    /// Sets the index, fires the button's onClick unless it is in categoryDontInvokeButtons, then
    /// gives it EventSystem selection so gamepad navigation carries on from it.
    /// </summary>
    public void ChangeCategory(int buttonId)
    {
        currentCategoryButton = buttonId;
        if (!categoryDontInvokeButtons.Contains(categoryButtons[currentCategoryButton])) categoryButtons[currentCategoryButton].onClick.Invoke();

        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(categoryButtons[currentCategoryButton].gameObject);
    }

    /// <summary>
    /// Takes the first index mapped to currentState other than the current index; if there is none
    /// the index stays. Example: categoryToState [LEVELS, INVENTORY], currentState INVENTORY, index
    /// 0 becomes 1. ChangeState calls this so cycling continues from a panel reached by other
    /// means.
    /// </summary>
    public void UpdateCurrentCategoryButton()
    {
        for (int i = 0; i < categoryToState.Count; i++)
        {
            if (categoryToState[i] == currentState && i != currentCategoryButton)
            {
                currentCategoryButton = i;
                break;
            }
        }
    }

    /// <summary>
    /// Sets every listed object to the same active state.
    /// </summary>
    public void ShowBackgroundObjects(bool show)
    {
        for (int i = 0; i < backgroundObjectsToHide.Count; i++)
        {
            backgroundObjectsToHide[i].SetActive(show);
        }
    }

    /// <summary>
    /// Returns to ENCYCLOPEDIA if the viewer was opened from it, otherwise to INVENTORY.
    /// </summary>
    public void ModelViewerBack()
    {
        if (prevState == MenuState.ENCYCLOPEDIA)
        {
            ChangeState(MenuState.ENCYCLOPEDIA);
        }
        else ChangeState(MenuState.INVENTORY);
    }

    /// <summary>
    /// Per-state header changes run first, then side effects for leaving the old state, which still
    /// read the old currentState, then the old panel closes, the new one opens and prevState and
    /// currentState advance. Asking for the state already open closes and reopens the same panel:
    /// Open goes false then true, and HideState stops without deactivating it.
    /// </summary>
    public void ChangeState(MenuState nextState)
    {
        switch (nextState)
        {
            case MenuState.MAIN_MENU:
                // MAIN_MENU is the only state that shows the logo and the common buttons.
                lblPanelName.text = string.Empty;
                logo.SetActive(true);
                ShowCommonButtons(true);
                break;
            case MenuState.PROFILES:
                lblPanelName.text = "Profiles";
                logo.SetActive(false);
                ShowCommonButtons(false);
                // The multiplayer room name is cleared only when a profile is loaded.
                if (GlobalSettings.Instance.saveManager.isProfileLoaded) GlobalSettings.Instance.levelsManager.multiRoomName = string.Empty;
                break;
            case MenuState.LEVELS:
                lblPanelName.text = "Missions";
                logo.SetActive(false);
                ShowCommonButtons(false);
                if (VRManager.IsVROn()) TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.VR_OPTIONS, 0.5f);
                break;
            case MenuState.INVENTORY:
                lblPanelName.text = "End Game Screen";
                logo.SetActive(false);
                ShowCommonButtons(false);
                TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.EQUIPMENT_01, 0.5f);
                break;
            case MenuState.OPTIONS:
                lblPanelName.text = "Options";
                logo.SetActive(false);
                ShowCommonButtons(false);
                break;
            case MenuState.CREDITS:
                lblPanelName.text = "Credits";
                logo.SetActive(false);
                ShowCommonButtons(false);
                break;
            case MenuState.ACHIEVEMENTS:
                lblPanelName.text = "Achievements";
                logo.SetActive(false);
                ShowCommonButtons(false);
                break;
            case MenuState.TOURNAMENT:
                lblPanelName.text = string.Empty;
                logo.SetActive(false);
                ShowCommonButtons(false);

                // Inside a level, where a GameController exists, the tournament panel shows the
                // global tournament info; in the menu it shows the player tournament window.
                if (GameController.Instance)
                {
                    gamePanels[(int)MenuState.TOURNAMENT].GetComponent<FisherySettings>().ShowGlobalTournamentInfoWindow();
                }
                else
                {
                    gamePanels[(int)MenuState.TOURNAMENT].GetComponent<FisherySettings>().ShowPlayerTournamentWindow();
                }
                break;
            case MenuState.GAME_MODES_1:
                lblPanelName.text = string.Empty;
                logo.SetActive(false);
                ShowCommonButtons(false);
                break;
            case MenuState.GAME_MODES_2:
                lblPanelName.text = string.Empty;
                logo.SetActive(false);
                ShowCommonButtons(false);
                break;
            case MenuState.PROFILE_SCREEN:
                lblPanelName.text = string.Empty;
                logo.SetActive(false);
                ShowCommonButtons(false);
                TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.SKILLS_01, 0.5f);
                break;
            case MenuState.ENCYCLOPEDIA:
                lblPanelName.text = string.Empty;
                logo.SetActive(false);
                ShowCommonButtons(false);
                break;
            case MenuState.LEADERBOARDS:
                lblPanelName.text = string.Empty;
                logo.SetActive(false);
                ShowCommonButtons(false);
                break;
            case MenuState.MODEL_VIEWER:
                lblPanelName.text = string.Empty;
                logo.SetActive(false);
                ShowCommonButtons(false);
                // Leaving MODEL_VIEWER switches the view back off further down.
                modelViewerManager.ChangeView(true);
                break;
            case MenuState.HELP:
                lblPanelName.text = string.Empty;
                logo.SetActive(false);
                ShowCommonButtons(false);
                // The start tutorial is shown for HELP only outside VR.
                if (VRManager.IsVROn() == false) TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.START_01, 0.5f);
                break;
            case MenuState.PLAYERS:
                lblPanelName.text = string.Empty;
                logo.SetActive(false);
                ShowCommonButtons(false);
                break;
            case MenuState.RADIO:
                lblPanelName.text = string.Empty;
                logo.SetActive(false);
                ShowCommonButtons(false);
                break;
            case MenuState.CHANGELOG:
                lblPanelName.text = string.Empty;
                logo.SetActive(false);
                ShowCommonButtons(false);
                break;
            // DLC and UNKNOWN have no case, so the header, logo and common buttons keep whatever
            // the previous state set.
            default:
                break;
        }

        // Leaving OPTIONS for any state, OPTIONS included, saves sound, render and, in VR, VR
        // settings.
        if (currentState == MenuState.OPTIONS)
        {
            GlobalSettings.Instance.soundSettings.Save();
            GlobalSettings.Instance.renderSettings.Save();
            if (VRManager.IsVROn()) VRManager.Instance.Save();
        }

        if (currentState == MenuState.MODEL_VIEWER) modelViewerManager.ChangeView(false);

        // UNKNOWN has no panel (index 19 is past the end), so nothing is closed.
        if ((int)currentState < (int)MenuState.UNKNOWN)
        {
            Animator previousAnimator = gamePanels[(int)currentState].GetComponent<Animator>();

            // StartCoroutine cannot run on an inactive object, so when the manager is inactive, or
            // the panel has no Animator, the panel is deactivated directly instead of animated.
            if (Instance.gameObject.activeSelf && previousAnimator)
            {
                if (previousAnimator.isInitialized) previousAnimator.SetBool("Open", false);
                StartCoroutine(HideState(previousAnimator));
            }
            else gamePanels[(int)currentState].gameObject.SetActive(false);
        }

        if ((int)nextState < (int)MenuState.UNKNOWN)
        {
            Animator nextAnimator = gamePanels[(int)nextState].GetComponent<Animator>();

            // The panel is activated first; Open is set only when its Animator is already
            // initialized.
            gamePanels[(int)nextState].gameObject.SetActive(true);
            if (nextAnimator && nextAnimator.isInitialized) nextAnimator.SetBool("Open", true);
        }

        // The top panel is hidden only on PROFILES.
        topPanel.SetActive(nextState != MenuState.PROFILES);

        prevState = currentState;
        currentState = nextState;

        UpdateCurrentCategoryButton();
    }

    /// <summary>
    /// Back action. It does nothing when prevState is UNKNOWN or on PROFILES. MODEL_VIEWER, RADIO
    /// and DLC return to prevState, and every other state goes to MAIN_MENU: LEVELS, RADIO, BACK
    /// gives LEVELS, while MAIN_MENU, OPTIONS, BACK gives MAIN_MENU.
    /// </summary>
    public void SetPrevState()
    {
        if (prevState != MenuState.UNKNOWN && currentState != MenuState.PROFILES)
        {
            if (currentState == MenuState.MODEL_VIEWER || currentState == MenuState.RADIO || currentState == MenuState.DLC)
            {
                ChangeState(prevState);
            }
            else
            {
                ChangeState(MenuState.MAIN_MENU);
            }
        }
    }

    #endregion Change State

    /// <summary>
    /// Deactivates every panel without animation and leaves currentState and prevState untouched,
    /// so a following ChangeState still treats the old state as open.
    /// </summary>
    public void HideAllStates()
    {
        for (int i = 0; i < gamePanels.Length; i++)
        {
            gamePanels[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Waits, checking at the end of each frame, until layer 0 sits in a state named "Closed"
    /// outside a transition, then deactivates the panel. If Open turns true again first, the loop
    /// ends and the panel stays active. An object that is already inactive is left alone.
    /// </summary>
    public static IEnumerator HideState(Animator anim)
    {
        if (anim.gameObject.activeSelf)
        {
            bool debugAnimNameClosed = false, debugAnimClose = true;
            while (!debugAnimNameClosed && debugAnimClose)
            {
                if (!anim.IsInTransition(0)) debugAnimNameClosed = anim.GetCurrentAnimatorStateInfo(0).IsName("Closed");
                debugAnimClose = !anim.GetBool("Open");
                yield return new WaitForEndOfFrame();
            }
            if (debugAnimClose) anim.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only menuParent is affected; the manager's own state and panels are untouched.
    /// </summary>
    public void ToggleWholeMenu(ChangeType changeType)
    {
        if (changeType == ChangeType.Nothing) return;

        bool doIt = false;
        if (changeType == ChangeType.Show) doIt = true;
        else if (changeType == ChangeType.Hide) doIt = false;
        else doIt = !menuParent.activeSelf;

        menuParent.SetActive(doIt);
    }

    /// <summary>
    /// Opens HELP first so the panel is active before its HelpManager is told which screen to show.
    /// </summary>
    public void ShowHelpScreen(int scrennId)
    {
        ChangeState(MenuState.HELP);

        gamePanels[(int)MenuState.HELP].GetComponent<HelpManager>().ShowScreen(scrennId);
    }

    /// <summary>
    /// Showing the map opens HELP, then deactivates the manager, which also stops any HideState
    /// coroutine it was running. Hiding therefore clears every panel with HideAllStates before
    /// reactivating and opening INVENTORY.
    /// </summary>
    public void ShowMap(bool show)
    {
        if (show)
        {
            if (MapController.Instance) MapController.Instance.ShowMap(show, false);

            ChangeState(MenuState.HELP);
            gameObject.SetActive(false);
            return;
        }
        else
        {
            HideAllStates();
            gameObject.SetActive(true);
            ChangeState(MenuState.INVENTORY);
        }
    }

    /// <summary>
    /// Show opens the in-level pause menu on INVENTORY, refreshes menu objects and stops vibration.
    /// Hide deactivates the manager first, so ChangeState(LEVELS) closes INVENTORY directly and
    /// leaves LEVELS active for the return to the menu.
    /// </summary>
    public void ShowDuringGame(bool show)
    {
        if (show)
        {
            HideAllStates();
            Instance.gameObject.SetActive(true);
            ChangeState(MenuState.INVENTORY);

            RefreshMenuObjects();

            UtilitiesInput.StopVibration();
        }
        else
        {
            Instance.gameObject.SetActive(false);
            ChangeState(MenuState.LEVELS);

            if (GameController.Instance) GameController.Instance.RefreshBoatsRodStands();

            GlobalSettings.Instance.renderSettings.RefreshAntialiasing();
        }

        // Outside VR only the pause background toggles. In VR the UI controller, eye texture scale
        // and menu environment follow show, and the bait indicator camera is switched off whenever
        // a level is running.
        if (VRManager.IsVROn() == false) pauseBackground.gameObject.SetActive(show);

        if (VRManager.IsVROn())
        {
            VRManager.Instance.TurnOnUIController(show);

            VRManager.Instance.RefreshEyeTextureResolutionScale(show);

            VRManager.Instance.ShowMenuEnviro(show);

            if (GameController.Instance)
            {
                GameController.Instance.fishingPlayer.baitIndicatorCamera.gameObject.SetActive(false);
            }
        }
    }

    public void ChangeCameraPosition(CameraPosition newPosition)
    {

    }

    /// <summary>
    /// Only asks HUDManager to unpause; closing this menu is left to that call.
    /// </summary>
    public void ResumeLevel()
    {
        HUDManager.Instance.PauseGame(false);
    }

    public void ResturnPortLevel()
    {
        ShowDuringGame(false);
        HUDManager.Instance.PortReturn();
    }

    /// <summary>
    /// ShowDuringGame(false) turned the VR UI controller and eye scale off; leaving the level turns
    /// them back on before HUDManager exits.
    /// </summary>
    public void ExitLevel()
    {
        ShowDuringGame(false);

        if (VRManager.IsVROn())
        {
            VRManager.Instance.RefreshEyeTextureResolutionScale(true);
            VRManager.Instance.TurnOnUIController(true);
        }

        HUDManager.Instance.ExitLevel();
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Records the current state, starts the load, then deactivates a persistent manager so it
    /// stays hidden until RefreshInstance reactivates it.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        prevMenuState = currentState;

        LoadingManager.LoadScene(sceneName);

        if (dontDestroyOnLoad) gameObject.SetActive(false);
    }

    /// <summary>
    /// Refuses to load when none of the current fishery's DLC is installed, unless cheats are on.
    /// Otherwise it clears the room name, saves level and sound settings, then loads the scene
    /// named by the current fishery.
    /// </summary>
    public void LoadFishery()
    {
        if (DLCManager.Instance.IsAnyDLCInstalled(GlobalSettings.Instance.levelsManager.GetCurrentFishery().fromDLC) == false && GlobalSettings.Instance.turnOnMyCheats == false)
        {
            Debug.LogError("LoadFishery DLC not installed");
            return;
        }

        prevMenuState = currentState;

        GlobalSettings.Instance.levelsManager.multiRoomName = string.Empty;
        GlobalSettings.Instance.levelsManager.Save();
        GlobalSettings.Instance.soundSettings.Save();

        LoadingManager.LoadScene(GlobalSettings.Instance.levelsManager.GetCurrentFishery().unitySceneName);

        if (dontDestroyOnLoad) gameObject.SetActive(false);
    }

    /// <summary>
    /// Joins a multiplayer invite; isTournament is 1 for a tournament, any other value is not. The
    /// multiplayer flags are set before the lookup, and each failing path clears the room name.
    /// </summary>
    public void LoadInviteFishery(int id, int isTournament, string roomName)
    {
        prevMenuState = currentState;

        GlobalSettings.Instance.levelsManager.isMultiplayer = true;
        GlobalSettings.Instance.levelsManager.multiPrivateRoom = false;
        GlobalSettings.Instance.levelsManager.multiRoomName = roomName;

        GlobalSettings.Instance.levelsManager.isTournament = isTournament == 1;

        LevelsManager.FisheryDefinition fishery = GlobalSettings.Instance.levelsManager.GetFisheryById(id);
        if (fishery == null)
        {
            GlobalSettings.Instance.levelsManager.multiRoomName = string.Empty;
            Debug.Log("LoadInviteFishery no fishery with id " + id);
            return;
        }

        // On the profiles screen the fishery is only selected, with no load, and the invite
        // settings stay set.
        if (currentState == MenuState.PROFILES)
        {
            GlobalSettings.Instance.levelsManager.currentFishery = GlobalSettings.Instance.levelsManager.GetFisheryMissionNumber(fishery);
            return;
        }

        // Without entries, a level shows a HUD message; the menu outside the trophy room selects
        // the fishery and refreshes or opens LEVELS (gamePanels[2] is the LEVELS panel).
        if (fishery.availableEntries == 0)
        {
            GlobalSettings.Instance.levelsManager.multiRoomName = string.Empty;
            Debug.Log("LoadInviteFishery no license " + fishery.name);
            if (GameController.Instance) HUDManager.Instance.ShowMessage("MULTIPLAYER/INVITE_NO_LICENSE", 3.5f);
            else if (TrophyRoomManager.Instance == false)
            {
                GlobalSettings.Instance.levelsManager.currentFishery = GlobalSettings.Instance.levelsManager.GetFisheryMissionNumber(fishery);
                if (currentState == MenuState.LEVELS) gamePanels[2].GetComponent<FisheryManager>().RefreshInfo();
                else ChangeState(MenuState.LEVELS);
            }
            return;
        }

        GlobalSettings.Instance.levelsManager.currentFishery = GlobalSettings.Instance.levelsManager.GetFisheryMissionNumber(fishery);
        // A currentFishery of -1 means no mission number was found for the fishery, so nothing is
        // loaded.
        if (fishery == null || GlobalSettings.Instance.levelsManager.currentFishery == -1)
        {
            Debug.LogError("Fishery not found: " + id);
            return;
        }

        LoadingManager.LoadScene(GlobalSettings.Instance.levelsManager.GetCurrentFishery().unitySceneName);

        if (dontDestroyOnLoad) gameObject.SetActive(false);
    }

    /// <summary>
    /// Each of these three opens PROFILES first, so its ProfilesScreen is active before the action
    /// is called.
    /// </summary>
    public void ChangeProfile()
    {
        ChangeState(MenuState.PROFILES);
        gamePanels[(int)MenuState.PROFILES].GetComponent<ProfilesScreen>().ChangeState(ProfilesScreen.ProfilesState.SELECT);
    }

    public void ChangeProfileName()
    {
        ChangeState(MenuState.PROFILES);
        gamePanels[(int)MenuState.PROFILES].GetComponent<ProfilesScreen>().RenameProfile();
    }

    public void ChangeDifficulty()
    {
        ChangeState(MenuState.PROFILES);
        gamePanels[(int)MenuState.PROFILES].GetComponent<ProfilesScreen>().DifficultyLevelChange();
    }

    /// <summary>
    /// In tournament mode the tournament panel opens first; otherwise the fishery loads at once.
    /// </summary>
    public void CheckTournament()
    {
        if (GlobalSettings.Instance.levelsManager.isTournament) ChangeState(MenuState.TOURNAMENT);
        else LoadFishery();
    }

    /// <summary>
    /// Objects flagged refreshOnAwake are skipped here; only the rest are refreshed.
    /// </summary>
    public void RefreshMenuObjects()
    {
        for (int i = 0; i < refreshMenuObjects.Length; i++)
        {
            if (!refreshMenuObjects[i].refreshOnAwake)
            {
                refreshMenuObjects[i].Refresh();
            }
        }
    }

    public void ShowCommonButtons(bool show)
    {
        if (commonButtons) commonButtons.gameObject.SetActive(show);
    }

    /// <summary>
    /// Endless loop. Each cycle waits backgroundStayTime, advances the index with wraparound (3
    /// sprites: 0, 1, 2, 0), then, if the front image is fully transparent, puts the sprite on it
    /// and fades it in; otherwise it puts the sprite on the back image and fades the front out to
    /// reveal it.
    /// </summary>
    public IEnumerator ChangeBackground()
    {
        while (true)
        {
            yield return new WaitForSeconds(backgroundStayTime);
            currentBackground++;
            if (currentBackground >= backgroundTextures.Count) currentBackground = 0;

            if (backgroundFront.color.a == 0f)
            {
                backgroundFront.sprite = backgroundTextures[currentBackground];
                LeanTween.alpha(backgroundFront.GetComponent<RectTransform>(), 1f, backgroundFadeTime);
            }
            else
            {
                backgroundBack.sprite = backgroundTextures[currentBackground];
                LeanTween.alpha(backgroundFront.GetComponent<RectTransform>(), 0f, backgroundFadeTime);
            }
        }
    }

    [Button]
    public void GetServerTime()
    {
        StartCoroutine(Utilities.PrintServerTime());
    }

    #endregion Functions

    #region Others

    /// <summary>
    /// Ignored while the DLC panel is already open; the string overload has no DLC case, so this is
    /// how a name-based button cannot and this method can open it for a given id.
    /// </summary>
    public void ShowDLCWindow(DLCManager.DLC_ID dlcId)
    {
        if (currentState == MenuState.DLC) return;

        ChangeState(MenuState.DLC);
        gamePanels[(int)MenuState.DLC].GetComponent<DLCWindow>().Refresh(dlcId);
    }

    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Inspector button that opens the store recommendation page, appending
    /// SteamManager.Instance.gameId.
    /// </summary>
    [Button]
    public void OpenReviewUrl()
    {
        Application.OpenURL("https://store.steampowered.com/recommended/recommendgame/" + SteamManager.Instance.gameId);
    }

    [Button]
    public void OpenForumUrl()
    {
        Application.OpenURL("https://steamcommunity.com/app/468920/discussions/");
    }

    [Button]
    public void PrintWindows()
    {
        // Logs every entry of gamePanels through the ToStringFull extension.
        Debug.Log(gamePanels.ToStringFull());
    }

    [Button]
    public void CurveUITest()
    {
        // Each press adds another CurvedUISettings component to the profiles panel.
        gamePanels[(int)MenuState.PROFILES].gameObject.AddComponent<CurvedUI.CurvedUISettings>();
    }

    /// <summary>
    /// Inspector button that logs the account name, domain, Windows identity, Documents folder path
    /// and device name.
    /// </summary>
    [Button]
    public void PrintSystemNames()
    {
        Debug.Log("System.Environment.UserName: " + System.Environment.UserName);
        Debug.Log("System.Environment.UserDomainName: " + System.Environment.UserDomainName);
        Debug.Log("System.Security.Principal.WindowsIdentity.GetCurrent().Name: " + System.Security.Principal.WindowsIdentity.GetCurrent().Name);
        Debug.Log("System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments: " + System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments));
        Debug.Log("SystemInfo.deviceName: " + SystemInfo.deviceName);
    }

    #endregion Others
}
