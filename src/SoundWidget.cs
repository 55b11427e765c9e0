using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Class for the widget of game's sounds settings.
/// </summary>
public class SoundWidget : MonoBehaviour
{
	/// <summary>
	/// Related <see cref="Text"/> to show the name of the setting.
	/// </summary>
	public Text text;
	
	/// <summary>
	/// Related <see cref="Slider"/> to show defined values.
	/// </summary>
	Slider slider;
	
	/// <summary>
	/// Target SoundSettings data object.
	/// </summary>
	SoundSettings soundSettings;
	
	/// <summary>
	/// Which sound category should it change?
	/// </summary>
	public SoundSettings.SoundCategory soundCategory = SoundSettings.SoundCategory.MUSIC;
	
	void Start ()
	{
		
	}
	
	void OnEnable()
	{
		// Runs on every enable so the slider and label pick up settings changed while the widget
		// was hidden.
		Refresh();
	}
	
	/// <summary>
	/// Refresh the widget.
	/// </summary>
	public void Refresh()
	{
		///Set the GlobalSettings
		if(GlobalSettings.Instance)
			soundSettings = GlobalSettings.Instance.soundSettings;
		// Looked up on each refresh because UpdateValue and LanguageChanged read the slider and
		// may run before any other setup.
		slider = GetComponent<Slider>();
		// When no settings object is available, the volume is read straight from the audio
		// categories instead.
		if(soundSettings)
		{
			// Stored volume is a 0..1 fraction while the slider works in percent, so 0.75 shows as
			// 75.
			slider.value = soundSettings.GetVolume(soundCategory) * 100f;
		}else{
			if(soundCategory == SoundSettings.SoundCategory.MUSIC)
			{
				slider.value = AudioController.GetCategoryVolume("Music") * 100f;
			}else if(soundCategory == SoundSettings.SoundCategory.SFX)
			{
				slider.value = AudioController.GetCategoryVolume("SFX") * 100f;
			}else if(soundCategory == SoundSettings.SoundCategory.AMBIENT)
			{
				slider.value = AudioController.GetCategoryVolume("Ambient") * 100f;
			}
		}
		///Initialize the text
		LanguageChanged();
	}
	
	/// <summary>
	/// Updates the value.
	/// </summary>
	public void UpdateValue()
	{
		// Writes back through the settings object when present, otherwise directly to the matching
		// audio category.
		if(soundSettings)
		{
			///Set the new value
			soundSettings.SetVolume(soundCategory, slider.value / 100f);
		}else{
			if(soundCategory == SoundSettings.SoundCategory.MUSIC)
			{
				AudioController.SetCategoryVolume("Music", slider.value / 100f);
			}else if(soundCategory == SoundSettings.SoundCategory.SFX)
			{
				AudioController.SetCategoryVolume("SFX", slider.value / 100f);
			}else if(soundCategory == SoundSettings.SoundCategory.AMBIENT)
			{
				AudioController.SetCategoryVolume("Ambient", slider.value / 100f);
			}
		}
		///Update the text
		LanguageChanged();
		// Dims the label to the slider's disabled alpha when the slider is not interactable,
		// keeping label and slider visually in step.
		text.color = new Color(text.color.r, text.color.g, text.color.b, slider.interactable ? 1 : slider.colors.disabledColor.a);
	}
	
	/// <summary>
	/// Actualize widget's values.
	/// </summary>
	public void LanguageChanged()
	{
		string s = string.Empty;
		// The default category gets an empty term, so the label shows only the value.
		if (soundCategory == default(SoundSettings.SoundCategory)) {
			s = string.Empty;
		} else if (soundCategory == SoundSettings.SoundCategory.MUSIC) {
			s = "GUI/OPTIONS_MUSIC";
		} else if (soundCategory == SoundSettings.SoundCategory.SFX) {
			s = "GUI/OPTIONS_SOUNDS";
		} else if (soundCategory == SoundSettings.SoundCategory.AMBIENT) {
			s = "GUI/OPTIONS_AMBIENT";
		}
		// The raw slider value is printed, so a non-whole slider value shows its decimals before
		// the percent sign.
		text.text = LocalizationManager.GetTermTranslation(s) + ": " + slider.value + "%";
	}
}
