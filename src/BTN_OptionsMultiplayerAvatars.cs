/*
 * Binds a UI toggle to the player setting for showing multiplayer avatars: OnEnable reads the
 * setting and ValueChanged passes the toggle state to SetMultiplayerAvatars.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsMultiplayerAvatars : MonoBehaviour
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
            toggle.isOn = playerSettings.showMultiplayerAvatars;
        }
	}
	
	public void ValueChanged()
	{
		if(playerSettings)
		{
            playerSettings.SetMultiplayerAvatars(toggle.isOn);
		}
	}
}
