using UnityEngine;
using Xunit;

// Junk: now and then a cast draws junk (JunkManager): once its timer has run out while the bait
// is deep and far enough, reeling in hooks it on the bait, unless a fish is on its way to it. A
// cast that draws none (or whose fish bites first) is taken back with RESET_THROW. The junk is
// reeled in and landed: it is shown and pays its price and experience, or, a grenade, goes off
// and the player starts again at the spawn point.
public class JunkTests
{
    [Fact]
    public void ACastReeledInHooksJunkNowAndThenAndLandsIt()
    {
        using (TestGame game = new TestGame())
        {
            // Junk is only drawn for a bait deeper than a metre: the float is set to 2.4 m.
            game.Do(ProfileTests.CreateProfile);
            game.Do(ShopTests.OpenShop);
            game.Do("value FloatDepth 240", "click Back", "click Missions", "value GameType 0", "click Play", "wait 0.1");
            FishingPlayer player = GameController.Instance.fishingPlayer;
            FishingHands hands = player.currentHands;
            JunkManager junkManager = GameController.Instance.junkManager;
            for (int cast = 0; cast < 40 && !player.junk; cast++)
            {
                game.Do("hold THROW_FAR 1.5", "wait 3");
                for (int i = 0; i < 25 && junkManager.drawJunk && !player.fish && !player.junk; i++)
                    game.Do(junkManager.timer > 0f ? "wait 1" : "hold REEL_IN 0.5");
                // A fish on its way to the bait keeps junk off it; it takes the bait.
                for (int i = 0; i < 40 && Fish.ticket && !player.fish && !player.junk; i++)
                    game.Do("wait 1");
                if (!player.junk)
                {
                    game.Do("press RESET_THROW", "wait 0.5");
                    Assert.False(hands.baitWasThrown);
                    Assert.True(player.fish == null);
                }
            }
            Junk junk = player.junk;
            Assert.NotNull(junk);
            Assert.Same(hands.bait.transform, junk.transform.parent);
            Assert.True(hands.bait.transform.position.y < -1f);

            PlayerSettingsMy settings = GlobalSettings.Instance.playerSettings;
            int money = settings.playersMoney;
            int experience = settings.playersExperience;
            bool explodes = junk.junkItem == Junk.JunkItem.GRENADE;
            for (int i = 0; i < 60 && player.currentState == FishingPlayer.PlayerState.FISHING; i++)
                game.Do("hold REEL_IN 0.5");
            Assert.Equal(explodes ? FishingPlayer.PlayerState.DEATH : FishingPlayer.PlayerState.WATCH_FISH, player.currentState);
            Assert.Same(hands.watchJunkPosition, junk.transform.parent);
            Assert.Equal(money + (explodes ? 0 : Mathf.RoundToInt(junk.price)), (int)settings.playersMoney);
            Assert.Equal(experience + (explodes ? 0 : junk.experience), (int)settings.playersExperience);
            game.Do("press RESET_THROW", "wait 3");
            Assert.True(player.junk == null);
            Assert.False(hands.baitWasThrown);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
