/*
 * Fills a dropdown with four translated game-mode entries and keeps the selected index in step
 * with three flags on the shared levels manager. InitList runs on Start and on every enable. It
 * rebuilds the options and reads the flags into the index. UpdateValue does the reverse and writes
 * the flags from the index.
 */
using UnityEngine;
using UnityEngine.UI;

public class BTN_MultiplayerType : MonoBehaviour {

    Dropdown dropdown;
    LevelsManager levelsManager;

    void Start () {
        InitList();
    }

    void OnEnable()
    {
        InitList();
    }

    void InitList()
    {
        dropdown = gameObject.GetComponent<Dropdown>();
        // Clearing first stops repeated enables from stacking duplicate entries. The add order
        // fixes the index mapping: 0 is not multiplayer, 1 is multiplayer without
        // multiAnyLanguage, 2 is with multiAnyLanguage, and 3 is a private room.
        dropdown.options.Clear();
        dropdown.options.Capacity = 0;
        dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("MULTIPLAYER/GAME_LOCAL")));
        dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("MULTIPLAYER/GAME_MULTI_LANG")));
        dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("MULTIPLAYER/GAME_MULTI_ANY")));
        dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("MULTIPLAYER/GAME_MULTI_PRIVATE")));
        dropdown.RefreshShownValue();
        
        // Without global settings or their render settings, the entries are still shown but the
        // index is not touched and levelsManager stays unset.
        if (!GlobalSettings.Instance || !GlobalSettings.Instance.renderSettings)
        {
            return;
        }
        
        levelsManager = GlobalSettings.Instance.levelsManager;

        // In the fishery editor the index is forced to 0 even when the multiplayer flag is set.
        if (!levelsManager.isMultiplayer || FisheryEditor.Instance)
        {
            dropdown.value = 0;
        }
        else
        {
            // The private room is checked first, so it wins over the language flag: isMultiplayer
            // and multiPrivateRoom true with multiAnyLanguage false still gives 3.
            if (levelsManager.isMultiplayer && levelsManager.multiPrivateRoom)
            {
                dropdown.value = 3;
            }
            else if (levelsManager.isMultiplayer && !levelsManager.multiAnyLanguage)
            {
                dropdown.value = 1;
            }
            else if (levelsManager.isMultiplayer && levelsManager.multiAnyLanguage)
            {
                dropdown.value = 2;
            }
        }

        // In the fishery editor the local value just set is applied, now that levelsManager is
        // known.
        if (FisheryEditor.Instance)
        {
            UpdateValue();
        }
    }

    /// <summary>
    /// Index 0 only clears isMultiplayer and leaves the other two flags as they were. Index 3 also
    /// sets multiAnyLanguage, and InitList maps that state back to 3.
    /// </summary>
    public void UpdateValue()
    {
        if (!GlobalSettings.Instance)
        {
            return;
        }

        if (dropdown.value == 0)
        {
            levelsManager.isMultiplayer = false;
        }
        else if (dropdown.value == 1)
        {
            levelsManager.isMultiplayer = true;
            levelsManager.multiAnyLanguage = false;
            levelsManager.multiPrivateRoom = false;
        }
        else if (dropdown.value == 2)
        {
            levelsManager.isMultiplayer = true;
            levelsManager.multiAnyLanguage = true;
            levelsManager.multiPrivateRoom = false;
        }
        else if (dropdown.value == 3)
        {
            levelsManager.isMultiplayer = true;
            levelsManager.multiAnyLanguage = true;
            levelsManager.multiPrivateRoom = true;
        }
    }
}
