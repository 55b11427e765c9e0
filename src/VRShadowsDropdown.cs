/*
 * Fills a dropdown with four translated shadow-quality options and selects the current quality
 * from the render settings in GlobalSettings. Choosing an option casts its index to ShadowsQuality
 * and passes it to ChangeVRShadows. The list is rebuilt on Start, on every enable and on language
 * change, so the labels follow the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRShadowsDropdown : MonoBehaviour {

	Dropdown dropdown;

	RenderSettingsMy renderSettings;

	// Use this for initialization
	void Start () {
		InitList ();
	}

	private void OnEnable(){
		InitList ();
	}

	private void InitList(){
		if (GlobalSettings.Instance == null || GlobalSettings.Instance.renderSettings == null)
			return;

		renderSettings = GlobalSettings.Instance.renderSettings;

		dropdown = gameObject.GetComponent<Dropdown>();

		dropdown.options.Clear();
		// Resetting the capacity after Clear also drops the old backing storage before the options
		// are added again.
		dropdown.options.Capacity = 0;

		dropdown.options.Add( new Dropdown.OptionData(Utilities.GetTranslation("GUI/NONE")) );

		dropdown.options.Add( new Dropdown.OptionData(Utilities.GetTranslation("GUI/QUALITY_LOW")) );
		dropdown.options.Add( new Dropdown.OptionData(Utilities.GetTranslation("GUI/QUALITY_MEDIUM")) );
		dropdown.options.Add( new Dropdown.OptionData(Utilities.GetTranslation("GUI/QUALITY_HIGH")) );

		// The option order must match the numeric values of ShadowsQuality, because the index is
		// cast in both directions.
		dropdown.value = (int)renderSettings.currentShadowsQuality;
        dropdown.RefreshShownValue();
	}

	public void UpdateQuality(){
		if (renderSettings) {
			renderSettings.ChangeVRShadows ((RenderSettingsMy.ShadowsQuality)dropdown.value);
		}
	}

	public void LanguageChanged(){
		InitList ();
	}
}
