using Xunit;

// J3: moving between the menu panels with the top-bar buttons and back, and quitting. The pause
// menu's buttons are not in the main menu.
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

            game.Do("click Fisheries");
            Assert.Equal(MenuManager.MenuState.LEVELS, menu.currentState);
            Assert.Equal("Missions", menu.lblPanelName.text);

            game.Do("click Back", "click Quit");
            Assert.True(game.Session.IsOver);
        }
    }
}
