/*
 * Drives the Azure sky controller's altitude curve and its three Lambda curves, either from four
 * editor sliders or from plain values. Each update replaces the first curve with a flat line over
 * 0 to 24 that holds one value, so GetSetting can read it back by evaluating at 0. SetSetting only
 * writes a slider value. SkySettingsSlider.UpdateValue is what calls UpdateSky to push the sliders
 * into the curves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkySettings : MonoBehaviour
{
	public SkySettingsSlider colorRSlider;
	public SkySettingsSlider colorGSlider;
	public SkySettingsSlider colorBSlider;
	public SkySettingsSlider altitudeSlider;
	public AzureSky_Controller azureSky_Controller;

    /// <summary>
    /// Falls back to a controller on the same object when none was assigned in the inspector.
    /// </summary>
    void Awake()
	{
		if(azureSky_Controller == null)
		{
			azureSky_Controller = GetComponent<AzureSky_Controller>();
		}
		
	}

	public void UpdateSky()
	{
		azureSky_Controller.AltitudeCurve[0] = AnimationCurve.Linear(0, altitudeSlider.slider.value, 24, altitudeSlider.slider.value);

		azureSky_Controller.LambdaCurveR[0] = AnimationCurve.Linear(0, colorRSlider.slider.value, 24, colorRSlider.slider.value);
		azureSky_Controller.LambdaCurveG[0] = AnimationCurve.Linear(0, colorGSlider.slider.value, 24, colorGSlider.slider.value);
		azureSky_Controller.LambdaCurveB[0] = AnimationCurve.Linear(0, colorBSlider.slider.value, 24, colorBSlider.slider.value);
	}

	/// <summary>
	/// Same curve replacement as UpdateSky, but from explicit values; for example, altitude 0.05
	/// yields a flat curve at 0.05 across 0 to 24.
	/// </summary>
	public void UpdateSkyGame(float altitude, float colorR, float colorG, float colorB)
	{
		azureSky_Controller.AltitudeCurve[0] = AnimationCurve.Linear(0, altitude, 24, altitude);

		azureSky_Controller.LambdaCurveR[0] = AnimationCurve.Linear(0, colorR, 24, colorR);
		azureSky_Controller.LambdaCurveG[0] = AnimationCurve.Linear(0, colorG, 24, colorG);
		azureSky_Controller.LambdaCurveB[0] = AnimationCurve.Linear(0, colorB, 24, colorB);
	}

	/// <summary>
	/// Reads the current value of the first curve at time 0. A type that matches none of the four
	/// branches returns 0.
	/// </summary>
	public float GetSetting(SkySettingsSlider.SettingType settingType)
	{
		if(settingType ==  SkySettingsSlider.SettingType.ALTITUDE)
		{
			return azureSky_Controller.AltitudeCurve [0].Evaluate (0);
		}

		if(settingType == SkySettingsSlider.SettingType.COLOR_R)
		{
			return azureSky_Controller.LambdaCurveR[0].Evaluate(0);
		}
		else if (settingType == SkySettingsSlider.SettingType.COLOR_G)
		{
			return azureSky_Controller.LambdaCurveG[0].Evaluate(0);
		}
		else if (settingType == SkySettingsSlider.SettingType.COLOR_B)
		{
			return azureSky_Controller.LambdaCurveB[0].Evaluate(0);
		}
		return 0;
	}

	public void SetSetting(SkySettingsSlider.SettingType settingType, float newValue)
	{
		if (settingType == SkySettingsSlider.SettingType.ALTITUDE)
		{
			altitudeSlider.slider.value = newValue;
		}
		else if (settingType == SkySettingsSlider.SettingType.COLOR_R)
		{
			colorRSlider.slider.value = newValue;
		}
		else if (settingType == SkySettingsSlider.SettingType.COLOR_G)
		{
			colorGSlider.slider.value = newValue;
		}
		else if (settingType == SkySettingsSlider.SettingType.COLOR_B)
		{
			colorBSlider.slider.value = newValue;
		}
	}
}
