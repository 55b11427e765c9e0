using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class FisheryPropsTests
{
    readonly ITestOutputHelper log;
    public FisheryPropsTests(ITestOutputHelper log) { this.log = log; }

    static EquipmentObject Buy(string id, EquipmentObject.EquipmentType type, int amount)
    {
        EquipmentManager equipment = GlobalSettings.Instance.equipmentManager;
        EquipmentObject item = equipment.FindEquipment(type, id);
        for (int i = 0; i < amount; i++)
            equipment.BuyObject(item);
        equipment.EquipObject(item);
        equipment.Save();
        return item;
    }

    [Fact]
    public void Scratch()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            Buy("ROD_STAND_01", EquipmentObject.EquipmentType.ROD_STAND, 1);
            Buy("BITE_INDICATOR_01", EquipmentObject.EquipmentType.BITE_INDICATOR, 1);
            Buy("FEEDER_01", EquipmentObject.EquipmentType.FEEDER, 1);
            EquipmentObject feederBait = Buy("FEEDER_BAIT_01", EquipmentObject.EquipmentType.FEEDER_BAIT, 2);
            GlobalSettings.Instance.equipmentManager.UnequipObject(EquipmentObject.EquipmentType.FLOAT);
            game.Do("value GameType 0", "click Play", "wait 0.1");
            GameController gc = GameController.Instance;
            FishingPlayer player = gc.fishingPlayer;
            FishingHands hands = player.currentHands;
            RodStand stand = FishingHands.rodStand;
            log.WriteLine("ground " + hands.isGroundRig + " float " + hands.fishingFloat + " feeder " + hands.feeder + " bait " + (hands.feeder ? hands.feeder.feederBait + "" : "-"));
            game.Do("press ROD_STAND");
            stand.transform.position = player.transform.position + player.GetForwardVector() * stand.distanceFromPlayer;
            stand.gameObject.SetActive(true);
            game.Do("press THROW_NEAR");
            hands.ThrowBaitNear();
            hands.bait.transform.position = new Vector3(0f, 1f, 8f);
            game.Do("wait 0.1");
            log.WriteLine("line " + hands.fishingRod.distanceToBait);
            hands.bait.transform.position = new Vector3(0f, -2f, 8f);
            game.Do("wait 0.1");
            log.WriteLine("onWater " + hands.bait.isOnWater + " feederAttract " + hands.feeder.boilie.attractCollider.gameObject.activeSelf + " particles " + hands.feeder.baitParticles.isPlaying + " timer " + hands.feeder.timer + " parent " + hands.feeder.transform.parent);
            game.Do("press ROD_STAND", "wait 1");
            log.WriteLine("onStand " + hands.fishingRod.isOnRodStand + " occupied " + stand.rodPlacesOccupied + " timer " + hands.feeder.timer);
            game.Do("wait 5");
            log.WriteLine("timer " + hands.feeder.timer + " attract " + hands.feeder.boilie.attractCollider.gameObject.activeSelf + " msg " + HUDManager.Instance.fishingMessageText.text);
            Fish fish = gc.fishSpawners[0].fishList[0];
            fish.gameObject.SetActive(true);
            fish.storedBait = hands.bait;
            fish.CatchBait();
            log.WriteLine("right after: fish " + player.fish + " indicating " + hands.biteIndicator.isIndicating);
            game.Do("wait 0.1");
            log.WriteLine("0.1: fish " + player.fish + " msg " + HUDManager.Instance.fishingMessageText.text);
            game.Do("wait 0.4");
            log.WriteLine("fish " + player.fish + " indicating " + hands.biteIndicator.isIndicating);
            RodStandTrigger slot = null;
            foreach (RodStand.RodPlace place in stand.rodPlaces) if (place.fishingRod) slot = place.rodStandTrigger;
            slot.UpdateSeeing(true);
            game.Do("press ROD_STAND_TAKE_ROD", "wait 0.1");
            log.WriteLine("onStand " + hands.fishingRod.isOnRodStand + " occupied " + stand.rodPlacesOccupied + " indicating " + hands.biteIndicator.isIndicating + " jerked " + fish.isJerked + " parent " + hands.fishingRod.transform.parent.name + " cursor " + HUDManager.Instance.cursorRodStand.gameObject.activeSelf);
            log.WriteLine(game.Output.ToString());
            log.WriteLine("exceptions " + EngineHost.ExceptionCount);
        }
    }
}
