/*
 * Debug panel that fills a dropdown with the nameId of every achievement in
 * AchievementManager.Instance, shows the selected one's current progress each frame, and lets two
 * buttons add progress to it or reset it. The dropdown index is used directly as the list index,
 * so the option order must match the achievements list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementDebugPanel : MonoBehaviour
{
    public InputField numberInput;
    public Dropdown achivementsDropdown;
    public Text currentProgressText;

    public Button addProgressButton;
    public Button resetButton;

    public int defaultAchievement;

    List<string> achievementsNames = new List<string>();

    private void OnEnable()
    {  
        
    }

    void Start()
    {
        for (int i = 0; i < AchievementManager.Instance.achievements.Count; i++)
        {
            achievementsNames.Add(AchievementManager.Instance.achievements[i].nameId);
        }
        achivementsDropdown.ClearOptions();
        achivementsDropdown.AddOptions(achievementsNames);
        achivementsDropdown.value = defaultAchievement;

        addProgressButton.onClick.AddListener(AddAchievementProgress);
        resetButton.onClick.AddListener(Reset);
    }

    private void Update()
    {
        int i = achivementsDropdown.value;
        currentProgressText.text = AchievementManager.Instance.achievements[i].progressCurrent.ToString();
    }

    void AddAchievementProgress()
    {
        int number = 0;
		// Empty or non-numeric input falls back to 100, and the amount is added to current
		// progress: input 25 with progress 40 calls SetAchievementProgress(65).
		if (!int.TryParse(numberInput.text, out number))
		{
            number = 100;
        }
        int i = achivementsDropdown.value;
        number += AchievementManager.Instance.achievements[i].progressCurrent;
        AchievementManager.Instance.achievements[i].SetAchievementProgress(number);
    }

    void Reset()
    {
        int i = achivementsDropdown.value;
        AchievementManager.Instance.achievements[i].ResetAchievement();
    }
}
