/*
 * Fills a dropdown with the render quality levels from the shared render settings and applies the
 * user's pick. InitList runs on Start, on every enable and on LanguageChanged, rebuilding the
 * translated labels and selecting the current quality. With VR on, only qualityDefinitions 1 to 3
 * are listed, so dropdown indexes 0 to 2 map to LOW, MEDIUM and HIGH; otherwise the index equals
 * the RenderQuality value. UpdateQuality applies the choice and then asks the game controller to
 * re-render all probes.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class BTN_OptionsQuality : MonoBehaviour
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
        // Without global or render settings InitList returns early, leaving renderSettings unset
        // so UpdateQuality changes no quality.
        if(!GlobalSettings.Instance || !GlobalSettings.Instance.renderSettings)
        {
            return;
        }

        renderSettings  = GlobalSettings.Instance.renderSettings;
		dropdown        = gameObject.GetComponent<Dropdown>();

		dropdown.options.Clear();
		dropdown.options.Capacity = 0;
		
        if(VRManager.IsVROn())
        {
            dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation(renderSettings.qualityDefinitions[1].name, false)));
            dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation(renderSettings.qualityDefinitions[2].name, false)));
            dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation(renderSettings.qualityDefinitions[3].name, false)));

            // Any quality other than LOW or MEDIUM shows as the third VR entry.
            if(renderSettings.currentQuality == RenderSettingsMy.RenderQuality.LOW)
            {
                dropdown.value = 0;
            }
            else if(renderSettings.currentQuality == RenderSettingsMy.RenderQuality.MEDIUM)
            {
                dropdown.value = 1;
            }
            else
            {
                dropdown.value = 2;
            }
        }
        else
        {
            for(int i = 0; i < renderSettings.qualityDefinitions.Length; i++)
			{
                dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation(renderSettings.qualityDefinitions[i].name, false)));
            }

            dropdown.value = (int)renderSettings.currentQuality;
        }

		dropdown.RefreshShownValue();
	}
	
	public void UpdateQuality()
	{
        if(renderSettings)
        {
            if(VRManager.IsVROn())
            {
                if(dropdown.value == 0)
                {
                    renderSettings.ChangeRenderQuality(RenderSettingsMy.RenderQuality.LOW);
                }
                else if(dropdown.value == 1)
                {
                    renderSettings.ChangeRenderQuality(RenderSettingsMy.RenderQuality.MEDIUM);
                }
                else
                {
                    renderSettings.ChangeRenderQuality(RenderSettingsMy.RenderQuality.HIGH);
                }
            }
            else
            {
                // An out-of-range index is ignored, but the probes are still re-rendered below.
                if(dropdown.value >= 0 && dropdown.value < renderSettings.qualityDefinitions.Length)
                {
                    renderSettings.ChangeRenderQuality((RenderSettingsMy.RenderQuality)dropdown.value);
                }
            }
        }

        if(GameController.Instance)
        {
            GameController.Instance.RenderAllProbes();
        }
	}
	
	public void LanguageChanged()
	{
		InitList();
	}
}
