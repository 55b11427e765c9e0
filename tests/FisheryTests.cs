using UnityEngine.SceneManagement;
using Xunit;

// Choosing a fishery, buying its licence and starting it; the DLC check stays in force.
public class FisheryTests
{
    [Fact]
    public void BuyALicenceAndStartTheFishery()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            // Two steps reach MountainLake, which a new profile has no entries for.
            game.Do("click NextFishery", "click NextFishery");
            LevelsManager levels = GlobalSettings.Instance.levelsManager;
            PlayerSettingsMy player = GlobalSettings.Instance.playerSettings;
            LevelsManager.FisheryDefinition fishery = levels.GetCurrentFishery();
            Assert.Equal("MountainLake", fishery.unitySceneName);
            Assert.Equal(0, (int)fishery.availableEntries);
            int money = player.playersMoney;

            // Without an entry there is no Play button; the harness logs that it found nothing to
            // click.
            game.Do("click Play");
            Assert.Contains("nothing to click: Play", game.Output.ToString());

            // The licence adds one entry and costs entryPriceSmall; both are written to PROFILE_0
            // at once.
            game.Do("click BuyLicence");
            Assert.Equal(1, (int)fishery.availableEntries);
            Assert.Equal(money - (int)fishery.entryPriceSmall, (int)player.playersMoney);
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.Equal(1, reader.Read<int>(fishery.name + "_availableEntries"));
                Assert.Equal(money - (int)fishery.entryPriceSmall, reader.Read<int>("playersMoney"));
            }

            // GameType 0 is a single-player game.
            game.Do("value GameType 0", "click Play");
            Assert.False(levels.isMultiplayer);
            Assert.Equal("MountainLake", LoadingManager.chosenLevel);
            Assert.Equal("MountainLake", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void ADLCFisheryDoesNotLoadWithoutTheDLC()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            // The third fishery is KaribaDam; without its DLC neither Play nor BuyLicence is
            // offered.
            game.Do("click NextFishery", "click NextFishery", "click NextFishery");
            LevelsManager levels = GlobalSettings.Instance.levelsManager;
            Assert.Equal("KaribaDam", levels.GetCurrentFishery().unitySceneName);

            game.Do("click Play", "click BuyLicence");
            Assert.Contains("nothing to click: Play", game.Output.ToString());
            Assert.Contains("nothing to click: BuyLicence", game.Output.ToString());

            // Calling LoadFishery directly, bypassing the buttons, still leaves the main menu
            // loaded.
            MenuManager.Instance.LoadFishery();
            game.Do("wait 0.1");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }
    }
}
