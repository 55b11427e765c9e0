/*
 * Binds a slider to VRManager's step turn angle. The angle is loaded on enable, written through
 * SetTurnAngle on change, and shown in the label in degrees.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRStepRotationSlider : MonoBehaviour {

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

		slider.value = VRManager.Instance.turnAngle;

		LanguageChanged ();
	}

	public void UpdateValue(){
		VRManager.Instance.SetTurnAngle(slider.value);
		LanguageChanged ();
		// Dims the label to the disabled alpha when the slider cannot be used.
		text.color = new Color(text.color.r, text.color.g, text.color.b, slider.interactable ? 1f : slider.colors.disabledColor.a);
	}

	public void LanguageChanged(){
		string key = "VR_OPTIONS/STEP_ROTATION_ANGLE";
		text.text = Utilities.GetTranslation(key, false) + ": " + slider.value + "°";
	}
}
