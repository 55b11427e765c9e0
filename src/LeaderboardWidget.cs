/*
 * Shows one leaderboard row: rank, name, score, level, experience, fish count, total weight, and
 * biggest species and weight. A row can be blanked, filled from the local player's stats struct,
 * or filled from another entry's integer array. Each path first strips CurvedUI vertex effects
 * when the VR manager has curved UI turned off. Weights arrive as integers and are scaled by 0.001
 * before formatting with two decimals.
 */
using BitStrap;
using CurvedUI;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardWidget : MonoBehaviour
{
	public Image background;

	public Text rankText;

	public Text nameText;

	public Text scoreText;

	public Text levelText;

	public Text expText;

	public Text fishCountText;

	public Text fishTotalWeightText;

	public Text biggestSpeciesText;

	public Text biggestWeightText;

	/// <summary>
	/// Set only by RefreshWidget to the profile ID of the entry shown.
	/// </summary>
	[ReadOnly]
	public ulong platformID;

	public Color backgroundColor1 = Color.grey;

	public Color backgroundColor2 = Color.black;

	public Color backgroundColorMy = Color.green;

	public void RefreshEmptyWidget()
	{
		CheckCurvedUI();
		// A fully transparent background makes an empty row invisible.
		background.color = new Color(0f, 0f, 0f, 0f);
		rankText.text = string.Empty;
		nameText.text = string.Empty;
		scoreText.text = string.Empty;
		levelText.text = string.Empty;
		expText.text = string.Empty;
		fishCountText.text = string.Empty;
		fishTotalWeightText.text = string.Empty;
		biggestSpeciesText.text = string.Empty;
		biggestWeightText.text = string.Empty;
	}

	public void RefreshMyWidget(int rank, LeaderboardsManager.LeaderboardPlayerStats leaderboardPlayerStats)
	{
		CheckCurvedUI();
		GlobalSettings instance = GlobalSettings.Instance;
		background.color = backgroundColor1;
		// A rank shows only when the player has caught at least one fish and a rank is known; -1
		// means no rank.
		if ((uint)leaderboardPlayerStats.leaderboardTotalFishCount > 0u && rank != -1)
		{
			rankText.text = rank.ToString();
		}
		else
		{
			rankText.text = "-";
		}
		nameText.text = GlobalSettings.Instance.GetPlatformProfileName();
		scoreText.text = leaderboardPlayerStats.leaderboardScore.ToString();
		levelText.text = leaderboardPlayerStats.leaderboardLevel.ToString();
		expText.text = leaderboardPlayerStats.leaderboardExp.ToString();
		fishCountText.text = leaderboardPlayerStats.leaderboardTotalFishCount.ToString();
		// For example, a stored weight of 2500 is passed on as 2.5 and formatted with two
		// decimals.
		fishTotalWeightText.text = UtilitiesUnits.GetWeightString((int)leaderboardPlayerStats.leaderboardTotalFishWeight * 0.001f, "F2");
		FishManager.FishDefinition fishDefinition = null;
		// A species of -1 means no biggest fish, so the lookup is skipped.
		if ((int)leaderboardPlayerStats.leaderboardBiggestFishSpecies != -1)
		{
			fishDefinition = GlobalSettings.Instance.fishManager.GetFishDefinition((Fish.Species)leaderboardPlayerStats.leaderboardBiggestFishSpecies);
		}
		if ((int)leaderboardPlayerStats.leaderboardBiggestFishSpecies == -1 || fishDefinition == null)
		{
			biggestSpeciesText.text = "-";
		}
		else
		{
			biggestSpeciesText.text = Utilities.GetTranslation(fishDefinition.fishPrefab.fishName);
		}
		// Weight is shown only when positive and the species resolved to a definition.
		if (leaderboardPlayerStats.leaderboardBiggestFishWeight <= 0 || fishDefinition == null)
		{
			biggestWeightText.text = "-";
		}
		else
		{
			biggestWeightText.text = UtilitiesUnits.GetWeightString((int)leaderboardPlayerStats.leaderboardBiggestFishWeight * 0.001f, "F2");
		}
	}

	public void RefreshWidget(ulong platformProfileID, string playerName, int[] details, int listPosition)
	{
		CheckCurvedUI();
		// The local player's row is always highlighted; other rows alternate, so position 4 gives
		// 4 % 2 = 0 and the second colour, while position 5 gives the first.
		if (platformProfileID == GlobalSettings.Instance.GetPlatformProfileID())
		{
			background.color = backgroundColorMy;
		}
		else if (listPosition % 2f == 0f)
		{
			background.color = backgroundColor2;
		}
		else
		{
			background.color = backgroundColor1;
		}
		platformID = platformProfileID;
		// The details array needs at least seven entries: 0 level, 1 experience, 2 fish count, 3
		// total weight, 4 biggest species, 5 biggest weight, 6 score. Rank shows only when the
		// fish count is above zero.
		if (details[2] > 0)
		{
			rankText.text = listPosition.ToString();
		}
		else
		{
			rankText.text = "-";
		}
		nameText.text = playerName;
		scoreText.text = details[6].ToString();
		levelText.text = details[0].ToString();
		expText.text = details[1].ToString();
		fishCountText.text = details[2].ToString();
		fishTotalWeightText.text = UtilitiesUnits.GetWeightString(details[3] * 0.001f, "F2");
		FishManager.FishDefinition fishDefinition = null;
		if (details[4] != -1)
		{
			fishDefinition = GlobalSettings.Instance.fishManager.GetFishDefinition((Fish.Species)details[4]);
		}
		if (details[4] == -1 || fishDefinition == null)
		{
			biggestSpeciesText.text = "-";
		}
		else
		{
			biggestSpeciesText.text = Utilities.GetTranslation(fishDefinition.fishPrefab.fishName);
		}
		// In this path -1 marks a missing weight, while RefreshMyWidget treats any value of zero
		// or less as missing.
		if (details[5] == -1 || fishDefinition == null)
		{
			biggestWeightText.text = "-";
		}
		else
		{
			biggestWeightText.text = UtilitiesUnits.GetWeightString(details[5] * 0.001f, "F2");
		}
	}

	public void CheckCurvedUI()
	{
		if (!VRManager.Instance.useCurvedUI)
		{
			// DestroyImmediate removes each effect at once, not at the end of the frame, so text
			// set right after this call is drawn without the curve.
			CurvedUIVertexEffect[] componentsInChildren = GetComponentsInChildren<CurvedUIVertexEffect>();
			foreach (CurvedUIVertexEffect vertexEffect in componentsInChildren)
			{
				Object.DestroyImmediate(vertexEffect);
			}
		}
	}
}
