using Xunit;

// J6, the end of the core loop. The cast cannot run headless: the throw is let go by an animation
// event and the bait flies by physics, and the stand-ins play no clips and simulate no bodies. So
// the test starts where a bite leaves the game, a fish of the level on the bait, and lands it the
// way the rod does; the catch pays, counts in the fishery stats and becomes the species record.
public class FisheryCatchTests
{
    [Fact]
    public void ALandedFishPaysAndIsRecorded()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            GameController gameController = GameController.Instance;
            FishingPlayer player = gameController.fishingPlayer;
            PlayerSettingsMy settings = GlobalSettings.Instance.playerSettings;
            LevelsManager.FisheryStats stats = gameController.fisheryDefinition.fisheryStats;
            int money = settings.playersMoney;
            int experience = settings.playersExperience;

            // The spawner shows its fish once the player is near; the fish takes the bait.
            Fish fish = gameController.fishSpawners[0].fishList[0];
            fish.gameObject.SetActive(true);
            fish.storedBait = player.currentHands.bait;
            fish.CatchBait();
            Assert.Same(fish, player.fish);
            Assert.Equal(1, (int)stats.bitesAmount);

            // FishingController lands a fish that can be pulled out with FishCatch(null).
            player.FishCatch(null);
            game.Do("wait 0.1");
            Assert.Equal(FishingPlayer.PlayerState.WATCH_FISH, player.currentState);
            Assert.True(fish.GetMoneyPrize() > 0);
            Assert.Equal(money + fish.GetMoneyPrize(), (int)settings.playersMoney);
            Assert.Equal(experience + fish.GetExpPrize(), (int)settings.playersExperience);
            Assert.Equal(1, (int)stats.fishCaught);
            Assert.Equal(fish.Weight, (float)stats.biggestWeight);
            FishManager.FishDefinition record = GlobalSettings.Instance.fishManager.GetFishDefinition(fish.species);
            Assert.Equal(1, record.caughtCount);
            Assert.Equal(fish.Weight, record.weight);
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.Equal(1, reader.Read<int>(fish.species + "_caughtCount"));
                Assert.Equal(fish.Weight, reader.Read<float>(fish.species + "_weight"));
                Assert.Equal(1, reader.Read<int>("PINAS_BAY_Stats_fishCaught"));
            }

            // After the look at the fish it is let go and the rod is ready again.
            game.Do("wait 6");
            Assert.Equal(FishingPlayer.PlayerState.FISHING, player.currentState);
            Assert.True(player.fish == null);
        }
    }
}
