/*
 * Binds a toggle to skipping tutorials: it is on when the tutorial manager is inactive, and
 * turning it on deactivates tutorials.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsSkipTutorials : MonoBehaviour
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
            toggle.isOn = !TutorialManager.Instance.isActive;
        }
	}
	
	public void ValueChanged()
	{
		// Player settings only gate this write; the state itself lives in the tutorial manager.
		if(playerSettings)
		{
			TutorialManager.Instance.SetIsActive(!toggle.isOn);
		}
	}
}
