using UnityEngine;
using Xunit;

// The core loop, from the player's input: the cast is charged with THROW_FAR, a fish of the
// level finds the bait through its own behaviour tree, is struck with PUMP, fought with the drag
// and REEL_IN, and landed; the catch pays, counts in the fishery stats and becomes the record,
// which the profile screen and the map's stats show.
public class FisheryCatchTests
{
    [Fact]
    public void ACastFishBitesIsStruckReeledInAndLanded()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            GameController gameController = GameController.Instance;
            FishingPlayer player = gameController.fishingPlayer;
            FishingHands hands = player.currentHands;
            PlayerSettingsMy settings = GlobalSettings.Instance.playerSettings;
            LevelsManager.FisheryStats stats = gameController.fisheryDefinition.fisheryStats;
            int money = settings.playersMoney;
            int experience = settings.playersExperience;

            Cast(game);
            Assert.True(player.fishingController.throwStrength > player.fishingController.throwStrengthMin);
            Assert.True(hands.ThrowObjectOnWater());
            Assert.True(hands.bait.isOnWater);
            Vector3 tip = hands.fishingRod.ropeStartPosition.position;
            float lineLength = hands.currentRope.getLengthColliders();
            Assert.True(Vector3.Distance(tip, hands.throwObject.transform.position) > 15f);
            Assert.True(lineLength > 15f);
            Assert.Equal(FishingLine.LineState.IDLE, hands.fishingLine.lineState);

            // The spawner nearby has shown its fish to the player walking into its zone. One of
            // them sees the bait, swims to it, hovers and takes it.
            for (int i = 0; i < 120 && !player.fish; i++)
                game.Do("wait 0.5");
            Fish fish = player.fish;
            Assert.NotNull(fish);
            Assert.Same(hands.bait, fish.storedBait);
            Assert.True(fish.isFighting);
            Assert.True(Vector3.Distance(fish.mouth.position, hands.bait.transform.position) < 1f);
            Assert.Equal(1, (int)stats.bitesAmount);

            // Struck once the float has gone under (the HUD prompts it with PUMP's key), then
            // fought: drag up, reel in and rest, the HUD's gauges following.
            game.Do("wait 2.5");
            Assert.Contains("FishingMessage: C - HUD_CONTROLS/PUMP", game.Session.ScreenText());
            game.Do("press PUMP");
            Assert.True(fish.isJerked);
            // The hour can't be moved while a fish is hooked.
            float hour = gameController.azureSkyController.TIME_of_DAY;
            game.Do("key LeftControl+KeypadPlus");
            Assert.Equal(hour, gameController.azureSkyController.TIME_of_DAY, 2);
            for (int i = 0; i < 6; i++)
                game.Do("press DRAG_INC");
            game.Do("hold REEL_IN 1");
            string screen = game.Session.ScreenText();
            Assert.DoesNotContain("FishingMessage: C - HUD_CONTROLS/PUMP", screen);
            Assert.True(hands.reel.currentDrag > 0f);
            Assert.Contains("Drag: " + Mathf.RoundToInt(hands.reel.currentDrag * 100f) + "\n", screen);
            Assert.Matches("TensionValue: [1-9]", screen);
            Assert.Contains("ReelSpeedValue: 60/100", screen);
            HUDFishing hud = gameController.hudManager.hudFishing;
            Assert.Contains(" / ", hud.lineLengthValue.text);
            for (int i = 0; i < 120 && player.currentState == FishingPlayer.PlayerState.FISHING; i++)
            {
                bool near = Vector3.Distance(tip, fish.transform.position) < player.fishingController.catchAreaRadius;
                game.Do(near ? "wait 1" : "hold REEL_IN 2");
            }
            Assert.True(fish.DurabilityCurrent < fish.DurabilityStart);
            Assert.True(hands.currentRope.getLengthColliders() < lineLength);
            Assert.Equal(fish.DurabilityCurrentRatio, hud.fishDurability.value, 3);

