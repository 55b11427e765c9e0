using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The trophy room, reached from the menu's game modes: a mount for each species with a
// record, scaled to the record, the plate's info on a look, and PAUSE back to the menu. The
// aquarium wing stays shut without the aquarium pack.
// With the pack (set by the test's own call), an aquarium is made, stocked with a kept fish,
// the fish looked at and sold. Kept fish come from the game's AquariumUtilities here (a catch
// keeps one in AfterTheCatchTests). The player walks up to a plate or a tank and looks at it.
public class TrophyRoomTests
{
    // Back from the fishery list after a level has no previous panel, so the game-modes panel
    // is opened as its main-menu button would.
    internal static void EnterTrophyRoom(TestGame game)
    {
        MenuManager.Instance.ChangeState("GAME_MODES_1");
        game.Do("click MoreGameModes", "click TrophyRoom", "wait 0.1");
    }

    internal static AquariumController Aquarium(int id)
    {
        return Object.FindObjectsOfType<AquariumController>().First(a => a.Settings.id == id);
    }

    [Fact]
    public void TheMountsShowTheRecordsAndPauseLeaves()
    {
        using (TestGame game = new TestGame())
        {
            // A catch in the first fishery makes the record, then back to the menu.
            FisherySessionTests.EnterFishery(game);
            Fish fish = FisheryCatchTests.LandAFish(game);
            game.Do("wait 6", "press PAUSE", "click ExitLevel", "wait 0.1");
            FishManager.FishDefinition record = GlobalSettings.Instance.fishManager.GetFishDefinition(fish.species);
            Assert.Equal(1, record.caughtCount);
            EngineHost.ExceptionCount = 0; // the fishery has tests of its own; from here the room's path

            EnterTrophyRoom(game);
            Assert.Equal("TrophyRoom", SceneManager.GetActiveScene().name);
            TrophyRoomManager room = TrophyRoomManager.Instance;
            Assert.True(TrophyRoomManager.Instance != null);
            TrophyFishHolder[] mounts = Object.FindObjectsOfType<TrophyFishHolder>();
            TrophyFishHolder mount = Assert.Single(mounts);
            Assert.Equal(fish.species, mount.spieces);
            Assert.Equal(record.length, mount.fishMountPosition.localScale.x);
            Assert.False(room.aquariumRoom.activeSelf);
            Assert.Empty(Object.FindObjectsOfType<AquariumController>());

            WalkUpTo(game, mount.transform.position);
            Assert.False(room.trophyRoomGUI.infoFishParent.activeSelf);
            LookFor(game, -0.3f, () => mount.isSeeingMe);
            Assert.True(room.trophyRoomGUI.infoFishParent.activeSelf);
            Assert.Equal(record.fishPrefab.fishName, room.trophyRoomGUI.infoFishName.text);
            Assert.Contains(record.fishery, room.trophyRoomGUI.infoFishFishery.text);
            game.Do("axis LOOK_HORIZONTAL 1", "wait 0.2", "axis LOOK_HORIZONTAL 0");
            Assert.False(room.trophyRoomGUI.infoFishParent.activeSelf);

            game.Do("press PAUSE", "wait 0.1");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(MenuManager.MenuState.LEVELS, MenuManager.Instance.currentState);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void MakeAnAquariumStockItInspectAndSellAFish()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            DLCManager.Instance.SetInstalledForTest(DLCManager.DLC_ID.AQUARIUM, true);
            FishManager fishManager = GlobalSettings.Instance.fishManager;
            AquariumUtilities.AddEachSpecie(1, 0.5f);
            fishManager.SaveFishKeep();
            int kept = fishManager.fishKeep.Count;
            EnterTrophyRoom(game);
            Assert.True(TrophyRoomManager.Instance.aquariumRoom.activeSelf);

            AquariumController aquarium = Aquarium(0);
            WalkUpTo(game, aquarium.transform.position);
            LookFor(game, 0.3f, () => aquarium.isSeeingMe);
            game.Do("press THROW_NEAR", "wait 1.2");
            game.Do("value AquariumName Trout tank", "value WaterType 0", "value Environment 1", "click CreateAquarium", "wait 0.1");
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.Equal("Trout tank", reader.Read<string>("aquarium_name_0"));
                Assert.Equal((int)AquariumWaterType.Freshwater, reader.Read<int>("aquarium_water_0"));
                Assert.Equal(1, reader.Read<int>("aquarium_enviro_0"));
            }

            FishManager.FishKept first = fishManager.fishKeep[0];
            game.Do("click FishRow(Clone)", "click PutInAquarium");
            Assert.Equal(0, first.aquarium);
            Assert.Equal(1, aquarium.GetFishNumber());
            Assert.Equal("1/10", Text("ManageFishCount"));
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
                Assert.Equal(0, reader.Read<int>("fishKept_aquarium_0"));
            // Taken out, the fish is in no aquarium, and so it is saved; then it goes back in.
            game.Do("click RemoveFromAquarium");
            Assert.Equal(-1, first.aquarium);
            Assert.Equal("0/10", Text("ManageFishCount"));
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
                Assert.Equal(-1, reader.Read<int>("fishKept_aquarium_0"));
            game.Do("click PutInAquarium");

            game.Do("click InspectFish", "wait 1.2");
            Assert.Equal(first.GetFishDefinition().fishPrefab.fishName, Text("InspectName"));
            game.Do("click CloseInspect", "wait 1.2");

            int money = GlobalSettings.Instance.playerSettings.playersMoney;
            int price = GlobalSettings.Instance.playerSettings.GetFishToMoney(first.weight, first.GetFishDefinition().fishPrefab.moneyFactor);
            game.Do("click FishRow(Clone)", "click SellFish");
            Assert.Equal(money + price, (int)GlobalSettings.Instance.playerSettings.playersMoney);
            Assert.Equal(kept - 1, fishManager.fishKeep.Count);
            Assert.Equal(0, aquarium.GetFishNumber());
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
                Assert.Equal(kept - 1, reader.Read<int>("fishKept_count"));

            game.Do("click CloseAquarium", "wait 1.2", "press PAUSE", "wait 0.1");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void ATankTakesOnlyFishOfItsWaterAndWeight()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            DLCManager.Instance.SetInstalledForTest(DLCManager.DLC_ID.AQUARIUM, true);
            AquariumUtilities.AddEachSpecie(1, 1f);
            FishManager.FishKept first = GlobalSettings.Instance.fishManager.fishKeep[0];
            Assert.False(first.isSaltwater);
            EnterTrophyRoom(game);

            // The small tank (5 kg a fish) made as a saltwater tank: the freshwater fish is refused.
            WalkUpTo(game, Aquarium(1).transform.position);
            LookFor(game, -0.3f, () => Aquarium(1).isSeeingMe);
            game.Do("press THROW_NEAR", "wait 1.2", "value WaterType 1", "click CreateAquarium");
            game.Do("click FishRow(Clone)", "click PutInAquarium");
            Assert.Contains("nothing to click: PutInAquarium", game.Output.ToString());
            Assert.Equal("GUI/AQUARIUM/CANT_INSERT_HABITAT", Text("CanNotInsertReason"));
            // The water filter hides the fish that can't live in this tank.
            UIManageAquarium manage = Object.FindObjectOfType<UIManageAquarium>();
            game.Do("value WaterFilter true");
            Assert.False(manage.GetFish(first).gameObject.activeSelf);
            game.Do("value WaterFilter false");

            // Made again as freshwater, the fish is still too heavy for it.
            game.Do("click EditAquarium", "value WaterType 0", "click CreateAquarium", "click FishRow(Clone)");
            Assert.True(first.weight > Aquarium(1).Settings.fishLimitWeight);
            Assert.Equal("GUI/AQUARIUM/CANT_INSERT_SIZE", Text("CanNotInsertReason"));
            Assert.Equal(-1, first.aquarium);
            Assert.Equal(0, Aquarium(1).GetFishNumber());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // Walks forward (or back) to the thing's depth, then sideways to 1.5 m from it.
    internal static void WalkUpTo(TestGame game, Vector3 target)
    {
        Transform player = TrophyRoomManager.Instance.trophyPlayer.transform;
        game.Do("axis MOVE_VERTICAL " + (target.z > player.position.z ? "1" : "-1"));
        for (int i = 0; i < 600 && Mathf.Abs(target.z - player.position.z) > 0.1f; i++)
            game.Do("wait 0.02");
        game.Do("axis MOVE_VERTICAL 0", "axis MOVE_HORIZONTAL " + (target.x > player.position.x ? "1" : "-1"));
        for (int i = 0; i < 600 && Mathf.Abs(target.x - player.position.x) > 1.5f; i++)
            game.Do("wait 0.02");
        game.Do("axis MOVE_HORIZONTAL 0");
    }

    // Turns by the look axis until the thing is looked at.
    internal static void LookFor(TestGame game, float turn, System.Func<bool> seen)
    {
        game.Do("axis LOOK_HORIZONTAL " + turn.ToString(System.Globalization.CultureInfo.InvariantCulture));
        for (int i = 0; i < 300 && !seen(); i++)
            game.Do("wait 0.02");
        game.Do("axis LOOK_HORIZONTAL 0");
    }

    static string Text(string name)
    {
        return Object.FindObjectsOfType<UnityEngine.UI.Text>().First(t => t.gameObject.name == name).text;
    }
}
