/*
 * Binds a slider to the blur value of the render settings. Refresh loads it on each enable, and
 * UpdateValue writes it back and refreshes post-processing. The label joins two translated
 * strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsBlur : MonoBehaviour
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
        LanguageChanged();
    }

    public void Refresh()
    {
        if (GlobalSettings.Instance)
        {
            renderSettings = GlobalSettings.Instance.renderSettings;
        }

        // The slider is fetched on every Refresh, so it is set before UpdateValue reads it once
        // the component has been enabled.
        slider = GetComponent<Slider>();

        if (renderSettings)
        {
            slider.value = renderSettings.blur;
        }
    }

    public void UpdateValue()
    {
        if (renderSettings)
        {
            renderSettings.blur = slider.value;
            renderSettings.RefreshPostprocesses();
        }
    }

    public void LanguageChanged()
    {
        // Runs on enable, so the label follows the language current at that time.
        text.text = Utilities.GetTranslation("GUI/OPTIONS_ANTIALIASING") + " / " + Utilities.GetTranslation("GUI/OPTIONS_BLUR");
    }
}
