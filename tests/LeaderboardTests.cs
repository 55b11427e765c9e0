using Xunit;

// The leaderboards panel with Steam not running: every board type can be chosen, no entry is
// downloaded and the player's own row stays blank.
public class LeaderboardTests
{
    [Fact]
    public void OfflineTheBoardsShowNoEntries()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click Leaderboards");
            LeaderboardGUI board = LeaderboardsManager.Instance.leaderboardGUI;
            // The board's GUI is the panel shown for the LEADERBOARDS state.
            Assert.Same(MenuManager.Instance.gamePanels[(int)MenuManager.MenuState.LEADERBOARDS].GetComponent<LeaderboardGUI>(), board);
            Assert.Equal("LEADERBOARDS/SCORE", SkillsTests.Text("LeaderboardTypeCaption"));

            // Type 3 is BiggestWeight.
            game.Do("value LeaderboardType 3");
            Assert.Equal(LeaderboardsManager.LeaderboardType.BiggestWeight, board.currentLeaderboardType);
            Assert.Equal("LEADERBOARDS/BIGGEST_FISH", SkillsTests.Text("LeaderboardTypeCaption"));
            // With Steam not running, nothing is downloaded: no rows, no stats, and the player's
            // own row is blank with a transparent background.
            Assert.Empty(board.widgetsList);
            Assert.Null(LeaderboardsManager.Instance.GetCurrentLeaderboardPlayerStats(LeaderboardsManager.MAIN_LEADERBOARD));
            Assert.Equal(string.Empty, board.myWidget.rankText.text);
            Assert.Equal(string.Empty, board.myWidget.scoreText.text);
            Assert.Equal(0f, board.myWidget.background.color.a);
            Assert.Equal(0, UnityEngine.EngineHost.ExceptionCount);
        }
    }
}
