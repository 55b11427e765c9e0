/*
 * Holds one player profile's progress (score, money, experience, level, luck, strength and
 * difficulty) and its options, keeping the progress values in obscured types. It saves and loads
 * them with an ES2 writer and reader under the current profile prefix. The Add* methods change
 * progress, but on the ARCADE platform and on sandbox difficulty they leave score, money and
 * experience unchanged. AddExperience and GetThresholdExperience read the expLevels table that
 * CalculateExperienceLevels builds, so that table must be filled before levels are derived. The
 * Set* option methods store a value, push it to the live GameController or MultiplayerManager when
 * one exists, and then call Save. The GetFishTo* methods turn fish weight into money, experience
 * and score, and the two integrity checks reject stat sets that break rules linking score,
 * experience, level, fish count and fish weight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;

public class PlayerSettingsMy : MonoBehaviour
{
	[HideInInspector]
	public bool wasInLevelScene,
		firstMenuEnter = true;
    public string playersName = string.Empty;
	public ObscuredInt playersScore = 0;
	public ObscuredInt playersMoney = 0;
	public ObscuredInt playersExperience = 0, playersLevel = 1;
	public ObscuredFloat playersLuck = 0.33f,
		playersStrength = 0.33f;
	public enum Difficulty { CASUAL, SIMULATOR, SANDBOX };
	/// <summary>
	/// Difficulty chosen before a new profile starts; Reset copies it into both difficulty and
	/// difficultyObscured.
	/// </summary>
	public Difficulty tempDifficulty;
	public Difficulty difficulty;
	/// <summary>
	/// Obscured integer copy of difficulty; Save writes only this field under the
	/// "difficultyObscured" key and Load restores both fields from it, so the two must be set
	/// together.
	/// </summary>
	public ObscuredInt difficultyObscured = 0;

	[Header("Settings")]
	public bool imperialUnits;
	public bool showBaitIndicator = true;
	public bool showHookPrompt = true;
	public bool manualFishingNet = true;
	public bool showFloatWindow = true;
	public float floatSizeMultiplier;
	/// <summary>
	/// Stored as a multiplier, 1 for normal and -1 for inverted, by SetInvertYAxis.
	/// </summary>
	public float invertYAxis = 1;
	public float mouseSensitivity = 1;
	public bool gamepadVibration = true;
	public bool showIngameControls = true;
	public bool showMultiplayerAvatars = true;
	public HUDFishing.TensionWidgetType tensionWidgetType;
	public bool headBob = true;
	[BitStrap.ReadOnly]
	[Header("Editor")]
	public bool editorUnderwaterEffect = true;
	public bool newChangelog;

	[Header("Experience")]
	public ObscuredInt playersStartMoney = 150;
	/// <summary>
	/// maxPlayerLevel is both the level cap and the number of entries CalculateExperienceLevels
	/// puts into expLevels and expDiffs.
	/// </summary>
	public ObscuredInt maxPlayerLevel = 20, maxPlayerLevelPrices = 20;
	/// <summary>
	/// expLevels[n] is the total experience at which level n + 1 begins, so expLevels[0] is 0;
	/// expDiffs[n] is the gap from expLevels[n] to expLevels[n + 1].
	/// </summary>
	public List<ObscuredInt> expLevels = new List<ObscuredInt>(),
		expDiffs = new List<ObscuredInt>();
	/// <summary>
	/// Inputs of CalculateExperienceLevels: the first gap, the growth factor applied to the gaps,
	/// and the factor that shrinks that growth at every level.
	/// </summary>
	public ObscuredFloat expStartDiff = 100,
		diffStartValue = 1.5f, diffSmoothValue = 0.995f;

	[Space(10)]
	public ObscuredInt fishKgExp = 16;
	public ObscuredInt fishKgMoney = 10;
	public ObscuredFloat luckIncrease = 0.05f,
		strengthIncrease = 0.05f;

	[HideInInspector]
	public ObscuredInt versionNumber = 1000;
	/// <summary>
	/// Highest average score per fish that CheckStatsIntegrity accepts.
	/// </summary>
	private float scoreToFishRatio = 10000;
	[HideInInspector]
	public SkillsManager skillsManager;

	void Start()
    {
		int currentVersion = ObscuredPrefs.GetInt("versionNumber", 1000);
		ObscuredPrefs.SetInt("versionNumber", versionNumber);
	}

	void Update()
	{
        // The F6 shortcut works only while GlobalSettings exists and its turnOnMyCheats flag is
        // set.
        if (!GlobalSettings.Instance || !GlobalSettings.Instance.turnOnMyCheats)
			return;

		if (Input.GetKeyDown(KeyCode.F6))
			UnlockEverythingAndSave();
	}

	public void AddScore(int value)
	{
		if (GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE || IsSandbox())
			return;

		playersScore += value;

		// The same delta goes to the main leaderboard stats and, while a GameController exists, to
		// the current fishery's leaderboard stats; a leaderboardScore of -1 is left as it is.
		LeaderboardsManager.LeaderboardPlayerStats stats =
			LeaderboardsManager.Instance.GetCurrentLeaderboardPlayerStats(".MAIN.");
		if (stats != null && stats.leaderboardScore != -1)
			stats.leaderboardScore += value;

		if (GameController.Instance)
		{
			stats = LeaderboardsManager.Instance.GetCurrentLeaderboardPlayerStats(
				GlobalSettings.Instance.levelsManager.GetCurrentFishery().leaderboardName);
			if (stats != null && stats.leaderboardScore != -1)
				stats.leaderboardScore += value;
		}

		// The clamp runs after the leaderboard updates, so they receive the unclamped delta while
		// playersScore stops at 0.
		if (playersScore < 0)
			playersScore = 0;
	}

	public void AddMoney(int value)
	{
        if (GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE || IsSandbox())
            return;

        // Negative values spend money, and the balance is clamped at 0 instead of going below it.
        playersMoney += value;

		if (playersMoney < 0)
			playersMoney = 0;
	}

	public void AddExperience(int value)
	{
		if (GlobalSettings.Instance == null)
		{
			Debug.LogError("GlobalSettings.Instance == null jak to w ogole mozliwe?");
		}

        if (GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE || IsSandbox())
            return;

        playersExperience += value;

		if (playersExperience < 0)
			playersExperience = 0;

		// At the level cap experience still grows, but no level recalculation, skill points or
		// save happen.
		if (playersLevel == maxPlayerLevel)
			return;

		// The level is derived from total experience, so one call can jump several levels, and the
		// skill manager gets one point per level gained; going from 3 to 5 grants 2.
		int currentLevel = CalculateLevel(playersExperience);
		if (playersLevel != currentLevel)
		{
			if (AchievementManager.Instance)
				AchievementManager.Instance.SetPlayersLevelProgress(currentLevel);
			else
				Debug.LogError("AchievementManager.Instance == null");
			
			if (GlobalSettings.Instance.skillsManager)
				GlobalSettings.Instance.skillsManager.AddSkillPoints(currentLevel - playersLevel);
			else
				Debug.LogError("GlobalSettings.Instance.skillsManager == null");

			playersLevel = currentLevel;
			// Saves only when the level changes; experience gained without a level change waits
			// for a later Save.
			Save();
		}
	}

	public int GetMoneyUpdated(int value)
	{
		float skillsModifier = 0.0f;
		if (skillsManager.GetSkill(SkillsManager.SkillType.MORE_MONEY_1).isUnlocked)
			skillsModifier += skillsManager.GetSkill(SkillsManager.SkillType.MORE_MONEY_1).param_1;
		if (skillsManager.GetSkill(SkillsManager.SkillType.MORE_MONEY_2).isUnlocked)
			skillsModifier += skillsManager.GetSkill(SkillsManager.SkillType.MORE_MONEY_2).param_1;
		if (skillsManager.GetSkill(SkillsManager.SkillType.MORE_MONEY_3).isUnlocked)
			skillsModifier += skillsManager.GetSkill(SkillsManager.SkillType.MORE_MONEY_3).param_1;

		return Mathf.RoundToInt(value * (1 - skillsModifier));
	}

	/// <summary>
	/// Adds param_1 of each unlocked MORE_EXP skill into a bonus and scales value by one plus that
	/// bonus; two unlocked skills at 0.1 each turn 100 into 120. skillsManager must be assigned
	/// before this is called.
	/// </summary>
	public int GetExpUpdated(int value)
	{
		float skillsModifier = 0.0f;
		if (skillsManager.GetSkill(SkillsManager.SkillType.MORE_EXP_1).isUnlocked)
			skillsModifier += skillsManager.GetSkill(SkillsManager.SkillType.MORE_EXP_1).param_1;
		if (skillsManager.GetSkill(SkillsManager.SkillType.MORE_EXP_2).isUnlocked)
			skillsModifier += skillsManager.GetSkill(SkillsManager.SkillType.MORE_EXP_2).param_1;
		if (skillsManager.GetSkill(SkillsManager.SkillType.MORE_EXP_3).isUnlocked)
			skillsModifier += skillsManager.GetSkill(SkillsManager.SkillType.MORE_EXP_3).param_1;

		return Mathf.RoundToInt(value * (1 + skillsModifier));
	}

	/// <summary>
	/// Luck and strength start at 0.33 and are capped at 0.6; with the default 0.05 step, the sixth
	/// call goes from 0.58 to 0.63 and is clamped to 0.6.
	/// </summary>
	public void AddLuck()
	{
		playersLuck += luckIncrease;

		if (playersLuck > 0.6f)
			playersLuck = 0.6f;
	}

	public void AddStrength()
	{
		playersStrength += strengthIncrease;

		if (playersStrength > 0.6f)
			playersStrength = 0.6f;
	}

	/// <summary>
	/// Returns the total experience at which level + 1 begins; any index outside expLevels logs an
	/// error and yields 0, which CheckStatsIntegrity treats as having no upper bound.
	/// </summary>
	public int GetThresholdExperience(int level)
	{
		if (level >= expLevels.Count || level < 0)
		{
			Debug.LogError("level >= expLevels.Count " + level + " " + expLevels.Count);
			return 0;
		}

		return expLevels[level];
	}

	/// <summary>
	/// Starts at level 1 and adds one for each threshold from expLevels[1] onward that the
	/// experience reaches, stopping at maxPlayerLevel, so expLevels needs at least maxPlayerLevel
	/// entries. With thresholds 0, 100, 250, 470, experience 260 passes 100 and 250, stops at 470
	/// and gives level 3.
	/// </summary>
	public int CalculateLevel(int experience)
	{
		int level = 1;
		for (int i = 0; i < maxPlayerLevel - 1; ++i)
		{
			if (experience < expLevels[i + 1])
				break;

			++level;
		}
		return level;
	}

	/// <summary>
	/// Sandbox counts as casual here, so it also skips realisticMultiplier in GetFishToMoney and
	/// GetFishToExp.
	/// </summary>
	public bool IsCasual()
	{
		return difficulty == Difficulty.CASUAL || difficulty == Difficulty.SANDBOX;
	}

	public bool IsSandbox()
	{
		return difficulty == Difficulty.SANDBOX;
	}

	public void SetImperialUnits(bool imperial)
	{
		imperialUnits = imperial;
		Save();
	}

	public void SetBaitIndicator(bool show)
	{
		showBaitIndicator = show;

		if (GameController.Instance)
			GameController.Instance.ShowBaitIndicator(show);

		Save();
	}

	public void SetHookPrompt(bool show)
	{
		showHookPrompt = show;
		Save();
	}

	public void SetFloatWindow(bool show)
	{
		showFloatWindow = show;

		if (GameController.Instance)
			GameController.Instance.ShowFloatWindow(show);

		Save();
	}

	public void SetFloatSizeMultiplier(float size)
	{
		floatSizeMultiplier = size;

		if (GameController.Instance)
			GameController.Instance.SetFloatSizeMultiplier(size);

		Save();
	}

	public void SetMultiplayerAvatars(bool show)
	{
		showMultiplayerAvatars = show;

		if (MultiplayerManager.Instance)
			MultiplayerManager.Instance.ShowAvatars(show);

		Save();
	}

	public void SetTensionWidgetType(HUDFishing.TensionWidgetType newType)
	{
		tensionWidgetType = newType;
		if (GameController.Instance)
			GameController.Instance.SetTensionWidgetType(newType);

		Save();
	}

	public void SetManualFishingNet(bool manual)
	{
		manualFishingNet = manual;

		if (GameController.Instance)
			GameController.Instance.manualFishingNet = manualFishingNet;

		Save();
	}

	public void ToggleUnits()
	{
		SetImperialUnits(!imperialUnits);
	}

	public void SetInvertYAxis(bool invert)
	{
		invertYAxis = invert ? -1 : 1;

		// The live fishing player rereads its input settings so the new value applies to it.
		if (GameController.Instance)
			GameController.Instance.fishingPlayer.RefreshInputSettings();

		Save();
	}

	public void SetMouseSensitivity(float sensitivity)
	{
		mouseSensitivity = sensitivity;

		if (GameController.Instance)
			GameController.Instance.fishingPlayer.RefreshInputSettings();

		Save();
	}

	public void SetGamepadVibration(bool turnOn)
	{
		gamepadVibration = turnOn;
        // Any running vibration is stopped whichever way the option is set.
        UtilitiesInput.StopVibration();
		Save();
	}

	public void SetHeadBob(bool turnOn)
	{
		headBob = turnOn;
		Save();
	}

	[BitStrap.Button]
	public void CalculateExperienceLevels()
	{
		// Builds maxPlayerLevel cumulative thresholds. Each gap is the previous gap times a growth
		// factor, rounded to a multiple of 10, and that factor is multiplied by diffSmoothValue
		// every level. With the defaults the gaps run 100, then RoundToInt(100 × 1.5 × 0.1) × 10 =
		// 150, then RoundToInt(150 × 1.4925 × 0.1) × 10 = 220, giving thresholds 0, 100, 250 and
		// 470.
		float diffSmoothValueTemp = diffStartValue;

		// Clearing first means repeated calls rebuild both lists instead of appending to them.
		expDiffs.Clear();
		expLevels.Clear();
		expDiffs.Capacity = maxPlayerLevel;
		expLevels.Capacity = maxPlayerLevel;

		expDiffs.Add(Mathf.RoundToInt(expStartDiff));
		expLevels.Add(0);

		for (int i = 0; i < maxPlayerLevel - 1; ++i)
		{
			expLevels.Add(Mathf.RoundToInt(expLevels[i] + expDiffs[i]));
			expDiffs.Add(Mathf.RoundToInt(expDiffs[i] * diffSmoothValueTemp * 0.1f) * 10);

			diffSmoothValueTemp *= diffSmoothValue;
		}
	}

	/// <summary>
	/// Checks a leaderboard entry's details array, indexed by LeaderboardStats, against a series of
	/// rules; it logs and returns false at the first broken rule and returns true if all pass.
	/// </summary>
	public bool CheckStatsIntegrity(LeaderboardsManager.LeaderboardType leaderboardType, string fisheryName, int score, int[] details)
	{
		// Score may never exceed experience.
		if (details[(int)LeaderboardsManager.LeaderboardStats.SCORE] > details[(int)LeaderboardsManager.LeaderboardStats.EXP])
		{
			Debug.LogError("Cheater: details[(int)LeaderboardsManager.LeaderboardStats.SCORE] > details[(int)LeaderboardsManager.LeaderboardStats.EXP]");
			Debug.LogError("playersScore: " + details[(int)LeaderboardsManager.LeaderboardStats.SCORE] + " playersExperience: " + details[(int)LeaderboardsManager.LeaderboardStats.EXP]);
			return false;
		}

		// Level must lie in 1..maxPlayerLevel, which also keeps the threshold lookups below from
		// reaching a negative index.
		if (details[(int)LeaderboardsManager.LeaderboardStats.LEVEL] < 1 ||
			details[(int)LeaderboardsManager.LeaderboardStats.LEVEL] > maxPlayerLevel)
		{
			Debug.LogError("Cheater: details[(int)LeaderboardsManager.LeaderboardStats.LEVEL] > maxPlayerLevel");
			Debug.LogError("playersLevel: " + details[(int)LeaderboardsManager.LeaderboardStats.LEVEL] + " maxPlayerLevel: " + maxPlayerLevel);
			return false;
		}

		// Any score needs at least one fish. After this rule, the score-per-fish division below
		// can only see a zero count when score is 0; 0/0 then gives NaN, the comparison is false
		// and that rule passes.
		if (details[(int)LeaderboardsManager.LeaderboardStats.SCORE] > 0 &&
			details[(int)LeaderboardsManager.LeaderboardStats.FISH_COUNT] == 0)
		{
			Debug.LogError("Cheater: details[(int)LeaderboardsManager.LeaderboardStats.SCORE] > 0 && details[(int)LeaderboardsManager.LeaderboardStats.FISH_COUNT] == 0");
			Debug.LogError("playersScore: " + details[(int)LeaderboardsManager.LeaderboardStats.SCORE] +
				" fishManager.GetTotalFishCount(): " + details[(int)LeaderboardsManager.LeaderboardStats.FISH_COUNT]);
			return false;
		}

		// Experience must lie between the threshold of the claimed level and the next one, both
		// ends inclusive. For level 3 with thresholds 0, 100, 250, 470 the range is 250 to 470; at
		// maxPlayerLevel the upper lookup is out of range, returns 0 and becomes int.MaxValue.
		Vector2 expThresholds = new Vector2();
		expThresholds.x = GetThresholdExperience(details[(int)LeaderboardsManager.LeaderboardStats.LEVEL] - 1);
		expThresholds.y = GetThresholdExperience(details[(int)LeaderboardsManager.LeaderboardStats.LEVEL]);
		if (expThresholds.y == 0)
			expThresholds.y = int.MaxValue;
		if (details[(int)LeaderboardsManager.LeaderboardStats.EXP] < expThresholds.x ||
		   details[(int)LeaderboardsManager.LeaderboardStats.EXP] > expThresholds.y)
		{
			Debug.LogError("Cheater: GetThresholdExperience() " + details[(int)LeaderboardsManager.LeaderboardStats.LEVEL] +
				" " + details[(int)LeaderboardsManager.LeaderboardStats.EXP]);
			Debug.LogError("expThresholds.x: " + expThresholds.x + " expThresholds.y: " + expThresholds.y);
			return false;
		}

		// For each leaderboard type, the submitted score must equal the matching detail field.
		if (leaderboardType == LeaderboardsManager.LeaderboardType.Score && score != details[(int)LeaderboardsManager.LeaderboardStats.SCORE])
		{
			Debug.LogError("Cheater: leaderboardType " + leaderboardType);
			Debug.LogError("score: " + score + " details[(int)LeaderboardsManager.LeaderboardStats.SCORE]: " + details[(int)LeaderboardsManager.LeaderboardStats.SCORE]);
			return false;
		}

		if (leaderboardType == LeaderboardsManager.LeaderboardType.FishCount && score != details[(int)LeaderboardsManager.LeaderboardStats.FISH_COUNT])
		{
			Debug.LogError("Cheater: leaderboardType " + leaderboardType);
			Debug.LogError("score: " + score + " details[(int)LeaderboardsManager.LeaderboardStats.FISH_COUNT]: " + details[(int)LeaderboardsManager.LeaderboardStats.FISH_COUNT]);
			return false;
		}

		if (leaderboardType == LeaderboardsManager.LeaderboardType.FishWeight && score != details[(int)LeaderboardsManager.LeaderboardStats.FISH_WEIGHT])
		{
			Debug.LogError("Cheater: leaderboardType " + leaderboardType);
			Debug.LogError("score: " + score + " details[(int)LeaderboardsManager.LeaderboardStats.FISH_WEIGHT]: " + details[(int)LeaderboardsManager.LeaderboardStats.FISH_WEIGHT]);
			return false;
		}

		if (leaderboardType == LeaderboardsManager.LeaderboardType.BiggestWeight && score != details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_WEIGHT])
		{
			Debug.LogError("Cheater: leaderboardType " + leaderboardType);
			Debug.LogError("score: " + score + " details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_WEIGHT]: " + details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_WEIGHT]);
			return false;
		}

		if (leaderboardType == LeaderboardsManager.LeaderboardType.BiggestWeight)
		{
			// The stored weight is an integer in thousandths, so 12345 becomes 12.345.
			float biggestWeight = details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_WEIGHT] * 0.001f;
			// Valid species indices run from ATLANTIC_SALMON up to, but not including,
			// COUNT.
			if (details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_SPECIES] < (int)Fish.Species.ATLANTIC_SALMON ||
				details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_SPECIES] >= (int)Fish.Species.COUNT)
			{
				Debug.LogError("Cheater: leaderboardType " + leaderboardType);
				Debug.LogError("score: " + score + " details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_WEIGHT] 1: " + biggestWeight);
				return false;
			}

			// The species must have a definition with a prefab, and the weight may exceed that
			// prefab's maximum by at most 1.
			FishManager.FishDefinition fishDefinition = GlobalSettings.Instance.fishManager.GetFishDefinition(
				(Fish.Species)details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_SPECIES]);
			if (fishDefinition == null || fishDefinition.fishPrefab == null)
			{
				Debug.LogError("Cheater: leaderboardType " + leaderboardType);
				Debug.LogError("score: " + score + " details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_WEIGHT] 2: " +
					(Fish.Species)details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_SPECIES]);
				return false;
			}

			if (biggestWeight > fishDefinition.fishPrefab.WeightMinMax.y + 1)
			{
				Debug.LogError("Cheater: leaderboardType " + leaderboardType);
				Debug.LogError("score: " + score + " details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_WEIGHT] 3: " +
					biggestWeight + " " + (Fish.Species)details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_SPECIES]);
				return false;
			}
		}

		// An average score per fish above scoreToFishRatio, 10000 by default, is rejected.
		if (((float)details[(int)LeaderboardsManager.LeaderboardStats.SCORE] / details[(int)LeaderboardsManager.LeaderboardStats.FISH_COUNT]) > scoreToFishRatio)
		{
			Debug.LogError("$$$ Cheater: scoreToFishRatio > " + scoreToFishRatio + " " +
				((float)details[(int)LeaderboardsManager.LeaderboardStats.SCORE] / details[(int)LeaderboardsManager.LeaderboardStats.FISH_COUNT]));

			Debug.LogError("$$$ playersScore: " + details[(int)LeaderboardsManager.LeaderboardStats.SCORE] +
				" fishManager.GetTotalFishCount(): " + details[(int)LeaderboardsManager.LeaderboardStats.FISH_COUNT]);
			return false;
		}

		// When the fishery is known and a species is recorded (not -1), the species must be one
		// the fishery lists; an unknown fishery name skips this rule.
		LevelsManager.FisheryDefinition fisheryDefinition = GlobalSettings.Instance.levelsManager.
			 GetFisheryByLeaderboardName(fisheryName);
		if (fisheryDefinition != null &&
			details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_SPECIES] > -1 &&
			!fisheryDefinition.fishSpecies.Contains((Fish.Species)details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_SPECIES]))
		{
			Debug.LogError("Cheater WRONG species: fisheryName: " + fisheryName +
				" species: " + (Fish.Species)details[(int)LeaderboardsManager.LeaderboardStats.BIGGEST_SPECIES]);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Applies the first three rules of CheckStatsIntegrity to the live fields, taking the fish
	/// count from the fish manager; it has no lower level bound and no experience-range check.
	/// </summary>
	public bool CheckMyStatsIntegrity()
	{
		int totalFishCount = GlobalSettings.Instance.fishManager.GetTotalFishCount();
		if (playersScore > playersExperience)
		{
			Debug.LogError("Cheater: playersScore > playersExperience");
			Debug.LogError("playersScore: " + playersScore + " playersExperience: " + playersExperience);
			return false;
		}

		if (playersLevel > maxPlayerLevel)
		{
			Debug.LogError("Cheater: playersLevel > maxPlayerLevel");
			Debug.LogError("playersLevel: " + playersLevel + " maxPlayerLevel: " + maxPlayerLevel);
			return false;
		}

		if (playersScore > 0 && totalFishCount == 0)
		{
			Debug.LogError("Cheater: playersScore > 0 && fishManager.GetTotalFishCount() == 0");
			Debug.LogError("playersScore: " + playersScore + " fishManager.GetTotalFishCount(): " + totalFishCount);
			return false;
		}

		return true;
	}

	[BitStrap.Button]
	public void PrintFishToMoneyAndExp()
	{
		string log;
		float t, tPow;
		// For each test weight, logs the curve money and experience next to the linear weight ×
		// fishKgMoney and weight × fishKgExp values; the logged tPow is the experience curve's
		// value, because it is overwritten before logging.
		for (int i = 0; i < fishWeigths.Count; ++i)
		{
			log = string.Empty;
			t = Mathf.InverseLerp(0.15f, 900f, fishWeigths[i]);
			tPow = 1 - t;
			tPow = Mathf.Pow(1 - t, powerMoney);

			float money = Mathf.Lerp(minMaxMoney.x, minMaxMoney.y, 1 - tPow);
			money = Mathf.RoundToInt(money);

			tPow = Mathf.Pow(1 - t, powerExp);
			float experience = Mathf.Lerp(minMaxExp.x, minMaxExp.y, 1 - tPow);
			experience = Mathf.RoundToInt(experience);

			log = fishWeigths[i] + "kg " + t.ToString("F2") + " " + tPow.ToString("F2") + " - " +
				money + "$ / " + (fishWeigths[i] * fishKgMoney) + "$ - " +
				experience + "e / " + (fishWeigths[i] * fishKgExp) + "e";

			Debug.Log(log);
		}
	}

	/// <summary>
	/// Maps weight onto 0..1 between 0.15 and 900 (clamped), eases it with 1 − (1 − t)^powerMoney
	/// and lerps between minMaxMoney.x and minMaxMoney.y. It then applies moneyFactor and, outside
	/// casual and sandbox, realisticMultiplier. With the defaults a weight of 90 gives t ≈ 0.0999
	/// and 1 − 0.9001^6 ≈ 0.468, so money ≈ 3 + 997 × 0.468 ≈ 470, or 352 after the 0.75
	/// multiplier.
	/// </summary>
	public int GetFishToMoney(float fishWeight, float moneyFactor = 1)
	{
		float t = Mathf.InverseLerp(0.15f, 900f, fishWeight);
		float tPow = Mathf.Pow(1 - t, powerMoney);

		float money = Mathf.Lerp(minMaxMoney.x, minMaxMoney.y, 1 - tPow);
		money *= moneyFactor;

		if (!IsCasual())
			money *= realisticMultiplier;

		return Mathf.RoundToInt(money);
	}

	/// <summary>
	/// Uses the same curve as GetFishToMoney with powerExp and minMaxExp. For the same weight of
	/// 90, 1 − 0.9001^3 ≈ 0.271, so experience ≈ 2 + 4998 × 0.271 ≈ 1355 before the multipliers.
	/// </summary>
	public int GetFishToExp(float fishWeight, float expFactor = 1)
	{
		float t = Mathf.InverseLerp(0.15f, 900f, fishWeight);
		float tPow = Mathf.Pow(1 - t, powerExp);

		float exp = Mathf.Lerp(minMaxExp.x, minMaxExp.y, 1 - tPow);
		exp *= expFactor;

		if (!IsCasual())
			exp *= realisticMultiplier;

		return Mathf.RoundToInt(exp);
	}

	/// <summary>
	/// Score is linear in weight, using fishKgExp as the rate; a weight of 2.5 gives 40 with the
	/// default 16.
	/// </summary>
	public int GetFishToScore(float fishWeight)
	{
		return Mathf.RoundToInt(fishWeight * fishKgExp);
	}

	/// <summary>
	/// CASUAL maps to the normal label, SIMULATOR to the realistic one, and any other value to the
	/// sandbox label.
	/// </summary>
	public static string GetDifficultyTranslation(Difficulty diff)
	{
		if (diff == Difficulty.CASUAL)
			return Utilities.GetTranslation("GUI/PROFILES_DIFFICULTY_NORMAL");
		else if (diff == Difficulty.SIMULATOR)
			return Utilities.GetTranslation("GUI/PROFILES_DIFFICULTY_REALISTIC");
		else
			return Utilities.GetTranslation("GUI/PROFILES_DIFFICULTY_SANDBOX");
	}

	[Header("Fish Price test")]
	public List<float> fishWeigths = new List<float>();
	public Vector2 minMaxMoney = new Vector3(3, 1000f),
		minMaxExp = new Vector3(2, 5000);
	/// <summary>
	/// Exponents of the money and experience curves, and the multiplier applied outside casual and
	/// sandbox difficulty.
	/// </summary>
	public float powerMoney = 6, powerExp = 3, realisticMultiplier = 0.75f;

	[BitStrap.Button]
	public void UnlockEverythingAndSave()
	{
		UnlockEverythingAndSave(true);
	}

	/// <summary>
	/// Sets fixed money and experience, then calls AddExperience(1) so the level is recomputed,
	/// skill points are granted and the profile is saved if the level changes, unless the platform
	/// is ARCADE or the profile is sandbox. It then forces the level to the cap and unlocks
	/// fisheries, licences, skills and equipment.
	/// </summary>
	public void UnlockEverythingAndSave(bool makeSave)
	{
		GlobalSettings globalSettings = GlobalSettings.Instance;
		playersMoney = 90000;
		playersExperience = 1200000;
		AddExperience(1);
		playersLevel = maxPlayerLevel;

		globalSettings.levelsManager.UnlockAll();
		globalSettings.levelsManager.AddAllLicences(1);
		globalSettings.skillsManager.UnlockAllSkills();
		globalSettings.equipmentManager.BuyAllMax();
		globalSettings.equipmentManager.RefreshStartEquipment();

		// With makeSave false, the full game save is left to the caller.
		if (makeSave)
			globalSettings.saveManager.Save();

		Utilities.LogError("UnlockEverythingAndSave", "magenta");
    }

    [BitStrap.Button]
	public void Save()
	{
		// Every key written here must match one that Load reads; obscured values are cast to plain
		// int and float before writing.
		string profile = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();

		using (ES2Writer writer = ES2Writer.Create(profile))
		{
			writer.Write(GlobalSettings.Instance.gameVersion, "gameVersion");
			writer.Write(LocalizationManager.CurrentLanguage, "language");
			writer.Write((int)playersScore, "playersScore");
			writer.Write((int)playersMoney, "playersMoney");
			writer.Write((int)playersExperience, "playersExperience");
			writer.Write((int)playersLevel, "playersLevel");
			writer.Write((float)playersLuck, "playersLuck");
			writer.Write((float)playersStrength, "playersStrength");
			writer.Write((int)difficultyObscured, "difficultyObscured");
			writer.Write(imperialUnits, "imperialUnits");
			writer.Write(showBaitIndicator, "showBaitIndicator");
			writer.Write(showHookPrompt, "showHookPrompt");
			writer.Write(manualFishingNet, "manualFishingNet");
			writer.Write(showFloatWindow, "showFloatWindow");
			writer.Write(floatSizeMultiplier, "floatSizeMultiplier");
			writer.Write(invertYAxis, "invertYAxis");
			writer.Write(mouseSensitivity, "mouseSensitivity");
			writer.Write(gamepadVibration, "gamepadVibration");
			writer.Write(showIngameControls, "showIngameControls");
			writer.Write(showMultiplayerAvatars, "showMultiplayerAvatars");
			writer.Write((int)tensionWidgetType, "tensionWidgetType");
			writer.Write(headBob, "headBob");
			writer.Write(editorUnderwaterEffect, "editorUnderwaterEffect");
			writer.Write(newChangelog, "newChangelog");
			// The tournament sign-up flag is written only while a current tournament exists.
			if (GlobalTournamentManager.Instance && GlobalTournamentManager.Instance.currentTournament != null)
				writer.Write(GlobalTournamentManager.Instance.currentTournament.isSignedUp, "currentTournament_isSignedUp");

			// A failing write is logged and swallowed, so callers such as the Set* methods keep
			// running, and the final log line still appears.
			try
			{
				writer.Save();
			}
			catch (Exception exception)
			{
				Debug.LogException(exception, this);
			}

			Debug.Log("Save PlayerSettings");
		}
	}

	/// <summary>
	/// Writes only the gameVersion key; unlike in Save, an exception from writer.Save propagates to
	/// the caller.
	/// </summary>
	public void SaveGameVersion()
	{
		string profile = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();

		using (ES2Writer writer = ES2Writer.Create(profile))
		{
			writer.Write(GlobalSettings.Instance.gameVersion, "gameVersion");

			writer.Save();

			Debug.Log("Save PlayerSettings SaveGameVersion");
		}
	}

    /// <summary>
    /// Reads each value that Save writes, using the same defaults Reset assigns when a key is
    /// absent, then passes the stored version (-1 if none) to GlobalSettings.CheckGameVersion.
    /// </summary>
    public void Load()
	{
		string profile = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();
		int gameVersion = GlobalSettings.Instance.gameVersion;
		using (ES2Reader reader = ES2Reader.Create(profile))
		{
			gameVersion = SaveManager.Read(reader, "gameVersion", -1);

			string language = SaveManager.Read(reader, "language", string.Empty);
			// Demo builds always use the first language. Otherwise the saved language wins, then
			// the system language, then Chinese for either Chinese system setting, then the first
			// language.
			if (GlobalSettings.Instance.isDemo)
			{
				LocalizationManager.CurrentLanguage = LocalizationManager.GetAllLanguages()[0];
			}
			else
			{
				if (LocalizationManager.HasLanguage(language, true, true))
					LocalizationManager.CurrentLanguage = language;
				else if (LocalizationManager.HasLanguage(Application.systemLanguage.ToString(), true, true))
					LocalizationManager.CurrentLanguage = Application.systemLanguage.ToString();
				else if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
					LocalizationManager.CurrentLanguage = "Chinese";
				else
					LocalizationManager.CurrentLanguage = LocalizationManager.GetAllLanguages()[0];
			}

			playersScore = SaveManager.Read(reader, "playersScore", 0);
			playersMoney = SaveManager.Read(reader, "playersMoney", (int)playersStartMoney);
			playersExperience = SaveManager.Read(reader, "playersExperience", 0);
			playersLevel = SaveManager.Read(reader, "playersLevel", 1);
			playersLuck = SaveManager.Read(reader, "playersLuck", 0.33f);
			playersStrength = SaveManager.Read(reader, "playersStrength", 0.33f);
			// Difficulty is read from the obscured key and written back to both fields so they
			// agree.
			difficulty = (Difficulty)SaveManager.Read(reader, "difficultyObscured", (int)Difficulty.CASUAL);
			difficultyObscured = (ObscuredInt)(int)difficulty;
			imperialUnits = SaveManager.Read(reader, "imperialUnits", false);
			showBaitIndicator = SaveManager.Read(reader, "showBaitIndicator", true);
			showHookPrompt = SaveManager.Read(reader, "showHookPrompt", true);
			manualFishingNet = SaveManager.Read(reader, "manualFishingNet", true);
			showFloatWindow = SaveManager.Read(reader, "showFloatWindow", true);
			floatSizeMultiplier = SaveManager.Read(reader, "floatSizeMultiplier", 0f);
			invertYAxis = SaveManager.Read(reader, "invertYAxis", 1f);
			mouseSensitivity = SaveManager.Read(reader, "mouseSensitivity", 1f);
			gamepadVibration = SaveManager.Read(reader, "gamepadVibration", true);
			showIngameControls = SaveManager.Read(reader, "showIngameControls", true);
			showMultiplayerAvatars = SaveManager.Read(reader, "showMultiplayerAvatars", true);
			tensionWidgetType = (HUDFishing.TensionWidgetType)SaveManager.Read(reader, "tensionWidgetType", (int)HUDFishing.TensionWidgetType.STRAIGHT_BOTTOM);
			headBob = SaveManager.Read(reader, "headBob", true);
			editorUnderwaterEffect = SaveManager.Read(reader, "editorUnderwaterEffect", true);
			newChangelog = SaveManager.Read(reader, "newChangelog", false);
			if (GlobalTournamentManager.Instance && GlobalTournamentManager.Instance.currentTournament != null)
			{
				GlobalTournamentManager.Instance.currentTournament.isSignedUp =
					SaveManager.Read(reader, "currentTournament_isSignedUp", false);

				// A finished tournament always clears the loaded sign-up flag.
				if (GlobalTournamentManager.Instance.currentTournament.state == GlobalTournamentManager.TournamentState.FINISHED)
					GlobalTournamentManager.Instance.currentTournament.isSignedUp = false;
			}
		}

		// With cheats on, the loaded experience and level are overridden after reading.
		if (GlobalSettings.Instance.turnOnMyCheats)
		{
			playersExperience = 999999999;
			playersLevel = maxPlayerLevel;
		}

		GlobalSettings.Instance.CheckGameVersion(gameVersion);
	}

	/// <summary>
	/// Restores new-profile values, with the same defaults Load falls back to, takes the difficulty
	/// from tempDifficulty, and saves under the current profile prefix.
	/// </summary>
	public void Reset()
	{
		playersScore = 0;
		playersMoney = playersStartMoney;
		playersExperience = 0;
		playersLevel = 1;
		playersLuck = 0.33f;
		playersStrength = 0.33f;
		difficulty = tempDifficulty;
		difficultyObscured = (ObscuredInt)(int)tempDifficulty;
		imperialUnits = false;
		showBaitIndicator = true;
		showHookPrompt = true;
		manualFishingNet = true;
		showFloatWindow = true;
		floatSizeMultiplier = 0;
		invertYAxis = 1;
		mouseSensitivity = 1;
		gamepadVibration = true;
		showIngameControls = true;
		showMultiplayerAvatars = true;
		tensionWidgetType = HUDFishing.TensionWidgetType.STRAIGHT_BOTTOM;
		headBob = true;
		editorUnderwaterEffect = true;
		newChangelog = false;
		if (GlobalTournamentManager.Instance && GlobalTournamentManager.Instance.currentTournament != null)
			GlobalTournamentManager.Instance.currentTournament.isSignedUp = false;

		Save();
	}
}
