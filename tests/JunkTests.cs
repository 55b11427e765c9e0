using UnityEngine;
using Xunit;

// J6, junk: now and then a cast draws junk (JunkManager): once its timer has run out while the bait
// is deep and far enough, reeling in hooks it on the bait. A cast that draws none (or whose fish
// bites first) is taken back with RESET_THROW.
public class JunkTests
{
    [Fact]
    public void ACastReeledInHooksJunkNowAndThen()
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
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
