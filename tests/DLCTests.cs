using Xunit;

// A pack's banner on the main menu leads to the DLC window (its fisheries and species) and to
// the store page (Steam not running: the browser's, logged), as does the window's Buy; buying
// happens in the store, so the pack stays not owned and its fishery locked.
public class DLCTests
{
    [Fact]
    public void TheBannerShowsThePackAndOpensItsStorePage()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click Back", "click DLCInfo_KARIBA_DAM");
            MenuManager menu = MenuManager.Instance;
            Assert.Equal(MenuManager.MenuState.DLC, menu.currentState);
            Assert.Equal("KARIBA_DAM", SkillsTests.Text("DLCName"));
            Assert.Contains("KARIBA_DAM", SkillsTests.Text("DLCFisheries"));
            Assert.Contains("FISH/AFRICAN_TIGERFISH", SkillsTests.Text("DLCSpecies"));

            Assert.True(menu.gamePanels[(int)MenuManager.MenuState.DLC].GetComponent<DLCWindow>().buyButton.gameObject.activeSelf);
            Assert.Contains("OpenURL: https://store.steampowered.com/app/", EncyclopediaTests.CapturedLog(() => game.Do("click BuyDLCWindow")));

            game.Do("click DLCBack");
            Assert.Equal(MenuManager.MenuState.MAIN_MENU, menu.currentState);
            string log = EncyclopediaTests.CapturedLog(() => game.Do("click DLC_KARIBA_DAM"));
            Assert.Contains("OpenURL: https://store.steampowered.com/app/", log);
            Assert.False(GlobalSettings.Instance.levelsManager.fisheryDefinitions.Find(f => f.unitySceneName == "KaribaDam").isAvailableFromDLCs);
            Assert.False(DLCManager.Instance.IsDLCInstalled(DLCManager.DLC_ID.KARIBA_DAM));
            Assert.Equal(0, UnityEngine.EngineHost.ExceptionCount);
        }
    }
}
