/*
 * Holds the skill list, with unlock flags and a skill-point balance, and persists both under the
 * current profile's key. Unlocking spends a point and saves at once. Load restores each flag from
 * a tag named after its SkillType, and in demo builds replaces it with the skill's isInDemo flag.
 * CalculateSkillsAmount fills availableSkills and unlockedSkills, which GetAvailableSkillPoints
 * and TooManySkillPoints then read, so it has to run before them.
 */
using System;
using System.Collections.Generic;
using BitStrap;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SkillsManager : MonoBehaviour
{
	[System.Serializable]
	public class Skill
	{
		public SkillType skillType;
		public ObscuredBool isUnlocked = false;

		public bool isAvailable = true;

		public bool isInDemo;

		public int requiredLevel = 1;

		public bool onlyCheats;
		public bool onlyBeta;

		public Sprite icon;
		[Space(10)]
		public string skillName = "SKILL_NAME";
		public string skillDescription = "SKILL_DESCRIPTION";

		[Space(10)]
		public float param_1;
	}

	/// <summary>
	/// Enum names form the save tags, such as skill_unlocked_FILLET_1, and SaveManager indexes
	/// skills by this value, so renaming or reordering affects saves and lookups.
	/// </summary>
	public enum SkillType
	{
		FILLET_1,
		FRY_1,
		CRAFT_HOOKS_1,

		HUNTER_VISION_1,
		HUNTER_VISION_2,
		HUNTER_VISION_3,

		USE_BOATS_1,
		USE_DRILLER_1,

		MORE_MONEY_1,
		MORE_MONEY_2,
		MORE_MONEY_3,

		MORE_EXP_1,
		MORE_EXP_2,
		MORE_EXP_3,

		STRENGTH_1,
		STRENGTH_2,
		STRENGTH_3,
	}

	public int availableSkills;
	public int unlockedSkills;
	public List<Skill> skills = new List<Skill>();
	public ObscuredInt skillPoints = 0;

	//-------------------------------------------------------
	void Start()
	{

	}

	//-------------------------------------------------------
	public void UnlockSkill(SkillType type)
	{
		// Only the first skill with a matching type is unlocked; the balance is clamped at 0 and
		// logged rather than going negative.
		foreach(var skill in skills)
		{
			if(skill.skillType == type)
			{
				skill.isUnlocked = true;
				skillPoints--;
				if(skillPoints < 0)
				{
					skillPoints = 0;
					Debug.LogError("skillPoints < 0");
				}

				Save();
				return;
			}
		}

		Debug.LogError("Skill not found: " + type);
	}

	//-------------------------------------------------------
	public Skill GetSkill(SkillType type)
	{
		// Returns null when no skill matches, after logging.
		foreach(var skill in skills)
		{
			if(skill.skillType == type)
			{
				return skill;
			}
		}

		Debug.LogError("Skill not found: " + type);
		return null;
	}

	//-------------------------------------------------------
	[Button]
	public void UnlockAllSkills()
	{
		foreach(var skill in skills)
		{
			skill.isUnlocked = true;
		}

		Save();
	}

	//-------------------------------------------------------
	[Button]
	public void LockAllSkills()
	{
		foreach(var skill in skills)
		{
			skill.isUnlocked = false;
		}
		Save();
	}

	//-------------------------------------------------------
	public void AddSkillPoints(int amount)
	{
		skillPoints += amount;
		Save();
	}

	//-------------------------------------------------------
	public void CalculateSkillsAmount()
	{
		unlockedSkills = 0;
		availableSkills = 0;

		foreach(var skill in skills)
		{
			if(skill.isAvailable)
			{
				availableSkills++;
			}

			if(skill.isUnlocked)
			{
				unlockedSkills++;
			}
		}

		// Simulator difficulty takes 3 off the available count, whichever skills are flagged.
		if(GlobalSettings.Instance.playerSettings.difficulty == PlayerSettingsMy.Difficulty.SIMULATOR)
			availableSkills -= 3;
	}

	//-------------------------------------------------------
	public int GetAvailableSkillPoints()
	{
		// Caps the result at available minus unlocked. With 5 points, 8 unlocked and 10 available,
		// temp is 3 and the result is 2; with 1 point, temp is -1 and the result is 1.
		var temp = (int)skillPoints + unlockedSkills - availableSkills;

		if(temp > 0)
			return (int)skillPoints - temp;
		else
			return (int)skillPoints;
	}

	//-------------------------------------------------------
	public bool TooManySkillPoints()
	{
		// if there are more unlocked than available skills
		return unlockedSkills >= availableSkills;
	}

	//-------------------------------------------------------
	public void Save()
	{
		// Writes into the same key SaveManager uses for the profile, next to other managers' tags.
		var id = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();

		// write save
		using(ES2Writer writer = ES2Writer.Create(id))
		{
			writer.Write((int)skillPoints, "skillPoints");

			foreach(var skill in skills)
			{
				writer.Write((bool)skill.isUnlocked, "skill_unlocked_" + skill.skillType);
			}

			try
			{
				// A failed write is logged and swallowed, so the caller carries on while only
				// memory holds the new state.
				writer.Save();
			}
			catch(Exception e)
			{
				Debug.LogException(e, this);
			}

			Debug.Log("Save SkillsManager");
		}
	}

	//-------------------------------------------------------
	public void Load()
	{
		var id = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();

		// read save
		using(ES2Reader reader = ES2Reader.Create(id))
		{
			skillPoints = SaveManager.Read<int>(reader, "skillPoints", 0);

			foreach(var skill in skills)
			{
				skill.isUnlocked = SaveManager.Read<bool>(reader, "skill_unlocked_" + skill.skillType, false);

				// Demo builds ignore saved unlocks and use each skill's isInDemo flag.
				if(GlobalSettings.Instance.isDemo)
					skill.isUnlocked = skill.isInDemo;
			}
		}
	}

	//--------------------------------------------------------------------------
	public void Reset()
	{
		// Arcade keeps its skills, which SaveManager.Load has fully unlocked.
		if(GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE)
			return;

		skillPoints = 0;
		foreach(var skill in skills)
		{
			skill.isUnlocked = false;
		}
		Save();
	}
}
