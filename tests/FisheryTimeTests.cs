using UnityEngine;
using Xunit;

// Ctrl with '+' or '-' moves the sky's time of day by half an hour; FREEZE_GAME stops and
// restarts time. The hills take the hour's colour and the reeds glow by the hour (and sway).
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
            // Ctrl+Plus adds half an hour and wraps to 0 at 24; Ctrl+Minus takes it back.
            Assert.Equal(hour + 0.5f >= 24f ? 0f : hour + 0.5f, sky.TIME_of_DAY, 2);
            game.Do("key RightControl+KeypadMinus");
            Assert.Equal(hour, sky.TIME_of_DAY, 2);
            // Without Ctrl the plus key leaves the time alone.
            game.Do("key KeypadPlus");
            Assert.Equal(hour, sky.TIME_of_DAY, 2);

            // FREEZE_GAME toggles the time scale between 0 and 1.
            game.Do("press FREEZE_GAME");
            Assert.Equal(0f, Time.timeScale);
            game.Do("press FREEZE_GAME");
            Assert.Equal(1f, Time.timeScale);

            ColorDayTime hills = Object.FindObjectOfType<ColorDayTime>();
            Color noon = hills.GetComponent<MeshRenderer>().sharedMaterial.color;
            ParameterPerHour reeds = Object.FindObjectOfType<ParameterPerHour>();
            float glow = reeds.material.GetFloat("_DetailEmissiveness");
            // Two half-hour steps move the whole hour on by one.
            game.Do("key LeftControl+KeypadPlus", "key LeftControl+KeypadPlus", "wait 0.1");
            int later = GameController.Instance.weatherLevelManager.GetHour();
            Assert.Equal((int)hour + 1, later);
            Assert.NotEqual(noon, hills.GetComponent<MeshRenderer>().sharedMaterial.color);
            // The hills take the gradient's colour at the day fraction; at 18:00, for example,
            // that is 0.75.
            Assert.Equal(hills.timeColor.Evaluate(sky.TIME_of_DAY / 24f), hills.GetComponent<MeshRenderer>().sharedMaterial.color);
            float height = GameController.Instance.fishingPlayer.transform.position.y;
            Assert.NotEqual(glow, reeds.material.GetFloat("_DetailEmissiveness"));
            // The reeds' emissiveness is the hour curve times the height curve at the player's
            // height, to 4 decimals.
            Assert.Equal(reeds.curve.Evaluate(later) * reeds.heightCurve.Evaluate(height), reeds.material.GetFloat("_DetailEmissiveness"), 4);
            // They sway in the wind (their Waver).
            float sway = reeds.transform.eulerAngles.z;
            game.Do("wait 0.5");
            Assert.NotEqual(sway, reeds.transform.eulerAngles.z);
        }
    }
}
