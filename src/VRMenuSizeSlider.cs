/*
 * Drives either the HUD size or the menu size in VRManager from one slider, chosen by hudSize. On
 * enable the slider takes its range from the manager's min/max pair and its value from the current
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRMenuSizeSlider : MonoBehaviour {

	public Text text;

	private Slider slider;

	public bool hudSize;

	private void Start () {
		
	}

	private void OnEnable(){
		Refresh();
	}

	public void Refresh(){
		if (VRManager.Instance == null) return;

		slider = GetComponent<Slider> ();

		if (hudSize) {
			slider.minValue = VRManager.Instance.hudSizeMinMax.x;
			slider.maxValue = VRManager.Instance.hudSizeMinMax.y;
			slider.value = VRManager.Instance.hudSize;
		} else {
			slider.minValue = VRManager.Instance.menuSizeMinMax.x;
			slider.maxValue = VRManager.Instance.menuSizeMinMax.y;
			slider.value = VRManager.Instance.menuSize;
		}

		LanguageChanged ();
	}

	public void UpdateValue(){
		if (hudSize) {
			// The HUD setter takes an extra false argument, while the menu setter takes only the
			// size.
			VRManager.Instance.SetHUDSize(slider.value, false);
		} else {
			VRManager.Instance.SetMenuSize(slider.value);
		}
		LanguageChanged ();
		text.color = new Color(text.color.r, text.color.g, text.color.b, slider.interactable ? 1f : slider.colors.disabledColor.a);
	}

	public void LanguageChanged(){
		string key = hudSize ? "VR_OPTIONS/HUD_SIZE" : "VR_OPTIONS/MENU_SIZE";

		// The label shows the position within the range shifted by 0.5, so the minimum reads 50 %
		// and the maximum 150 %. For a range of 1 to 3 with value 2: 0.5 + 0.5 = 1.0, shown as 100
		// %.
		float p = Mathf.InverseLerp (slider.minValue, slider.maxValue, slider.value);
		p += 0.5f;
		p = Mathf.RoundToInt(p * 100f);

		text.text = Utilities.GetTranslation(key, false) + ": " + p + " %";
	}
}
