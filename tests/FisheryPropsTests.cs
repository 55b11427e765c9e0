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
            FisherySessionTests.EnterFishery(game);
            LampSwitchController lampSwitch = Object.FindObjectOfType<LampSwitchController>();
            InteractableLamp[] lamps = Object.FindObjectsOfType<InteractableLamp>();
            GameObject light = lamps[0].transform.Find("Light").gameObject;
            MeshRenderer mesh = lamps[0].GetComponent<MeshRenderer>();
            GameObject cursor = GameObject.Find("CursorTurnLights");
            log.WriteLine("lamps " + lamps.Length + " light " + light.activeSelf + " mat " + mesh.sharedMaterials[1].name + " cursor " + cursor);
            game.Do("press BOAT_ENTER");
            log.WriteLine("not seeing: light " + light.activeSelf);
            lampSwitch.UpdateSeeing(true);
            log.WriteLine("seeing: cursor " + lampSwitch.GetComponent<LampSwitchController>().isSeeingMe);
            game.Do("press BOAT_ENTER");
            log.WriteLine("off: light " + light.activeSelf + " mat " + mesh.sharedMaterials[1].name);
            game.Do("press BOAT_ENTER");
            log.WriteLine("on: light " + light.activeSelf + " mat " + mesh.sharedMaterials[1].name);
            RadioManager.Instance.TurnOn(true);
            log.WriteLine("radio playing " + RadioManager.Instance.isPlaying);
            RadioInteractive radio = Object.FindObjectOfType<RadioInteractive>();
            bool used = radio.TryInteract(GameController.Instance.fishingPlayer.GetComponent<vp_PlayerEventHandler>());
            log.WriteLine("used " + used + " radio playing " + RadioManager.Instance.isPlaying);
            log.WriteLine(game.Output.ToString());
            log.WriteLine("exceptions " + EngineHost.ExceptionCount);
        }
    }
}
