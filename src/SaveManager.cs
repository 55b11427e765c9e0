/*
 * Keeps a fixed number of player profile slots, each stored under its own ES2 key, and drives
 * save, load and reset of the game's managers for whichever slot is current. Awake first rebuilds
 * the slot list from disk, then copies qualifying save files into a BACKUPS folder, then restores
 * the last used slot index from ObscuredPrefs. Other managers write into the current slot's key
 * through GetCurrentProfilePrefix, so currentProfileId has to be set by SelectProfile or
 * DeleteProfile before Save, Load or Reset run. Read and IsSaveFileConsistent are shared helpers
 * for those managers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BitStrap;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public partial class SaveManager : MonoBehaviour
{
	/// <summary>
	/// Metadata for one slot; prefix is both the ES2 key and the file name under
	/// persistentDataPath, so the two stay in step.
	/// </summary>
	[System.Serializable]
	public class PlayerProfile
	{
		public int id;
		public string prefix = "PROFILE_";
		public string playerName = string.Empty;
		public bool wasCreated;
		public PlayerSettingsMy.Difficulty difficulty;
		public int playerLevel;
	}

	public bool isProfileLoaded;
	public int lastUsedProfile;
	public List<PlayerProfile> profiles = new List<PlayerProfile>();
	/// <summary>
	/// -1 means no slot is selected: GetCurrentProfilePrefix then returns an empty key, while
	/// GetCurrentProfile would throw.
	/// </summary>
	public int currentProfileId = -1;
	/// <summary>
	/// Every loop over profiles runs up to this count, and LoadProfiles builds the list with
	/// exactly this many entries.
	/// </summary>
	public int nrOfProfiles = 5;
	public string firstLangugeSaved = string.Empty;

	//--------------------------------------------------------------------------
	void Awake()
	{
		// Must come before MakeBackup, which indexes the profiles list that LoadProfiles fills.
		LoadProfiles();

		CreateBackupFolder();
		MakeBackup();

		lastUsedProfile = ObscuredPrefs.GetInt("lastUsedProfile", 0);
	}

	//--------------------------------------------------------------------------
	void OnApplicationQuit()
	{
		if(SteamCloudManager.Instance)
		{
			SteamCloudManager.Instance.FileWrite();
		}
	}

	//-------------------------------------------------------
	public void CreateProfile(int profileId, string playerName)
	{
		// Indexes the list directly, so profileId must be 0..nrOfProfiles-1; SaveProfiles then
		// writes this slot because wasCreated is now true.
		profiles[profileId].playerName = playerName;
		profiles[profileId].wasCreated = true;

		SaveProfiles();
	}

	//-------------------------------------------------------
	public void RenameProfile(string playerName)
	{
		// Needs a selected slot; the new name is also pushed into player settings so the running
		// game shows it.
		GetCurrentProfile().playerName = playerName;
		GetCurrentProfile().wasCreated = true;

		GlobalSettings.Instance.playerSettings.playersName = GetCurrentProfile().playerName;

		SaveProfiles();
	}

	//-------------------------------------------------------
	public void DeleteProfile(int profileId)
	{
		// Selects the slot first so Reset, which makes the managers reset and in some cases save
		// under the current prefix, touches this slot's data. SaveProfiles then deletes the key,
		// because wasCreated is now false.
		currentProfileId = profileId;
		profiles[profileId].playerName = string.Empty;
		profiles[profileId].wasCreated = false;

		Reset();
		SaveProfiles();
	}

	//-------------------------------------------------------
	public void ResetProfile(int profileId)
	{
	}

	//-------------------------------------------------------
	public void SelectProfile(int profileId)
	{
		// Reloads only when the slot changes and persists it as last used; reselecting the current
		// slot just refreshes the player name.
		if(currentProfileId != profileId)
		{
			currentProfileId = profileId;
			lastUsedProfile = profileId;
			ObscuredPrefs.SetInt("lastUsedProfile", lastUsedProfile);
			Load();
		}

		GlobalSettings.Instance.playerSettings.playersName = GetCurrentProfile().playerName;
	}

	//-------------------------------------------------------
	public void SaveProfiles()
	{
		for(int i = 0; i < nrOfProfiles; i++)
		{
			// Created slots get their name and flag written under their key. Any other slot has
			// its key deleted, which also discards whatever other managers stored there.
			if(profiles[i].wasCreated)
			{
				using(ES2Writer writer = ES2Writer.Create(profiles[i].prefix))
				{
					writer.Write(profiles[i].playerName, "playerName");
					writer.Write(profiles[i].wasCreated, "wasCreated");
					writer.Save();
				}
			}
			else
			{
				if(ES2.Exists(profiles[i].prefix))
				{
					ES2.Delete(profiles[i].prefix);
				}
			}
		}
	}

	//-------------------------------------------------------
	public void LoadProfiles()
	{
		// Builds fresh empty slots first, so every index below nrOfProfiles exists even when no
		// save file does.
		profiles.Clear();

		for(int i = 0; i < nrOfProfiles; i++)
		{
			var profile = new PlayerProfile();
			profile.id = i;
			profile.prefix = "PROFILE_" + i;
			profile.playerName = string.Empty;
			profile.wasCreated = false;
			profiles.Add(profile);
		}

		for(int i = 0; i < nrOfProfiles; i++)
		{
			var currentProfile = profiles[i];
			currentProfile.id = i;
			currentProfile.prefix = "PROFILE_" + i;

			var path = Application.persistentDataPath + "/" + currentProfile.prefix;
			// A zero-length file is deleted so ES2.Exists reports no save and the slot comes up
			// empty.
			if(File.Exists(path))
			{
				var bytes = File.ReadAllBytes(path);
				if(bytes.Length == 0)
				{
					File.Delete(path);
				}
			}

			if(ES2.Exists(currentProfile.prefix))
			{
				using(ES2Reader reader = ES2Reader.Create(currentProfile.prefix))
				{
					// If probing the reader throws, the file is deleted and the slot is shown as
					// not created under a marker name; continue skips the remaining reads.
					if(!IsSaveFileConsistent(reader))
					{
						currentProfile.playerName = "ERROR_LOADING";
						currentProfile.wasCreated = false;
						File.Delete(path);
						continue;
					}

					currentProfile.playerName = Read(reader, "playerName", string.Empty);
					currentProfile.wasCreated = Read(reader, "wasCreated", false);
					// Difficulty and level come from tags that other managers write into the same
					// key; missing tags give 0 and 1.
					currentProfile.difficulty = (PlayerSettingsMy.Difficulty)Read(reader, "difficultyObscured", 0);
					currentProfile.playerLevel = Read(reader, "playersLevel", 1);

					// The first slot in index order that has a language tag supplies
					// firstLangugeSaved; later slots are not read once it is non-empty.
					if(firstLangugeSaved == string.Empty)
					{
						firstLangugeSaved = Read(reader, "language", string.Empty);
					}
				}
			}
			else
			{
				currentProfile.playerName = string.Empty;
				currentProfile.wasCreated = false;
			}
		}
	}

	public PlayerProfile GetProfile(int profileId)
	{
		return profiles[profileId];
	}

	public PlayerProfile GetCurrentProfile()
	{
		return profiles[currentProfileId];
	}

	public string GetCurrentProfilePrefix()
	{
		if(currentProfileId < 0 || currentProfileId >= profiles.Count)
			return string.Empty;

		return profiles[currentProfileId].prefix;
	}

	public bool HasAnyProfiles()
	{
		for(int i = 0; i < nrOfProfiles; i++)
		{
			// Tests names, not wasCreated, so a slot marked ERROR_LOADING counts as existing.
			if(GetProfile(i).playerName != string.Empty)
				return true;
		}

		return false;
	}

	//-------------------------------------------------------
	[Button]
	public void OpenSaveFolder()
	{
		Application.OpenURL(Application.persistentDataPath);
	}

	[Button]
	public void OpenBackupFolder()
	{
		Application.OpenURL(Application.persistentDataPath + "/BACKUPS");
	}

	//-------------------------------------------------------
	public void CreateBackupFolder()
	{
		var path = Application.persistentDataPath + "/BACKUPS";
		if(!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
	}

	//-------------------------------------------------------
	[Button]
	public void MakeBackup()
	{
		CreateBackupFolder();

		var path = Application.persistentDataPath;
		var pathB = Application.persistentDataPath + "/BACKUPS";

		for(int i = 0; i < nrOfProfiles; i++)
		{
			bool saveExist = false;
			if(ES2.Exists(profiles[i].prefix))
			{
				using(ES2Reader reader = ES2Reader.Create(profiles[i].prefix))
				{
					// Only slots that were created and hold a playersScore above 0 are copied, so
					// a new or empty save never overwrites an earlier backup; an existing backup
					// file is replaced.
					saveExist = Read(reader, "wasCreated", false) && Read(reader, "playersScore", 0) > 0;
				}
			}

			if(saveExist && File.Exists(path + "/" + profiles[i].prefix))
			{
				File.Copy(path + "/" + profiles[i].prefix, pathB + "/" + profiles[i].prefix, true);
			}
		}

		path += "/EDITOR_LEVELS";
		pathB += "/EDITOR_LEVELS";
		Utilities.CopyDirectory(path, pathB);
	}

	//-------------------------------------------------------
	[Button]
	public void RecoverBackup()
	{
		var path = Application.persistentDataPath;
		var pathB = Application.persistentDataPath + "/BACKUPS";

		for(int i = 0; i < nrOfProfiles; i++)
		{
			// Copies each backup back over the live file without reloading anything, so profiles
			// and manager state keep their in-memory values until LoadProfiles or Load runs.
			var saveFile = pathB + "/" + profiles[i].prefix;
			if(File.Exists(saveFile))
			{
				File.Copy(saveFile, path + "/" + profiles[i].prefix, true);
			}
		}
	}

	//-------------------------------------------------------
	[Button]
	public void SaveCrashTest()
	{
		// Starts SaveTest twice, with 3 and 0.5, as overlapping coroutines.
		StartCoroutine(SaveTest(3f));
		StartCoroutine(SaveTest(0.5f));
	}

	//-------------------------------------------------------
	public void Save()
	{
		// Each manager writes its own tags under the current profile's key.
		GlobalSettings.Instance.playerSettings.Save();
		GlobalSettings.Instance.renderSettings.Save();
		GlobalSettings.Instance.soundSettings.Save();
		GlobalSettings.Instance.levelsManager.Save();
		GlobalSettings.Instance.equipmentManager.Save();
		GlobalSettings.Instance.skillsManager.Save();
		GlobalSettings.Instance.fishManager.Save();
		TutorialManager.Instance.Save();
		AchievementManager.Instance.Save();
		VRManager.Instance.Save();
	}

	//-------------------------------------------------------
	public void Load()
	{
		GlobalSettings.Instance.playerSettings.Load();
		GlobalSettings.Instance.renderSettings.Load();
		GlobalSettings.Instance.soundSettings.Load();
		GlobalSettings.Instance.levelsManager.Load();
		GlobalSettings.Instance.equipmentManager.Load();
		GlobalSettings.Instance.skillsManager.Load();
		GlobalSettings.Instance.fishManager.Load();
		TutorialManager.Instance.Load();
		AchievementManager.Instance.Load();
		VRManager.Instance.Load();

		// Sandbox bug fix for people save, when skills was not unlocked
		if(GlobalSettings.Instance.playerSettings.IsSandbox() && !GlobalSettings.Instance.skillsManager.skills[(int)SkillsManager.SkillType.USE_BOATS_1].isUnlocked)
		{
			// USE_BOATS_1 is the marker skill here, and the skills list is indexed by enum value,
			// so the list order must match SkillType.
			GlobalSettings.Instance.playerSettings.UnlockEverythingAndSave(true);
			Debug.LogError("Sandbox fix");
		}

		if(GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE)
		{
			// On arcade, loaded progress is replaced by a full unlock, and render, tutorial and VR
			// state go back to defaults after every load.
			GlobalSettings.Instance.playerSettings.UnlockEverythingAndSave(true);
			GlobalSettings.Instance.renderSettings.Reset();
			TutorialManager.Instance.Reset();
			VRManager.Instance.Reset();
		}
	}

	//--------------------------------------------------------------------------
	public void Reset()
	{
		GlobalSettings.Instance.playerSettings.Reset();
		GlobalSettings.Instance.renderSettings.Reset();
		GlobalSettings.Instance.soundSettings.Reset();
		GlobalSettings.Instance.levelsManager.Reset();
		GlobalSettings.Instance.equipmentManager.Reset();
		GlobalSettings.Instance.skillsManager.Reset();
		GlobalSettings.Instance.fishManager.Reset();
		TutorialManager.Instance.Reset();
		AchievementManager.Instance.Reset();
		VRManager.Instance.Reset();
	}

	//--------------------------------------------------------------------------
	public static T Read<T>(ES2Reader reader, string tag, T defaultValue = default(T))
	{
		// A missing tag yields the default, so saves that lack a tag still load; for example,
		// Read(reader, "playersLevel", 1) gives 1 for such a file.
		if(reader.TagExists(tag))
		{
			return reader.Read<T>(tag);
		}

		return defaultValue;
	}

	public bool IsSaveFileConsistent(ES2Reader reader)
	{
		try
		{
			// Whether the tag exists does not matter; only an exception marks the file
			// inconsistent.
			reader.TagExists("test_tag");
		}
		catch(Exception e)
		{
			Debug.LogError("SaveManager Read Exception " + e.Message);
			return false;
		}

		return true;
	}
}
