/*
 * Binds a UI toggle to the negated manual fishing net setting, reading it on enable and writing it
 * on change.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsManualFishingNet : MonoBehaviour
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
            // On means manualFishingNet is false; ValueChanged negates back the same way.
            toggle.isOn = !playerSettings.manualFishingNet;
        }
	}
	
	public void ValueChanged()
	{
		if(playerSettings)
		{
            playerSettings.SetManualFishingNet(!toggle.isOn);
		}
	}
}
