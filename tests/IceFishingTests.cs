using System;
using System.Reflection;
using Sellaro.IceFishing;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// On the frozen lake the ice player walks with the auger (and may travel by the map); DRILLING (refused without the
// USE_DRILLER_1 skill) bores a hole where the player stands and sits him down to fish through
// it; the holes controller saves the finished hole as JSON; REEL_OUT lets the bait down the hole
// and a fish of the level is caught through it. The skill is unlocked by the test's own call
// (the skills screen's). The hole is bored in the ice where the player has walked to, over the fish.
public class IceFishingTests
{
    static string SaveHoles()
    {
        Type controller = typeof(Hole).Assembly.GetType("Sellaro.IceFishing.HolesController");
        object instance = controller.BaseType.GetProperty("Instance").GetValue(null);
        return (string)controller.GetMethod("Save").Invoke(instance, null);
    }

    [Fact]
    public void DrillAHoleAndFishThroughIt()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click PrevFishery", "click BuyLicence", "value GameType 0", "click Play", "wait 0.5");
            Assert.Equal("FrozenLake", SceneManager.GetActiveScene().name);
            GameController gameController = GameController.Instance;
            FishingPlayer player = gameController.fishingPlayer;
            Assert.True(gameController.iceLevel);
            Assert.Same(gameController.icePlayer, player);
            Assert.False(gameController.normalPlayer.gameObject.activeSelf);
            Assert.Contains(gameController.iceFishSpawners[0].GetComponent<FishSpawner>(), gameController.fishSpawners);
            Assert.Equal(FishingPlayer.PlayerState.FISHING, player.currentState);

            // The walking player may travel by the map.
            game.Do("press PAUSE", "click Help", "click ShowMap");
            Assert.True(MapController.Instance.mapButtons[0].button.interactable);
            game.Do("click CloseMap", "click Resume");

            game.Do("press DRILLING", "wait 0.5");
            Assert.Equal("HUD_MESSAGE/NO_SKILL", HUDManager.Instance.fishingMessageText.text);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Hole>());

            GlobalSettings.Instance.skillsManager.UnlockSkill(SkillsManager.SkillType.USE_DRILLER_1);
            game.Do("axis MOVE_VERTICAL 1", "wait 6.5", "axis MOVE_VERTICAL 0");
            Vector3 feet = player.transform.position;
            Assert.True(feet.z > 20f);
            Assert.Equal(gameController.iceTop.GetComponent<Collider>().bounds.max.y, feet.y, 3);
            game.Do("hold DRILLING 3", "wait 0.5");
            Hole hole = Assert.Single(UnityEngine.Object.FindObjectsOfType<Hole>());
            Assert.True(Vector3.Distance(feet, hole.transform.position) < 0.01f);
            Assert.Same(hole, player.drillingController.currentHole);
            Assert.True(hole.Data.IsFinished);
            Assert.Equal(0.6f, hole.Data.Depth, 3);
            Assert.Equal(FishingPlayer.PlayerState.ICE_FISHING, player.currentState);
            string json = SaveHoles();
            Assert.Contains("\"Radius\": 0.3", json);
            Assert.Contains("\"State\": 1", json);

            // Sitting down plays the hands' ice-fishing clip, whose event lowers the bait into the
            // hole.
            game.Do("wait 2");
            FishingHands hands = player.currentHands;
            Assert.True(hands.baitWasThrown);

            // REEL_OUT lets the line down the hole under the rod's tip; a fish of the level takes
            // the bait below the ice, is struck with PUMP and reeled up the hole with REEL_IN.
            int money = GlobalSettings.Instance.playerSettings.playersMoney;
            game.Do("hold REEL_OUT 4");
            Vector3 bait = hands.bait.transform.position;
            Assert.True(hands.bait.isOnWater);
            Assert.True(bait.y < -(hole.Data.Depth + 0.3f), bait.ToString());
            Vector3 fromHole = bait - hole.transform.position;
            Assert.True(new Vector2(fromHole.x, fromHole.z).magnitude < hole.Data.Radius);
            for (int i = 0; i < 120 && !player.fish; i++)
                game.Do("wait 0.5");
            Fish fish = player.fish;
            Assert.NotNull(fish);
            Assert.Same(hands.bait, fish.storedBait);
            game.Do("press PUMP");
            Assert.True(fish.isJerked);
            for (int i = 0; i < 60 && player.currentState == FishingPlayer.PlayerState.ICE_FISHING; i++)
                game.Do("hold REEL_IN 1");
            Assert.Equal(FishingPlayer.PlayerState.WATCH_FISH, player.currentState);
            int prize = fish.GetMoneyPrize();
            Assert.Equal(1, (int)gameController.fisheryDefinition.fisheryStats.fishCaught);
            game.Do("wait 6");
            Assert.Equal(FishingPlayer.PlayerState.ICE_FISHING, player.currentState);
            Assert.Equal(money + prize, (int)GlobalSettings.Instance.playerSettings.playersMoney);
            Assert.True(player.fish == null);

            game.Do("press STOP_FISHING", "wait 0.5");
            Assert.Equal(FishingPlayer.PlayerState.FISHING, player.currentState);
            Assert.False(player.currentHands.baitWasThrown);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
