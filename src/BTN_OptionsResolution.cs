/*
 * Lists every supported screen resolution in a dropdown and applies the chosen one through the
 * shared render settings. InitList runs on Start and on each enable, selecting the entry that
 * matches the stored width and height and, if possible, the current refresh rate. UpdateResolution
 * keeps the current fullscreen state, then re-renders probes and refreshes all render settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BTN_OptionsResolution : MonoBehaviour
{
	Dropdown dropdown;
	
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
		dropdown = gameObject.GetComponent<Dropdown>();
		// GetInt returns 0 for a missing key, so no entry matches and the first entry is selected.
		int defaultWidth = PlayerPrefs.GetInt ("Screenmanager Resolution Width");
		int defaultHeight = PlayerPrefs.GetInt ("Screenmanager Resolution Height");
		int defaultRefreshRate = Screen.currentResolution.refreshRate;

		Debug.LogError ("Screen: " + Screen.width + " x " + Screen.height);
		Debug.LogError ("Screen.currentResolution: " + Screen.currentResolution.width + " x " + Screen.currentResolution.height + " Refresh: " + Screen.currentResolution.refreshRate);
		Debug.LogError ("PlayerPrefs: " + PlayerPrefs.GetInt ("Screenmanager Resolution Width") + " x " + PlayerPrefs.GetInt ("Screenmanager Resolution Height"));

		dropdown.options.Clear();
		dropdown.options.Capacity = 0;

		int currentResolution = -1;
		int currentRefreshRateResolution = -1;

		for(int i = 0; i < Screen.resolutions.Length; i++)
		{
			dropdown.options.Add(new Dropdown.OptionData(string.Empty + Screen.resolutions[i].width + " x " + Screen.resolutions[i].height + " " + Screen.resolutions[i].refreshRate + "Hz"));

			// A size match records the last such index, and a match that also has the current
			// refresh rate is preferred. For example, with 1920 x 1080 listed at 60 and 144 Hz on
			// a 144 Hz display, the 144 Hz entry is selected.
			if(Screen.resolutions[i].width == defaultWidth && Screen.resolutions[i].height == defaultHeight)
			{
				currentResolution = i;

				if(Screen.resolutions[i].refreshRate == defaultRefreshRate)
				{
					currentRefreshRateResolution = i;
				}
			}
		}

		if(currentRefreshRateResolution > -1)
		{
			dropdown.value = currentRefreshRateResolution;
		}
		else if(currentResolution > -1)
		{
			dropdown.value = currentResolution;

			Debug.LogError ("currentRefreshRateResolution == -1");
		}
		else
		{
			dropdown.value = 0;

			Debug.LogError ("currentRefreshRateResolution == -1 && currentResolution == -1");
		}

		dropdown.RefreshShownValue();
	}
	
	public void UpdateResolution()
	{
		if(dropdown.value >= 0 && dropdown.value < Screen.resolutions.Length)
		{
			GlobalSettings.Instance.renderSettings.ChangeResolution(Screen.resolutions[dropdown.value].width, Screen.resolutions[dropdown.value].height, Screen.fullScreen, Screen.resolutions[dropdown.value].refreshRate);
		}
		

		if(GameController.Instance)
		{
			GameController.Instance.RenderAllProbes();
		}

		if(GlobalSettings.Instance)
		{
			GlobalSettings.Instance.renderSettings.RefreshAll();
		}
	}
}
