using UnityEngine;
using Xunit;

// After the catch: the landed fish is filleted (FILLET_1) or kept for the aquarium (its pack),
// a beer is drunk and a fillet eaten, and a fillet is fried on the gas stove (FRY_1).
public class AfterTheCatchTests
{
    /// <summary>
    /// Looks up a tackle-box item of type OTHER by its id; its amount is how many the player holds.
    /// </summary>
    static EquipmentObject Other(string id)
    {
        return GlobalSettings.Instance.equipmentManager.FindEquipment(EquipmentObject.EquipmentType.OTHER, id);
    }

    // A local game in the first fishery, and the items bought in the tackle box of its pause menu.
    static void EnterWith(TestGame game, params string[] items)
    {
        // Buys each item once, in the order given: the Other tab of the pause menu, then the item
        // and Buy, then Resume back to fishing.
        FisherySessionTests.EnterFishery(game);
        game.Do("press PAUSE", "click Other");
        foreach (string item in items)
            game.Do("click " + item, "click Buy");
        game.Do("click Resume");
    }

    [Fact]
    public void ALandedFishIsFilletedWithTheSkill()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            FishingPlayer player = GameController.Instance.fishingPlayer;
            int money = GlobalSettings.Instance.playerSettings.playersMoney;
            Fish fish = FisheryCatchTests.LandAFish(game);
            // The fillet control is offered only once a fish has been landed.
            Assert.Contains("HUD_CONTROLS/FILLET_FISH", HUDManager.Instance.controlsText.text);

            // Without FILLET_1 the key only shows the no-skill message; the knife stays hidden and
            // no fillet is made.
            game.Do("press FILLET_FISH", "wait 0.5");
            Assert.Equal("HUD_MESSAGE/NO_SKILL", HUDManager.Instance.fishingMessageText.text);
            Assert.False(player.currentHands.knifeParent.gameObject.activeSelf);

            GlobalSettings.Instance.skillsManager.UnlockSkill(SkillsManager.SkillType.FILLET_1);
            // The expected count comes from the fish's money prize and is read before filleting;
            // it must be above zero, or the later amount check would prove nothing.
            int fillets = GlobalSettings.Instance.equipmentManager.CountFillets(fish.GetMoneyPrize());
            Assert.True(fillets > 0);
            game.Do("press FILLET_FISH", "wait 1");
            Assert.True(player.currentHands.knifeParent.gameObject.activeInHierarchy);
            // The filleting runs for several seconds before the player is back in FISHING with the
            // fillets added.
            game.Do("wait 3");
            Assert.Equal(FishingPlayer.PlayerState.FISHING, player.currentState);
            Assert.Equal(fillets, Other("FILLET_01").amount);
            // The fish's money became the fillets: it isn't paid as well.
            Assert.Equal(money, (int)GlobalSettings.Instance.playerSettings.playersMoney);

