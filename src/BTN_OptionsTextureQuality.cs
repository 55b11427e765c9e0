/*
 * Offers three translated texture quality levels in a dropdown and applies the choice to the
 * shared render settings. InitList rebuilds the list on Start, on enable and on LanguageChanged,
 * then selects currentTextureQuality, used directly as the index.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class BTN_OptionsTextureQuality : MonoBehaviour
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
        // If settings are unavailable, renderSettings stays unset and UpdateQuality does nothing.
        if(!GlobalSettings.Instance || !GlobalSettings.Instance.renderSettings)
        {
            return;
        }

        renderSettings  = GlobalSettings.Instance.renderSettings;
		dropdown        = gameObject.GetComponent<Dropdown>();

		dropdown.options.Clear();
		dropdown.options.Capacity = 0;
		
		dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("GUI/QUALITY_LOW", false)));
        dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("GUI/QUALITY_MEDIUM", false)));
        dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("GUI/QUALITY_HIGH", false)));

        dropdown.value = renderSettings.currentTextureQuality;

		dropdown.RefreshShownValue();
	}
	
	public void UpdateQuality()
	{
        if(renderSettings)
        {
            // Only indexes 0 to 2, matching the three entries, reach ChangeTextureQuality.
            if(dropdown.value >= 0 && dropdown.value < 3)
            {
                renderSettings.ChangeTextureQuality(dropdown.value);
            }
        }
	}
	
	public void LanguageChanged()
	{
		InitList();
	}
}
