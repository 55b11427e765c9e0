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
            game.Do("value GameType 0", "click Play", "wait 0.1");
            GameController gc = GameController.Instance;
            FishingPlayer player = gc.fishingPlayer;
            FishingHands hands = player.currentHands;
            RodStand stand = FishingHands.rodStand;
            log.WriteLine("stand " + stand + " active " + stand.gameObject.activeSelf + " places " + stand.rodPlaces.Count + " bell " + hands.biteIndicator + " " + hands.biteIndicator.indicatorType);
            game.Do("press ROD_STAND");
            log.WriteLine("msg " + HUDManager.Instance.fishingMessageText.text + " active " + stand.gameObject.activeSelf);
            stand.transform.position = player.transform.position + player.GetForwardVector() * stand.distanceFromPlayer;
            stand.gameObject.SetActive(true);
            game.Do("press THROW_NEAR");
            log.WriteLine("throwingNear " + hands.isThrowingNear + " allow " + player.ufpsInput.AllowGameplayInput);
            hands.ThrowBaitNear();
            game.Do("wait 0.1");
            log.WriteLine("thrown " + hands.baitWasThrown + " allow " + player.ufpsInput.AllowGameplayInput);
            game.Do("press ROD_STAND", "wait 1");
            log.WriteLine("onStand " + hands.fishingRod.isOnRodStand + " occupied " + stand.rodPlacesOccupied + " allow " + player.ufpsInput.AllowGameplayInput + " parent " + hands.fishingRod.transform.parent.name);
            Fish fish = gc.fishSpawners[0].fishList[0];
            fish.gameObject.SetActive(true);
            fish.storedBait = hands.bait;
            fish.CatchBait();
            game.Do("wait 0.5");
            log.WriteLine("fish " + player.fish + " indicating " + hands.biteIndicator.isIndicating);
            RodStandTrigger slot = stand.rodPlaces[0].rodStandTrigger;
            log.WriteLine("slot0 rod " + stand.rodPlaces[0].fishingRod + " slot1 rod " + stand.rodPlaces[1].fishingRod);
            foreach (RodStand.RodPlace place in stand.rodPlaces) if (place.fishingRod) slot = place.rodStandTrigger;
            slot.UpdateSeeing(true);
            log.WriteLine("cursor " + HUDManager.Instance.cursorRodStand.gameObject.activeSelf);
            game.Do("press ROD_STAND_TAKE_ROD", "wait 0.1");
            log.WriteLine("onStand " + hands.fishingRod.isOnRodStand + " occupied " + stand.rodPlacesOccupied + " indicating " + hands.biteIndicator.isIndicating + " jerked " + fish.isJerked + " parent " + hands.fishingRod.transform.parent.name);
            log.WriteLine(game.Output.ToString());
            log.WriteLine("exceptions " + EngineHost.ExceptionCount);
        }
    }
}
