/*
 * Binds one slider to the WaterSettings value chosen by settingType. Enabling copies the setting
 * into the slider, UpdateValue writes the slider back, and both refresh the label. With no
 * WaterSettings assigned, both do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterDirectionSlider : MonoBehaviour
{
    public enum SettingType { DIRECTION, DIRECTIONALITY }
    public SettingType settingType;

    public Text label;
    public Slider slider;

    public WaterSettings waterSettings;

    void Start ()
    {
    }

    private void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        if (waterSettings)
        {
            if (settingType == SettingType.DIRECTION)
            {
                slider.value = waterSettings.waterDirection;
            }
            else if (settingType == SettingType.DIRECTIONALITY)
            {
                slider.value = waterSettings.waterDirectionality;
            }

            UpdateLabel();
        }
    }

    public void UpdateValue()
    {
        if (waterSettings)
        {
            if (settingType == SettingType.DIRECTION)
            {
                waterSettings.SetDirection(slider.value);
            }
            else if (settingType == SettingType.DIRECTIONALITY)
            {
                waterSettings.SetDirectionality(slider.value);
            }

            UpdateLabel();
        }
    }

    public void UpdateLabel()
    {
        if (settingType == SettingType.DIRECTION)
        {
            // Direction shows as whole degrees, so 45.6 becomes 46°.
            label.text = slider.value.ToString("F0") + '°';
        }
        else if (settingType == SettingType.DIRECTIONALITY)
        {
            // Directionality is a fraction shown as a percent, so 0.35 becomes 35 %.
            label.text = Mathf.RoundToInt(slider.value * 100) + " %";
        }
    }
}
