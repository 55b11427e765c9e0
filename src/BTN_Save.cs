/*
 * Saves the subsystems selected by its flags when Save is called, each through that subsystem's
 * own Save method. Tutorial and VR state are reached through their own singletons and the rest
 * through GlobalSettings. Nothing is saved at all when no GlobalSettings instance exists, even for
 * the tutorial and VR flags.
 */
using UnityEngine;

public class BTN_Save : MonoBehaviour {

    #region VARIABLES
    public bool saveLevels;
    public bool saveSound;
    public bool savePlayerSettings;
    public bool saveRenderSettings;
    public bool saveTutorialManager;
    public bool saveEquipment;
    public bool saveSkills;
    public bool saveFishManager;
    public bool saveVRManager;
    #endregion
    
    public void Save(){
        // This check covers every flag below, including the ones that do not go through
        // GlobalSettings.
        if (GlobalSettings.Instance) {
            if (saveLevels) {
                GlobalSettings.Instance.levelsManager.Save();
            }
            if (savePlayerSettings) {
                GlobalSettings.Instance.playerSettings.Save();
            }
            if (saveRenderSettings) {
                GlobalSettings.Instance.renderSettings.Save();
            }
            if (saveSound) {
                GlobalSettings.Instance.soundSettings.Save();
            }
            if (saveTutorialManager) {
                TutorialManager.Instance.Save();
            }
            if (saveEquipment) {
                GlobalSettings.Instance.equipmentManager.Save();
            }
            if (saveSkills) {
                GlobalSettings.Instance.skillsManager.Save();
            }
            if (saveFishManager) {
                GlobalSettings.Instance.fishManager.Save();
            }
            if (saveVRManager) {
                VRManager.Instance.Save();
            }
        }
    }
}
