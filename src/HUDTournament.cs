/*
 * Shows the tournament HUD: start prompts, a timer or goal line chosen by the finish condition,
 * and ranked player widgets filled from TournamentManager. Initialize must run first, because it
 * caches the manager that OnEnable checks before refreshing and it creates the four in-match
 * widgets. The finish list is refreshed from whatever widgets playerWidgetsFinish holds.
 */
using BitStrap;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class HUDTournament : MonoBehaviour
{
    [HideInInspector]
    public TournamentManager tournamentManager;

    public GameObject headerParent;

    public GameObject playersParent;

    public GameObject startInfoParent;
    public Text startInfoMaster;
    public Text startInfoGuest;

    public Text timerText;
    public Text goalText;

    [Space(10f)]
    public TournamentPlayerWidget playerWidgetPrefab;
    public Transform playerWidgetsParent;

    [Space(10f)]
    public TournamentPlayerWidget playerWidgetFinishPrefab;
    public Transform playerWidgetsFinishParent;

    public List<TournamentPlayerWidget> playerWidgets = new List<TournamentPlayerWidget>();
    public List<TournamentPlayerWidget> playerWidgetsFinish = new List<TournamentPlayerWidget>();

    /// <summary>
    /// Only a TIME finish shows the timer and only GOAL_FIRST shows the goal; other conditions hide
    /// both. Each call appends four more widgets.
    /// </summary>
    public void Initialize()
    {
        tournamentManager = GameController.Instance.tournamentManager;

        timerText.gameObject.SetActive(tournamentManager.tournamentDefinition.finishCondition == TournamentManager.TournamentDefinition.FinishCondition.TIME);
        goalText.gameObject.SetActive(tournamentManager.tournamentDefinition.finishCondition == TournamentManager.TournamentDefinition.FinishCondition.GOAL_FIRST);

        // The start prompts pulse their alpha towards 0.12 over 1.5 s, back and forth, without
        // end.
        LeanTween.alphaText(startInfoMaster.rectTransform, 0.12f, 1.5f).setLoopPingPong().setEaseInOutQuad();
        LeanTween.alphaText(startInfoGuest.rectTransform, 0.12f, 1.5f).setLoopPingPong().setEaseInOutQuad();

        for (int i = 0; i < 4; i++)
        {
            // Player widgets
            TournamentPlayerWidget playerWidget = Instantiate(playerWidgetPrefab, Vector3.zero, Quaternion.identity);
            playerWidget.transform.SetParent(playerWidgetsParent);
            // Scale is reset after reparenting, since SetParent keeps the world transform and may
            // leave a scale other than one.
            playerWidget.transform.localScale = Vector3.one;
            playerWidgets.Add(playerWidget);
        }
    }

    void OnEnable()
    {
        if (tournamentManager == null)
        {
            return;
        }
        // The goal amount is truncated to int here, so 2.75 is shown as 2.
        UpdateGoal((int)tournamentManager.tournamentDefinition.goalAmount);
        UpdatePlayerWidgets();
    }

    public void ShowPlayersParent(bool show)
    {
        playersParent.SetActive(show);
    }

    public void UpdateStartInfo()
    {
        // Before the start, the master client sees the master prompt and others see the guest
        // prompt; a master using VR controllers gets a prompt naming the quick menu.
        if (tournamentManager.tournamentStarted)
        {
            startInfoParent.SetActive(false);
        }
        else
        {
            startInfoParent.SetActive(true);
            startInfoMaster.enabled = PhotonNetwork.isMasterClient;
            startInfoGuest.enabled = ! PhotonNetwork.isMasterClient;

            if (VRManager.Instance.IsControllersInput() && PhotonNetwork.isMasterClient)
            {
                startInfoMaster.text = string.Format(Utilities.GetTranslation("TOURNAMENT/PRESS_TO_START_VR"), Utilities.GetTranslation("VR/QUICK_MENU"));
            }
        }
    }

    public void UpdateMultiplayerSettings()
    {
        timerText.gameObject.SetActive(tournamentManager.tournamentDefinition.finishCondition == TournamentManager.TournamentDefinition.FinishCondition.TIME);
        goalText.gameObject.SetActive(tournamentManager.tournamentDefinition.finishCondition == TournamentManager.TournamentDefinition.FinishCondition.GOAL_FIRST);
    }

    public void UpdateTime(float time)
    {
        // Skips formatting while the timer is hidden.
        if (!timerText.gameObject.activeSelf)
        {
            return;
        }

        timerText.text = Utilities.FormatTime(time, false);
    }

    public void UpdateGoal(int goal)
    {
        goalText.text = Utilities.GetTranslation("GUI/TOURNAMENTS_GOAL") + ": ";
        // Weight goals go through the weight formatter with two decimals; other goal types append
        // the raw integer.
        if (tournamentManager.tournamentDefinition.goalType == TournamentManager.TournamentDefinition.GoalType.WEIGHT_MAX ||
            tournamentManager.tournamentDefinition.goalType == TournamentManager.TournamentDefinition.GoalType.WEIGHT_SUM)
        {
            goalText.text += UtilitiesUnits.GetWeightString(goal, "F2");
        }
        else
        {
            goalText.text += goal;
        }
    }

    public void UpdatePlayerWidgets()
    {
        UpdateWidgets(playerWidgets);
    }

    public void UpdateFinishWidgets()
    {
        UpdateWidgets(playerWidgetsFinish);
    }

    /// <summary>
    /// Widget i gets rank i+1 and sortedPlayers[i] until either list runs out; leftover widgets get
    /// rank 0 and null, which clears them.
    /// </summary>
    public void UpdateWidgets(List<TournamentPlayerWidget> widgets)
    {
        for (int i = 0; i < tournamentManager.sortedPlayers.Count; i++)
        {
            if (i >= widgets.Count)
            {
                break;
            }
            widgets[i].RefreshWidget(i + 1, tournamentManager.sortedPlayers[i], tournamentManager.tournamentDefinition.goalType);
        }

        // Clear the rest
        for (int i = tournamentManager.sortedPlayers.Count; i < widgets.Count; i++)
        {
            widgets[i].RefreshWidget(0, null, tournamentManager.tournamentDefinition.goalType);
        }

        // When the player at currentPlayerPosition ranks below the visible slots, the last widget
        // is overwritten with that player: with 6 players, 4 widgets and position 5, the widgets
        // show ranks 1, 2, 3 and 6.
        if (tournamentManager.currentPlayerPosition >= widgets.Count)
        {
            widgets[widgets.Count - 1].RefreshWidget(tournamentManager.currentPlayerPosition + 1, tournamentManager.sortedPlayers[tournamentManager.currentPlayerPosition], tournamentManager.tournamentDefinition.goalType);
        }
    }
}
