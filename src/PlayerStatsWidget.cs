using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class that works as the widget for the player's stats.
/// </summary>
public class PlayerStatsWidget : MonoBehaviour 
{
	/// <summary>
	/// Reference to the player name text.
	/// </summary>
	public Text playerNameText;

    /// <summary>
    /// Shows the money amount followed by a dollar sign.
    /// </summary>
    public Text moneyValueText;

    /// <summary>
    /// Shows current experience, plus the next threshold below the top level.
    /// </summary>
    public Text experienceValueText;
	/// <summary>
	/// Shows the player's level number.
	/// </summary>
	public Text levelValueText;

	/// <summary>
	/// Reference to the skill points status text.
	/// </summary>
	public Text skillPointsText;
	/// <summary>
	/// Shows the available skill point count; hidden together with its label when
	/// TooManySkillPoints reports true.
	/// </summary>
	public Text skillPointsValueText;

    /// <summary>
    /// Optional; when assigned, shows the translated difficulty in its profile colour.
    /// </summary>
    public Text difficultyValueText;
	
	/// <summary>
	/// Reference to the exp slider.
	/// </summary>
	public Slider experienceSlider;
	
	/// <summary>
	/// The player settigns.
	/// </summary>
	private PlayerSettingsMy playerSettings;
	/// <summary>
	/// Settings are cached on the first enable that finds a global instance.
	/// </summary>
	void OnEnable()
	{
		if(playerSettings == null)
		{
			if(GlobalSettings.Instance)
				playerSettings = GlobalSettings.Instance.playerSettings;
		}
		if(playerSettings)
		{
			playerNameText.text = playerSettings.playersName;
		}
        // This block reads playerSettings, so it runs only when settings are loaded.
        if (difficultyValueText && playerSettings)
        {
            difficultyValueText.text = PlayerSettingsMy.GetDifficultyTranslation(playerSettings.difficulty);
            // Colours are borrowed from the first profile widget on the profiles screen so both
            // screens match.
            ProfileWidget profile = MenuManager.Instance.gamePanels[1].GetComponent<ProfilesScreen>().profileWidgets[0];
            // Colour slots: 1 for normal, 2 for simulator, 0 for any other difficulty.
            if((int)playerSettings.difficulty == (int)PlayerSettingsMy.Difficulty.CASUAL)
            {
                difficultyValueText.color = profile.difficultyColors[1];
            }else if(playerSettings.difficulty == PlayerSettingsMy.Difficulty.SIMULATOR)
            {
                difficultyValueText.color = profile.difficultyColors[2];
            }else{
                difficultyValueText.color = profile.difficultyColors[0];
            }
        }
	}
	/// <summary>
	/// Refreshed every frame, so skill amounts are recalculated each frame while the widget is
	/// active.
	/// </summary>
	void LateUpdate()
	{
		if(playerSettings)
		{
            levelValueText.text = "" + playerSettings.playersLevel;
            moneyValueText.text = "" + playerSettings.playersMoney + " $";
			///Check skill points texts
			playerSettings.skillsManager.CalculateSkillsAmount();
            skillPointsValueText.text = "" + playerSettings.skillsManager.GetAvailableSkillPoints();
            
            // Visibility is toggled only when the label exists; the value text itself is always
            // updated.
            if(skillPointsText != null)
            {
                skillPointsValueText.gameObject.SetActive(!playerSettings.skillsManager.TooManySkillPoints());
                skillPointsText.gameObject.SetActive(skillPointsValueText.gameObject.activeSelf);
            }
			///Update experience text and slider
			if((int)playerSettings.playersLevel == (int)playerSettings.maxPlayerLevel) {
                experienceValueText.text = "" + playerSettings.playersExperience;
				experienceSlider.enabled = false;
			}else{
                experienceValueText.text = "" + playerSettings.playersExperience + " / " + playerSettings.GetThresholdExperience((int)playerSettings.playersLevel);
				experienceSlider.enabled = true;
				// Slider spans the previous to the current threshold, matching the experience
				// bar's range.
				experienceSlider.minValue = playerSettings.GetThresholdExperience((int)playerSettings.playersLevel - 1);
				experienceSlider.maxValue = playerSettings.GetThresholdExperience((int)playerSettings.playersLevel);
				experienceSlider.value = (int)playerSettings.playersExperience;
			}
		}		
	}
}
