/*
 * Binds a toggle to the vsync flag in the shared render settings; ValueChanged stores the flag
 * before calling RefreshVsync.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsVsync : MonoBehaviour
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
            toggle.isOn     = renderSettings.useVsync;
		}
	}

    public void ValueChanged()
    {
        if(renderSettings)
		{
            renderSettings.useVsync = toggle.isOn;
			renderSettings.RefreshVsync();
		}
    }
}
