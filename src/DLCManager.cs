using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

// The add-on packs: their display data and whether each is owned. Ownership is asked of Steam
// (not running here, so nothing is owned); a test may set it through SetInstalledForTest.
public class DLCManager : MonoBehaviour
{
    #region Types

    // Stored as numbers in inspector fields (DLCWidget, DLCWindow, fromDLC lists): new packs go
    // before COUNT.
    public enum DLC_ID
    {
        MORAINE_LAKE,
        KARIBA_DAM,
        GREENLAND,
        AMAZON_RIVER,
        JAPAN,
        THAILAND,
        TANGARIRO,
        FISH_01,
        EQUIPMENT_01,
        AQUARIUM,
        COUNT
    }

    [Serializable]
    public class DLCSettings
    {
        public DLC_ID dlcId;
        public string dlcName = string.Empty;
        public Sprite banner;
        public uint steamAppId;
        [HideInInspector]
        public bool isInstalled;

        public string GetDLCStoreUrl()
        {
            return "https://store.steampowered.com/app/" + steamAppId + "/";
        }

        public string GetDLCReviewUrl()
        {
            return "https://store.steampowered.com/recommended/recommendgame/" + steamAppId;
        }
    }

    #endregion

    public static DLCManager Instance;

    public List<DLCSettings> dlcSettings = new List<DLCSettings>();

    bool[] installedForTest = new bool[(int)DLC_ID.COUNT];

    //--------------------------------------------------------------------------
    void Awake()
    {
        Instance = this;

        for (int i = 0; i < dlcSettings.Count; i++)
        {
            IsDLCInstalled(dlcSettings[i].dlcId);
        }
    }

    //--------------------------------------------------------------------------
    // The settings of the pack, with isInstalled brought up to date; null when none are set.
    public DLCSettings FindDLCSettings(DLC_ID dlcId)
    {
        DLCSettings settings = GetSettings(dlcId);
        if (settings == null)
        {
            Debug.LogError("DLCManager: no settings for " + dlcId);
            return null;
        }

        IsDLCInstalled(dlcId);
        return settings;
    }

    DLCSettings GetSettings(DLC_ID dlcId)
    {
        for (int i = 0; i < dlcSettings.Count; i++)
        {
            if (dlcSettings[i].dlcId == dlcId)
                return dlcSettings[i];
        }
        return null;
    }

    //--------------------------------------------------------------------------
    public bool IsDLCInstalled(DLC_ID dlcId)
    {
        if (dlcId < 0 || dlcId >= DLC_ID.COUNT)
            return false;

        DLCSettings settings = GetSettings(dlcId);

        bool installed = installedForTest[(int)dlcId];
        if (!installed && settings != null && settings.steamAppId != 0 && SteamManager.Initialized)
        {
            installed = SteamApps.BIsDlcInstalled(new AppId_t(settings.steamAppId));
        }

        if (settings != null)
            settings.isInstalled = installed;

        return installed;
    }

    // Content that names no pack is base content and counts as owned; otherwise one owned pack of
    // the list is enough.
    public bool IsAnyDLCInstalled(List<DLC_ID> dlcIds)
    {
        if (dlcIds == null || dlcIds.Count == 0)
            return true;

        for (int i = 0; i < dlcIds.Count; i++)
        {
            if (IsDLCInstalled(dlcIds[i]))
                return true;
        }
        return false;
    }

    // Opens the pack's store page: in the Steam overlay when Steam runs, else in the browser.
    public void BuyDLC(DLC_ID dlcId)
    {
        DLCSettings settings = GetSettings(dlcId);
        if (settings == null)
        {
            Debug.LogError("DLCManager: no settings for " + dlcId);
            return;
        }

        if (SteamManager.Initialized)
        {
            SteamFriends.ActivateGameOverlayToWebPage(settings.GetDLCStoreUrl());
        }
        else
        {
            Application.OpenURL(settings.GetDLCStoreUrl());
        }
    }

    //--------------------------------------------------------------------------
    // For tests only: marks a pack as owned or not, as a purchase would. Nothing in the game or
    // the start calls it.
    public void SetInstalledForTest(DLC_ID dlcId, bool installed)
    {
        if (dlcId < 0 || dlcId >= DLC_ID.COUNT)
            return;

        installedForTest[(int)dlcId] = installed;
        IsDLCInstalled(dlcId);
    }
}
