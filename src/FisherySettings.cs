using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The TOURNAMENT panel. From the fisheries it shows the local tournament window, where the finish
// condition, goal, number of players and duration are chosen into GlobalSettings'
// tournamentDefinition before the fishery loads; otherwise it shows the global tournament info.
public class FisherySettings : MonoBehaviour
{
    public GameObject globalTournamentInfoWindow;
    public GameObject playerTournamentWindow;

    [Header("Player tournament")]
    public Text fisheryNameText;
    public Dropdown finishConditionDropdown;
    public Dropdown goalTypeDropdown;
    public Slider nrOfPlayersSlider;
    public Slider durationSlider;
    public Slider goalAmountSlider;
    public Text nrOfPlayersText;
    public Text durationText;
    public Text goalAmountText;

    //-------------------------------------------------------
    void Awake()
    {
        if (finishConditionDropdown)
        {
            List<string> names = new List<string>();
            // Option index equals enum value, which SetFinishCondition and SetGoalType rely on
            // when casting the dropdown index.
            for (int i = 0; i < (int)TournamentManager.TournamentDefinition.FinishCondition.COUNT; i++)
            {
                names.Add(TournamentManager.TournamentDefinition.FinishConditionToString((TournamentManager.TournamentDefinition.FinishCondition)i));
            }
            finishConditionDropdown.ClearOptions();
            finishConditionDropdown.AddOptions(names);
        }
        if (goalTypeDropdown)
        {
            List<string> names = new List<string>();
            for (int i = 0; i < (int)TournamentManager.TournamentDefinition.GoalType.COUNT; i++)
            {
                names.Add(TournamentManager.TournamentDefinition.GoalTypeToString((TournamentManager.TournamentDefinition.GoalType)i));
            }
            goalTypeDropdown.ClearOptions();
            goalTypeDropdown.AddOptions(names);
        }
    }

    //-------------------------------------------------------
    public void ShowGlobalTournamentInfoWindow()
    {
        if (playerTournamentWindow) playerTournamentWindow.SetActive(false);
        if (globalTournamentInfoWindow) globalTournamentInfoWindow.SetActive(true);
    }

    //-------------------------------------------------------
    // The controls start from the last definition.
    public void ShowPlayerTournamentWindow()
    {
        if (globalTournamentInfoWindow) globalTournamentInfoWindow.SetActive(false);
        if (playerTournamentWindow) playerTournamentWindow.SetActive(true);

        if (!GlobalSettings.Instance)
        {
            // Without GlobalSettings the window still switches, but the controls keep whatever
            // they showed.
            return;
        }

        TournamentManager.TournamentDefinition definition = GlobalSettings.Instance.tournamentDefinition;
        // Assigning a different value raises the control's onValueChanged event.
        if (finishConditionDropdown) finishConditionDropdown.value = (int)definition.finishCondition;
        if (goalTypeDropdown) goalTypeDropdown.value = (int)definition.goalType;
        if (nrOfPlayersSlider) nrOfPlayersSlider.value = definition.nrOfPlayers;
        if (durationSlider) durationSlider.value = definition.duration;
        if (goalAmountSlider) goalAmountSlider.value = definition.goalAmount;

        if (fisheryNameText)
        {
            LevelsManager.FisheryDefinition fishery = GlobalSettings.Instance.levelsManager.GetCurrentFishery();
            fisheryNameText.text = fishery != null ? Utilities.GetTranslation(fishery.name) : string.Empty;
        }
        RefreshTexts();
    }

    //-------------------------------------------------------
    public void SetFinishCondition(int finishCondition)
    {
        // The clamp keeps an out-of-range index from becoming an undefined enum value.
        GetDefinition().finishCondition = (TournamentManager.TournamentDefinition.FinishCondition)Mathf.Clamp(finishCondition, 0, (int)TournamentManager.TournamentDefinition.FinishCondition.COUNT - 1);
        RefreshTexts();
    }

    //-------------------------------------------------------
    public void SetGoalType(int goalType)
    {
        GetDefinition().goalType = (TournamentManager.TournamentDefinition.GoalType)Mathf.Clamp(goalType, 0, (int)TournamentManager.TournamentDefinition.GoalType.COUNT - 1);
        RefreshTexts();
    }

    //-------------------------------------------------------
    // The local player counts as one of them.
    public void SetNrOfPlayers(float nrOfPlayers)
    {
        // Example: a slider value of 2.6 becomes 3 players; 0.4 rounds to 0 and is raised to 1.
        GetDefinition().nrOfPlayers = Mathf.Max(1, Mathf.RoundToInt(nrOfPlayers));
        RefreshTexts();
    }

    //-------------------------------------------------------
    // Minutes.
    public void SetDuration(float duration)
    {
        // Whole minutes, at least 1.
        GetDefinition().duration = Mathf.Max(1f, Mathf.Round(duration));
        RefreshTexts();
    }

    //-------------------------------------------------------
    // Fish for AMOUNT, kilograms for the weight goals.
    public void SetGoalAmount(float goalAmount)
    {
        GetDefinition().goalAmount = Mathf.Max(1f, Mathf.Round(goalAmount));
        RefreshTexts();
    }

    //-------------------------------------------------------
    public void RefreshTexts()
    {
        TournamentManager.TournamentDefinition definition = GetDefinition();
        if (nrOfPlayersText) nrOfPlayersText.text = definition.nrOfPlayers.ToString();
        // Minutes are turned into seconds for FormatTime; 15 minutes is passed as 900.
        if (durationText) durationText.text = Utilities.FormatTime(definition.duration * 60f, true);
        if (goalAmountText)
        {
            if (definition.goalType == TournamentManager.TournamentDefinition.GoalType.AMOUNT)
                goalAmountText.text = definition.goalAmount.ToString();
            else
                goalAmountText.text = UtilitiesUnits.GetWeightString(definition.goalAmount, "F0");
        }
    }

    //-------------------------------------------------------
    // Takes what the controls show and loads the fishery as a tournament.
    public void StartTournament()
    {
        if (!GlobalSettings.Instance)
        {
            return;
        }

        // The definition is read again from the controls, so it matches what is shown even when no
        // change event reached the setters.
        if (finishConditionDropdown) SetFinishCondition(finishConditionDropdown.value);
        if (goalTypeDropdown) SetGoalType(goalTypeDropdown.value);
        if (nrOfPlayersSlider) SetNrOfPlayers(nrOfPlayersSlider.value);
        if (durationSlider) SetDuration(durationSlider.value);
        if (goalAmountSlider) SetGoalAmount(goalAmountSlider.value);

        // Set before loading, so the fishery loads as a tournament.
        GlobalSettings.Instance.levelsManager.isTournament = true;
        MenuManager.Instance.LoadFishery();
    }

    //-------------------------------------------------------
    // For the game-mode button: the fishery list opens in tournament mode (it clears the mode when
    // it opens, so the mode is set after).
    public void ChooseTournament()
    {
        MenuManager.Instance.ChangeState(MenuManager.MenuState.LEVELS);
        GlobalSettings.Instance.levelsManager.isTournament = true;
    }

    //-------------------------------------------------------
    TournamentManager.TournamentDefinition GetDefinition()
    {
        if (GlobalSettings.Instance)
        {
            return GlobalSettings.Instance.tournamentDefinition;
        }
        // Without GlobalSettings the setters change a throwaway definition, and their changes are
        // lost.
        return new TournamentManager.TournamentDefinition();
    }
}
