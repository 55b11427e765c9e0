using System.Collections.Generic;
using BitStrap;
using UnityEngine;
using UnityEngine.UI;

// The PROFILES panel: one widget per save slot; a slot is created with a name and a difficulty,
// selected (loaded), renamed, given another difficulty or deleted. Choosing a profile goes on to
// the fishery list.
public class ProfilesScreen : MonoBehaviour
{
    /// <summary>
    /// Each state name also forms the translation keys "GUI/PROFILES_" + state and
    /// "GUI/PROFILES_DIFFICULTY_INFO_" + difficulty, so renaming a value changes which texts are
    /// looked up.
    /// </summary>
    public enum ProfilesState
    {
        SELECT,
        CREATE,
        RENAME,
        DIFFICULTY,
        DELETE
    }

    #region Variables

    // One widget per save slot, in slot order.
    public List<ProfileWidget> profileWidgets = new List<ProfileWidget>();

    [Header("Windows")]
    public GameObject selectWindow;
    public GameObject editWindow;
    public GameObject nameParent;
    public GameObject difficultyParent;
    public GameObject deleteWindow;

    [Header("Edit")]
    public Text editTitleText;
    public InputField nameInputField;
    public Dropdown difficultyDropdown;
    public Text difficultyInfoText;
    public Text infoText;

    [Header("Delete")]
    public Text deleteInfoText;

    [ReadOnly]
    public ProfilesState currentState = ProfilesState.SELECT;
    /// <summary>
    /// -1 until a slot is chosen by create, delete, rename or difficulty.
    /// </summary>
    [ReadOnly]
    public int chosenProfile = -1;
    [ReadOnly]
    public PlayerSettingsMy.Difficulty chosenDifficulty = PlayerSettingsMy.Difficulty.CASUAL;

    #endregion

    #region Unity functions

    //-------------------------------------------------------
    void Awake()
    {
        // The options must stay in the Difficulty enum's order, because the dropdown index is cast
        // straight to Difficulty in SetDifficulty and Accept.
        if (difficultyDropdown)
        {
            List<string> names = new List<string>();
            names.Add(PlayerSettingsMy.GetDifficultyTranslation(PlayerSettingsMy.Difficulty.CASUAL));
            names.Add(PlayerSettingsMy.GetDifficultyTranslation(PlayerSettingsMy.Difficulty.SIMULATOR));
            names.Add(PlayerSettingsMy.GetDifficultyTranslation(PlayerSettingsMy.Difficulty.SANDBOX));
            difficultyDropdown.ClearOptions();
            difficultyDropdown.AddOptions(names);
        }
    }

    //-------------------------------------------------------
    void OnEnable()
    {
        // Opening the panel always starts on the slot list and drops any half-finished edit.
        ChangeState(ProfilesState.SELECT);
    }

    #endregion

    #region States

    //-------------------------------------------------------
    public void ChangeState(ProfilesState newState)
    {
        currentState = newState;

        bool edit = newState == ProfilesState.CREATE || newState == ProfilesState.RENAME || newState == ProfilesState.DIFFICULTY;
        if (selectWindow) selectWindow.SetActive(newState == ProfilesState.SELECT);
        if (editWindow) editWindow.SetActive(edit);
        if (nameParent) nameParent.SetActive(newState == ProfilesState.CREATE || newState == ProfilesState.RENAME);
        if (difficultyParent) difficultyParent.SetActive(newState == ProfilesState.CREATE || newState == ProfilesState.DIFFICULTY);
        if (deleteWindow) deleteWindow.SetActive(newState == ProfilesState.DELETE);
        // Cleared so that a warning from GetEnteredName does not carry over into the next window.
        if (infoText) infoText.text = string.Empty;

        if (editTitleText && edit)
        {
            editTitleText.text = Utilities.GetTranslation("GUI/PROFILES_" + newState);
        }

        if (newState == ProfilesState.DELETE && deleteInfoText)
        {
            // This relies on DeleteProfile having set chosenProfile before it switched to this
            // state.
            deleteInfoText.text = Utilities.GetTranslation("GUI/PROFILES_DELETE_INFO") + " " + GetSaveManager().GetProfile(chosenProfile).playerName;
        }

        if (newState == ProfilesState.CREATE || newState == ProfilesState.DIFFICULTY)
        {
            // currentState is already set at this point, so in DIFFICULTY the extra change warning
            // is added to the info text.
            SetDifficulty((int)chosenDifficulty);
        }

        if (newState == ProfilesState.SELECT)
        {
            RefreshWidgets();
        }
    }