            // Near the bank the tired fish is lifted out and shown.
            Assert.Equal(FishingPlayer.PlayerState.WATCH_FISH, player.currentState);
            int prize = fish.GetMoneyPrize();
            Assert.True(prize > 0);
            Assert.Equal(money, (int)settings.playersMoney);
            Assert.Equal(experience + fish.GetExpPrize(), (int)settings.playersExperience);
            experience = settings.playersExperience;
            string weight = UtilitiesUnits.GetWeightString(fish.Weight);
            Assert.Equal(1, (int)stats.fishCaught);
            Assert.Equal(fish.Weight, (float)stats.biggestWeight);
            FishManager.FishDefinition record = GlobalSettings.Instance.fishManager.GetFishDefinition(fish.species);
            Assert.Equal(1, record.caughtCount);
            Assert.Equal(fish.Weight, record.weight);
            using (ES2Reader reader = ES2Reader.Create("PROFILE_0"))
            {
                Assert.Equal(1, reader.Read<int>(fish.species + "_caughtCount"));
                Assert.Equal(fish.Weight, reader.Read<float>(fish.species + "_weight"));
                Assert.Equal(1, reader.Read<int>("PINAS_BAY_Stats_fishCaught"));
            }


            // After the look at the fish it is let go, which pays it, and the rod is ready again.
            game.Do("wait 6");
            Assert.Equal(FishingPlayer.PlayerState.FISHING, player.currentState);
            Assert.Equal(money + prize, (int)settings.playersMoney);
            money = settings.playersMoney;
            Assert.True(player.fish == null);
            Assert.False(hands.baitWasThrown);

            // A cast is taken back with RESET_THROW: a fish coming for the bait gives it up (and
            // doesn't take it when its hover ends); a fish on the line is let go. The hook prompt,
            // turned off in the pause menu's options, no longer shows.
            game.Do("press PAUSE", "click Options", "click HookPrompt", "click Resume");
            Cast(game);
            for (int i = 0; i < 120 && !Fish.ticket; i++)
                game.Do("wait 0.5");
            game.Do("press RESET_THROW", "wait 0.5");
            Cast(game);
            for (int i = 0; i < 120 && !player.fish; i++)
                game.Do("wait 0.5");
            Fish letGo = player.fish;
            game.Do("wait 0.1");
            Assert.DoesNotContain("FishingMessage: C - HUD_CONTROLS/PUMP", game.Session.ScreenText());
            game.Do("press RESET_THROW");
            Assert.True(player.fish == null);
            Assert.True(letGo.storedBait == null);
            Assert.False(letGo.isFighting);
            Assert.False(hands.baitWasThrown);

