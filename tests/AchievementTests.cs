using Xunit;

// A level-up moves the player-level achievements on (AddExperience ->
// SetPlayersLevelProgress); the ACHIEVEMENTS panel shows the chosen one's progress. Steam is not
// running, so nothing reaches its stats; the tester's controls stay hidden without cheats.
public class AchievementTests
{
    [Fact]
    public void ALevelUpMovesTheLevelAchievementsOn()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            PlayerSettingsMy settings = GlobalSettings.Instance.playerSettings;
            AchievementManager.Achievement level5 = AchievementManager.Instance.achievements[0];
            AchievementManager.Achievement level20 = AchievementManager.Instance.achievements[1];

            game.Do("click Achievements");
            Assert.Equal("Achievements", MenuManager.Instance.lblPanelName.text);
            Assert.Equal("0", SkillsTests.Text("AchievementProgress"));

            settings.AddExperience(settings.GetThresholdExperience(5));
            game.Do("wait 0.1");
            Assert.Equal(6, (int)settings.playersLevel);
            Assert.True(level5.IsAchieved());
            Assert.Equal(5, level5.progressCurrent);
            Assert.Equal("5", SkillsTests.Text("AchievementProgress"));
            game.Do("value Achievement 1");
            Assert.Equal("6", SkillsTests.Text("AchievementProgress"));
            Assert.False(level20.IsAchieved());

            game.Do("click AddAchievementProgress");
            Assert.Contains("nothing to click: AddAchievementProgress", game.Output.ToString());
            Assert.Equal(6, level20.progressCurrent);
            Assert.Equal(0, UnityEngine.EngineHost.ExceptionCount);
        }
    }
}