    //-------------------------------------------------------
    // Each widget shows its slot: name, difficulty and level of a created profile, or an empty
    // slot without the delete button.
    public void RefreshWidgets()
    {
        SaveManager saveManager = GetSaveManager();
        if (saveManager == null)
        {
            return;
        }

        // The loaded profile's entry is first updated from the player settings, so its widget
        // shows the current difficulty and level.
        if (saveManager.isProfileLoaded)
        {
            UpdateProfileInfo(saveManager.currentProfileId);
        }

        // The loop is bounded by both counts: widgets beyond the slot count stay as they are, and
        // slots without a widget are not shown.
        for (int i = 0; i < profileWidgets.Count && i < saveManager.nrOfProfiles; i++)
        {
            ProfileWidget widget = profileWidgets[i];
            SaveManager.PlayerProfile profile = saveManager.GetProfile(i);
            bool created = profile.wasCreated;

            if (widget.lblProfileName)
            {
                widget.lblProfileName.text = created ? profile.playerName : Utilities.GetTranslation("GUI/PROFILES_NEW_PROFILE");
            }
            if (widget.lblDifficulty)
            {
                widget.lblDifficulty.text = created ? PlayerSettingsMy.GetDifficultyTranslation(profile.difficulty) : string.Empty;
                // Casual uses colour 1, simulator colour 2 and any other difficulty colour 0. If
                // the widget has too few colours, the label keeps its colour.
                int colorId = profile.difficulty == PlayerSettingsMy.Difficulty.CASUAL ? 1 : (profile.difficulty == PlayerSettingsMy.Difficulty.SIMULATOR ? 2 : 0);
                if (colorId < widget.difficultyColors.Length)
                {
                    widget.lblDifficulty.color = widget.difficultyColors[colorId];
                }
            }
            if (widget.lblLevel)
            {
                widget.lblLevel.text = created ? profile.playerLevel.ToString() : string.Empty;
                widget.lblLevel.gameObject.SetActive(created);
            }
            if (widget.lblLevelLabel)
            {
                widget.lblLevelLabel.gameObject.SetActive(created);
            }
            if (widget.btnDelete)
            {
                widget.btnDelete.gameObject.SetActive(created);
            }
        }
    }

    #endregion

    #region UI handlers

    //-------------------------------------------------------
    // A created slot is loaded and the game goes on to the fisheries; an empty one asks for a
    // new profile.
    public void SelectProfile(int profileId)
    {
        SaveManager saveManager = GetSaveManager();
        if (saveManager == null || profileId < 0 || profileId >= saveManager.nrOfProfiles)
        {
            return;
        }

        // Choosing an empty slot opens the create window for it.
        if (!saveManager.GetProfile(profileId).wasCreated)
        {
            CreateProfile(profileId);
            return;
        }

        saveManager.SelectProfile(profileId);
        // tempDifficulty is copied after SelectProfile, so it matches the difficulty that was just
        // loaded.
        GlobalSettings.Instance.playerSettings.tempDifficulty = GlobalSettings.Instance.playerSettings.difficulty;
        FinishLoading();
    }

    //-------------------------------------------------------
    public void CreateProfile(int profileId)
    {
        SaveManager saveManager = GetSaveManager();
        if (saveManager == null || profileId < 0 || profileId >= saveManager.nrOfProfiles)
        {
            return;
        }

        chosenProfile = profileId;
        // A new profile starts as casual, with the platform's profile name filled in.
        chosenDifficulty = PlayerSettingsMy.Difficulty.CASUAL;
        if (nameInputField)
        {
            nameInputField.text = GlobalSettings.Instance.GetPlatformProfileName();
        }
        ChangeState(ProfilesState.CREATE);
    }

