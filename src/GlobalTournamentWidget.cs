/*
 * Shows the current tournament's icon, name and a status line in a compact widget, re-reading
 * GlobalTournamentManager.currentTournament on each enable and each Refresh call.
 * GlobalTournamentScreen.ServerTimeUpdated calls Refresh for every widget in its list.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GlobalTournamentWidget : MonoBehaviour
{
    public Image iconImage;
    public Text nameText;
    public Text statusText;
    public GlobalTournamentManager.GlobalTournamentDefinition tournamentDefinition;

    public void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        // Without the manager, the widget keeps whatever it showed before.
        if (!GlobalTournamentManager.Instance)
        {
            return;
        }
        tournamentDefinition = GlobalTournamentManager.Instance.currentTournament;
        iconImage.sprite = tournamentDefinition.icon;
        nameText.text = tournamentDefinition.tournamentName;
        // Upcoming and active tournaments show a label plus the time-left string; finished ones
        // show the state name. Any other state keeps the previous status text.
        if (tournamentDefinition.state == GlobalTournamentManager.TournamentState.STARTS_SOON)
        {
            statusText.text = Utilities.GetTranslation("TOURNAMENT/TIME_TO_START") + ":\n";
            statusText.text += tournamentDefinition.timeLeftString;
        }
        else if (tournamentDefinition.state == GlobalTournamentManager.TournamentState.ACTIVE)
        {
            statusText.text = Utilities.GetTranslation("TOURNAMENT/TIME_LEFT") + ":\n";
            statusText.text += tournamentDefinition.timeLeftString;
        }
        else if (tournamentDefinition.state == GlobalTournamentManager.TournamentState.FINISHED)
        {
            statusText.text = tournamentDefinition.GetStateName();
        }
    }
}
