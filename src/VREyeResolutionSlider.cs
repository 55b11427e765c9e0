/*
 * Shows the VR eye-texture resolution scale on a slider as a percentage. The slider holds the
 * scale times 100, so a scale of 1.2 shows as 120, and UpdateValue divides by 100 again before
 * handing the value to VRManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class VREyeResolutionSlider : MonoBehaviour {

	public Text text;

	private Slider slider;

	private void Start () {

	}

	private void OnEnable(){
		Refresh();
	}

	public void Refresh(){
		if (VRManager.Instance == null) return;

		slider = GetComponent<Slider> ();

		slider.value = VRManager.Instance.currentEyeResolutionScale * 100f;

		LanguageChanged ();
	}

	/// <summary>
	/// Uses the slider that Refresh fetched, so Refresh must have run with a VRManager present
	/// first.
	/// </summary>
	public void UpdateValue(){
		VRManager.Instance.ChangeEyeTextureResolutionScale(slider.value / 100f);
		LanguageChanged ();
		// The label alpha follows the slider: fully opaque when it can be used, otherwise the
		// alpha of the slider's disabled colour.
		text.color = new Color(text.color.r, text.color.g, text.color.b, slider.interactable ? 1f : slider.colors.disabledColor.a);
	}

	public void LanguageChanged(){
		string key = "VR_OPTIONS/VR_RESOLUTION";
		text.text = Utilities.GetTranslation(key, false) + ": " + slider.value + "%";
	}
}
