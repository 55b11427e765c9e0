/*
 * Maps four sound categories onto AudioController volumes. Music, sfx and ambient levels are
 * stored with the radio state under the current profile's key. Start applies saved volumes from
 * the last used profile before any profile is selected. Load does the same for the current profile
 * and also restores the radio station and starts or stops playback. This class sets and reads the
 * global volume but does not save or load it.
 */
using System;
using UnityEngine;

public class SoundSettings : MonoBehaviour
{
	public enum SoundCategory
	{
		GLOBAL,
		MUSIC,
		SFX,
		AMBIENT
	}

	/// <summary>
	/// Indexed by SoundCategory value, so it needs at least four entries. These are the defaults
	/// for missing tags and the values Reset applies.
	/// </summary>
	public float[] startVolumes = new float[4];

	//--------------------------------------------------------------------------
	void Start()
	{
		// Uses the index SaveManager restores in its Awake, which for objects loaded with the
		// scene runs before this Start.
		var prefixInt = GlobalSettings.Instance.saveManager.lastUsedProfile;
		var prefix = GlobalSettings.Instance.saveManager.GetProfile(prefixInt).prefix;

		if(ES2.Exists(prefix))
		{
			using(ES2Reader reader = ES2Reader.Create(prefix))
			{
				SetVolume(SoundCategory.MUSIC, SaveManager.Read<float>(reader, "musicVolume", startVolumes[(int)SoundCategory.MUSIC]));
				SetVolume(SoundCategory.SFX, SaveManager.Read<float>(reader, "sfxVolume", startVolumes[(int)SoundCategory.SFX]));
				SetVolume(SoundCategory.AMBIENT, SaveManager.Read<float>(reader, "ambientVolume", startVolumes[(int)SoundCategory.AMBIENT]));
			}
		}
	}

	//--------------------------------------------------------------------------
	public void SetVolume(SoundCategory soundCategory, float vol)
	{
		if(soundCategory == SoundCategory.GLOBAL)
		{
			AudioController.SetGlobalVolume(vol);
		}
		else if(soundCategory == SoundCategory.MUSIC)
		{
			AudioController.SetCategoryVolume("Music", vol);
		}
		else if(soundCategory == SoundCategory.SFX)
		{
			AudioController.SetCategoryVolume("SFX", vol);
		}
		else if(soundCategory == SoundCategory.AMBIENT)
		{
			// Both ambient categories follow one slider, but GetVolume reads only Ambient.
			AudioController.SetCategoryVolume("Ambient", vol);
			AudioController.SetCategoryVolume("AmbientUnderwater", vol);
		}
	}

	//-------------------------------------------------------
	public float GetVolume(SoundCategory soundCategory)
	{
		if(soundCategory == SoundCategory.GLOBAL)
		{
			return AudioController.GetGlobalVolume();
		}
		else if(soundCategory == SoundCategory.MUSIC)
		{
			return AudioController.GetCategoryVolume("Music");
		}
		else if(soundCategory == SoundCategory.SFX)
		{
			return AudioController.GetCategoryVolume("SFX");
		}
		else if(soundCategory == SoundCategory.AMBIENT)
		{
			return AudioController.GetCategoryVolume("Ambient");
		}

		// Any value outside the four categories reads as 0.
		return 0;
	}

	//--------------------------------------------------------------------------
	public void Save()
	{
		var id = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();

		// write save
		using(ES2Writer writer = ES2Writer.Create(id))
		{
			writer.Write(GetVolume(SoundCategory.MUSIC), "musicVolume");
			writer.Write(GetVolume(SoundCategory.SFX), "sfxVolume");
			writer.Write(GetVolume(SoundCategory.AMBIENT), "ambientVolume");

			writer.Write(RadioManager.Instance.isSetToPlay, "isSetToPlay");
			// The station name is written only when known; Load then falls back to an empty name.
			if(RadioManager.Instance.radioPlayer.Station != null && RadioManager.Instance.radioPlayer.Station.Name != null)
				writer.Write(RadioManager.Instance.radioPlayer.Station.Name, "radioStationName");

			try
			{
				writer.Save();
			}
			catch(Exception e)
			{
				Debug.LogException(e, this);
			}

			Debug.Log("Save SoundSettings");
		}
	}

	//--------------------------------------------------------------------------
	public void Load()
	{
		var id = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();

		// read save
		using(ES2Reader reader = ES2Reader.Create(id))
		{
			SetVolume(SoundCategory.MUSIC, SaveManager.Read(reader, "musicVolume", startVolumes[(int)SoundCategory.MUSIC]));
			SetVolume(SoundCategory.SFX, SaveManager.Read(reader, "sfxVolume", startVolumes[(int)SoundCategory.SFX]));
			SetVolume(SoundCategory.AMBIENT, SaveManager.Read(reader, "ambientVolume", startVolumes[(int)SoundCategory.AMBIENT]));

			RadioManager.Instance.isSetToPlay = SaveManager.Read(reader, "isSetToPlay", false);
			RadioManager.Instance.SetStation(SaveManager.Read<string>(reader, "radioStationName", string.Empty));
			
			// Playback follows the saved flag, so a profile switch can start or stop the radio.
			if(RadioManager.Instance.isSetToPlay)
			{
				RadioManager.Instance.Play(true);
			}
			else
				RadioManager.Instance.Stop();
		}
	}

	//-------------------------------------------------------
	public void Reset()
	{
		SetVolume(SoundCategory.MUSIC, startVolumes[(int)SoundCategory.MUSIC]);
		SetVolume(SoundCategory.SFX, startVolumes[(int)SoundCategory.SFX]);
		SetVolume(SoundCategory.AMBIENT, startVolumes[(int)SoundCategory.AMBIENT]);

		// Only the flag is cleared, and the radio keeps playing until the next Load stops it.
		RadioManager.Instance.isSetToPlay = false;

		Save();
	}

	//--------------------------------------------------------------------------
	void OnApplicationPause(bool pause)
	{
		// Pauses all audio while the application is paused and resumes it afterwards.
		AudioListener.pause = pause;
	}
}