            // The pause menu's profile screen shows the money and the experience the catch brought;
            // its Help page's map shows the fishery's stats with the catch.
            game.Do("press PAUSE", "click Profile");
            screen = game.Session.ScreenText();
            Assert.Contains("StatsMoney: " + money + " $", screen);
            Assert.Contains("StatsExperience: " + experience + " / ", screen);
            game.Do("click Help", "click ShowMap");
            screen = game.Session.ScreenText();
            Assert.Contains("ENCYCLOPEDIA/CAUGHT</i>\n1 (" + weight + ")", screen);
            Assert.Contains("ENCYCLOPEDIA/FIGHTS</i>\n2 (50% ENCYCLOPEDIA/WON)", screen);
            Assert.Contains("ENCYCLOPEDIA/BIGGEST_CAUGHT</i>\n" + fish.fishName + "\n" + weight + "\n", screen);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // Bait.CheckFishSize: a fish heavier than the hook takes turns the bait down, and enough
    // refusals tell the player the hook is too small.
    [Fact]
    public void AFishTooBigForTheHookRefusesTheBait()
    {
        using (TestGame game = new TestGame())
        {
            FisherySessionTests.EnterFishery(game);
            FishingHands hands = Cast(game);
            Fish fish = GameController.Instance.fishSpawners[0].fishList[0];
            fish.gameObject.SetActive(true);
            fish.Weight = hands.bait.fishWeightRang.y + 1f;
            HUDManager hud = HUDManager.Instance;
            Assert.False(fish.LikesBait(hands.bait.gameObject));
            Assert.Equal(1, hud.hookSizeInfoCounter);
            for (int i = 1; i < hud.hookSizeInfoLimit; i++)
                fish.LikesBait(hands.bait.gameObject);
            game.Do("wait 0.1");
            Assert.Equal("HUD_MESSAGE/HOOK_TOO_SMALL", hud.fishingMessageText.text);
            Assert.Equal(0, hud.hookSizeInfoCounter);
            Assert.True(GameController.Instance.fishingPlayer.fish == null);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // A heavy fish (over 8 kg: the ocean's brown trout, fished from the boat) needs the landing
    // net: it is bought in the shop with the bigger hook taken; once the fish is reeled in to the
    // rod's tip the HUD offers NET_START, the net comes out (manual netting, the options' default),
    // MOVE_VERTICAL pushes it out and its trigger lands the fish.
    [Fact]
    public void AHeavyFishIsLandedWithTheNet()
    {
        using (TestGame game = new TestGame())
        {
            game.Do(ProfileTests.CreateProfile);
            game.Do(ShopTests.OpenShop);
            game.Do("click Other", "click FISHING_NET_01", "click Buy", "click Hooks", "click HOOK_01", "value HookSize 1", "click Equip");
            game.Do("click Back", "click Missions", "click NextFishery", "value GameType 0", "click Play", "wait 1");
            Assert.Equal(150 - 60, (int)GlobalSettings.Instance.playerSettings.playersMoney);
            FishingPlayer player = GameController.Instance.fishingPlayer;
            FishingNet net = player.currentHands.fishingNet;
            Vector3 tip = player.currentHands.fishingRod.ropeStartPosition.position;

            Cast(game);
            for (int i = 0; i < 120 && !player.fish; i++)
                game.Do("wait 0.5");
            Fish fish = player.fish;
            Assert.True(fish.Weight > 8f);
            Assert.Equal(Fish.WatchStyle.HANDS, fish.watchStyle);
            game.Do("wait 2.5", "press PUMP");
            for (int i = 0; i < 6; i++)
                game.Do("press DRAG_INC");
            for (int i = 0; i < 120 && player.currentState == FishingPlayer.PlayerState.FISHING; i++)
            {
                bool near = Vector3.Distance(tip, fish.transform.position) < player.fishingController.catchAreaRadius;
                game.Do(HUDManager.Instance.controlsText.text.Contains("NET_START") ? "press NET_START" : (near ? "wait 1" : "hold REEL_IN 2"));
            }
            Assert.Equal(FishingPlayer.PlayerState.FISHING_NET, player.currentState);

            // The net slides in short of the fish; pushed out, it takes it.
            game.Do("wait 1.5");
            Assert.Equal(FishingPlayer.PlayerState.FISHING_NET, player.currentState);
            game.Do("axis MOVE_VERTICAL 1");
            for (int i = 0; i < 12 && player.currentState == FishingPlayer.PlayerState.FISHING_NET; i++)
                game.Do("wait 0.25");
            game.Do("axis MOVE_VERTICAL 0");
            Assert.Equal(FishingPlayer.PlayerState.WATCH_FISH, player.currentState);
            Assert.Same(fish, player.fish);
            // The trigger landed it, not the net's time-out (after about 17 s of netting).
            Assert.True(net.fishCanBePulledTimer > 15f);
            Assert.Equal(1, (int)GameController.Instance.fisheryDefinition.fisheryStats.fishCaught);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }

    // The catch above without its checks, for the jobs after it: cast, a bite, the strike and the
    // fight; the landed fish is shown (WATCH_FISH) for the player's choice.
    public static Fish LandAFish(TestGame game)
    {
        FishingPlayer player = GameController.Instance.fishingPlayer;
        Cast(game);
        Vector3 tip = player.currentHands.fishingRod.ropeStartPosition.position;
        for (int i = 0; i < 120 && !player.fish; i++)
            game.Do("wait 0.5");
        Fish fish = player.fish;
        game.Do("wait 2.5", "press PUMP");
        for (int i = 0; i < 6; i++)
            game.Do("press DRAG_INC");
        for (int i = 0; i < 120 && player.currentState == FishingPlayer.PlayerState.FISHING; i++)
            game.Do(Vector3.Distance(tip, fish.transform.position) < player.fishingController.catchAreaRadius ? "wait 1" : "hold REEL_IN 2");
        Assert.Equal(FishingPlayer.PlayerState.WATCH_FISH, player.currentState);
        return fish;
    }

    // Holding the button charges the cast; letting go starts the throw clip, whose animation
    // event lets the tackle go (called here as the clip would); the float lands out in the lake.
    static FishingHands Cast(TestGame game)
    {
        FishingHands hands = GameController.Instance.fishingPlayer.currentHands;
        game.Do("hold THROW_FAR 1.5");
        Assert.False(hands.fishingPlayer.baitCanBeThrown);
        game.Do("wait 3");
        return hands;
    }
}