    //-------------------------------------------------------
    // Asks first; Accept deletes.
    public void DeleteProfile(int profileId)
    {
        SaveManager saveManager = GetSaveManager();
        // Empty slots cannot be deleted, so no confirmation opens for them.
        if (saveManager == null || profileId < 0 || profileId >= saveManager.nrOfProfiles || !saveManager.GetProfile(profileId).wasCreated)
        {
            return;
        }

        chosenProfile = profileId;
        ChangeState(ProfilesState.DELETE);
    }

    //-------------------------------------------------------
    public void RenameProfile()
    {
        SaveManager saveManager = GetSaveManager();
        if (saveManager == null || !saveManager.isProfileLoaded)
        {
            return;
        }

        chosenProfile = saveManager.currentProfileId;
        if (nameInputField)
        {
            nameInputField.text = saveManager.GetCurrentProfile().playerName;
        }
        ChangeState(ProfilesState.RENAME);
    }

    //-------------------------------------------------------
    // A new difficulty starts the profile over, as a new profile of that difficulty would.
    public void DifficultyLevelChange()
    {
        SaveManager saveManager = GetSaveManager();
        if (saveManager == null || !saveManager.isProfileLoaded)
        {
            return;
        }

        chosenProfile = saveManager.currentProfileId;
        // The window opens on the current difficulty, so accepting without a change resets
        // nothing.
        chosenDifficulty = GlobalSettings.Instance.playerSettings.difficulty;
        ChangeState(ProfilesState.DIFFICULTY);
    }

    //-------------------------------------------------------
    // For difficulty buttons, or the dropdown's value.
    public void SetDifficulty(int difficulty)
    {
        // The clamp assumes the enum runs contiguously from 0 to SANDBOX. For example, 7 becomes
        // SANDBOX and -1 becomes CASUAL.
        chosenDifficulty = (PlayerSettingsMy.Difficulty)Mathf.Clamp(difficulty, 0, (int)PlayerSettingsMy.Difficulty.SANDBOX);
        // Setting the value raises onValueChanged only when the value actually changes, so a
        // dropdown wired to this method does not call it again endlessly.
        if (difficultyDropdown && difficultyDropdown.value != (int)chosenDifficulty)
        {
            difficultyDropdown.value = (int)chosenDifficulty;
        }
        if (difficultyInfoText)
        {
            difficultyInfoText.text = Utilities.GetTranslation("GUI/PROFILES_DIFFICULTY_INFO_" + chosenDifficulty);
            if (currentState == ProfilesState.DIFFICULTY)
            {
                difficultyInfoText.text += "\n" + Utilities.GetTranslation("GUI/PROFILES_DIFFICULTY_CHANGE_INFO");
            }
        }
    }

    //-------------------------------------------------------
    // Confirms the open window.
    public void Accept()
    {
        SaveManager saveManager = GetSaveManager();
        if (saveManager == null)
        {
            return;
        }
        PlayerSettingsMy playerSettings = GlobalSettings.Instance.playerSettings;

        if (difficultyDropdown && (currentState == ProfilesState.CREATE || currentState == ProfilesState.DIFFICULTY))
        {
            // On accept the dropdown wins over any difficulty set earlier by a button.
            chosenDifficulty = (PlayerSettingsMy.Difficulty)difficultyDropdown.value;
        }

        switch (currentState)
        {
            case ProfilesState.CREATE:
                {
                    string playerName = GetEnteredName();
                    // An empty name keeps the window open; GetEnteredName has already shown the
                    // warning.
                    if (playerName == string.Empty)
                    {
                        return;
                    }

                    playerSettings.tempDifficulty = chosenDifficulty;
                    saveManager.CreateProfile(chosenProfile, playerName);
                    saveManager.SelectProfile(chosenProfile);
                    // The slot may have held a deleted profile, so it starts from the start
                    // values whatever SelectProfile loaded.
                    saveManager.Reset();
                    saveManager.Load();
                    FinishLoading();
                    break;
                }
            case ProfilesState.RENAME:
                {
                    string playerName = GetEnteredName();
                    if (playerName == string.Empty)
                    {
                        return;
                    }

                    saveManager.RenameProfile(playerName);
                    BackAfterEdit();
                    break;
                }
            case ProfilesState.DIFFICULTY:
                {
                    // Picking the same difficulty keeps the progress; only a real change resets
                    // the profile.
                    if (chosenDifficulty != playerSettings.difficulty)
                    {
                        playerSettings.tempDifficulty = chosenDifficulty;
                        saveManager.Reset();
                        saveManager.Load();
                    }
                    BackAfterEdit();
                    break;
                }
            case ProfilesState.DELETE:
                {
                    // The loaded profile is remembered before the delete, because the delete
                    // resets the data in memory.
                    int loadedProfile = saveManager.isProfileLoaded ? saveManager.currentProfileId : -1;
                    saveManager.DeleteProfile(chosenProfile);

                    // Deleting resets the data in memory; another loaded profile is read back.
                    if (loadedProfile >= 0 && loadedProfile != chosenProfile)
                    {
                        saveManager.SelectProfile(loadedProfile);
                    }
                    else
                    {
                        // Either the deleted profile was the loaded one or none was loaded, so no
                        // profile counts as loaded now.
                        saveManager.isProfileLoaded = false;
                    }
                    ChangeState(ProfilesState.SELECT);
                    break;
                }
            default:
                break;
        }
    }

