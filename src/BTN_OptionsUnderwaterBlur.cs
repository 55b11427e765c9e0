/*
 * Binds a slider to the underwater blur amount in the shared render settings; Refresh loads it on
 * enable and UpdateValue writes it and refreshes post-processes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_OptionsUnderwaterBlur : MonoBehaviour
{
	Slider slider;
	public Text text;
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

		// Without render settings the slider keeps its value and UpdateValue does nothing.
		if(renderSettings)
		{
            slider.value = renderSettings.underwaterBlur;
		}
	}
	
	public void UpdateValue()
	{
		if(renderSettings)
		{
            renderSettings.underwaterBlur = slider.value;
            renderSettings.RefreshPostprocesses();
		}
	}
}
