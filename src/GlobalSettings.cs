/*
 * Holds one persistent instance that gathers the game's settings and manager components from its
 * own object and its children, so other code can reach them through GlobalSettings.Instance. Awake
 * keeps the first instance, marks it to survive scene loads and destroys any later copy, so the
 * static reference must be set before other scripts read it. It also fills the build and
 * bug-report labels and checks a saved game version to decide whether saves are reset. It asks
 * Steam for the local profile name and ID and caches each on first success. Those cached values
 * feed checks that compare the local or a networked player against configured account lists and
 * against Steam app and ban status.
 */
using BitStrap;
using CodeStage.AntiCheat.ObscuredTypes;
using Steamworks;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//! Global access to profiles settings (sound settings, etc.)
public class GlobalSettings : MonoBehaviour
{
    [HideInInspector]
    public PlayerSettingsMy playerSettings;
    [HideInInspector]
    public RenderSettingsMy renderSettings;
    [HideInInspector]
    public SoundSettings soundSettings;
    [HideInInspector]
    public LevelsManager levelsManager;
    [HideInInspector]
    public SaveManager saveManager;
    [HideInInspector]
    public WeatherSettings weatherSettings;
    [HideInInspector]
    public EquipmentManager equipmentManager;
    [HideInInspector]
    public SkillsManager skillsManager;
    [HideInInspector]
    public FishManager fishManager;

    public bool isDemo = false;
    public bool isBeta = false;
    public bool isFinal = false;
    public bool turnOnCheats = false;
    public bool turnOnMyCheats = false;

    public bool useSrdebugger = false;

    public enum Platform { STEAM = 0, WEGAME = 1, SWITCH = 2, PS4 = 3, XONE = 4, GOG = 5, OCULUS = 6, ARCADE = 7, VIVEPORT = 8, MAGENTA = 9 }

    [Space(10)]
    public int gameVersion;
    public GameObject buildNunberParent;
    public Text buildNumberText;
    public Text bugReportText;
    public GameObject chooseBetaWidget;

    [Space(10), ReadOnly]
    public Platform currentPlatform;
    /// <summary>
    /// Zero means the Steam ID has not been fetched yet; GetPlatformProfileID fills it lazily.
    /// </summary>
    public ulong platformProfileID = 0;
    [Space(10)]
    public string cheatProfileName = "BelroraCheat";
    public string myCheatProfileName = "BririnexCheat";

    /// <summary>
    /// Lowest gameBundleVersion custom property from a networked player that CheckCrackPhotonPlayer
    /// accepts without logging an error.
    /// </summary>
    public ObscuredInt minOnlineBundleVersion = 362;

    /// <summary>
    /// When set, CheckGameVersion resets saves that carry no recorded version.
    /// </summary>
    public bool resetOldSaves = true;
    public string[] testStartArgs = new string[1];

    [Space(10)]
    public List<string> betaSteamAccounts = new List<string>();
    public List<string> teamSteamAccountsID = new List<string>();
    public List<string> teamWeGameAccountsID = new List<string>();
    public List<string> teamGogAccountsID = new List<string>();
    public List<string> teamOculusAccountsID = new List<string>();
    public List<string> betaSteamAccountsID = new List<string>();

    [Space(10)]
    public List<string> crackSteamAccountsID = new List<string>();
    public List<string> crackProfileNames = new List<string>();

    public List<string> cheatSteamAccountsID = new List<string>();

    [Space(10)]
    public TournamentManager.TournamentDefinition tournamentDefinition = new TournamentManager.TournamentDefinition();

    /// <summary>
    /// Empty means the Steam persona name has not been fetched yet; GetPlatformProfileName caches
    /// it here.
    /// </summary>
    public string platformProfileName = string.Empty;

    private GlobalSettings()
    {
    }

