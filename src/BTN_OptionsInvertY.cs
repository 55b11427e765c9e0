/*
 * Binds a UI toggle to the player's inverted Y-axis setting: OnEnable reads it from the shared
 * settings and ValueChanged writes the toggle back.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsInvertY : MonoBehaviour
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
            // The toggle is on only when invertYAxis is negative.
            toggle.isOn = (playerSettings.invertYAxis < 0);
        }
	}
	
	public void ValueChanged()
	{
		if(playerSettings)
		{
            playerSettings.SetInvertYAxis(toggle.isOn);
		}
	}
}
