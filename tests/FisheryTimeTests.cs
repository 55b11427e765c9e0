using UnityEngine;
using Xunit;

// J15: Ctrl with '+' or '-' moves the sky's time of day by half an hour; FREEZE_GAME stops and
// restarts time.
public class FisheryTimeTests
{
    [Fact]
    public void CtrlPlusMovesTheHourAndFreezeStopsTime()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            AzureSky_Controller sky = GameController.Instance.azureSkyController;
            float hour = sky.TIME_of_DAY;

            game.Do("key LeftControl+KeypadPlus");
            Assert.Equal(hour + 0.5f >= 24f ? 0f : hour + 0.5f, sky.TIME_of_DAY, 2);
            game.Do("key RightControl+KeypadMinus");
            Assert.Equal(hour, sky.TIME_of_DAY, 2);
            game.Do("key KeypadPlus");
            Assert.Equal(hour, sky.TIME_of_DAY, 2);

            game.Do("press FREEZE_GAME");
            Assert.Equal(0f, Time.timeScale);
            game.Do("press FREEZE_GAME");
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
