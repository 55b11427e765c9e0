using Xunit;

// Experience raises the level, each level gives a skill point (saved), and a point unlocks a
// skill on the profile screen once the level allows it; without points or below the skill's level
// the unlock is refused.
public class SkillsTests
{
    [Fact]
    public void LevelUpGivesPointsThatUnlockSkills()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            PlayerSettingsMy settings = GlobalSettings.Instance.playerSettings;
            SkillsManager skills = GlobalSettings.Instance.skillsManager;

            game.Do("click Profile");
            Assert.Equal("0", Text("StatsSkillPoints"));
            game.Do("click Skill_FILLET_1");
            Assert.Contains("nothing to click: Skill_FILLET_1", game.Output.ToString());

            // A catch's experience reaches level 4: three points, saved with the level.
            game.Do("click Back");
            settings.AddExperience(settings.GetThresholdExperience(3));
            Assert.Equal(4, (int)settings.playersLevel);
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.Equal(4, reader.Read<int>("playersLevel"));
                Assert.Equal(3, reader.Read<int>("skillPoints"));
            }

            game.Do("click Profile", "wait 0.1");
            Assert.Equal("4", Text("StatsLevel"));
            Assert.Equal("4", Text("ExperienceLevel"));
            Assert.Equal("3", Text("StatsSkillPoints"));

            game.Do("click Skill_HUNTER_VISION_3");
            Assert.Contains("nothing to click: Skill_HUNTER_VISION_3", game.Output.ToString());
            game.Do("click Skill_HUNTER_VISION_1", "click Skill_USE_BOATS_1", "click Skill_FILLET_1", "click Skill_FRY_1");
            Assert.Contains("nothing to click: Skill_FRY_1", game.Output.ToString());
            Assert.True(skills.GetSkill(SkillsManager.SkillType.HUNTER_VISION_1).isUnlocked);
            Assert.False(skills.GetSkill(SkillsManager.SkillType.FRY_1).isUnlocked);
            Assert.Equal("GUI/SKILL_POINTS: 0", Text("SkillPoints"));
            Assert.Equal("SKILLS/USE_BOATS_1_NAME - GUI/SKILL_UNLOCKED", Text("SkillText_USE_BOATS_1"));
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.Equal(0, reader.Read<int>("skillPoints"));
                Assert.True(reader.Read<bool>("skill_unlocked_HUNTER_VISION_1"));
                Assert.True(reader.Read<bool>("skill_unlocked_USE_BOATS_1"));
                Assert.False(reader.Read<bool>("skill_unlocked_FRY_1"));
            }
            Assert.Equal(0, UnityEngine.EngineHost.ExceptionCount);
        }
    }

    /// <summary>The text of the active label of that name.</summary>
    public static string Text(string name)
    {
        foreach (UnityEngine.UI.Text text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
        {
            if (text.gameObject.name == name && text.gameObject.activeInHierarchy)
                return text.text;
        }
        return null;
    }
}
