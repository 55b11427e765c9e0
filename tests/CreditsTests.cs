using Xunit;

// The credits (the team's jobs and names, then the backers in three columns; reopened, the
// team's tab again) and the changelog (the last entries, newest first).
public class CreditsTests
{
    [Fact]
    public void CreditsAndChangelogAreBuilt()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click Back", "click Credits");
            Assert.Equal("Credits", MenuManager.Instance.lblPanelName.text);
            Assert.Equal("CREDITS/PROGRAMMING, CREDITS/DESIGN", SkillsTests.Text("CreditsJob(Clone)"));
            Assert.Equal("Team member", SkillsTests.Text("CreditsName(Clone)"));

            game.Do("click CreditsNext");
            Assert.Null(SkillsTests.Text("CreditsJob(Clone)"));
            Assert.Equal("Backer 1\nBacker 4\n", SkillsTests.Text("BackersColumn1"));
            Assert.Equal("Backer 3\n", SkillsTests.Text("BackersColumn3"));
            game.Do("click CreditsPrev");
            Assert.Equal("Team member", SkillsTests.Text("CreditsName(Clone)"));
            // Reopened from the backers' tab: the team once, and the Next button keeps its caption.
            game.Do("click CreditsNext", "click Back", "click Credits");
            string screen = game.Session.ScreenText();
            Assert.Single(screen.Split('\n'), line => line.StartsWith("CreditsName(Clone)"));
            Assert.Contains("CreditsNextText: >", screen);

            game.Do("click Back", "click Changelog");
            Assert.Equal("v1.2 - new fishery\n\nv1.1 - fixes", SkillsTests.Text("ChangelogText"));
            Assert.Equal(0, UnityEngine.EngineHost.ExceptionCount);
        }
    }
}
