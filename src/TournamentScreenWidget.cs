/*
 * Fills one row of a tournament leaderboard. RefreshEmptyWidget blanks the row, and
 * RefreshMyWidget shows the local profile's overall stats from GlobalSettings. RefreshWidget shows
 * another entry from a rank, a score and a packed details array, in which weights are integers
 * scaled by 1000.
 */
using UnityEngine;
using BitStrap;
using UnityEngine.UI;

public class TournamentScreenWidget : MonoBehaviour {
	public Image background;
	public Text rankText, nameText, scoreText, levelText, expText, fishCountText, fishTotalWeightText, biggestSpeciesText, biggestWeightText;
	public Color backgroundColor1 = Color.grey, backgroundColor2 = Color.black;
	[ReadOnly] public ulong platformID;

	public void RefreshEmptyWidget(){
		// A fully transparent background, so an empty row shows neither of the alternating
		// colours.
		background.color = new Color(0,0,0,0);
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

	public void RefreshMyWidget(int rank){
        GlobalSettings globalSettings = GlobalSettings.Instance;

        background.color = backgroundColor1;
		// A rank of -1 is shown as "-".
		rankText.text = (rank == -1) ? "-" : rank.ToString();
		nameText.text = GlobalSettings.Instance.GetPlatformProfileName();
		scoreText.text = globalSettings.playerSettings.playersScore.ToString();
		levelText.text = globalSettings.playerSettings.playersLevel.ToString();
		expText.text = globalSettings.playerSettings.playersExperience.ToString();
		fishCountText.text = globalSettings.fishManager.GetTotalFishCount().ToString();
		fishTotalWeightText.text = UtilitiesUnits.GetWeightString(globalSettings.fishManager.GetTotalFishWeight());

		FishManager.FishDefinition fishDefinition = globalSettings.fishManager.GetBiggestFishDefinition();
		if(fishDefinition == null){
			biggestSpeciesText.text = string.Empty;
			biggestWeightText.text = string.Empty;
		}else{
			biggestSpeciesText.text = Utilities.GetTranslation(fishDefinition.fishPrefab.fishName);
			biggestWeightText.text = UtilitiesUnits.GetWeightString(fishDefinition.weight);
		}
	}

	 /// <summary>
	 /// details needs at least six entries: level, experience, fish count, total weight, biggest
	 /// species index or -1, and biggest weight or -1.
	 /// </summary>
	 public void RefreshWidget(ulong platformProfileID, string playerName, int[] details, int rankPosition, int score){
		// Even ranks use backgroundColor2 and odd ranks backgroundColor1, which stripes the list.
		if (rankPosition % 2 == 0) 
			background.color = backgroundColor2;
		else 
			background.color = backgroundColor1;

		platformID = platformProfileID;
		// An entrant with no fish shows "-" instead of a rank.
		if(details[2] > 0)
			rankText.text = rankPosition.ToString();
		else
			rankText.text = "-";
		nameText.text = playerName;
		// AMOUNT scores are plain counts. Other goals are weights multiplied by 0.001 before
		// formatting, so 2350 is formatted as 2.35.
		if(GlobalTournamentManager.Instance.currentTournament.goalType == GlobalTournamentManager.GoalType.AMOUNT)
			scoreText.text = score.ToString();
		else
			scoreText.text = UtilitiesUnits.GetWeightString(score * 0.001f);
			
		levelText.text = details[0].ToString();
		expText.text = details[1].ToString();
		fishCountText.text = details[2].ToString();
		fishTotalWeightText.text = UtilitiesUnits.GetWeightString(details[3] * 0.001f);
		
		FishManager.FishDefinition fishDefinition = null;
		if(details[4] != -1)
			fishDefinition = GlobalSettings.Instance.fishManager.GetFishDefinition((Fish.Species)details[4]);

		if(details[4] == -1 || fishDefinition == null)
			biggestSpeciesText.text = "-";
		else
			biggestSpeciesText.text = Utilities.GetTranslation(fishDefinition.fishPrefab.fishName);

		
		// The weight is also hidden when no definition was found for the species.
		if(details[5] == -1 || fishDefinition == null)
			biggestWeightText.text = "-";
		else
			biggestWeightText.text = UtilitiesUnits.GetWeightString(details[5] * 0.001f);
	}
}
