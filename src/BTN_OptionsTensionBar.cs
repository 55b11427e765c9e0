/*
 * Each instance stands for one tension widget type, turning its toggle on at enable when that type
 * is current and selecting it when switched on.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsTensionBar : MonoBehaviour
{
	public HUDFishing.TensionWidgetType tensionWidgetType;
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

			// A non-matching type leaves the toggle as it is.
			if(tensionWidgetType == playerSettings.tensionWidgetType)
			{
            	toggle.isOn = true;
			}
        }
	}
	
	public void ValueChanged()
	{
		if(playerSettings)
		{
			if(toggle.isOn && tensionWidgetType != playerSettings.tensionWidgetType)
			{
            	playerSettings.SetTensionWidgetType(tensionWidgetType);
			}
		}
	}
}
