/*
 * Binds a UI toggle to the motion blur flag in the shared render settings, reading it on enable
 * and writing it on change.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsMotionBlur : MonoBehaviour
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
            toggle.isOn = renderSettings.useMotionBlur;
        }
	}
	
	public void ValueChanged()
	{
		if(renderSettings)
		{
            renderSettings.useMotionBlur = toggle.isOn;
            // Called after the write so the post-processes see the new flag.
            renderSettings.RefreshPostprocesses();
		}
	}
}
