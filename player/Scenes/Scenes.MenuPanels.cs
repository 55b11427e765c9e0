using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The contents of the menu panels the start's jobs go through: PROFILES (ProfilesScreen), LEVELS
/// (FisheryManager), HELP (HelpManager) and DLC (DLCWindow).
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// One widget per save slot ("Profile1".."Profile5": click to load it, or to create a profile
    /// in an empty slot), the edit window ("ProfileName", "Difficulty", "Accept", "Cancel") and the
    /// delete window ("ConfirmDelete", "CancelDelete").
    /// </summary>
    static void BuildProfilesPanel(GameObject panel)
    {
        ProfilesScreen screen = panel.AddComponent<ProfilesScreen>();

        screen.selectWindow = Child(panel, "SelectWindow");
        // Five slots, fixed: profileWidgets[0..4] match slots 0..4, named "Profile1".."Profile5".
        for (int i = 0; i < 5; i++)
        {
            // A copy per pass: a for loop shares one i, so capturing it would make every button
            // select slot 5.
            int slot = i;
            string name = "Profile" + (i + 1);
            // No caption: the labels below carry the slot's text.
            Button slotButton = MakeButton(screen.selectWindow, name, string.Empty, () => screen.SelectProfile(slot));
            ProfileWidget widget = slotButton.gameObject.AddComponent<ProfileWidget>();
            widget.lblProfileName = Label(slotButton.gameObject, name + "Name");
            widget.lblDifficulty = Label(slotButton.gameObject, name + "Difficulty");
            widget.lblLevelLabel = Label(slotButton.gameObject, name + "LevelLabel", "Level");
            widget.lblLevel = Label(slotButton.gameObject, name + "Level");
            widget.btnDelete = MakeButton(slotButton.gameObject, "Delete" + name, "Delete", () => screen.DeleteProfile(slot));
            widget.difficultyColors = new Color[] { Color.red, Color.green, Color.yellow };
            screen.profileWidgets.Add(widget);
        }

        screen.editWindow = Child(panel, "EditWindow", false);
        screen.editTitleText = Label(screen.editWindow, "EditTitle");
        screen.nameParent = Child(screen.editWindow, "NameParent");
        screen.nameInputField = TextField(screen.nameParent, "ProfileName");
        // InputField stops typing at 20 characters; 0 would mean no limit.
        screen.nameInputField.characterLimit = 20;
        screen.difficultyParent = Child(screen.editWindow, "DifficultyParent");
        screen.difficultyDropdown = Choice(screen.difficultyParent, "Difficulty", screen.SetDifficulty);
        screen.difficultyInfoText = Label(screen.difficultyParent, "DifficultyInfo");
        screen.infoText = Label(screen.editWindow, "EditInfo");
        // The delete window's buttons below call the same Accept and Cancel as these.
        MakeButton(screen.editWindow, "Accept", "OK", screen.Accept);
        MakeButton(screen.editWindow, "Cancel", "Cancel", screen.Cancel);

        screen.deleteWindow = Child(panel, "DeleteWindow", false);
        screen.deleteInfoText = Label(screen.deleteWindow, "DeleteInfo");
        MakeButton(screen.deleteWindow, "ConfirmDelete", "Delete", screen.Accept);
        MakeButton(screen.deleteWindow, "CancelDelete", "Cancel", screen.Cancel);
    }

    /// <summary>
    /// The fishery list: "PrevFishery"/"NextFishery", the fishery's texts, "BuyLicence", the game
    /// type ("GameType": 0 local, 1..3 online) and "Play"; the DLC info with "BuyDLC"/"RateDLC".
    /// </summary>
    static void BuildLevelsPanel(MenuManager menu, GameObject panel)
    {
        FisheryManager fisheries = panel.AddComponent<FisheryManager>();
        Label(panel, "PlayerName").gameObject.AddComponent<ProfileName>();
        MakeButton(panel, "ChangeProfile", "Profiles", menu.ChangeProfile);
        // ChangeMission(false) steps back and true steps forward.
        MakeButton(panel, "PrevFishery", "<", () => fisheries.ChangeMission(false));
        MakeButton(panel, "NextFishery", ">", () => fisheries.ChangeMission(true));

        fisheries.thumbnail = Picture(panel, "Thumbnail");
        fisheries.fisheryNrText = Label(panel, "FisheryNr");
        fisheries.fisheryNameText = Label(panel, "FisheryName");
        fisheries.fisheryDescriptionText = Label(panel, "FisheryDescription");
        fisheries.fisheryDescriptionText.gameObject.AddComponent<FixLineBreaks>();
        fisheries.fisherySoonText = Label(panel, "FisherySoon");
        fisheries.fisherySoonText.gameObject.SetActive(false);
        fisheries.fisheryFishSpeciesText = Label(panel, "FisherySpecies");
        fisheries.fisheryLocationText = Label(panel, "FisheryLocation");
        fisheries.fisheryHasRequirementsText = Label(panel, "FisheryRequirements");
        fisheries.fisheryLockedText = Label(panel, "FisheryLocked", "Locked");
        fisheries.fisheryEntryLicencesText = Label(panel, "FisheryLicences");
        fisheries.fisheryLevelText = Label(panel, "FisheryLevel");

        fisheries.btnBuyLicence = MakeButton(panel, "BuyLicence", "Buy licence", () => fisheries.BuyEntry(true));
        // Declared first because the dropdown's callback refers to it; it is set only after Choice
        // returns, so Choice must not fire the callback while building, or gameType is still null.
        BTN_MultiplayerType gameType = null;
        fisheries.gameTypeDropdown = Choice(panel, "GameType", value => gameType.UpdateValue());
        gameType = fisheries.gameTypeDropdown.gameObject.AddComponent<BTN_MultiplayerType>();
        fisheries.btnMissionPlay = MakeButton(panel, "Play", "Play", menu.CheckTournament);

        fisheries.dlcInfoParent = Child(panel, "DLCInfo");
        fisheries.dlcBanner = Picture(fisheries.dlcInfoParent, "DLCBanner");
        MakeButton(fisheries.dlcInfoParent, "BuyDLC", "Buy DLC", fisheries.BuyDLC);
        // RateDLC hangs off the panel, not DLCInfo, so hiding DLCInfo hides BuyDLC but not
        // RateDLC.
        fisheries.btnRateDLC = MakeButton(panel, "RateDLC", "Rate DLC", fisheries.RateDLC);
    }

    /// <summary>Two help pages with "HelpPrev"/"HelpNext", and "ShowMap" (in a fishery).</summary>
    static void BuildHelpPanel(GameObject panel)
    {
        HelpManager help = panel.AddComponent<HelpManager>();
        HelpWindow first = Child<HelpWindow>(panel, "HelpPage1");
        Label(first.gameObject, "HelpPage1Text", "HELP/PAGE_1");
        HelpWindow second = Child<HelpWindow>(panel, "HelpPage2");
        Label(second.gameObject, "HelpPage2Text", "HELP/PAGE_2");
        // Linked both ways; page 1 has no prevWindow and page 2 no nextWindow.
        first.nextWindow = second;
        second.prevWindow = first;

        // No action here: the click goes to HelpButton.Click once helpManager is set, below.
        help.prevButton = MakeButton(panel, "HelpPrev", "<", null).gameObject.AddComponent<HelpButton>();
        help.nextButton = MakeButton(panel, "HelpNext", ">", null).gameObject.AddComponent<HelpButton>();
        foreach (HelpButton button in new[] { help.prevButton, help.nextButton })
        {
            button.helpManager = help;
            button.GetComponent<Button>().onClick.AddListener(button.Click);
        }

        // The fishery's map over the level (MenuManager.ShowMap); the main menu has no map.
        MakeButton(panel, "ShowMap", "Map", () => { if (MapController.Instance) MenuManager.Instance.ShowMap(true); });
    }

    /// <summary>The DLC window: its texts, "BuyDLCWindow" and "DLCBack".</summary>
    static void BuildDLCPanel(GameObject panel)
    {
        DLCWindow window = panel.AddComponent<DLCWindow>();
        window.dlcHeader = Label(panel, "DLCHeader");
        window.dlcName = Label(panel, "DLCName");
        window.dlcDescription = Label(panel, "DLCDescription");
        window.dlcDescriptionFisheries = Label(panel, "DLCFisheries");
        window.dlcDescriptionSpecies = Label(panel, "DLCSpecies");
        window.dlcDescriptionBoat = Label(panel, "DLCBoat");
        window.dlcIcon = Picture(panel, "DLCIcon");
        // Only the buy button is kept on the window; Back just calls BackButton.
        window.buyButton = MakeButton(panel, "BuyDLCWindow", "Buy", window.BuyDLC);
        MakeButton(panel, "DLCBack", "Back", window.BackButton);
    }
}
