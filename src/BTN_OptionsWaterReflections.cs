/*
 * Offers three translated reflection modes in a dropdown and stores the choice as the water
 * reflection quality. InitList rebuilds on Start, on enable and on LanguageChanged, selecting
 * reflectionQuality cast to an index, so the entry order has to match the ReflectionQuality
 * values.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class BTN_OptionsWaterReflections : MonoBehaviour
{
	Dropdown dropdown;
    RenderSettingsMy renderSettings;

    void Start()
    {
		InitList();
    }

	void OnEnable()
	{
		InitList();
	}

	void InitList()
    {
        if(!GlobalSettings.Instance || !GlobalSettings.Instance.renderSettings)
        {
            return;
        }

        renderSettings  = GlobalSettings.Instance.renderSettings;
		dropdown        = gameObject.GetComponent<Dropdown>();

		dropdown.options.Clear();
		dropdown.options.Capacity = 0;
		
		dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("GUI/OPTIONS_REFLECTIONS_NONE", false)));
        dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("GUI/OPTIONS_REFLECTIONS_SIMPLE", false)));
        dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("GUI/OPTIONS_REFLECTIONS_FULL", false)));

        dropdown.value = (int)renderSettings.reflectionQuality;

		dropdown.RefreshShownValue();
	}
	
	public void UpdateQuality()
	{
        if(renderSettings)
        {
            if(dropdown.value >= 0 && dropdown.value < 3)
            {
                renderSettings.reflectionQuality = (RenderSettingsMy.ReflectionQuality)dropdown.value;
            }

            // This runs even when the index was rejected and nothing changed.
            renderSettings.RefreshWaterReflection();
        }
	}
	
	public void LanguageChanged()
	{
		InitList();
	}
}
