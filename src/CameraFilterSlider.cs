/*
 * Binds a slider to one camera filter value (brightness, contrast or gamma), chosen by
 * cameraFilter. Refresh runs on enable, loads the matching render setting and sets the translated
 * label; UpdateValue writes the slider back, refreshes the camera filters, relabels and dims the
 * label when the slider is not interactable. The reset button sets the slider directly and then
 * calls UpdateValue.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using BitStrap;

public class CameraFilterSlider : MonoBehaviour
{
    public enum CameraFilter
    {
        BRIGHTNESS,
        CONTRAST,
        GAMMA
    }

	public CameraFilter cameraFilter;
	public Text text;
	[ReadOnly]
	public Slider slider;
    RenderSettingsMy renderSettings;

    void Start ()
    {
		
    }

    void OnEnable()
    {
		Refresh();
	}
	
	public void Refresh()
	{
        if(GlobalSettings.Instance)
        {
		    renderSettings = GlobalSettings.Instance.renderSettings;
        }

		slider = GetComponent<Slider>();

		// Without render settings the slider keeps its value, but the label is still set.
		if(renderSettings)
		{
			if(cameraFilter == CameraFilter.BRIGHTNESS)
			{
            	slider.value = renderSettings.cameraBrightness;
			}
			else if(cameraFilter == CameraFilter.CONTRAST)
			{
				slider.value = renderSettings.cameraContrast;
			}
			else if(cameraFilter == CameraFilter.GAMMA)
			{
				slider.value = renderSettings.cameraGamma;
			}
		}
		
		LanguageChanged();
	}
	
	public void UpdateValue()
	{
		if(renderSettings)
		{
			if(cameraFilter == CameraFilter.BRIGHTNESS)
			{
            	renderSettings.cameraBrightness = slider.value;
			}
			else if(cameraFilter == CameraFilter.CONTRAST)
			{
				renderSettings.cameraContrast = slider.value;
			}
			else if(cameraFilter == CameraFilter.GAMMA)
			{
				renderSettings.cameraGamma = slider.value;
			}
			
            renderSettings.RefreshCameraFilters();
		}
		
		LanguageChanged();
		// The label keeps its RGB and takes alpha 1 when interactable, or the slider's disabled
		// color alpha otherwise.
		text.color = new Color(text.color.r, text.color.g, text.color.b, slider.interactable ? 1f : slider.colors.disabledColor.a);
	}
	
	public void LanguageChanged()
	{
		string termName = string.Empty;

		if(cameraFilter == CameraFilter.BRIGHTNESS)
		{
			termName = "GUI/OPTIONS_BRIGHTNESS";
		}
		else if(cameraFilter == CameraFilter.CONTRAST)
		{
			termName = "GUI/OPTIONS_CONTRAST";
		}
		else if(cameraFilter == CameraFilter.GAMMA)
		{
			termName = "GUI/OPTIONS_GAMMA";
		}

		text.text = LocalizationManager.GetTermTranslation(termName);
	}
}
