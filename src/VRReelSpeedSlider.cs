/*
 * Edits one of two hand-reel speed multipliers on VRControllersManager: the no-fish one when
 * noFish is set, otherwise the normal one. Range and value are loaded on enable. On change, the
 * value is written straight to the field, with no setter method in between.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRReelSpeedSlider : MonoBehaviour {

	public Text text;

	private Slider slider;

	public bool noFish;

	private void Start () {
		
	}

	private void OnEnable(){
		Refresh();
	}

	public void Refresh(){
		if (VRManager.Instance == null) return;

		slider = GetComponent<Slider> ();


		if (noFish) {
			slider.minValue = VRControllersManager.Instance.handReelNoFishSpeedMinMax.x;
			slider.maxValue = VRControllersManager.Instance.handReelNoFishSpeedMinMax.y;
			slider.value = VRControllersManager.Instance.handReelNoFishSpeedMultiplier;
		} else {
			slider.minValue = VRControllersManager.Instance.handReelSpeedMinMax.x;
			slider.maxValue = VRControllersManager.Instance.handReelSpeedMinMax.y;
			slider.value = VRControllersManager.Instance.handReelSpeedMultiplier;
		}

		LanguageChanged ();
	}

	public void UpdateValue(){
		if (noFish) {
			VRControllersManager.Instance.handReelNoFishSpeedMultiplier = slider.value;
		} else {
			VRControllersManager.Instance.handReelSpeedMultiplier = slider.value;
		}
		LanguageChanged ();
		// Dims the label to the slider's disabled alpha when the slider cannot be used.
		text.color = new Color(text.color.r, text.color.g, text.color.b, slider.interactable ? 1f : slider.colors.disabledColor.a);
	}

	public void LanguageChanged(){
		string key = noFish ? "VR_OPTIONS/REEL_SPEED_NO_FISH" : "VR_OPTIONS/REEL_SPEED";
		// The multiplier is shown as a rounded percentage; for example 1.25 becomes 125 % and
		// 0.333 becomes 33 %.
		float p = Mathf.RoundToInt(slider.value * 100f);
		text.text = Utilities.GetTranslation(key, false) + ": " + p + " %";
	}
}
