/*
 * Binds a toggle to the player's imperial units setting: on means imperial, read on enable and
 * saved through SetImperialUnits on change.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsUnits : MonoBehaviour
{
	[HideInInspector]
	public Toggle toggle;
    PlayerSettingsMy playerSettings;

    void OnEnable()
	{
		if(toggle == null)
		{
			toggle = GetComponent<Toggle>();
		}

        if(GlobalSettings.Instance)
        {
            playerSettings = GlobalSettings.Instance.playerSettings;
            toggle.isOn = playerSettings.imperialUnits;
        }
	}
	
	public void ValueChanged()
	{
		if(playerSettings)
		{
            playerSettings.SetImperialUnits(toggle.isOn);
		}
	}
}
