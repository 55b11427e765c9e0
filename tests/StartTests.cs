using UnityEngine.SceneManagement;
using Xunit;

// The game starts with the logo splash and goes on to the main menu; a command that cannot be
// read is reported and the start goes on.
public class StartTests
{
    [Fact]
    public void AnyKeySkipsTheSplashToTheProfiles()
    {
        using (TestGame game = new TestGame())
        {
            game.Do("wait 1", "key Spcae");
            Assert.Equal("Logo", SceneManager.GetActiveScene().name);
            Assert.Contains("cannot read \"key Spcae\": not a key: Spcae", game.Output.ToString());

            game.Do("key Space", "wait 0.1");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(MenuManager.MenuState.PROFILES, MenuManager.Instance.currentState);
            Assert.Equal("Profiles", MenuManager.Instance.lblPanelName.text);
        }
    }

    [Fact]
    public void TheSplashEndsInTheMainMenuAfterTheLogos()
    {
        using (TestGame game = new TestGame())
        {
            game.Do("wait 15");
            Assert.Equal("Logo", SceneManager.GetActiveScene().name);

            game.Do("wait 10");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(MenuManager.MenuState.PROFILES, MenuManager.Instance.currentState);
        }
    }
}
