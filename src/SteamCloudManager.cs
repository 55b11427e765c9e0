using System.IO;
using Steamworks;
using UnityEngine;

// Copies the profile save files to Steam Remote Storage (called by SaveManager at quit). Needs a
// running Steam.
public class SteamCloudManager : MonoBehaviour
{
    public static SteamCloudManager Instance;

    void Awake()
    {
        // The last SteamCloudManager to wake becomes the instance.
        Instance = this;
    }

    public void FileWrite()
    {
        if (!SteamManager.Initialized)
            return;

        if (GlobalSettings.Instance == null || GlobalSettings.Instance.saveManager == null)
            return;

        SaveManager saveManager = GlobalSettings.Instance.saveManager;
        for (int i = 0; i < saveManager.profiles.Count; i++)
        {
            // The cloud file takes the profile prefix as its name; the local copy is
            // persistentDataPath/prefix.
            string fileName = saveManager.profiles[i].prefix;
            string path = Application.persistentDataPath + "/" + fileName;
            // Slots with no file on disk, such as empty ones, are skipped.
            if (!File.Exists(path))
                continue;

            byte[] data = File.ReadAllBytes(path);
            // A failed write is logged, and the remaining profiles are still written.
            if (!SteamRemoteStorage.FileWrite(fileName, data, data.Length))
            {
                Debug.LogError("SteamCloudManager FileWrite failed: " + fileName);
            }
        }
    }
}