    void Awake()
    {
        // These steps run on every copy before the singleton check, so the time scale, demo flag,
        // platform and log lines are applied even on a copy that is then destroyed.
        Time.timeScale = 1.0f;

        isDemo = false;

        currentPlatform = Platform.STEAM;

        Debug.Log(SystemInfo.operatingSystem);
        Debug.Log("Platform: " + currentPlatform);
        Debug.Log("Build " + (IntPtr.Size == 8 ? "64" : "32") + "-bit");

        // Only the first instance survives: it caches its components and persists across scenes,
        // while any later one is removed at once so Instance keeps pointing at the first.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            // Settings components are read from this object, while the level, equipment, skill and
            // fish managers are also searched for in children.
            playerSettings = GetComponent<PlayerSettingsMy>();
            renderSettings = GetComponent<RenderSettingsMy>();
            soundSettings = GetComponent<SoundSettings>();
            levelsManager = GetComponentInChildren<LevelsManager>();
            weatherSettings = GetComponent<WeatherSettings>();
            saveManager = GetComponent<SaveManager>();
            equipmentManager = GetComponentInChildren<EquipmentManager>();
            skillsManager = GetComponentInChildren<SkillsManager>();
            fishManager = GetComponentInChildren<FishManager>();

            // Player settings receive the skills manager before render settings are initialised.
            playerSettings.skillsManager = skillsManager;

            renderSettings.Initialize();

            if (useSrdebugger)
            {
                SRDebug.Init();
            }

            if (chooseBetaWidget)
            {
                chooseBetaWidget.SetActive(false);
            }
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        // Fills the labels once at start; LanguageChanged can be called again later to refresh
        // them.
        LanguageChanged();
    }

    #region Interface

    #region Static

    //! Instance
    static GlobalSettings instance = null;

    #endregion //Static

    /// <summary>
    /// Null until the first GlobalSettings runs Awake.
    /// </summary>
    public static GlobalSettings Instance
    {
        get { return instance; }
    }

    #endregion //Interface

    #region Methods

    /// <summary>
    /// Rebuilds both labels from the build parameters and the current translation, skipping any
    /// label that is unassigned. The bug-report text is upper-cased and gains a demo line only when
    /// isDemo is set.
    /// </summary>
    public void LanguageChanged()
    {
        if (buildNumberText)
        {
            buildNumberText.text = "UFS " + PygmyMonkey.AdvancedBuilder.AppParameters.Get.bundleVersion + ":" + PygmyMonkey.AdvancedBuilder.AppParameters.Get.buildNumber;
        }
        if (bugReportText)
        {
            bugReportText.text = (isDemo ? "KICKSTARTER DEMO\n" : string.Empty) + "F5 - " + Utilities.GetTranslation("GUI/REPORT_BUG", false).ToUpper();
        }
    }

    public void ShowInfo(bool show)
    {
        if (buildNumberText)
        {
            buildNumberText.enabled = show;
        }
        if (bugReportText)
        {
            bugReportText.enabled = show;
        }
    }

    public void CheckBetaAccount()
    {
    }

    public void CheckGameVersion(int savedGameVersion)
    {
        Debug.Log("CheckGameVersion gameVersion: " + gameVersion + " savedGameVersion: " + savedGameVersion);
        // Saves with no recorded version (-1 or 0) are reset only when this build has a positive
        // version and resetOldSaves is on. For example, gameVersion 5 with saved 0 resets the
        // saves and then stores 5, while saved 3 keeps the data and only stores 5.
        if (gameVersion > 0)
        {
            if (savedGameVersion == -1 || savedGameVersion == 0)
            {
                if (resetOldSaves)
                {
                    saveManager.Reset();
                }
            }
        }
        if (gameVersion != savedGameVersion)
        {
            playerSettings.SaveGameVersion();
        }
    }

    [Button]
    public void CheckTextureMemory()
    {
        Utilities.CheckTextureMemory();
    }

    #endregion //Methods

    #region Additions

    /// <summary>
    /// Returns the cached persona name and asks Steam only while the cache is empty and Steam is
    /// initialised. Without Steam it returns the empty string and tries again on the next call.
    /// </summary>
    public string GetPlatformProfileName()
    {
        if (platformProfileName == string.Empty && SteamManager.Initialized)
        {
            platformProfileName = SteamFriends.GetPersonaName();
        }

        return platformProfileName;
    }

    /// <summary>
    /// Works like GetPlatformProfileName, using 0 as the not-yet-fetched marker for the Steam ID.
    /// </summary>
    public ulong GetPlatformProfileID()
    {
        if (platformProfileID == 0 && SteamManager.Initialized)
        {
            platformProfileID = SteamUser.GetSteamID().m_SteamID;
        }

        return platformProfileID;
    }

