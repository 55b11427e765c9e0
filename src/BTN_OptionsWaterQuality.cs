/*
 * Lists every render quality definition in a dropdown and applies the choice as the water quality.
 * InitList rebuilds the translated labels on Start, on enable and on LanguageChanged, selecting
 * currentWaterQuality as the index; unlike the main quality dropdown it has no VR subset.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class BTN_OptionsWaterQuality : MonoBehaviour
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
		
		for(int i = 0; i < renderSettings.qualityDefinitions.Length; i++)
        {
            dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation(renderSettings.qualityDefinitions[i].name, false)));
        }

        dropdown.value = (int)renderSettings.currentWaterQuality;

		dropdown.RefreshShownValue();
	}
	
	public void UpdateQuality()
    {
        if(renderSettings)
        {
            // Indexes outside the definitions list are ignored; inside it, the index is cast
            // straight to RenderQuality.
            if(dropdown.value >= 0 && dropdown.value < renderSettings.qualityDefinitions.Length)
            {
                renderSettings.ChangeWaterQuality((RenderSettingsMy.RenderQuality)dropdown.value);
            }
        }
	}
	
	public void LanguageChanged()
	{
		InitList();
	}
}
