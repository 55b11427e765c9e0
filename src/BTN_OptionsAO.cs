/*
 * Binds a toggle to the useAO flag of the render settings: the flag is read on each enable, and on
 * change it is written back and post-processing is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsAO : MonoBehaviour
{
    [HideInInspector]
    public Toggle toggle;
    RenderSettingsMy renderSettings;

    void OnEnable()
    {
        if (toggle == null)
        {
            toggle = GetComponent<Toggle>();
        }

        if (GlobalSettings.Instance)
        {
            renderSettings = GlobalSettings.Instance.renderSettings;
            toggle.isOn = renderSettings.useAO;
        }
    }

    public void ValueChanged()
    {
        // renderSettings is only set in OnEnable when global settings exist; until then changes
        // are dropped.
        if (renderSettings)
        {
            renderSettings.useAO = toggle.isOn;
            renderSettings.RefreshPostprocesses();
        }
    }
}
