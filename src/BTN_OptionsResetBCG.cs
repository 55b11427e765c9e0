/*
 * Resets brightness and contrast sliders to 0 and gamma to 1, calling each slider's UpdateValue so
 * the render settings receive the new value.
 */
using UnityEngine;

public class BTN_OptionsResetBCG : MonoBehaviour
{
	public CameraFilterSlider brightnessSlider;
	public CameraFilterSlider contrastSlider;
	public CameraFilterSlider gammaSlider;
	
	public void ResetBCG()
	{
		brightnessSlider.slider.value = 0f;
		brightnessSlider.UpdateValue();
		
		contrastSlider.slider.value = 0f;
		contrastSlider.UpdateValue();
		
		gammaSlider.slider.value = 1f;
		gammaSlider.UpdateValue();
	}
}
