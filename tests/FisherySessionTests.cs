using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A session in the first fishery: the level starts with the tackle on the HUD, the fishery's
// clock runs, PAUSE opens the pause menu and stops time, and leaving saves the stats and goes back
// to the menu.
public class FisherySessionTests
{
    // From the menu: a local game in the free first fishery.
    public static void EnterFishery(TestGame game)
    {
        game.Do(ProfileTests.CreateProfile);
        game.Do("value GameType 0", "click Play", "wait 0.1");
    }

    [Fact]
    public void PlayPauseAndLeaveTheFishery()
    {
        using (TestGame game = new TestGame())
        {
            string log = EncyclopediaTests.CapturedLog(() => EnterFishery(game));
            Assert.Equal("PinasBay", SceneManager.GetActiveScene().name);
            // The HUD shows the worm on the hook (its item's icon), not "no bait".
            Assert.DoesNotContain("BaitPart no equipmentObject", log);
            Assert.True(HUDManager.Instance.hudBaits.baitWidgets[0].gameObject.activeSelf);
            Assert.DoesNotContain("HUD/NO_BAIT", game.Session.ScreenText());
            GameController gameController = GameController.Instance;
            Assert.True(gameController.isInitialized);
            Assert.Same(gameController.normalPlayer, gameController.fishingPlayer);
            Assert.Equal(FishingPlayer.PlayerState.FISHING, gameController.fishingPlayer.currentState);
            LevelsManager.FisheryStats stats = gameController.fisheryDefinition.fisheryStats;
            float start = stats.timeSpent;

            log += EncyclopediaTests.CapturedLog(() => game.Do("wait 2"));
            Assert.InRange(stats.timeSpent - start, 1.95f, 2.05f);
            // The level's data is whole: its start logs no errors (the fish's mouth, the boats' water).
            Assert.DoesNotContain("Error:", log.Substring(log.IndexOf("LoadScene: MainMenu -> PinasBay")));

            game.Do("press PAUSE");
            Assert.Equal(HUDManager.HUDState.PAUSE, HUDManager.Instance.currentHudState);
            Assert.True(MenuManager.Instance.gameObject.activeSelf);
            Assert.Equal(MenuManager.MenuState.INVENTORY, MenuManager.Instance.currentState);
            float paused = stats.timeSpent;
            game.Do("wait 1");
            Assert.Equal(paused, (float)stats.timeSpent);

            game.Do("click Resume");
            Assert.Equal(HUDManager.HUDState.NONE, HUDManager.Instance.currentHudState);
            game.Do("press PAUSE", "click ExitLevel", "wait 0.1");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.True(GameController.Instance == null);
            Assert.Equal(MenuManager.MenuState.LEVELS, MenuManager.Instance.currentState);
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.Equal((float)stats.timeSpent, reader.Read<float>("PINAS_BAY_Stats_timeSpent"));
            }
        }
    }

    // On foot: the look axis turns the player; walking back from the bank into the exit zone
    // shows the countdown, stepping out stops it, and staying in sends the player back.
    [Fact]
    public void WalkIntoTheExitZoneAndOut()
    {
        using (TestGame game = new TestGame())
        {
            EnterFishery(game);
            GameController gameController = GameController.Instance;
            FishingPlayer player = gameController.fishingPlayer;
            GameObject exitInfo = gameController.hudManager.infoFisheryExit;
            Vector3 start = player.transform.position;

            game.Do("axis LOOK_HORIZONTAL 0.5", "axis LOOK_VERTICAL 0.5", "wait 0.5", "axis LOOK_HORIZONTAL 0", "axis LOOK_VERTICAL 0");
            Assert.InRange(Vector3.Angle(Vector3.forward, player.transform.forward), 1f, 179f);
            Assert.True(player.ufpsCamera.transform.forward.y > 0.1f);
            Assert.Equal(start, player.transform.position);
            game.Do("axis LOOK_HORIZONTAL -0.5", "wait 0.5", "axis LOOK_HORIZONTAL 0");
            Assert.True(Vector3.Angle(Vector3.forward, player.transform.forward) < 0.1f);

            game.Do("axis MOVE_VERTICAL -1");
            for (int i = 0; i < 60 && !exitInfo.activeSelf; i++)
                game.Do("wait 0.5");
            Assert.True(exitInfo.activeSelf);
            Assert.Equal(start.y, player.transform.position.y, 3);
            game.Do("axis MOVE_VERTICAL 1", "wait 1.5", "axis MOVE_VERTICAL 0");
            Assert.False(exitInfo.activeSelf);
            Assert.Equal(0, gameController.fisheryExitCounter);

            game.Do("axis MOVE_VERTICAL -1", "wait 2", "axis MOVE_VERTICAL 0", "wait 2");
            Assert.True(exitInfo.activeSelf);
            Assert.NotEqual("", gameController.hudManager.infoFisheryExitTimer.text);
            game.Do("wait 5");
            Assert.False(exitInfo.activeSelf);
            Assert.True(Vector3.Distance(start, player.transform.position) < 1f);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
