using System.Linq;
using Sellaro.FootstepPro;
using UnityEngine;
using Xunit;

// The level's world: on the frozen lake the walking player leaves footprints in the snow on the
// ice (his feet step as he walks, not while he stands), the ice tent stands there instead of the
// reeds and the trees are snowy. On the ocean a ship sails along its course.
public class FisheryWorldTests
{
    [Fact]
    public void AShipSailsOnTheOcean()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click NextFishery", "value GameType 0", "click Play", "wait 0.5");
            Transform ship = GameObject.Find("Ship").transform;
            Vector3 start = ship.position;
            game.Do("wait 2");
            Assert.InRange(Vector3.Distance(start, ship.position), 8f, 12f);
            Assert.Equal(200f, ship.position.z, 2);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void WalkingOnTheFrozenLakeLeavesFootprints()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do("click PrevFishery", "click BuyLicence", "value GameType 0", "click Play", "wait 0.5");
            GameController gameController = GameController.Instance;
            Assert.True(gameController.iceLevel);
            Assert.Empty(Object.FindObjectsOfType<Footprint>());

            game.Do("axis MOVE_VERTICAL 1", "wait 3", "axis MOVE_VERTICAL 0", "wait 0.5");
            Footprint[] prints = Object.FindObjectsOfType<Footprint>();
            Assert.True(prints.Length >= 4, "footprints: " + prints.Length);
            float ice = gameController.iceTop.GetComponent<Collider>().bounds.max.y;
            Assert.All(prints, p => Assert.Equal(ice, p.transform.position.y, 3));
            Assert.True(prints.Max(p => p.transform.position.z) - prints.Min(p => p.transform.position.z) > 3f);

            game.Do("wait 2");
            Assert.Equal(prints.Length, Object.FindObjectsOfType<Footprint>().Length);

            Assert.True(GameObject.Find("IceTent").activeInHierarchy);
            Assert.Null(GameObject.Find("Reeds"));
            Assert.Equal("TreesWinter", GameObject.Find("Trees").GetComponent<MeshRenderer>().sharedMaterial.name);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
