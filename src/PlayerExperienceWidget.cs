using UnityEngine;
using UnityEngine.UI;
using UIWidgets;
using EnergyBarToolkit;

/// <summary>
/// Class for the player's experience widget.
/// </summary>
public class PlayerExperienceWidget : MonoBehaviour
{
	/// <summary>
	/// The level value text.
	/// </summary>
	public Text levelValueText;
	
	/// <summary>
	/// The exp bar.
	/// </summary>
	public EnergyBar expEnergyBar;
	
	/// <summary>
	/// The UGUI filled renderer.
	/// </summary>
	public FilledRendererUGUI filledRendererUGUI;
	
	/// <summary>
	/// The tooltip.
	/// </summary>
	public Tooltip tooltip;
	
	/// <summary>
	/// Its experience widget with tooltip?
	/// </summary>
	public bool withTooltip;
	
	/// <summary>
	/// Smoothly add or remove experience?
	/// </summary>
	public bool smoothChange;
	
	/// <summary>
	/// Current player's settings.
	/// </summary>
	private PlayerSettingsMy playerSettings;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Applied in Awake so tooltip and smoothing flags hold before the first frame; the spawner
		// calls it again after overriding them.
		Initialize();
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		// Settings are fetched once and kept; if no global instance exists yet, the next enable
		// tries again.
		if(playerSettings == null)
		{
			if(GlobalSettings.Instance)
				playerSettings = GlobalSettings.Instance.playerSettings;
		}
	}
	
	/// <summary>
	/// Raises the late update event.
	/// </summary>
	void LateUpdate()
	{
		if(playerSettings != null)
		{
			levelValueText.text = playerSettings.playersLevel.ToString();
			// At the top level there is no next threshold, so the bar is pinned full on a 0..1
			// range.
			if((int)playerSettings.playersLevel == (int)playerSettings.maxPlayerLevel) {
				expEnergyBar.SetValueMin(0);
				expEnergyBar.SetValueMax(1);
				expEnergyBar.SetValueCurrent(1);
			}else{
				// The bar spans from the previous level's threshold to the current one, e.g.
				// thresholds 100 and 250 with 175 experience give a half-filled bar.
				expEnergyBar.SetValueMin (playerSettings.GetThresholdExperience ((int)playerSettings.playersLevel - 1));
				expEnergyBar.SetValueMax (playerSettings.GetThresholdExperience ((int)playerSettings.playersLevel));
				expEnergyBar.SetValueCurrent ((int)playerSettings.playersExperience);
			}
		}
	}
	
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		if(tooltip)
		{
			tooltip.enabled = withTooltip;
			tooltip.TooltipObject.SetActive(withTooltip);
		}
		if(filledRendererUGUI)
		{
			filledRendererUGUI.effectSmoothChange = smoothChange;
		}
	}
}
