using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A local tournament against AI players. Game modes > Tournament opens the fishery list in
// tournament mode; Play opens the TOURNAMENT panel, whose controls set the definition, and
// StartTournament loads the fishery. The AI players catch on their timers, so does the player, the
// HUD ranks them and counts down, and when the time is up (or a player reaches the goal) the
// results screen shows; its Exit leads back to the main menu.
public class TournamentTests
{
    [Fact]
    public void AITournamentRunsToTheEndOfTheTime()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click Back", "click GameModes");
            game.Do("click Tournament", "value GameType 0", "click Play");
            Assert.Equal(MenuManager.MenuState.TOURNAMENT, MenuManager.Instance.currentState);
            game.Do("value Players 5", "value GoalType 1", "value GoalType 0", "value Duration 3");
            Assert.Equal("5", MenuManager.Instance.gamePanels[(int)MenuManager.MenuState.TOURNAMENT].GetComponentInChildren<FisherySettings>().nrOfPlayersText.text);
            game.Do("click StartTournament", "wait 0.5");
            Assert.Equal("PinasBay", SceneManager.GetActiveScene().name);

            GameController gameController = GameController.Instance;
            TournamentManager tournament = gameController.tournamentManager;
            HUDTournament hud = HUDManager.Instance.hudTournament;
            Assert.True(gameController.isTournament);
            Assert.True(tournament.tournamentActive);
            Assert.True(hud.gameObject.activeSelf);
            Assert.Equal(5, tournament.players.Count);
            Assert.Equal(TournamentManager.TournamentDefinition.GoalType.AMOUNT, tournament.tournamentDefinition.goalType);
            Assert.Same(tournament.players[0], gameController.fishingPlayer.tournamentPlayer);
            Assert.Equal("Anna", tournament.players[0].playerName);
            Assert.InRange(tournament.currentTime, 179f, 180f);
            Assert.Equal(Utilities.FormatTime(tournament.currentTime, false), hud.timerText.text);

            // Freezing time is refused while the tournament runs.
            game.Do("press FREEZE_GAME");
            Assert.Equal(1f, Time.timeScale);

            // The player's own catch counts: a fish of the level takes the bait and is landed, as
            // in FisheryCatchTests.
            FisheryCatchTests.LandAFish(game);
            Assert.Equal(1, tournament.players[0].GetFishAmount());

            // The strongest of the four AI players catches every 60 to 100 seconds.
            game.Do("wait 130");
            Assert.True(tournament.players.Skip(1).Sum(p => p.GetFishAmount()) > 0);
            TournamentPlayer leader = tournament.sortedPlayers[0];
            Assert.Equal(leader.playerName, hud.playerWidgets[0].playerNameText.text);
            Assert.Equal("GUI/TOURNAMENTS_SCORE: " + leader.GetFishAmount(), hud.playerWidgets[0].currentScoreText.text);

            game.Do("wait 50");
            Assert.False(tournament.tournamentActive);
            Assert.Equal(0f, tournament.currentTime);
            Assert.Equal(HUDManager.HUDState.TOURNAMENT_FINISH, HUDManager.Instance.currentHudState);
            Assert.True(HUDManager.Instance.tournamentFinishScreen.activeSelf);
            Assert.Equal(tournament.sortedPlayers[0].playerName, hud.playerWidgetsFinish[0].playerNameText.text);
            Assert.True(hud.playerWidgetsFinish[0].gameObject.activeInHierarchy);

            game.Do("click ExitTournament", "wait 1");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // A match to a goal ends as soon as a player reaches it: here the strongest of seven AI
    // players lands the one fish, in 60 to 100 seconds.
    [Fact]
    public void AGoalMatchEndsWhenTheGoalIsReached()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click Back", "click GameModes", "click Tournament", "value GameType 0", "click Play");
            game.Do("value FinishCondition 1", "value Players 8", "value GoalAmount 1", "click StartTournament", "wait 0.5");
            TournamentManager tournament = GameController.Instance.tournamentManager;
            Assert.Equal(TournamentManager.TournamentDefinition.FinishCondition.GOAL_FIRST, tournament.tournamentDefinition.finishCondition);
            Assert.Equal(8, tournament.players.Count);

            for (int i = 0; i < 110 && tournament.tournamentActive; i++)
                game.Do("wait 1");
            Assert.False(tournament.tournamentActive);
            Assert.Equal(1, tournament.sortedPlayers[0].GetFishAmount());
            Assert.True(HUDManager.Instance.tournamentFinishScreen.activeSelf);

            game.Do("click ExitTournament", "wait 1");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