            // The tackle box's item panel shows the same count as the equipment manager.
            game.Do("press PAUSE", "click Other", "click FILLET_01");
            Assert.Equal(fillets.ToString(), SkillsTests.Text("ItemAmount"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void ABeerIsDrunkAndAFilletEaten()
    {
        using (TestGame game = new TestGame())
        {
            EnterWith(game, "BEER_01", "FILLET_01");
            FishingPlayer player = GameController.Instance.fishingPlayer;
            // Luck is read before drinking so that the beer's effect can be seen.
            float luck = GameController.Instance.junkManager.GetCurrentLuck();
            Assert.Equal(1, Other("BEER_01").amount);

            game.Do("press DRINK", "wait 1");
            Assert.True(player.isDrinking);
            Assert.Equal(0, Other("BEER_01").amount);
            // One second after DRINK the beer is used up and the drunk level is already above 0.2.
            Assert.True(player.drunkLevel > 0.2f);
            Assert.True(GameController.Instance.junkManager.GetCurrentLuck() > luck);
            // After 3.5 s in all the drinking is over; EAT only starts afterwards.
            game.Do("wait 2.5");
            Assert.False(player.isDrinking);

            game.Do("press EAT", "wait 0.5");
            Assert.True(player.isEating);
            Assert.Equal(0, Other("FILLET_01").amount);
            game.Do("wait 2.5");
            Assert.False(player.isEating);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void AFilletIsFriedOnTheGasStove()
    {
        using (TestGame game = new TestGame())
        {
            EnterWith(game, "GAS_STOVE_01", "FILLET_01");
            FishingPlayer player = GameController.Instance.fishingPlayer;
            GasStove stove = player.currentHands.gasStove;

            // Without FRY_1 the fillet is not used.
            game.Do("press FRY", "wait 0.5");
            Assert.Equal("HUD_MESSAGE/NO_SKILL", HUDManager.Instance.fishingMessageText.text);
            Assert.Equal(1, Other("FILLET_01").amount);

            GlobalSettings.Instance.skillsManager.UnlockSkill(SkillsManager.SkillType.FRY_1);
            game.Do("press FRY", "wait 1");
            // While frying, the stove is shown with the fillet on it.
            Assert.True(stove.gameObject.activeInHierarchy);
            Assert.True(stove.fillet.activeInHierarchy);
            // After the frying the stove is hidden again and one raw fillet has become one fried
            // fillet.
            game.Do("wait 5");
            Assert.False(stove.gameObject.activeInHierarchy);
            Assert.Equal(0, Other("FILLET_01").amount);
            Assert.Equal(1, Other("FILLET_FRIED_01").amount);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void AKeptFishIsInTheAquariumsKeepListAfterARestart()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            FishingPlayer player = GameController.Instance.fishingPlayer;
            FishManager fishManager = GlobalSettings.Instance.fishManager;
            int money = GlobalSettings.Instance.playerSettings.playersMoney;
            Fish fish = FisheryCatchTests.LandAFish(game);
            // Without the Aquarium pack KEEP_FISH only shows the pack message; the fish is not
            // added to the keep list and the player is still watching it.
            game.Do("press KEEP_FISH", "wait 0.1");
            Assert.Equal("HUD_MESSAGE/AQUARIUM_DLC", HUDManager.Instance.fishingMessageText.text);
            Assert.Empty(fishManager.fishKeep);
            Assert.Equal(FishingPlayer.PlayerState.WATCH_FISH, player.currentState);

            DLCManager.Instance.SetInstalledForTest(DLCManager.DLC_ID.AQUARIUM, true);
            // The weight text is taken before the fish is kept, to compare it with the tank's row
            // after the restart.
            string weight = UtilitiesUnits.GetWeightString(fish.Weight);
            game.Do("press KEEP_FISH", "wait 0.1");
            Assert.Equal(FishingPlayer.PlayerState.FISHING, player.currentState);
            // A kept fish is paid when the aquarium sells it, not at the catch.
            Assert.Equal(money, (int)GlobalSettings.Instance.playerSettings.playersMoney);

            // The next start: the pack is the test's own call again; the new tank lists the fish.
            new Session(game.DataDir, game.Output);
            game.Do("key Space", "wait 0.1", "click Profile1");
            DLCManager.Instance.SetInstalledForTest(DLCManager.DLC_ID.AQUARIUM, true);
            TrophyRoomTests.EnterTrophyRoom(game);
            AquariumController aquarium = TrophyRoomTests.Aquarium(0);
            TrophyRoomTests.WalkUpTo(game, aquarium.transform.position);
            // Turns until the aquarium reports that the player is looking at it.
            TrophyRoomTests.LookFor(game, 0.3f, () => aquarium.isSeeingMe);
            // With FishFilter at 1, the first row of the new tank's list is expected to be the
            // kept fish.
            game.Do("press THROW_NEAR", "wait 1.2", "click CreateAquarium", "wait 0.1", "value FishFilter 1");
            Assert.Equal(fish.fishName, SkillsTests.Text("FishRowName"));
            Assert.Equal(weight, SkillsTests.Text("FishRowWeight"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
