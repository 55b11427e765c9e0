using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Boilies, feeder, charges, the rod pod and bite alarm, the map (travel, fishery stats)
// and the world props in the first fishery, driven by input commands: the hands' clips throw,
// the bodies fly, and the player looks at things by the look axes.
public class FisheryPropsTests
{
    // A new player's 150 $ don't pay for two props of the shop: the spare reel of the start
    // gear (its stock beside the one equipped) is sold first, +189 $.
    static readonly string[] SellTheSpareReel = { "click Reels", "click REEL_01", "click Sell" };

    // The gear is bought and equipped in the main menu's shop, back to the fishery list.
    static void Shop(TestGame game, params string[] clicks)
    {
        game.Do(ShopTests.OpenShop);
        game.Do(SellTheSpareReel);
        game.Do(clicks);
        game.Do("click Back", "click Missions");
    }

    static EquipmentObject Item(EquipmentObject.EquipmentType type, string id)
    {
        return GlobalSettings.Instance.equipmentManager.FindEquipment(type, id);
    }

    static void Play(TestGame game)
    {
        game.Do("value GameType 0", "click Play", "wait 0.1");
    }

    static string Message()
    {
        return HUDManager.Instance.fishingMessageText.text;
    }

    [Fact]
    public void ABoilieInTheWaterAttractsUntilItDissolves()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            Play(game);
            // The boilies and the pod are bought and equipped in the pause menu's tackle box.
            game.Do("press PAUSE", "wait 0.1");
            game.Do(SellTheSpareReel);
            game.Do("click Boilies", "click BOILIE_01", "click Buy", "click Equip", "click RodStands", "click ROD_STAND_01", "click Buy", "click Equip", "click Resume", "wait 0.1");
            EquipmentObject boilies = Item(EquipmentObject.EquipmentType.BOILIE, "BOILIE_01");
            FishingPlayer player = GameController.Instance.fishingPlayer;
            FishingHands hands = player.currentHands;

            // The cast rod rests on the pod (a fish keeps to a ball only while the player fishes);
            // the ball is thrown from the pier's end, out where the level's fish are.
            game.Do("press ROD_STAND", "press THROW_NEAR", "wait 3", "press ROD_STAND", "wait 1");
            Assert.True(hands.fishingRod.isOnRodStand);
            game.Do("axis MOVE_VERTICAL 1", "wait 3", "axis MOVE_VERTICAL 0", "axis LOOK_VERTICAL 0.1");
            for (int i = 0; i < 100 && player.ufpsCamera.transform.forward.y < 0f; i++)
                game.Do("wait 0.02");
            game.Do("axis LOOK_VERTICAL 0", "press THROW_BOILIE");
            Boilie ball = hands.currentBoilie;
            Assert.NotNull(ball);
            game.Do("wait 3");                 // the throw clip lets it go; it flies and lands
            Assert.Null(ball.transform.parent);
            // The bag bought was taken from the stock when equipped: this ball was its last, and
            // the boilies are unequipped.
            Assert.Equal(0, boilies.amount);
            Assert.False(GlobalSettings.Instance.equipmentManager.HasBoilieEquiped());
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
                Assert.Equal(0, reader.Read<int>("BOILIE_01_amount"));
            Assert.True(Vector3.Distance(ball.transform.position, hands.transform.position) > 5f, ball.transform.position.ToString());
            Assert.True(ball.hitWater);
            Assert.True(ball.attractCollider.gameObject.activeSelf);
            // A fish of the level that sees the ball (its sight check looks now and then) swims
            // to it and feeds inside its attract trigger.
            List<Fish> fishes = GameController.Instance.fishSpawners[0].fishList;
            for (int i = 0; i < 40 && ball != null && !fishes.Exists(f => f.isInBoilieTrigger); i++)
                game.Do("wait 0.5");
            Fish feeding = fishes.Find(f => f.isInBoilieTrigger);
            Assert.NotNull(feeding);
            Assert.Same(ball.attractCollider.gameObject, ((BehaviorDesigner.Runtime.SharedGameObject)feeding.bt.GetVariable("Target")).Value);
            game.Do("wait 20");
            Assert.True(ball == null);

