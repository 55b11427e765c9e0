/*
 * Fills a UI Dropdown with four translated leaderboard categories each time the object is enabled,
 * then resets the selection to the first one. UpdateValue maps the selected index to a leaderboard
 * type on the manager's leaderboard GUI and asks that GUI to find the matching leaderboard.
 * InitList ends by calling UpdateValue, so every enable also refreshes the shown leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardTypeDropdown : MonoBehaviour
{
	private Dropdown dropdown;

	private LeaderboardsManager leaderboardsManager;

	private void Start()
	{
	}

	private void OnEnable()
	{
		InitList();
	}

	private void InitList()
	{
		dropdown = base.gameObject.GetComponent<Dropdown>();
		leaderboardsManager = LeaderboardsManager.Instance;
		// Clearing and zeroing the capacity stops options from piling up when the object is
		// enabled again.
		dropdown.options.Clear();
		dropdown.options.Capacity = 0;
		dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("LEADERBOARDS/SCORE")));
		dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("LEADERBOARDS/FISH_COUNT")));
		dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("LEADERBOARDS/TOTAL_WEIGHT")));
		dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("LEADERBOARDS/BIGGEST_FISH")));
		// Each enable starts back at index 0, the score board, whatever was picked before.
		dropdown.value = 0;
		dropdown.RefreshShownValue();
		UpdateValue();
	}

	public void UpdateValue()
	{
		// All three objects must exist; Unity's bool conversion also treats destroyed objects as
		// missing.
		if ((bool)GlobalSettings.Instance && (bool)leaderboardsManager && (bool)leaderboardsManager.leaderboardGUI)
		{
			UpdateLeaderboardGUI();
			leaderboardsManager.leaderboardGUI.FindLeaderboard();
		}
	}

	private void UpdateLeaderboardGUI()
	{
		if ((bool)GlobalSettings.Instance && (bool)leaderboardsManager && (bool)leaderboardsManager.leaderboardGUI)
		{
			// Indices follow the order options were added in InitList: 0 score, 1 fish count, 2
			// total weight, 3 biggest fish; any other index leaves the current type unchanged.
			if (dropdown.value == 0)
			{
				leaderboardsManager.leaderboardGUI.currentLeaderboardType = LeaderboardsManager.LeaderboardType.Score;
			}
			else if (dropdown.value == 1)
			{
				leaderboardsManager.leaderboardGUI.currentLeaderboardType = LeaderboardsManager.LeaderboardType.FishCount;
			}
			else if (dropdown.value == 2)
			{
				leaderboardsManager.leaderboardGUI.currentLeaderboardType = LeaderboardsManager.LeaderboardType.FishWeight;
			}
			else if (dropdown.value == 3)
			{
				leaderboardsManager.leaderboardGUI.currentLeaderboardType = LeaderboardsManager.LeaderboardType.BiggestWeight;
			}
		}
	}
}
