/*
 * Slider bound to VRManager's camera height, with a label that shows the value in metres to two
 * decimals; for example, 1.7 becomes 1.70m.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class VRCameraHeightSlider : MonoBehaviour
{
	public Text text;

	Slider slider;

	void Start()
	{

	}

	void OnEnable()
	{
		Refresh();
	}

	public void Refresh()
	{
		if (VRManager.Instance == null)
			return;

		// Refresh has to run before UpdateValue or LanguageChanged, because it is where the slider
		// is looked up.
		slider = GetComponent<Slider>();
		slider.value = VRManager.Instance.cameraHeight;

		LanguageChanged();
	}

	public void UpdateValue()
	{
		VRManager.Instance.ChangeCameraHeight(slider.value);

		LanguageChanged();

		//gray out text
		text.color = new Color(text.color.r, text.color.g, text.color.b, 
			slider.interactable ? 1f : slider.colors.disabledColor.a);
	}

	public void LanguageChanged()
	{
		string translation = "VR_OPTIONS/CAMERA_HEIGHT";
		text.text = Utilities.GetTranslation(translation) + ": " + slider.value.ToString("F2") + "m";
	}
}