            // With none left the button throws no more.
            game.Do("press THROW_BOILIE");
            Assert.Null(hands.currentBoilie);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void TheAttractorIsTakenOutSwitchedOnAndPutAway()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            Play(game);
            FishingPlayer player = GameController.Instance.fishingPlayer;
            FishingHands hands = player.currentHands;
            CameraFilterPack_Vision_AuraDistortion aura = player.ufpsWeaponCamera.GetComponent<CameraFilterPack_Vision_AuraDistortion>();
            game.Do("axis MOVE_VERTICAL 1", "wait 3", "axis MOVE_VERTICAL 0", "press ATTRACTOR", "wait 2");
            // Out in the left hand, it shakes and hums and the camera's aura fades in.
            Assert.Equal(FishingPlayer.PlayerState.ATTRACTOR, player.currentState);
            Assert.True(hands.attractor.gameObject.activeInHierarchy);
            Assert.True(hands.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Attractor"));
            Assert.True(aura.enabled && aura.Twist > 0.1f, aura.Twist.ToString());
            // Pointed down at the level's fish, it tells them (their indicator turns magenta).
            game.Do("axis LOOK_VERTICAL -0.1");
            for (int i = 0; i < 100 && player.ufpsCamera.transform.forward.y > -0.4f; i++)
                game.Do("wait 0.02");
            game.Do("axis LOOK_VERTICAL 0", "wait 0.1");
            Assert.Contains(GameController.Instance.fishSpawners[0].fishList, f => f.stateIndicator.material.color == Color.magenta);
            game.Do("press ATTRACTOR", "wait 0.5");
            Assert.Equal(FishingPlayer.PlayerState.FISHING, player.currentState);
            Assert.False(hands.attractor.gameObject.activeInHierarchy);
            Assert.False(aura.enabled);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void AFeederReleasesItsBaitInTheWaterAndIsRefilled()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            // The float is taken off (the hook comes off with it) for the feeder, and the hook
            // put on again.
            Shop(game, "click FeederBaits", "click FEEDER_BAIT_01", "click Buy", "click Buy", "click Equip", "click RemoveFLOAT",
                "click Feeders", "click FEEDER_01", "click Buy", "click Equip", "click Hooks", "click HOOK_01", "click Equip");
            EquipmentObject feederBait = Item(EquipmentObject.EquipmentType.FEEDER_BAIT, "FEEDER_BAIT_01");
            Play(game);
            FishingHands hands = GameController.Instance.fishingPlayer.currentHands;
            Feeder feeder = hands.feeder;
            Assert.True(hands.isGroundRig);

            game.Do("press THROW_NEAR", "wait 3");
            Assert.True(hands.bait.isOnWater, hands.bait.transform.position.ToString());
            Assert.True(feeder.boilie.attractCollider.gameObject.activeSelf);
            Assert.True(feeder.baitParticles.isPlaying);

            game.Do("wait 5");
            Assert.Equal(0f, feeder.timer);
            Assert.False(feeder.boilie.attractCollider.gameObject.activeSelf);
            Assert.Equal("HUD_MESSAGE/FEEDER_EMPTY", Message());

            game.Do("press RESET_THROW", "wait 0.2");
            Assert.False(hands.baitWasThrown);
            Assert.Equal(feeder.duration, feeder.timer);
            // Of the two bought, one was taken into the feeder when equipped, the other refills it.
            Assert.Equal(0, feederBait.amount);
            game.Do("wait 5");                 // told once the empty message has been read
            Assert.Equal("HUD_MESSAGE/FEEDER_REFILL", Message());
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
                Assert.Equal(0, reader.Read<int>("FEEDER_BAIT_01_amount"));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void AChargeGoingOffUnderWaterKillsFishThatCanBePickedUp()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            GameController gameController = GameController.Instance;
            FishingPlayer player = gameController.fishingPlayer;
            FishingHands hands = player.currentHands;
            Fish fish = gameController.fishSpawners[0].fishList[0];
            int money = GlobalSettings.Instance.playerSettings.playersMoney;

            game.Do("press THROW_EXPLOSIVE");
            Explosive charge = hands.currentExplosive;
            game.Do("wait 0.6");               // the clip pulls the pin, then throws
            Assert.False(charge.pin.activeSelf);
            game.Do("wait 2");
            Assert.True(charge.isThrown);
            Assert.True(charge.hitWater, charge.transform.position.ToString());
            Assert.InRange(charge.transform.position.z, 9f, 15f);

            game.Do("wait 5");
            Assert.True(charge.hasExploded);
            Assert.True(charge.explosionArea.activeSelf);
            Assert.False(charge.model.activeSelf);
            // The blast kills what Physics.OverlapSphere finds in its range: the fish.
            game.Do("wait 15");
            Assert.Equal(0f, fish.transform.position.y, 2);
            FishInteractive floating = fish.GetComponent<FishInteractive>();
            Assert.True(floating.enabled);
            Assert.True(charge == null);

            // Walked up to the pier's end, looked at and picked up: the catch is shown, then let go
            // and paid.
            game.Do("axis MOVE_VERTICAL 1", "wait 3", "axis MOVE_VERTICAL 0", "axis LOOK_VERTICAL -0.02");
            Fish seen = null;
            for (int i = 0; i < 300 && seen == null; i++)
            {
                game.Do("wait 0.02");
                seen = gameController.fishSpawners[0].fishList.Find(f => f.GetComponent<FishInteractive>().isSeeingMe);
            }
            game.Do("axis LOOK_VERTICAL 0", "press INTERACT", "wait 0.1");
            Assert.Equal(FishingPlayer.PlayerState.WATCH_FISH, player.currentState);
            int prize = seen.GetMoneyPrize();
            Assert.Equal(1, (int)gameController.fisheryDefinition.fisheryStats.fishCaught);
            game.Do("wait 6");
            Assert.Equal(money + prize, (int)GlobalSettings.Instance.playerSettings.playersMoney);

            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void TheRodPodHoldsACastRodRingsOnABiteAndGivesTheRodBack()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            Shop(game, "click RodStands", "click ROD_STAND_01", "click Buy", "click Equip", "click BiteIndicators", "click BITE_INDICATOR_01", "click Buy", "click Equip");
            Play(game);
            GameController gameController = GameController.Instance;
            FishingPlayer player = gameController.fishingPlayer;
            FishingHands hands = player.currentHands;
            RodStand pod = FishingHands.rodStand;

            // The pod goes down in front of the player where a ray from above finds the ground.
            game.Do("press ROD_STAND");
            Assert.True(pod.gameObject.activeSelf);
            Assert.Equal(player.transform.position.y, pod.transform.position.y, 3);

            // The player looks up from the pod again, casts far and puts the rod on the pod.
            game.Do("wait 1", "axis LOOK_VERTICAL 0.3", "wait 0.3", "axis LOOK_VERTICAL 0");
            game.Do("hold THROW_FAR 1.5", "wait 3", "press ROD_STAND", "wait 1");
            Assert.True(hands.fishingRod.isOnRodStand);
            Assert.Equal(1, pod.rodPlacesOccupied);
            Assert.True(player.ufpsInput.AllowGameplayInput);

            // A fish of the level finds the bait of the rod resting on the pod and takes it.
            for (int i = 0; i < 120 && !player.fish; i++)
                game.Do("wait 0.5");
            Fish fish = player.fish;
            Assert.NotNull(fish);
            Assert.True(hands.biteIndicator.isIndicating);

            RodStand.RodPlace place = pod.rodPlaces.Find(p => p.fishingRod == hands.fishingRod);
            game.Do("press ROD_STAND_TAKE_ROD");
            Assert.True(hands.fishingRod.isOnRodStand);                // not looked at
            // A look down at the rod's place (the pod's two places sit either side of its middle).
            game.Do("wait 0.5", "axis LOOK_HORIZONTAL -0.2", "wait 0.1", "axis LOOK_HORIZONTAL 0", "axis LOOK_VERTICAL -0.2");
            for (int i = 0; i < 60 && !place.rodStandTrigger.isSeeingMe; i++)
                game.Do("wait 0.05");
            game.Do("axis LOOK_VERTICAL 0");
            Assert.True(HUDManager.Instance.cursorRodStand.gameObject.activeSelf);
            game.Do("press ROD_STAND_TAKE_ROD");
            Assert.False(hands.fishingRod.isOnRodStand);
            Assert.Same(hands.fishingRodMountPosition, hands.fishingRod.transform.parent);
            Assert.Equal(0, pod.rodPlacesOccupied);
            Assert.False(hands.biteIndicator.isIndicating);
            Assert.True(fish.isJerked);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void TheMapTakesThePlayerToATravelPointAndShowsTheStats()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            FishingPlayer player = GameController.Instance.fishingPlayer;
            MapController map = MapController.Instance;
            SoundArea waterfall = Object.FindObjectOfType<SoundArea>();
            game.Do("wait 1");
            float farVolume = waterfall.audioObject.volume;

            game.Do("press PAUSE", "click Help", "click ShowMap");
            Assert.True(map.mapParent.activeInHierarchy);
            Assert.False(MenuManager.Instance.gameObject.activeSelf);
            string stats = GameObject.Find("MapFisheryStats").GetComponent<UnityEngine.UI.Text>().text;
            Assert.Contains("ENCYCLOPEDIA/TIME_SPENT", stats);
            Assert.Contains("ENCYCLOPEDIA/CAUGHT</i>\n0 (", stats);
            Assert.Contains("ENCYCLOPEDIA/FIGHTS</i>\n0 (0% ", stats);
            Assert.Contains("FISH/BROWN_TROUT", stats);
            AzureSky_Controller sky = GameController.Instance.azureSkyController;
            float hour = sky.TIME_of_DAY;
            game.Do("click MapHourInc");
            Assert.Equal(hour + 0.5f, sky.TIME_of_DAY, 2);
            Assert.Equal(Mathf.FloorToInt(hour + 0.5f) + ":" + (hour % 1f < 0.5f ? "30" : "00"), GameObject.Find("MapHour").GetComponent<UnityEngine.UI.Text>().text);

            game.Do("click MapWaterfall", "wait 0.5");
            Assert.False(map.mapParent.activeSelf);
            Assert.Equal(HUDManager.HUDState.NONE, HUDManager.Instance.currentHudState);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(new Vector3(0f, 1f, 30f), player.transform.position);
            game.Do("wait 2");
            Assert.False(player.isTeleporting);
            Assert.True(waterfall.audioObject.volume > farVolume);

            game.Do("press PAUSE", "click Help", "click ShowMap", "click CloseMap");
            Assert.False(map.mapParent.activeSelf);
            Assert.Equal(MenuManager.MenuState.INVENTORY, MenuManager.Instance.currentState);
            Assert.Equal(HUDManager.HUDState.PAUSE, HUDManager.Instance.currentHudState);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    [Fact]
    public void TheLampSwitchTurnsThePierLampsOffAndOn()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            LampSwitchController lampSwitch = Object.FindObjectOfType<LampSwitchController>();
            InteractableLamp lamp = Object.FindObjectOfType<InteractableLamp>();
            GameObject light = lamp.transform.Find("Light").gameObject;
            MeshRenderer mesh = lamp.GetComponent<MeshRenderer>();
            GameObject cursor = GameObject.Find("PropsHUD").transform.Find("CursorTurnLights").gameObject;
            Assert.True(light.activeSelf);

            game.Do("press BOAT_ENTER");
            Assert.True(light.activeSelf);     // not looked at
            FishingPlayer player = GameController.Instance.fishingPlayer;
            game.Do("axis MOVE_VERTICAL 1", "wait 0.7", "axis MOVE_VERTICAL 0");
            LookAround(game, player, 0.3f, () => lampSwitch.isSeeingMe);
            Assert.True(cursor.activeSelf);
            game.Do("press BOAT_ENTER");
            Assert.False(light.activeSelf);
            Assert.Equal("LampTurnedOff", mesh.sharedMaterials[1].name);
            game.Do("press BOAT_ENTER");
            Assert.True(light.activeSelf);
            Assert.Equal("LampGlowing", mesh.sharedMaterials[1].name);

            // The radio on the pier switches the music radio off (used through UFPS's interaction).
            RadioManager.Instance.TurnOn(true);
            RadioInteractive radio = Object.FindObjectOfType<RadioInteractive>();
            LookAround(game, player, -0.3f, () => radio.isSeeingMe);
            game.Do("press INTERACT");
            Assert.False(RadioManager.Instance.isPlaying);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // Looks a little down, to the height of the things on the pier's posts, then turns (by the
    // axis, right when positive) until the thing is looked at.
    static void LookAround(TestGame game, FishingPlayer player, float turn, System.Func<bool> seen)
    {
        game.Do("axis LOOK_VERTICAL -0.1");
        for (int i = 0; i < 100 && player.ufpsCamera.transform.forward.y > -0.2f; i++)
            game.Do("wait 0.02");
        game.Do("axis LOOK_VERTICAL 0", "axis LOOK_HORIZONTAL " + turn.ToString(System.Globalization.CultureInfo.InvariantCulture));
        for (int i = 0; i < 200 && !seen(); i++)
            game.Do("wait 0.02");
        game.Do("axis LOOK_HORIZONTAL 0");
    }
}
