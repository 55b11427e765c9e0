/*
 * Dropdown that shows and edits the anti-aliasing mode in the global render settings. It rebuilds
 * its options on enable and on a language change so the translated None label stays current.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class VRAntialiasingDropdown : MonoBehaviour
{

	Dropdown dropdown;
	RenderSettingsMy renderSettings;

	// Use this for initialization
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
		if (GlobalSettings.Instance == null || GlobalSettings.Instance.renderSettings == null)
			return;

		renderSettings = GlobalSettings.Instance.renderSettings;
		
		dropdown = gameObject.GetComponent<Dropdown>();
		
		dropdown.options.Clear();
		dropdown.options.Capacity = 0;

		// The option order must match the RenderSettingsMy.Antialiasing values, because the
		// dropdown index and the enum are cast to each other.
		dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("GUI/NONE")));
		dropdown.options.Add(new Dropdown.OptionData("FXAA"));
		dropdown.options.Add(new Dropdown.OptionData("TAA"));

		dropdown.value = (int)renderSettings.currentAntialiasing;
		dropdown.RefreshShownValue();
	}

	public void UpdateQuality()
	{
		if (renderSettings)
		{
			renderSettings.currentAntialiasing = (RenderSettingsMy.Antialiasing)dropdown.value;
			renderSettings.Save();
		}
	}

	public void LanguageChanged()
	{
		InitList();
	}
}
