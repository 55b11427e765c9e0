/*
 * Links a slider to floatSizeMultiplier in the player settings, pushes changes through
 * SetFloatSizeMultiplier and shows the value as a percentage in a translated label.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsFloatSize : MonoBehaviour
{
    Slider slider;
    public Text text;
    PlayerSettingsMy playerSettings;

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
            playerSettings = GlobalSettings.Instance.playerSettings;
        }

        slider = GetComponent<Slider>();

        if (playerSettings)
        {
            slider.value = playerSettings.floatSizeMultiplier;
        }
        
        // Re-applies the value just loaded, which also redraws the label.
        UpdateValue();
    }
    
    public void UpdateValue()
    {
        if (playerSettings)
        {
            playerSettings.SetFloatSizeMultiplier(slider.value);
        }
        
        LanguageChanged();
    }

    public void LanguageChanged()
    {
        // The percentage is 100 plus 25 per slider unit, rounded: 0 shows 100 %, 2 shows 150 % and
        // -1 shows 75 %.
        text.text = Utilities.GetTranslation("GUI/OPTIONS_FLOAT_SIZE") + ": " + Mathf.RoundToInt(100 + (slider.value * 25)) + " %";
    }
}
