/*
 * One labelled slider for a single sky setting, chosen by settingType. Refresh pulls the value
 * from the sky controller's matching curve at time 0 each time the slider is enabled. UpdateValue
 * pushes all four sliders into the sky through SkySettings.UpdateSky and then rewrites this label.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkySettingsSlider : MonoBehaviour
{
	public enum SettingType
	{
		COLOR_R,
		COLOR_G,
		COLOR_B,
		ALTITUDE
	}

	public Text label;
	public Slider slider;
	public SettingType settingType = SettingType.ALTITUDE;
	public SkySettings skySettings;

    void Start()
    {
		
	}

	private void OnEnable()
	{
		Refresh();
	}

	public void Refresh()
	{
		// Without a linked SkySettings, neither the slider nor the label is touched.
		if(skySettings)
		{
			if (settingType == SettingType.ALTITUDE)
			{
				slider.value = skySettings.azureSky_Controller.AltitudeCurve[0].Evaluate(0);
			}
			else if (settingType == SettingType.COLOR_R)
			{
				slider.value = skySettings.azureSky_Controller.LambdaCurveR[0].Evaluate(0);
			}
			else if (settingType == SettingType.COLOR_G)
			{
				slider.value = skySettings.azureSky_Controller.LambdaCurveG[0].Evaluate(0);
			}
			else if (settingType == SettingType.COLOR_B)
			{
				slider.value = skySettings.azureSky_Controller.LambdaCurveB[0].Evaluate(0);
			}
			UpdateLabel();
		}
	}

	public void UpdateValue()
	{
		if (skySettings)
		{
			skySettings.UpdateSky();
			UpdateLabel();
		}
	}

	/// <summary>
	/// Altitude shows two decimals and colours show none, so altitude 0.05 reads "0.05" and a
	/// colour of 649.6 reads "650".
	/// </summary>
	public void UpdateLabel()
	{
		if (settingType == SettingType.ALTITUDE)
		{
			label.text = Utilities.GetTranslation("EDITOR/ALTITUDE", false) +" "+ slider.value.ToString("F2");
		}
		else if (settingType == SettingType.COLOR_R)
		{
			label.text = Utilities.GetTranslation("EDITOR/COLOR", false) + " R " + slider.value.ToString("F0");
		}
		else if (settingType == SettingType.COLOR_G)
		{
			label.text = Utilities.GetTranslation("EDITOR/COLOR", false) + " G " + slider.value.ToString("F0");
		}
		else if (settingType == SettingType.COLOR_B)
		{
			label.text = Utilities.GetTranslation("EDITOR/COLOR", false) + " B " + slider.value.ToString("F0");
		}
	}
}