    /// <summary>
    /// Returns true at once when Steam is unavailable. Otherwise every check runs without stopping
    /// at the first hit, so each matching reason is logged: a listed Steam ID or profile name, the
    /// app not being installed, or a VAC ban.
    /// </summary>
    public bool IsMyProfileCracked()
    {
        bool isCracked = false;

        if (SteamManager.Instance == null || SteamManager.Initialized == false)
        {
            Debug.LogError("IsMyProfileCracked SteamManager.Instance: " + SteamManager.Instance + " SteamManager.Initialized: " + SteamManager.Initialized + " SteamManager.hasSteamAppIdFile: " + SteamManager.hasSteamAppIdFile);
            isCracked = true;
            return isCracked;
        }

        if (CheckCrackSteamID(Convert.ToUInt64(GetPlatformProfileID()).ToString()))
        {
            Debug.LogError("CheckCrackSteamID");

            isCracked = true;
        }

        if (CheckCrackProfileName(GetPlatformProfileName()))
        {
            Debug.LogError("CheckCrackProfileName");

            isCracked = true;
        }

        if (!CheckAppInstalled())
        {
            Debug.LogError("!CheckAppInstalled");

            isCracked = true;
        }

        if (CheckVACBanned())
        {
            Debug.LogError("CheckVACBanned");

            isCracked = true;
        }

        return isCracked;
    }

    /// <summary>
    /// Checks a networked player's nickname first, then its steamId custom property converted to a
    /// decimal string. A gameBundleVersion below minOnlineBundleVersion is only logged and does not
    /// change the result.
    /// </summary>
    public bool CheckCrackPhotonPlayer(PhotonPlayer photonPlayer)
    {
        bool isCrack = false;
        if (crackProfileNames.Contains(photonPlayer.NickName))
        {
            isCrack = true;
        }
        if (!isCrack && photonPlayer.CustomProperties.ContainsKey("steamId"))
        {
            if (crackSteamAccountsID.Contains(Convert.ToUInt64(photonPlayer.CustomProperties["steamId"]).ToString()))
            {
                isCrack = true;
                Debug.LogError("Crack online");
            }
        }
        if(!isCrack && photonPlayer.CustomProperties.ContainsKey("gameBundleVersion"))
        {
            if ((int)photonPlayer.CustomProperties["gameBundleVersion"] < minOnlineBundleVersion)
            {
                Debug.LogError("Too old game bundle");
            }
        }
        return isCrack;
    }

    public bool CheckCrackProfileName(string profileName)
    {
        return crackProfileNames.Contains(profileName);
    }

    /// <summary>
    /// Both overloads match against the decimal string form of the ID stored in
    /// crackSteamAccountsID.
    /// </summary>
    public bool CheckCrackSteamID(ulong profileID)
    {
        return crackSteamAccountsID.Contains(Convert.ToUInt64(profileID).ToString());
    }

    public bool CheckCrackSteamID(string profileID)
    {
        return crackSteamAccountsID.Contains(profileID);
    }

    public bool CheckCheatSteamID(ulong profileID)
    {
        return cheatSteamAccountsID.Contains(Convert.ToUInt64(profileID).ToString());
    }

    /// <summary>
    /// Asks Steam whether the app with SteamManager.Instance.gameId is installed, so
    /// SteamManager.Instance must exist.
    /// </summary>
    public bool CheckAppInstalled()
    {
        return SteamApps.BIsAppInstalled((AppId_t)(uint)SteamManager.Instance.gameId);
    }

    public bool CheckVACBanned()
    {
        return SteamApps.BIsVACBanned();
    }

    /// <summary>
    /// Returns true when Steam is not initialised, as well as when the profile ID is in
    /// teamSteamAccountsID.
    /// </summary>
    public bool CheckTeamSteamID()
    {
        bool isTeamSteamID = false;
        if (SteamManager.Initialized == false || teamSteamAccountsID.Contains(GetPlatformProfileID().ToString()))
        {
            isTeamSteamID = true;
        }

        return isTeamSteamID;
    }
    #endregion //Additions
}