    //-------------------------------------------------------
    public void Cancel()
    {
        SaveManager saveManager = GetSaveManager();
        // Rename and difficulty go back to the panel they came from. Create, delete, or having no
        // loaded profile return to the slot list.
        if ((currentState == ProfilesState.RENAME || currentState == ProfilesState.DIFFICULTY) && saveManager && saveManager.isProfileLoaded)
        {
            BackAfterEdit();
        }
        else
        {
            ChangeState(ProfilesState.SELECT);
        }
    }

    #endregion

    #region Helpers

    //-------------------------------------------------------
    SaveManager GetSaveManager()
    {
        return GlobalSettings.Instance ? GlobalSettings.Instance.saveManager : null;
    }

    //-------------------------------------------------------
    string GetEnteredName()
    {
        // Trimmed, so a name made only of spaces counts as empty.
        string playerName = nameInputField ? nameInputField.text.Trim() : string.Empty;
        if (playerName == string.Empty && infoText)
        {
            infoText.text = Utilities.GetTranslation("GUI/PROFILES_NAME_EMPTY");
        }
        return playerName;
    }

    //-------------------------------------------------------
    // The slot list keeps what LoadProfiles read at start; the loaded profile's difficulty and
    // level come from the player settings.
    void UpdateProfileInfo(int profileId)
    {
        SaveManager saveManager = GetSaveManager();
        if (saveManager == null || profileId < 0 || profileId >= saveManager.nrOfProfiles)
        {
            return;
        }

        SaveManager.PlayerProfile profile = saveManager.GetProfile(profileId);
        profile.difficulty = GlobalSettings.Instance.playerSettings.difficulty;
        profile.playerLevel = GlobalSettings.Instance.playerSettings.playersLevel;
    }

    //-------------------------------------------------------
    void FinishLoading()
    {
        SaveManager saveManager = GetSaveManager();
        // Set before RefreshWidgets, which updates the loaded profile's entry only while this flag
        // is true.
        saveManager.isProfileLoaded = true;
        UpdateProfileInfo(saveManager.currentProfileId);
        RefreshWidgets();

        if (MenuManager.Instance)
        {
            MenuManager.Instance.ChangeState(MenuManager.MenuState.LEVELS);
        }
    }

    //-------------------------------------------------------
    // Rename and difficulty are reached from other panels: the menu goes back there.
    void BackAfterEdit()
    {
        UpdateProfileInfo(GetSaveManager().currentProfileId);
        RefreshWidgets();

        MenuManager menuManager = MenuManager.Instance;
        if (menuManager == null)
        {
            // Without a MenuManager this panel stays open on its list.
            ChangeState(ProfilesState.SELECT);
            return;
        }

        // UNKNOWN or PROFILES would lead back here or nowhere, so both fall back to the fishery
        // list.
        MenuManager.MenuState back = menuManager.prevState;
        if (back == MenuManager.MenuState.UNKNOWN || back == MenuManager.MenuState.PROFILES)
        {
            back = MenuManager.MenuState.LEVELS;
        }
        menuManager.ChangeState(back);
    }

    #endregion
}
