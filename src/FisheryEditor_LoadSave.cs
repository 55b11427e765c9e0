using System.IO;
using LE_LevelEditor.Extensions;
using LE_LevelEditor.Extensions.Basic;
using UnityEngine;

// Saving and loading of a fishery made in the fishery editor: the level editor's save and load
// delegates write and read one level file (level data and meta data) in the EDITOR_LEVELS folder of
// the profile data, the folder SaveManager backs up.
public static class FisheryEditor_LoadSave
{
    private const string SAVE_FOLDER = "EDITOR_LEVELS";
    private const string LEVEL_FILE_NAME = "level";

    public static string GetSaveFolderPath()
    {
        return Path.Combine(Application.persistentDataPath, SAVE_FOLDER);
    }

    private static string GetLevelFilePath()
    {
        return Path.Combine(GetSaveFolderPath(), LEVEL_FILE_NAME + ".txt");
    }

    // The load hands over { level data, meta data }, or null when nothing was saved yet.
    public static void Init()
    {
        LE_ExtensionInterface.Save.Delegate = (p_sender, p_levelData, p_levelMeta, p_removedDuplicatesCount) =>
        {
            LE_FileSelectionHelpers.SaveLevel(GetLevelFilePath(), Path.Combine(GetSaveFolderPath(), LEVEL_FILE_NAME + ".png"),
                p_levelData, p_levelMeta, p_removedDuplicatesCount);
        };
        LE_ExtensionInterface.Load.Delegate = (p_sender, p_onLoaded, p_isReload) =>
        {
            p_onLoaded(LE_FileSelectionHelpers.LoadLevel(GetLevelFilePath()));
        };
    }
}
