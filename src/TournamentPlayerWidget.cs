/*
 * Fills one row of a tournament leaderboard from a TournamentPlayer: its name, its position, its
 * score and a trophy tinted and scaled by rank. A null player gives an empty row with the trophy
 * hidden. A player with a zero score shows a dash and the fourth trophy color in place of a ranked
 * position.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TournamentPlayerWidget : MonoBehaviour
{
	public Text positionText;
	public Text playerNameText;
	public Text currentScoreText;
	public Image background;
	public Image trophy;
	public Color defaultColor = Color.black;
	public Color playerColor = Color.black;
	/// <summary>
	/// Indexed 0 to 3 for first, second and third place and for a zero score; when the list is
	/// non-empty it must hold at least four entries.
	/// </summary>
	public List<Color> trophyColors = new List<Color>();

	public void Awake()
	{
		
	}

	public void RefreshWidget(int position, TournamentPlayer tournamentPlayer, TournamentManager.TournamentDefinition.GoalType goalType)
	{
		// Only the local player's row gets the highlight color, and empty rows use the default.
		if (tournamentPlayer == null || !tournamentPlayer.isLocalPlayer)
			background.color = defaultColor;
		else
			background.color = playerColor;
		if (trophy)
			trophy.enabled = tournamentPlayer != null;

		if (tournamentPlayer == null)
		{
			positionText.text = string.Empty;
			playerNameText.text = string.Empty;
			currentScoreText.text = string.Empty;
			return;
		}

		playerNameText.text = tournamentPlayer.playerName;
		// A zero score counts as not yet ranked, so the position shows a dash in place of
		// sortedPosition.
		if (tournamentPlayer.GetScore() == 0f)
			positionText.text = "-";
		else
			positionText.text = string.Empty + tournamentPlayer.sortedPosition;

		if (trophyColors.Count > 0)
		{
			if (tournamentPlayer.GetScore() == 0f)
			{
				if (trophy)
				{
					trophy.color = trophyColors[3];
					trophy.transform.localScale = Vector3.one * 0.8f;
				}
				positionText.color = trophyColors[3];
			}
			else
			{
				if (trophy)
				{
					// The trophy shrinks with rank: scale 1, 0.92 and 0.84 for places 1 to 3, and
					// 0.8 for a zero score. Positions above 3 keep whatever color and scale the
					// trophy last had.
					if (tournamentPlayer.sortedPosition == 1)
					{
						trophy.color = trophyColors[0];
						trophy.transform.localScale = Vector3.one;
					}
					else
					if (tournamentPlayer.sortedPosition == 2)
					{
						trophy.color = trophyColors[1];
						trophy.transform.localScale = Vector3.one * 0.92f;
					}
					else
					if (tournamentPlayer.sortedPosition == 3)
					{
						trophy.color = trophyColors[2];
						trophy.transform.localScale = Vector3.one * 0.84f;
					}
				}
				positionText.color = Color.white;
			}
		}

		// The score text stays hidden until the tournament has started, but its content is still
		// built.
		currentScoreText.enabled = GameController.Instance.tournamentManager.tournamentStarted;
		currentScoreText.text = Utilities.GetTranslation("GUI/TOURNAMENTS_SCORE") + ": ";
		// AMOUNT is truncated to an int. The weight goals go through GetWeightString. Any
		// other goal type shows only the label.
		if (goalType == TournamentManager.TournamentDefinition.GoalType.AMOUNT)
		{
			currentScoreText.text += (int)tournamentPlayer.GetScore();
		}
		else if (goalType == TournamentManager.TournamentDefinition.GoalType.WEIGHT_SUM)
		{
			currentScoreText.text += UtilitiesUnits.GetWeightString(tournamentPlayer.GetScore());
		}
		else if (goalType == TournamentManager.TournamentDefinition.GoalType.WEIGHT_MAX)
		{
			currentScoreText.text += UtilitiesUnits.GetWeightString(tournamentPlayer.GetScore());
		}
	}
}
