using Xunit;

// Moving between the menu panels with the top-bar buttons and back, with the arrows and Return,
// the review and forum links, and quitting. The pause menu's buttons are not in the main menu.
public class MenuTests
{
    [Fact]
    public void ButtonsChangeThePanelAndBackGoesToTheMainMenu()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            MenuManager menu = MenuManager.Instance;
            Assert.Equal("Missions", menu.lblPanelName.text);

            game.Do("press CHANGE_CATEGORY_LEFT");
            Assert.Equal(MenuManager.MenuState.OPTIONS, menu.currentState);
            game.Do("click Missions", "click Options");
            Assert.Equal(MenuManager.MenuState.OPTIONS, menu.currentState);
            Assert.Equal("Options", menu.lblPanelName.text);
            Assert.True(menu.gamePanels[(int)MenuManager.MenuState.OPTIONS].gameObject.activeSelf);
            Assert.False(menu.gamePanels[(int)MenuManager.MenuState.LEVELS].gameObject.activeSelf);

            game.Do("click Equipment");
            foreach (string pauseButton in new[] { "Resume", "ReturnToPort", "ExitLevel", "OnlineTournament" })
                Assert.Contains("nothing to click: " + pauseButton, game.Do("click " + pauseButton).Output.ToString());

            game.Do("click Back");
            Assert.Equal(MenuManager.MenuState.MAIN_MENU, menu.currentState);
            Assert.Equal(string.Empty, menu.lblPanelName.text);
            Assert.True(menu.logo.activeSelf);

            string log = EncyclopediaTests.CapturedLog(() => game.Do("click Review", "click Forum"));
            Assert.Contains("OpenURL: https://store.steampowered.com/recommended/recommendgame/468920", log);
            Assert.Contains("OpenURL: https://steamcommunity.com/app/468920/discussions/", log);

            // The first arrow selects the panel's first button, the next ones (or W/S) move on; Return clicks.
            game.Do("key DownArrow", "key S");
            Assert.Contains("selected: GameModes", game.Session.ScreenText());
            game.Do("key UpArrow");
            Assert.Contains("selected: Fisheries", game.Session.ScreenText());
            game.Do("key Return");
            Assert.Equal(MenuManager.MenuState.LEVELS, menu.currentState);
            Assert.Equal("Missions", menu.lblPanelName.text);

            game.Do("click Back", "click Quit");
            Assert.True(game.Session.IsOver);
        }
    }
}
