/*
 * Binds a toggle to the water ripples flag in the shared render settings; ValueChanged stores the
 * new flag before calling RefreshWaterRipples.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsWaterRipples : MonoBehaviour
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
			renderSettings	= GlobalSettings.Instance.renderSettings;
            toggle.isOn     = renderSettings.useWaterRipples;
		}
	}

    public void ValueChanged()
    {
        if(renderSettings)
		{
            renderSettings.useWaterRipples = toggle.isOn;
			renderSettings.RefreshWaterRipples();
		}
    }
}
