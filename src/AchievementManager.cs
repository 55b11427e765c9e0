using System;
using System.Collections.Generic;
using BitStrap;
using Steamworks;
using UnityEngine;

// The achievements and their progress, kept in the current profile. Progress also goes to the
// Steam stat of the achievement, and a finished one is unlocked on Steam, when Steam is running.
public class AchievementManager : MonoBehaviour
{
    public enum AchievementType
    {
        OTHER,
        PLAYER_LEVEL
    }

    [Serializable]
    public class Achievement
    {
        // Steam API name of the achievement.
        public string nameId = "ACHIEVEMENT_NAME";
        // Steam stat holding the progress; empty for an achievement without one.
        public string statName = string.Empty;
        public AchievementType type = AchievementType.OTHER;
        public int progressMax = 1;

        [ReadOnly]
        public int progressCurrent = 0;

        public bool IsAchieved()
        {
            return progressCurrent >= progressMax;
        }

        //-------------------------------------------------------
        public void SetAchievementProgress(int progress)
        {
            // Progress stays within 0..progressMax, so the Steam stat never goes past it; with
            // progressMax 10, a progress of 12 is stored as 10 and counts as achieved.
            progressCurrent = Mathf.Clamp(progress, 0, progressMax);

            if (!SteamManager.Initialized)
                return;

            if (statName != string.Empty)
                SteamUserStats.SetStat(statName, progressCurrent);
            if (IsAchieved())
                SteamUserStats.SetAchievement(nameId);
            // SetStat and SetAchievement only change Steam's local copy; StoreStats uploads both.
            SteamUserStats.StoreStats();
        }

        //-------------------------------------------------------
        public void ResetAchievement()
        {
            progressCurrent = 0;

            if (!SteamManager.Initialized)
                return;

            if (statName != string.Empty)
                SteamUserStats.SetStat(statName, 0);
            SteamUserStats.ClearAchievement(nameId);
            SteamUserStats.StoreStats();
        }
    }

    #region Variables

    private static AchievementManager instance = null;

    public static AchievementManager Instance
    {
        get { return instance; }
    }

    public List<Achievement> achievements = new List<Achievement>();

    #endregion

    //-------------------------------------------------------
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // DontDestroyOnLoad works only on root objects; a manager under a parent stays with
            // that parent's scene.
            if (transform.parent == null)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
        else
        {
            // The first manager wins; a later copy is destroyed at once, along with its own
            // achievements list.
            DestroyImmediate(gameObject);
        }
    }

    //-------------------------------------------------------
    void OnDestroy()
    {
        // Only the registered manager clears the slot, so destroying a duplicate leaves the live
        // one reachable.
        if (instance == this)
        {
            instance = null;
        }
    }

    //-------------------------------------------------------
    public void SetPlayersLevelProgress(int level)
    {
        foreach (Achievement achievement in achievements)
        {
            // Progress only rises here: a level at or below the stored progress changes nothing
            // and sends nothing to Steam.
            if (achievement.type == AchievementType.PLAYER_LEVEL && level > achievement.progressCurrent)
            {
                achievement.SetAchievementProgress(level);
            }
        }
    }

    //-------------------------------------------------------
    public void Save()
    {
        var id = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();

        using (ES2Writer writer = ES2Writer.Create(id))
        {
            foreach (Achievement achievement in achievements)
            {
                // The tag key is built from nameId, so renaming an achievement loses its saved
                // progress.
                writer.Write(achievement.progressCurrent, "achievement_" + achievement.nameId);
            }

            try
            {
                // A failed write is only logged; the caller carries on with the in-memory
                // progress.
                writer.Save();
            }
            catch (Exception e)
            {
                Debug.LogException(e, this);
            }

            Debug.Log("Save AchievementManager");
        }
    }

    //-------------------------------------------------------
    public void Load()
    {
        var id = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();

        using (ES2Reader reader = ES2Reader.Create(id))
        {
            foreach (Achievement achievement in achievements)
            {
                // Stored progress is taken as is, without the clamp or the Steam update of
                // SetAchievementProgress.
                achievement.progressCurrent = SaveManager.Read(reader, "achievement_" + achievement.nameId, 0);
            }
        }
    }

    //-------------------------------------------------------
    // The profile's progress starts over; what Steam already unlocked stays.
    public void Reset()
    {
        foreach (Achievement achievement in achievements)
        {
            achievement.progressCurrent = 0;
        }
        Save();
    }
}
