/*
 * Adds money, experience, licences or skill points by amount, buys all equipment, unlocks all
 * skills or shows fish statistics, depending on which public flags are set when Cheat is called.
 * All changes go through the shared GlobalSettings singleton. After the changes, Cheat can save
 * through the save manager, then refreshes any open skills and equipment screens so they show the
 * new values. OnEnable hides the button unless cheats are turned on or no GlobalSettings exists
 * yet.
 */
using UnityEngine;

public class BTN_Cheat : MonoBehaviour {

    #region VARIABLES
    public bool addMoney;
    public bool addExperience;
    public bool buyAll;
    bool unlockMission;
    public bool unlockAllMissions;
    public bool addLicences;
    public bool addSkillPoints;
    public bool unlockAllSkills;
    public bool showFishStatistics;
    public bool saveAfter = true;

    /// <summary>
    /// Shared by the money, experience, licence and skill point cheats, so one button applies the
    /// same amount to each flag it has set.
    /// </summary>
    public int amount = 100;
    #endregion

    void OnEnable () {
        if (showFishStatistics) {
            gameObject.SetActive(true);
        }

        // The button stays visible when no GlobalSettings instance exists, so it still shows in
        // scenes started without one.
        gameObject.SetActive(GlobalSettings.Instance == null || GlobalSettings.Instance.turnOnCheats);
    }
    
    public void Cheat(){
        if (showFishStatistics) {
            welteriaStatistic stat = welteriaStatistic.Instance;
            if (stat) {
                stat.ShowFishStatistics();
            }
        }

        if (addMoney) {
            GlobalSettings.Instance.playerSettings.AddMoney(amount);
        }

        if (addExperience) {
            GlobalSettings.Instance.playerSettings.AddExperience(amount);

            // The skills screen is refreshed only if one is open in the scene, so its display
            // matches the new experience total.
            if (FindObjectOfType<SkillsGUI>()) {
                FindObjectOfType<SkillsGUI>().Refresh();
            }
        }

        if (buyAll) {
            GlobalSettings.Instance.equipmentManager.BuyAll();
            // The button hides itself once everything has been bought.
            this.gameObject.SetActive(false);
        }

        if (unlockMission) {

        }

        if (unlockAllMissions) {

        }

        if (addLicences) {
            GlobalSettings.Instance.levelsManager.AddAllLicences(amount);
        }

        if (addSkillPoints) {
            GlobalSettings.Instance.skillsManager.AddSkillPoints(amount);
            if (FindObjectOfType<SkillsGUI>()) {
                FindObjectOfType<SkillsGUI>().Refresh();
            }
        }

        if (unlockAllSkills) {
            GlobalSettings.Instance.skillsManager.UnlockAllSkills();

            if (FindObjectOfType<SkillsGUI>()) {
                FindObjectOfType<SkillsGUI>().Refresh();
            }
        }

        // Saving is skipped when no GlobalSettings instance exists or when saveAfter is cleared.
        if (saveAfter && GlobalSettings.Instance) {
            GlobalSettings.Instance.saveManager.Save();
        }
        
        //Update Player All Mesh
        EquipmentGUI equip = FindObjectOfType<EquipmentGUI>();
        // The equipment screen is refreshed on every press, after the save, whichever flags are
        // set.
        if (equip) {
            equip.RefreshList(false);
            equip.RefreshAll();
        }
    }
}
