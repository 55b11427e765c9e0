/*
 * Links a slider to the fov of the render settings and shows the value as a whole number in a
 * translated label, reloading from the settings on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsFOV : MonoBehaviour
{
    Slider slider;
    public Text text;
    RenderSettingsMy renderSettings;

    void Start()
    {
    }

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        if (GlobalSettings.Instance)
        {
            renderSettings = GlobalSettings.Instance.renderSettings;
        }

        slider = GetComponent<Slider>();

        if (renderSettings)
        {
            slider.value = renderSettings.fov;
        }

        // Writes back the value just read, so nothing changes, but the label is also drawn when
        // render settings are missing.
        UpdateValue();
    }

    public void UpdateValue()
    {
        if (renderSettings)
        {
            renderSettings.fov = slider.value;
        }

        // F0 rounds to no decimals; for example, 72.6 shows as 73.
        text.text = Utilities.GetTranslation("GUI/OPTIONS_FOV") + ": " + slider.value.ToString("F0");
    }
}
