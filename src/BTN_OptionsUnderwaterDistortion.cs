/*
 * Binds a toggle to the underwater distortion flag in the shared render settings, reading it on
 * enable and writing it on change without any refresh call.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsUnderwaterDistortion : MonoBehaviour
{
	[HideInInspector]
	public Toggle toggle;
    RenderSettingsMy renderSettings;

    void OnEnable()
	{
		if(toggle == null)
		{
			toggle = GetComponent<Toggle>();
		}

        if(GlobalSettings.Instance)
        {
            renderSettings = GlobalSettings.Instance.renderSettings;
            toggle.isOn = renderSettings.underwaterDistortion;
        }
	}
	
	public void ValueChanged()
	{
		if(renderSettings)
		{
            renderSettings.underwaterDistortion = toggle.isOn;
		}
	}
}
