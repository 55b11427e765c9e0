/*
 * Binds a slider to the player's mouse sensitivity, shown scaled by ten; Refresh reads it on
 * enable and UpdateValue divides by ten on write.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsSensitivity : MonoBehaviour
{
	Slider slider;
    PlayerSettingsMy playerSettings;

    void Start ()
    {
		
    }

    void OnEnable()
    {
		Refresh();
	}
	
	public void Refresh()
	{
        if(GlobalSettings.Instance)
        {
            playerSettings = GlobalSettings.Instance.playerSettings;
        }

		slider = GetComponent<Slider>();

		if(playerSettings)
		{
            // A sensitivity of 0.5 shows as 5.
            slider.value = playerSettings.mouseSensitivity * 10f;
		}
	}
	
	public void UpdateValue()
	{
		if(playerSettings)
		{
            playerSettings.SetMouseSensitivity(slider.value / 10f);
		}
	}
}
