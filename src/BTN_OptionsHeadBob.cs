/*
 * Mirrors headBob of the shared player settings in a toggle, loading it on each enable and pushing
 * changes through SetHeadBob.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsHeadBob : MonoBehaviour
{
    [HideInInspector]
    public Toggle toggle;
    PlayerSettingsMy playerSettings;

    void OnEnable()
    {
        if (toggle == null)
        {
            toggle = GetComponent<Toggle>();
        }

        if (GlobalSettings.Instance)
        {
            playerSettings = GlobalSettings.Instance.playerSettings;
            toggle.isOn = playerSettings.headBob;
        }
    }

    public void ValueChanged()
    {
        // If global settings were missing at enable time, playerSettings is null and the change is
        // ignored.
        if (playerSettings)
        {
            playerSettings.SetHeadBob(toggle.isOn);
        }
    }
}
