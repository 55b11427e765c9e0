/*
 * Mirrors gamepadVibration of the shared player settings in a toggle, loading it on each enable
 * and pushing changes through SetGamepadVibration.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsGamepadVibration : MonoBehaviour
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
            toggle.isOn = playerSettings.gamepadVibration;
        }
    }

    public void ValueChanged()
    {
        // If global settings were missing at enable time, playerSettings is null and the change is
        // ignored.
        if (playerSettings)
        {
            playerSettings.SetGamepadVibration(toggle.isOn);
        }
    }
}
