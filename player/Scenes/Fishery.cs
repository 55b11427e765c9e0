using System.Collections.Generic;
using PhysicsTools;
using Sellaro.IceFishing;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The fishery scenes: one level is built for every FisheryDefinition.unitySceneName of the menu
/// data. The menu's persistent roots (GlobalSettings, MenuManager ...) come along from "MainMenu".
/// </summary>
public static partial class Scenes
{
    // The fishery scenes the menu data defines (FillLevels); the ocean part starts in its boat and
    // the frozen lake is an ice level (BuildFisheryBoatsAndIce).
    static readonly string[] FisheryScenes = { "PinasBay", "PinasBayOcean", "MountainLake", "KaribaDam", "FrozenLake" };

    static void BuildFishery(string sceneName)
    {
        FisheryScene.Build(sceneName);
    }

    // The level's other parts, each job's in a file of its own: props (boilies, feeders, rod pod,
    // map, world props) and boats, ice and the multiplayer/tournament parts.
    static partial void BuildFisheryProps(string sceneName, Transform root, GameController gameController);
    static partial void BuildFisheryBoatsAndIce(string sceneName, Transform root, GameController gameController);
    static partial void BuildFisheryWorld(string sceneName, Transform root, GameController gameController);

    /// <summary>
    /// Builds a level as the editor-made scene holds it: everything under one root that is switched
    /// on last, so every Inspector field is set before the first Awake and the GameController (the
    /// first child) wakes first, as its script order wants.
    /// </summary>
    static class FisheryScene
    {
        /// <summary>
        /// Unity throws when a tag the project does not define is set. This one, and "SPAWN_POINT",
        /// "FISH_SPAWNER", "FISH", "Terrain" and "MainCamera", must all be in the tag list.
        /// </summary>
        public const string PlayerTag = "PLAYER";
        // Zones and the player's own body are out of the way of the game's rays.
        public static readonly int IgnoreRaycastLayer = LayerMask.NameToLayer("Ignore Raycast");
        /// <summary>
        /// Sets 0 to 4, one HandsSet node each under each player's camera.
        /// </summary>
        public const int HandSets = 5;

        public static void Build(string sceneName)
        {
            // The root takes the scene's name.
            GameObject level = new GameObject(sceneName);
            // While the level is off, no component under it gets Awake or OnEnable, so the fields
            // below can be set in any order. The only call that switches it on is the last one in
            // Build.
            level.SetActive(false);
            Transform root = level.transform;

            // This must stay the first node made under the root. Sibling order is creation order,
            // and the GameController has to be the first child.
            GameObject gameControllerObject = Node("GameController", root);
            GameController gameController = gameControllerObject.AddComponent<GameController>();
            gameControllerObject.AddComponent<WeatherLevelManager>();
            TournamentManager tournamentManager = gameControllerObject.AddComponent<TournamentManager>();
            MakeJunk(gameControllerObject.AddComponent<JunkManager>());

            gameController.hudManagerPrefab = MakeHudPrefab();
            tournamentManager.tournamentPlayerPrefab = MakeTournamentPlayerPrefab();
            // An empty array, not null.
            gameController.spawnPoints = new GameObject[0];
            // This is 0 when no current fishery can be found.
            gameController.fisheryId = CurrentFisheryId();

            // The menu data's gear is fitted before any player can hold it. The fall-back gear is
            // fitted as MakePlayer makes it.
            FitEquipmentPrefabs();
            MakeSky(root);
            MakeSpawnPoint(root);
            MakeGround(sceneName, root);
            MakeWater(root);
            MakeFisheryExit(root, new Vector3(0f, 0f, -60f));

            gameController.waterEffectsManager = MakeWaterEffects(root);

            gameController.normalPlayer = MakePlayer("Player", root, true);
            // Both players are built, but only the desktop one starts active; the VR one is left
            // off.
            gameController.normalPlayerVR = MakePlayer("PlayerVR", root, false);

            // The spawners fill as the player walks into their group's zone. The level holds the
            // queue and the pool its spawners use when it sets FishSpawner.useWelteriaSpawn and
            // useFishesPool; this one leaves both off.
            gameController.spawnAllAtStart = false;
            GameObject spawners = Node("FishSpawners", root);
            gameController.fishSpawnersParent = spawners;
            spawners.AddComponent<FishDelaySpawner>();
            // The pool starts with an empty list.
            spawners.AddComponent<ObjectPool>().objects = new List<ObjectPool.stObject>();
            FishSpawnersGroupCollider group = MakeFishSpawnersGroup(spawners.transform, new Vector3(0f, -3f, 20f));
            Fish.Species species = FisherySpecies();
            // The spawner sits at the group's centre and has the same 25 m zone.
            MakeFishSpawner("FishSpawner_" + species, group.transform, new Vector3(0f, -3f, 20f), MakeFishPrefab(species), 3);
            // The group's editor buttons: its spawners use its trigger instead of their own.
            group.spawners.Add(group.GetComponentInChildren<FishSpawner>(true));
            group.InitilizeSpawners();
            group.GetSphereCollider();

            // A partial method that has no body anywhere is dropped by the compiler along with its
            // calls, so a level still builds without any of these three parts. When bodies exist
            // the order matters, as each one sees what the earlier ones made.
            BuildFisheryProps(sceneName, root, gameController);
            BuildFisheryBoatsAndIce(sceneName, root, gameController);
            BuildFisheryWorld(sceneName, root, gameController);

            // Anything added to the level after this line is set up while its components are
            // already awake.
            level.SetActive(true);
        }

        #region Level

        static int CurrentFisheryId()
        {
            // Returns 0 when there are no settings, no levels manager or no current fishery.
            if (GlobalSettings.Instance == null || GlobalSettings.Instance.levelsManager == null)
            {
                return 0;
            }
            LevelsManager.FisheryDefinition fishery = GlobalSettings.Instance.levelsManager.GetCurrentFishery();
            return fishery != null ? fishery.fisheryId : 0;
        }

        // The first species the current fishery lists, else the first one the fish data knows.
        static Fish.Species FisherySpecies()
        {
            if (GlobalSettings.Instance != null)
            {
                LevelsManager.FisheryDefinition fishery = GlobalSettings.Instance.levelsManager ? GlobalSettings.Instance.levelsManager.GetCurrentFishery() : null;
                if (fishery != null && fishery.fishSpecies.Count > 0)
                {
                    return fishery.fishSpecies[0];
                }
                FishManager fishManager = GlobalSettings.Instance.fishManager;
                // Only the first definition is tried, and it counts only if it has a prefab.
                if (fishManager != null && fishManager.fishDefinitions.Count > 0 && fishManager.fishDefinitions[0].fishPrefab)
                {
                    return fishManager.fishDefinitions[0].fishPrefab.species;
                }
            }
            // The species enum's zero value is used when there is no settings object, or when
            // neither the fishery's list nor the fish data has a usable first entry.
            return (Fish.Species)0;
        }

        static void MakeSky(Transform root)
        {
            GameObject sky = Node("AzureSky_Controller", root);
            AzureSky_Controller controller = sky.AddComponent<AzureSky_Controller>();
            // The sky starts at noon.
            controller.TIME_of_DAY = 12f;
            controller.SunShaftTransform = Node("SunShaft", sky.transform).transform;
            // The caustics on the water, by the sun and by the moon.
            controller.sunLightWaterEffects = Child<Light>(sky, "SunLightWaterEffects");
            controller.moonLightWaterEffects = Child<Light>(sky, "MoonLightWaterEffects");
            LevelSoundManager sounds = sky.AddComponent<LevelSoundManager>();
            sounds.ambientsDay.Add("Ambient_Day_01");
            sounds.ambientsNight.Add("Ambient_Night_01");
            sounds.effectsDay = "Birds_01";
            sounds.effectsNight = "Crickets_01";
        }

        // A zone at the edge of the fishery: standing in it counts down and sends the player back.
        static void MakeFisheryExit(Transform root, Vector3 position)
        {
            GameObject zone = Node("FisheryExit", root);
            zone.transform.position = position;
            // The zone is kept off the game's rays.
            zone.layer = IgnoreRaycastLayer;
            zone.AddComponent<MeshRenderer>();
            BoxCollider box = zone.AddComponent<BoxCollider>();
            box.isTrigger = true;
            // At the position Build passes (z -60) it covers x from -20 to 20 and z from -62 to
            // -58, and stands 10 high round its centre.
            box.size = new Vector3(40f, 10f, 4f);
            zone.AddComponent<FisheryExit>();
        }

        // The bank the player walks on, a flat terrain at his height up to the water's edge, and the
        // pier out to the boats; on the frozen lake the ice is the ground.
        static void MakeGround(string sceneName, Transform root)
        {
            if (IsIceFishery(sceneName))
            {
                return;
            }
            GameObject bank = Node("Terrain", root);
            // NameToLayer gives -1 for an undefined layer, and Unity rejects -1 as a layer, so a
            // "Terrain" layer must exist.
            bank.layer = LayerMask.NameToLayer("Terrain");
            bank.tag = "Terrain";
            // The terrain is flat, so its surface lies at the node's y of 1, the spawn point's
            // height. It spans x from -100 to 100 and z from -100 to 3; the 600 is only the height
            // limit.
            bank.transform.position = new Vector3(-100f, 1f, -100f);
            bank.AddComponent<Terrain>().terrainData = new TerrainData { size = new Vector3(200f, 600f, 103f) };
            bank.AddComponent<TerrainCollider>();

            GameObject pier = Node("Pier", root);
            // The pier box runs from z 3 to 8 and from y 0 to 1, so it starts at the bank's far
            // edge, level with the bank.
            pier.transform.position = new Vector3(0f, 0.5f, 5.5f);
            pier.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 5f);
        }

        // The lake's surface (the boats cut their hulls out of it), under the ice as well.
        static void MakeWater(Transform root)
        {
            GameObject water = Node("Water", root);
            water.AddComponent<WaterParameters>();
            water.AddComponent<UltimateWater.Water>();
        }

        // What a cast may hook now and then instead of a fish: a little of each kind, one of them
        // a live grenade.
        static void MakeJunk(JunkManager junkManager)
        {
            junkManager.drawJunkChance = 0.3f;
            junkManager.junkNeutral.Add(JunkPrefab("JUNK_BOOT", Junk.JunkType.NEUTRAL, Junk.JunkItem.NONE, 1f, 5f));
            junkManager.junkGood.Add(JunkPrefab("JUNK_WALLET", Junk.JunkType.GOOD, Junk.JunkItem.NONE, 0.3f, 50f));
            junkManager.junkBad.Add(JunkPrefab("JUNK_TIRE", Junk.JunkType.BAD, Junk.JunkItem.NONE, 3f, 1f));
            // The grenade is worth nothing and joins the bad junk together with its explosion.
            Junk grenade = JunkPrefab("JUNK_GRENADE", Junk.JunkType.BAD, Junk.JunkItem.GRENADE, 0.5f, 0f);
            grenade.particleExplosion = ParticlePrefab("JunkExplosion");
            junkManager.junkBad.Add(grenade);
            junkManager.junkHookMaterial.Add(JunkPrefab("JUNK_HOOK_MATERIAL", Junk.JunkType.HOOK_MATERIAL, Junk.JunkItem.HOOK_MATERIAL, 0.1f, 5f));
        }

        static Junk JunkPrefab(string name, Junk.JunkType type, Junk.JunkItem item, float weight, float price)
        {
            Junk junk = EngineHost.NewPrefab(name).AddComponent<Junk>();
            // The junk's name key, for example "JUNK/JUNK_BOOT".
            junk.junkName = "JUNK/" + name;
            junk.junkType = type;
            junk.junkItem = item;
            junk.weight = weight;
            junk.price = price;
            junk.hookPosition = Node("HookPosition", junk.transform).transform;
            Node("Model", junk.transform).AddComponent<MeshRenderer>();
            return junk;
        }

        static WaterEffectsManager MakeWaterEffects(Transform root)
        {
            WaterEffectsManager effects = Node("WaterEffectsManager", root).AddComponent<WaterEffectsManager>();
            // The three sizes fill slots 0, 1 and 2 of both collections, so each must already hold
            // at least three. A shorter one throws on the assignment.
            string[] sizes = { "Small", "Medium", "Large" };
            for (int i = 0; i < sizes.Length; i++)
            {
                effects.splashParticlePrefabs[i] = ParticlePrefab("Splash" + sizes[i]);
                effects.swimParticlePrefabs[i] = ParticlePrefab("Swim" + sizes[i]);
            }
            effects.splashWakeLoopPrefab = ParticlePrefab("SplashWakeLoop");
            return effects;
        }

        static ParticleSystem ParticlePrefab(string name)
        {
            // Every particle prefab made here also displaces the water.
            return EngineHost.NewPrefab(name, typeof(ParticleSystem), typeof(UltimateWater.WaterParticleDisplacement)).GetComponent<ParticleSystem>();
        }

        static void MakeSpawnPoint(Transform root)
        {
            GameObject spawnPoint = Node("SpawnPoint", root);
            spawnPoint.tag = "SPAWN_POINT";
            // This point lies on the bank's surface at y 1 and inside the bank, whose z ends at 3.
            spawnPoint.transform.position = new Vector3(0f, 1f, 0f);
            spawnPoint.AddComponent<SpawnPoint>();
            Node("Marker", spawnPoint.transform).AddComponent<MeshRenderer>();
        }

        #endregion

        #region HUD

        static HUDManager MakeHudPrefab()
        {
            GameObject hudObject = EngineHost.NewPrefab("HUD");
            hudObject.AddComponent<Canvas>();
            Transform hud = hudObject.transform;

            HUDManager hudManager = hudObject.AddComponent<HUDManager>();
            hudManager.hudFishing = MakeHudFishing(hud);
            hudManager.hudBaits = MakeHudBaits(hud);
            hudManager.hudMultiplayer = MakeHudMultiplayer(hud);
            hudManager.hudTournament = MakeHudTournament(hud);

            hudManager.fishingMessageText = Label("FishingMessage", hud);
            hudManager.messageWindow = Node("MessageWindow", hud);
            hudManager.messageWindowText = Label("MessageWindowText", hudManager.messageWindow.transform);
            hudManager.controlsText = Label("Controls", hud);

            hudManager.cursorEnterBoat = Picture("CursorEnterBoat", hud);
            hudManager.cursorRodStand = Picture("CursorRodStand", hud);
            hudManager.cursorNetFish = Picture("CursorNetFish", hud);
            hudManager.cursorPullFish = Picture("CursorPullFish", hud);
            hudManager.fadeDark = Picture("FadeDark", hud);
            // Black at zero alpha, so it stays invisible until something raises the alpha.
            hudManager.fadeDark.color = new Color(0f, 0f, 0f, 0f);

            hudManager.infoFisheryExit = Node("InfoFisheryExit", hud);
            Label("InfoFisheryExitText", hudManager.infoFisheryExit.transform, "HUD_MESSAGE/FISHERY_EXIT");
            hudManager.infoFisheryExitTimer = Label("InfoFisheryExitTimer", hudManager.infoFisheryExit.transform);

            hudManager.radar = Node("Radar", hud);
            hudManager.kgfMapSystem = hudManager.radar.AddComponent<KGFMapSystem>();
            hudManager.fishMapIconPrefab = EngineHost.NewPrefab("FishMapIcon", typeof(KGFMapIcon)).GetComponent<KGFMapIcon>();

            // The results: the finish rows (HUDTournament makes them on first show) and the way out.
            hudManager.tournamentFinishScreen = Node("TournamentFinishScreen", hud);
            // The finish screen is built hidden.
            hudManager.tournamentFinishScreen.SetActive(false);
            Label("TournamentFinished", hudManager.tournamentFinishScreen.transform, "TOURNAMENT/FINISHED");
            // The finish rows' parent is made under HUDTournament and moved here, so
            // MakeHudTournament has to run first. With worldPositionStays false it keeps its local
            // layout.
            hudManager.hudTournament.playerWidgetsFinishParent.SetParent(hudManager.tournamentFinishScreen.transform, false);
            GameObject exitTournament = Node("ExitTournament", hudManager.tournamentFinishScreen.transform);
            exitTournament.AddComponent<Image>();
            // MenuManager.Instance is looked up when the button is clicked, not when the HUD is
            // built.
            exitTournament.AddComponent<Button>().onClick.AddListener(() => MenuManager.Instance.ExitLevel());
            Label("ExitTournamentText", exitTournament.transform, "GUI/EXIT");
            hudManager.vrQuickMenuCanvas = Node("VRQuickMenu", hud).AddComponent<Canvas>();
            return hudManager;
        }

        static HUDFishing MakeHudFishing(Transform hud)
        {
            GameObject node = Node("HUDFishing", hud);
            Transform t = node.transform;
            HUDFishing hudFishing = node.AddComponent<HUDFishing>();
            hudFishing.fishStateText = Label("FishState", t);
            hudFishing.distanceParent = Node("Distance", t);
            hudFishing.distanceValue = Label("DistanceValue", hudFishing.distanceParent.transform);
            hudFishing.depthValue = Label("DepthValue", hudFishing.distanceParent.transform);
            hudFishing.distanceValueVR = Label("DistanceValueVR", t);
            hudFishing.depthValueVR = Label("DepthValueVR", t);
            hudFishing.lineLengthValue = Label("LineLength", t);
            hudFishing.maxLineLengthValue = Label("MaxLineLength", t);
            hudFishing.fishDurabilityDrainValue = Label("FishDurabilityDrain", t);
            hudFishing.throwStrengthSlider = Bar("ThrowStrength", t);
            hudFishing.throwStrengthBar = Node("ThrowStrengthBar", t).AddComponent<EnergyBar>();
            hudFishing.flyCastSlider = Bar("FlyCast", t);
            hudFishing.reelSpeedEnergyBar = Node("ReelSpeedBar", t).AddComponent<EnergyBar>();
            hudFishing.reelSpeedEnergyBar.gameObject.AddComponent<EnergyBarToolkit.FilledRendererUGUI>().label = Label("ReelSpeedValue", hudFishing.reelSpeedEnergyBar.transform);

            hudFishing.tensionEnergyBarsParent = Node("TensionBars", t).transform;
            hudFishing.tensionEnergyBar = TensionBar("Straight", hudFishing.tensionEnergyBarsParent, out hudFishing.filledRendererUGUI);
            hudFishing.tensionEnergyBarGauge = TensionBar("Gauge", hudFishing.tensionEnergyBarsParent, out hudFishing.filledRendererUGUIGauge);
            hudFishing.tensionEnergyBarGaugeShort = TensionBar("GaugeShort", hudFishing.tensionEnergyBarsParent, out hudFishing.filledRendererUGUIGaugeShort);
            hudFishing.tensionAlarmParent = Node("TensionAlarm", t);

            hudFishing.fishDurability = Bar("FishDurability", t);
            hudFishing.strengthDifferenceSlider = Bar("StrengthDifference", t);
            hudFishing.reelSpeedText = Label("ReelSpeed", t);
            hudFishing.dragText = Label("Drag", t);
            hudFishing.dragIndicator = Node("DragIndicator", t).transform;
            hudFishing.dragRotator = Picture("DragRotator", t);
            hudFishing.spinningMethodText = Label("SpinningMethod", t);
            hudFishing.baitStateText = Label("BaitState", t);
            hudFishing.spinningMethodTextVR = Label("SpinningMethodVR", t);
            hudFishing.baitStateTextVR = Label("BaitStateVR", t);
            hudFishing.floatCameraWidget = Node("FloatCameraWidget", t);
            return hudFishing;
        }

        // Each tension bar sits on its own parent, which ChangeTensionWidget shows or hides.
        static EnergyBar TensionBar(string name, Transform parent, out EnergyBarToolkit.FilledRendererUGUI filledRenderer)
        {
            GameObject holder = Node(name, parent);
            GameObject bar = Node(name + "Bar", holder.transform);
            filledRenderer = bar.AddComponent<EnergyBarToolkit.FilledRendererUGUI>();
            filledRenderer.label = Label("TensionValue", bar.transform);
            return bar.AddComponent<EnergyBar>();
        }

        static HUDBaits MakeHudBaits(Transform hud)
        {
            GameObject node = Node("HUDBaits", hud);
            HUDBaits hudBaits = node.AddComponent<HUDBaits>();
            hudBaits.hookWidget = BaitWidget("HookWidget", node.transform);
            for (int i = 0; i < 2; i++)
            {
                hudBaits.baitWidgets.Add(BaitWidget("BaitWidget" + i, node.transform));
            }
            hudBaits.noBaitMessage = Label("NoBaitMessage", Node("NoBait", node.transform).transform, "HUD/NO_BAIT");
            return hudBaits;
        }

        static HUDBaitsWidget BaitWidget(string name, Transform parent)
        {
            GameObject node = Node(name, parent);
            HUDBaitsWidget widget = node.AddComponent<HUDBaitsWidget>();
            widget.icon = Picture("Icon", node.transform);
            widget.amount = Label("Amount", node.transform);
            widget.size = Label("Size", node.transform);
            return widget;
        }

        static HUDMultiplayer MakeHudMultiplayer(Transform hud)
        {
            GameObject node = Node("HUDMultiplayer", hud);
            // The multiplayer HUD is built hidden.
            node.SetActive(false);
            Transform t = node.transform;
            HUDMultiplayer hudMultiplayer = node.AddComponent<HUDMultiplayer>();
            hudMultiplayer.connectionState = Label("ConnectionState", t);
            hudMultiplayer.messageText = Label("Message", t);
            hudMultiplayer.statusText = Label("Status", t);
            hudMultiplayer.chatParent = Node("Chat", t);
            hudMultiplayer.chatToggleParent = Node("ChatToggle", hudMultiplayer.chatParent.transform);
            hudMultiplayer.chatInputField = Node("ChatInput", hudMultiplayer.chatToggleParent.transform).AddComponent<InputField>();
            hudMultiplayer.chatText = Label("ChatText", hudMultiplayer.chatToggleParent.transform);
            hudMultiplayer.chatUseText = Label("ChatUse", hudMultiplayer.chatParent.transform);
            hudMultiplayer.chatShowHideText = Label("ChatShowHide", hudMultiplayer.chatParent.transform);
            // This covers every slot the array already has; its length is not set here.
            for (int i = 0; i < hudMultiplayer.messageColors.Length; i++)
            {
                hudMultiplayer.messageColors[i] = Color.white;
            }
            return hudMultiplayer;
        }

        static HUDTournament MakeHudTournament(Transform hud)
        {
            GameObject node = Node("HUDTournament", hud);
            // The tournament HUD is built hidden.
            node.SetActive(false);
            Transform t = node.transform;
            HUDTournament hudTournament = node.AddComponent<HUDTournament>();
            hudTournament.headerParent = Node("Header", t);
            hudTournament.playersParent = Node("Players", t);
            hudTournament.startInfoParent = Node("StartInfo", t);
            hudTournament.startInfoMaster = Label("StartInfoMaster", hudTournament.startInfoParent.transform, "TOURNAMENT/PRESS_TO_START");
            hudTournament.startInfoGuest = Label("StartInfoGuest", hudTournament.startInfoParent.transform, "TOURNAMENT/WAIT_FOR_START");
            hudTournament.timerText = Label("TournamentTimer", hudTournament.headerParent.transform);
            hudTournament.goalText = Label("TournamentGoal", hudTournament.headerParent.transform);
            hudTournament.playerWidgetPrefab = MakeTournamentWidgetPrefab("TournamentPlayerWidget");
            hudTournament.playerWidgetsParent = hudTournament.playersParent.transform;
            hudTournament.playerWidgetFinishPrefab = MakeTournamentWidgetPrefab("TournamentPlayerWidgetFinish");
            hudTournament.playerWidgetsFinishParent = Node("FinishPlayers", t).transform;
            return hudTournament;
        }

        static TournamentPlayerWidget MakeTournamentWidgetPrefab(string name)
        {
            GameObject prefab = EngineHost.NewPrefab(name, typeof(RectTransform));
            TournamentPlayerWidget widget = prefab.AddComponent<TournamentPlayerWidget>();
            widget.positionText = Label("Position", prefab.transform);
            widget.playerNameText = Label("PlayerName", prefab.transform);
            widget.currentScoreText = Label("Score", prefab.transform);
            widget.background = Picture("Background", prefab.transform);
            widget.trophy = Picture("Trophy", prefab.transform);
            // Four trophy colours, all white.
            for (int i = 0; i < 4; i++)
            {
                widget.trophyColors.Add(Color.white);
            }
            return widget;
        }

        static TournamentPlayer MakeTournamentPlayerPrefab()
        {
            TournamentPlayer player = EngineHost.NewPrefab("TournamentPlayer", typeof(TournamentPlayer)).GetComponent<TournamentPlayer>();
            // Catch intervals in seconds, from the weakest AI level to the strongest.
            for (int i = 0; i < player.aiLevels.Length; i++)
            {
                // AI level 0 gets 240 s, and each level after it 20 s less: 240, 220, 200 and so
                // on. The interval stays above zero for the first 12 levels (level 11 gets 20 s);
                // a level 12 would get 0.
                player.aiLevels[i] = 240f - i * 20f;
            }
            return player;
        }

        #endregion

        #region Player

        // The angler: UFPS body and camera, the five equipment hand sets, the fishing cameras.
        static FishingPlayer MakePlayer(string name, Transform root, bool active)
        {
            GameObject node = Node(name, root);
            // Only the node passed true is active. Its contents are built the same either way.
            node.SetActive(active);
            node.tag = PlayerTag;
            // The body is off the game's rays, like the zones.
            node.layer = IgnoreRaycastLayer;
            Transform t = node.transform;

            CharacterController body = node.AddComponent<CharacterController>();
            // With the CharacterController's default height of 2, a centre at 1 puts the capsule's
            // bottom at the node's origin and its top at 2.
            body.center = new Vector3(0f, 1f, 0f);
            body.radius = 0.4f;
            node.AddComponent<vp_FPController>();
            node.AddComponent<vp_FPInput>();
            node.AddComponent<vp_FPInteractManager>();
            node.AddComponent<vp_FPWeaponHandler>();
            node.AddComponent<vp_FootstepManager>();
            node.AddComponent<DrillingController>().DrillPoint = Node("DrillPoint", t).transform;
            FishingPlayer player = node.AddComponent<FishingPlayer>();
            // A near cast lobs the tackle a few metres out; a ball or a charge flies a dozen.
            FishingController fishingController = node.AddComponent<FishingController>();
            fishingController.throwNearVector = new Vector3(0f, 0.5f, 1f);
            fishingController.throwStrengthNear = 200f;
            // The explosive throw is three times as strong as the near one, 600 against 200.
            fishingController.throwStrengthExplosive = 600f;

            GameObject cameraNode = Node("FPSCamera", t);
            cameraNode.tag = "MainCamera";
            // Eye height is 1.75 and 0.1 forward of the body's centre, inside the 2 m capsule.
            cameraNode.transform.localPosition = new Vector3(0f, 1.75f, 0.1f);
            Transform cameraTransform = cameraNode.transform;
            player.ufpsCameraCamera = cameraNode.AddComponent<Camera>();
            player.ufpsCamera = cameraNode.AddComponent<vp_FPCamera>();
            // The camera bobs only up and down, by 0.05.
            player.ufpsCamera.BobAmplitude = new Vector4(0f, 0.05f, 0f, 0f);
            player.ufpsWeaponCamera = Node("WeaponCamera", cameraTransform).AddComponent<Camera>();
            // The attractor's effects, off until it is used.
            player.ufpsWeaponCamera.gameObject.AddComponent<CameraFilterPack_Vision_AuraDistortion>().enabled = false;
            player.ufpsWeaponCamera.gameObject.AddComponent<CameraFilterPack_3D_Anomaly>().enabled = false;
            player.ufpsWeaponCamera.gameObject.AddComponent<CameraFilterPack_Color_Contrast>().enabled = false;
            player.baitIndicatorCamera = Node("BaitIndicatorCamera", cameraTransform).AddComponent<Camera>();

            GameObject hunter = Node("HunterCamera", cameraTransform);
            player.hunterCamera = hunter.AddComponent<Camera>();
            hunter.AddComponent<Bloom>();
            player.hunterBrightness = hunter.AddComponent<CameraFilterPack_Colors_Brightness>();

            GameObject underwater = Node("UnderwaterCamera", cameraTransform);
            underwater.AddComponent<Camera>();
            UnderwaterCamera underwaterCamera = underwater.AddComponent<UnderwaterCamera>();
            underwaterCamera.lineUnderwater = Node("LineUnderwater", Node("LineUnderwaterParent", underwater.transform).transform).AddComponent<MeshRenderer>();
            underwaterCamera.lineUnderwaterFloat = Node("LineUnderwaterFloat", Node("LineUnderwaterFloatParent", underwater.transform).transform).AddComponent<MeshRenderer>();
            player.underwaterCamera = underwaterCamera;

            GameObject floatCamera = Node("FloatCamera", t);
            floatCamera.AddComponent<Camera>();
            player.floatCamera = floatCamera.AddComponent<FloatCamera>();

            GameObject freeCamera = Node("FreeCamera", t);
            freeCamera.AddComponent<Camera>();
            player.freeCamera = freeCamera.AddComponent<MyFreeCamera>();
            // The free camera is off at start.
            player.freeCamera.enabled = false;

            player.postProcessLayer = cameraNode.AddComponent<UnityEngine.Rendering.PostProcessing.PostProcessLayer>();
            player.postProcessingBehaviour_1 = cameraNode.AddComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
            player.amplifyMotionEffect = cameraNode.AddComponent<AmplifyMotionEffect>();
            player.amplifyOcclusion = cameraNode.AddComponent<AmplifyOcclusionEffect>();
            player.amplifyOcclusionUnderwater = underwater.AddComponent<AmplifyOcclusionEffect>();
            underwater.AddComponent<UltimateWater.UnderwaterIME>();
            Node("UnderwaterParticles", underwater.transform).AddComponent<ParticleSystem>();
            player.waterSimulationSpace = Node("WaterSimulationArea", t).AddComponent<UltimateWater.WaterSimulationArea>();
            player.waterCamera = cameraNode.AddComponent<UltimateWater.WaterCamera>();
            player.underwaterWaterCamera = underwater.AddComponent<UltimateWater.WaterCamera>();
            player.sunShafts = cameraNode.AddComponent<SunShafts>();
            player.depthOfField = cameraNode.AddComponent<DepthOfField>();
            player.unSeeker = node.AddComponent<uNature.Core.Seekers.UNSeeker>();
            player.rain = Node("Rain", cameraTransform);
            player.rain.AddComponent<UltimateWater.WaterParticleDisplacement>();
            player.dustParticles = Node("DustParticles", cameraTransform).AddComponent<ParticleSystem>();
            player.fishDistanceBehaviorSphere = Node("FishDistanceBehaviorSphere", t).transform;
            // The sphere is off at start.
            player.fishDistanceBehaviorSphere.gameObject.SetActive(false);
            player.vrHandsParent = Node("VRHandsParent", t).transform;

            // One set of fall-back gear per player, shared by all five hand sets. Every set's
            // hands point at the same prefab objects, so fitting or changing one changes the gear
            // of all five. Each MakePlayer call makes its own set, so a level holds two.
            HandsPrefabs prefabs = new HandsPrefabs();
            for (int i = 0; i < HandSets; i++)
            {
                MakeHands(i, cameraTransform, prefabs);
            }
            return player;
        }

        // The gear the hands fall back to when the equipment item has no model of its own.
        class HandsPrefabs
        {
            public readonly FishingRod rod = MakeRodPrefab("FishingRod", FishingRod.RodType.SPINNING);
            public readonly FishingRod iceRod = MakeRodPrefab("FishingRodIce", FishingRod.RodType.ICE_FISHING);
            public readonly FishingReel reel = MakeReelPrefab();
            public readonly FishingLine line = MakeLinePrefab();
            public readonly Bait bait = MakeBaitPrefab();
            public readonly FishingFloat fishingFloat = MakeFloatPrefab();
            public readonly BiteIndicator noBiteIndicator = EngineHost.NewPrefab("BiteIndicatorNone", typeof(BiteIndicator)).GetComponent<BiteIndicator>();
            public readonly List<FloatWeight> floatWeights = MakeFloatWeightPrefabs();
            /// <summary>
            /// This one material goes to the ropes of all five sets of the player.
            /// </summary>
            public readonly Material lineMaterial = new Material(Shader.Find("Standard"));
            public readonly List<Material> shirts = new List<Material> { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
        }

        // One equipment set: the weapon group (named so the sets sort in order) holding the hands.
        static void MakeHands(int setId, Transform camera, HandsPrefabs prefabs)
        {
            // The names sort in set order only while the ids are one digit, since "HandsSet_10"
            // would sort before "HandsSet_2". HandSets is 5, so the ids run from 0 to 4.
            GameObject set = Node("HandsSet_" + setId, camera);
            GameObject weapon = Node("Weapon", set.transform);
            weapon.AddComponent<vp_FPWeapon>();
            GameObject node = Node("FishingHands", weapon.transform);
            Transform t = node.transform;

            // Each set gets its own Animator with freshly made clips.
            HandsClips(node.AddComponent<Animator>());
            node.AddComponent<SpinningMethodController>();
            node.AddComponent<FishingLineController>();
            node.AddComponent<FishingRodController>();
            FishingHands hands = node.AddComponent<FishingHands>();
            hands.equipmentSetId = setId;

            hands.fishingRodPrefab = prefabs.rod;
            hands.fishingIceRodPrefab = prefabs.iceRod;
            hands.reelPrefab = prefabs.reel;
            hands.fishingLinePrefab = prefabs.line;
            hands.baitPrefab = prefabs.bait;
            hands.fishingFloatPrefab = prefabs.fishingFloat;
            hands.biteIndicatorNonePrefab = prefabs.noBiteIndicator;
            // The weight prefabs are copied into each hands' own list, though the objects
            // themselves stay shared.
            hands.floatWeightsPrefabs.AddRange(prefabs.floatWeights);
            // Unlike the weights, every set gets the one shirt list itself. Adding to or clearing
            // one set's shirtMaterials does so for all five sets of this player.
            hands.shirtMaterials = prefabs.shirts;

            hands.rightArm = Node("RightArm", t);
            hands.fishingRodMountPosition = Node("RodMount", hands.rightArm.transform).transform;
            hands.leftArm = Node("LeftArm", t);
            hands.leftArmReelParent = Node("LeftArmReelParent", hands.leftArm.transform).transform;
            hands.leftArmReelParentOffset = Node("LeftArmReelParentOffset", hands.leftArmReelParent).transform;
            hands.armsMeshRenderers.Add(Node("Arms", t).AddComponent<SkinnedMeshRenderer>());
            hands.shakeReelingParent = Node("ShakeReeling", t).transform;
            hands.flashLight = Node("FlashLight", t).AddComponent<Light>();
            hands.throwFakeObject = Node("ThrowFakeObject", t).AddComponent<Rigidbody>();
            hands.fakeLineIceTarget = Node("FakeLineIceTarget", t).transform;
            hands.jerkTargetTransform = Node("JerkTarget", t).transform;
            hands.swivel = Node("Swivel", t).transform;

            GameObject ripple = Node("BaitWaterRipple", t);
            ripple.AddComponent<MeshRenderer>();
            hands.baitWaterRipple = ripple.AddComponent<UltimateWater.WaterInteractive>();

            hands.reelLineParent = Node("ReelLineParent", t).transform;
            hands.reelLine = Node("ReelLine", hands.reelLineParent).AddComponent<MeshRenderer>();
            hands.reelLineIdle = Node("ReelLineIdle", hands.reelLineParent).AddComponent<MeshRenderer>();
            hands.flyReelLineParent = Node("FlyReelLineParent", t).transform;
            hands.flyReelLine = Node("FlyReelLine", hands.flyReelLineParent).AddComponent<MeshRenderer>();
            hands.fly2ReelLineParent = Node("Fly2ReelLineParent", t).transform;
            hands.fly2ReelLine = Node("Fly2ReelLine", hands.fly2ReelLineParent).AddComponent<MeshRenderer>();
            hands.fakeStraightLine = LinePiece("FakeStraightLine", t);
            hands.fakeIceLine = LinePiece("FakeIceLine", t);
            hands.fakeFloatLine = LinePiece("FakeFloatLine", t);
            hands.fakeLeaderLine = LinePiece("FakeLeaderLine", t);
            hands.watchFishLine = LinePiece("WatchFishLine", t);

            hands.watchFishPosition = Node("WatchFishPosition", t).transform;
            hands.watchJunkPosition = Node("WatchJunkPosition", t).transform;
            hands.watchHandsPosition = Node("WatchHandsPosition", t).transform;
            hands.watchBigHandsPosition = Node("WatchBigHandsPosition", t).transform;
            hands.explosiveParent = Node("ExplosiveParent", t).transform;
            hands.boilieParent = Node("BoilieParent", t).transform;
            hands.drinkParent = Node("DrinkParent", hands.leftArm.transform).transform;
            hands.foodParent = Node("FoodParent", hands.leftArm.transform).transform;
            hands.filletParent = Node("FilletParent", hands.leftArm.transform).transform;
            hands.attractorParent = Node("AttractorParent", hands.leftArm.transform).transform;
            hands.knifeParent = Node("KnifeParent", hands.leftArm.transform).transform;
            GameObject stove = Node("GasStove", hands.leftArm.transform);
            hands.gasStove = stove.AddComponent<GasStove>();
            hands.gasStove.fryingPanParent = Node("FryingPan", stove.transform).transform;
            hands.gasStove.fillet = Node("Fillet", hands.gasStove.fryingPanParent);

            hands.kayakHandsParent = Node("KayakHands", t);
            GameObject kayakAnimation = Node("KayakHandsAnimation", hands.kayakHandsParent.transform);
            kayakAnimation.AddComponent<Animator>();
            hands.kayakHandsAnimation = kayakAnimation.transform;

            hands.fishingNet = MakeFishingNet(hands, t);
            hands.fishingNetMountPosition = Node("FishingNetMount", t).transform;

            // All three ropes of a set share this player's one line material.
            hands.normalRope = MakeRope("RopeNormal", t, prefabs.lineMaterial);
            hands.iceRope = MakeRope("RopeIce", t, prefabs.lineMaterial);
            // The ice line hangs free down the hole: its segments do not block the ray under the
            // rod tip that looks for ice beneath it (FishingController.CanLowerIceLine).
            hands.iceRope.useColliders = false;
            hands.floatRope = MakeRope("RopeFloat", t, prefabs.lineMaterial);
        }

        // The hands' controller: the bool that starts each clip, its length and the functions its
        // events call on the hands.
        static void HandsClips(Animator animator)
        {
            // Each clip is named after the bool that starts it. An event's time must lie within
            // the clip's length; Fillet's six events, for example, run from 0.2 to 3, its full
            // length.
            Clip(animator, "StartFishing", 0.5f);
            Clip(animator, "EndFishing", 0.8f, ("HideLeftArm", 0.7f));
            Clip(animator, "QuickEndFishing", 0.4f, ("DestroyArmJointQuick", 0.1f), ("HideLeftArm", 0.3f));
            Clip(animator, "Throw", 1f, ("ThrowBait", 0.5f), ("RestAnimSpeed", 0.95f));
            Clip(animator, "ThrowNear", 1f, ("PrepareBaitNear", 0.2f), ("ThrowBaitNear", 0.7f));
            Clip(animator, "ThrowFly", 1.2f, ("InitFlyCasting", 1f));
            Clip(animator, "ThrowFlyCast", 1f, ("ThrowBaitFly", 0.5f), ("RestAnimSpeed", 0.95f));
            Clip(animator, "StartIceFishing", 1.5f, ("InitIceEquipment", 1f));
            Clip(animator, "ThrowBoilie", 1.5f, ("ThrowBoilieSound", 0.4f), ("ThrowBoilieEvent", 0.6f), ("ThrowBoilieFinishEvent", 1.3f));
            Clip(animator, "ThrowExplosive", 1.3f, ("RemovePinEvent", 0.3f), ("ThrowExplosiveEvent", 1f));
            Clip(animator, "Drink", 2.5f, ("DrinkStartEvent", 0.2f), ("DrinkFinishEvent", 2f), ("HideLeftArm", 2.5f));
            Clip(animator, "Eat", 2.5f, ("EatStartEvent", 0.2f), ("EatFinishEvent", 2f), ("HideLeftArm", 2.5f));
            Clip(animator, "Fillet", 3f, ("ShowKnife", 0.2f), ("PlaySoundFillet", 1f), ("ShowFillet", 1.5f), ("HideKnife", 2f), ("HideFillet", 2.8f), ("HideLeftArm", 3f));
            // The only event falls on the clip's last moment, at 5 s.
            Clip(animator, "Fry", 5f, ("HideLeftArm", 5f));
            // Unlike the other states this one is made without Clip, so it has no events, and its
            // third argument is given.
            animator.AddState(new AnimationClip("Attractor", 1f), "Attractor", true);
        }

        /// <summary>
        /// The events may be empty, as they are for StartFishing.
        /// </summary>
        static void Clip(Animator animator, string startBool, float length, params (string function, float time)[] events)
        {
            AnimationClip clip = new AnimationClip(startBool, length);
            foreach ((string function, float time) e in events)
            {
                clip.AddEvent(new AnimationEvent { functionName = e.function, time = e.time });
            }
            animator.AddState(clip, startBool);
        }

        // A line piece the hands scale and re-parent through its parent.
        static MeshRenderer LinePiece(string name, Transform parent)
        {
            return Node(name, Node(name + "Parent", parent).transform).AddComponent<MeshRenderer>();
        }

        static Rope MakeRope(string name, Transform parent, Material material)
        {
            GameObject node = Node(name, parent);
            Rope rope = node.AddComponent<Rope>();
            rope.segPropertyType = SegmentProperties.Type.CYLINDER;
            rope.continuousMaterial = material;
            // A line of a gram a metre that floats: its weight is taken off, and the water damps it.
            rope.segPropertiesCylinder.massPerUnitLength = 0.001f;
            rope.segPropertiesCylinder.linearDamping = 5f;
            rope.segPropertiesCylinder.length = 0.25f;
            rope.segPropertiesCylinder.radius = 0.02f;
            rope.gravity = 0f;
            rope.kinematic = false;
            // Its own two ends until the hands tie it to the rod and the bait. Both are attached:
            // the rope holds them with joints, and changeLength moves the first segment's.
            rope.controlPoints.Add(new ControlPoint { obj = Node("RopeStart", node.transform), attached = true });
            rope.controlPoints.Add(new ControlPoint { obj = Node("RopeEnd", node.transform), attached = true });
            // The two ends start one metre apart, straight down, which is four 0.25 segments.
            rope.controlPoints[1].obj.transform.localPosition = Vector3.down;
            return rope;
        }

        // The hand net: the mount, right of and below the eyes, turns the stick (MOVE_HORIZONTAL,
        // NET_UP/NET_DOWN); the arm slides it out along the mount's z (MOVE_VERTICAL); the hoop at
        // the stick's end holds the trigger that lands a hooked fish and the in-net indicator.
        static FishingNet MakeFishingNet(FishingHands hands, Transform parent)
        {
            // The net's limits and speed live on the hands, so they are set here along with the
            // net.
            hands.netRotateSpeed = 120f;
            hands.netMoveMaxX = new Vector2(-20f, 45f);
            hands.netMoveMaxY = new Vector2(-30f, 30f);
            hands.netMoveMaxZ = new Vector2(1.7f, 1f);
            GameObject node = Node("FishingNet", parent);
            FishingNet net = node.AddComponent<FishingNet>();
            GameObject mount = Node("Mount", node.transform);
            mount.transform.localPosition = new Vector3(0.4f, -0.15f, 0f);
            net.rigidbodyMount = mount.AddComponent<Rigidbody>();
            net.rigidbodyMount.angularDrag = 4f;
            GameObject arm = Node("Arm", mount.transform);
            net.rigidbodyArm = arm.AddComponent<Rigidbody>();
            net.rightArm = Node("RightArm", arm.transform).transform;
            net.handMountPosition = Node("HandMount", arm.transform).transform;
            net.stick = Node("Stick", arm.transform).AddComponent<MeshRenderer>();
            net.net = Node("Net", arm.transform).AddComponent<MeshRenderer>();
            // The net sits 1.5 out along the arm's z.
            net.net.transform.localPosition = new Vector3(0f, 0f, 1.5f);
            net.fishCatchPosition = Node("FishCatchPosition", net.net.transform).transform;
            // One mesh serves the trigger, the indicator and the rim, so all three have the same
            // 0.6 by 0.5 by 0.6 bounds round the net's centre. A change to it reaches all three.
            Mesh hoop = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(0.6f, 0.5f, 0.6f)) };

            GameObject trigger = Node("NetTrigger", net.net.transform);
            MeshCollider triggerShape = trigger.AddComponent<MeshCollider>();
            triggerShape.sharedMesh = hoop;
            triggerShape.isTrigger = true;
            trigger.AddComponent<MeshRenderer>();
            net.fishingNetTrigger = trigger.AddComponent<FishingNetTrigger>();
            GameObject indicator = Node("NetIndicator", net.net.transform);
            MeshCollider indicatorShape = indicator.AddComponent<MeshCollider>();
            indicatorShape.sharedMesh = hoop;
            indicatorShape.isTrigger = true;
            indicator.AddComponent<MeshRenderer>();
            FishingNetIndicator netIndicator = indicator.AddComponent<FishingNetIndicator>();
            netIndicator.renderer = Node("InNetMarker", indicator.transform).AddComponent<MeshRenderer>();
            net.fishingNetIndicator = netIndicator;
            // The hoop's solid rim (its script switches it off).
            GameObject rim = Node("NetCollider", net.net.transform);
            // Unlike the trigger and the indicator, this collider is not a trigger.
            rim.AddComponent<MeshCollider>().sharedMesh = hoop;
            rim.AddComponent<FishingNetCollider>().fishingNet = net;
            return net;
        }

        #endregion

        #region Gear prefabs

        // The models of the gear: each piece gets the mount points and parts its code reaches, so
        // the shop items of the menu data (bare prefabs) and the hands' fall-back gear alike can be
        // put in the hands. Parts already there are kept.
        static void FitEquipmentPrefabs()
        {
            if (GlobalSettings.Instance == null || GlobalSettings.Instance.equipmentManager == null)
            {
                return;
            }
            EquipmentManager equipment = GlobalSettings.Instance.equipmentManager;
            // Every type is walked by its number, from 0 to one below COUNT. A type numbered at or
            // past COUNT is never fitted.
            for (int type = 0; type < (int)EquipmentObject.EquipmentType.COUNT; type++)
            {
                List<EquipmentObject> items = equipment.GetEquipmentList((EquipmentObject.EquipmentType)type);
                // A type without a list is skipped, and so are empty slots and items without a
                // prefab.
                if (items == null)
                {
                    continue;
                }
                foreach (EquipmentObject item in items)
                {
                    if (item != null && item.prefab)
                    {
                        FitGear(item.prefab);
                    }
                }
            }
        }

        /// <summary>
        /// Each gear component on the prefab is fitted, so a prefab that carries several gets the
        /// parts of all of them. Every part is added only when missing, so fitting the same prefab
        /// twice adds nothing more.
        /// </summary>
        internal static void FitGear(GameObject prefab)
        {
            FishingRod rod = prefab.GetComponent<FishingRod>();
            if (rod)
            {
                FitRod(rod);
            }
            FishingReel reel = prefab.GetComponent<FishingReel>();
            if (reel)
            {
                FitReel(reel);
            }
            FishingLine line = prefab.GetComponent<FishingLine>();
            if (line)
            {
                FitLine(line);
            }
            FishingFloat fishingFloat = prefab.GetComponent<FishingFloat>();
            if (fishingFloat)
            {
                FitFloat(fishingFloat);
            }
            Bait bait = prefab.GetComponent<Bait>();
            if (bait)
            {
                FitBait(bait);
            }
            // A bait part tastes of the likes on its own model (Bait.CheckTaste reads them).
            BaitPart part = prefab.GetComponent<BaitPart>();
            // Only an empty reference is filled; a part that already points at some likes keeps
            // them.
            if (part && !part.fishLikesParams)
            {
                part.fishLikesParams = prefab.GetComponent<FishLikesParams>();
            }
        }

        static FishingRod MakeRodPrefab(string name, FishingRod.RodType rodType)
        {
            FishingRod rod = EngineHost.NewPrefab(name).AddComponent<FishingRod>();
            rod.rodType = rodType;
            FitRod(rod);
            return rod;
        }

        static void FitRod(FishingRod rod)
        {
            Transform t = rod.transform;
            // After a fit, isIceRod always follows rodType, whatever it held before.
            rod.isIceRod = rod.rodType == FishingRod.RodType.ICE_FISHING;
            if (rod.isIceRod && rod.rodLength > 0.7f)
            {
                // A short ice rod: held by the player sitting at a hole, its tip is over the
                // hole's centre (Hole.sitDistance). The menu data's rod got its tip before its type.
                rod.rodLength = 0.7f;
                if (rod.rodEndPosition)
                {
                    rod.rodEndPosition.localPosition = new Vector3(0f, 0f, rod.rodLength);
                }
            }
            if (!rod.rodEndPosition)
            {
                rod.rodEndPosition = Node("RodEnd", t).transform;
                // A new tip goes rodLength along the rod's z, which is 0.7 for a shortened ice
                // rod.
                rod.rodEndPosition.localPosition = new Vector3(0f, 0f, rod.rodLength);
            }
            // Find looks only at direct children, so a TestCube further down is not counted and
            // another one is made.
            if (!rod.rodEndPosition.Find("TestCube"))
            {
                Node("TestCube", rod.rodEndPosition);
            }
            if (!rod.ropeStartPosition)
            {
                GameObject ropeStart = Node("RopeStart", rod.rodEndPosition);
                // Kinematic, so physics never moves it; it follows the tip it hangs under.
                ropeStart.AddComponent<Rigidbody>().isKinematic = true;
                ropeStart.AddComponent<ConfigurableJoint>();
                rod.ropeStartPosition = ropeStart.transform;
            }
            if (!rod.baitThrowPosition)
            {
                // The tackle hangs a little under the tip, so the line from the tip to it is
                // never of zero length when the cast regenerates the rope.
                rod.baitThrowPosition = Node("BaitThrow", rod.rodEndPosition).transform;
                // This puts the tackle 0.3 below the tip.
                rod.baitThrowPosition.localPosition = new Vector3(0f, -0.3f, 0f);
            }
            if (!rod.reelMountPosition)
            {
                rod.reelMountPosition = Node("ReelMount", t).transform;
            }
            if (!rod.handMountPosition)
            {
                rod.handMountPosition = Node("HandMount", t).transform;
            }
            if (!rod.reelLineAttach)
            {
                rod.reelLineAttach = Node("ReelLineAttach", t).transform;
            }
            if (!rod.lineStatic)
            {
                rod.lineStatic = Node("LineStatic", t).AddComponent<MeshRenderer>();
            }
            if (rod.bendObjects.Count == 0)
            {
                rod.bendObjects.Add(Node("Model", t));
            }
            // Only ice rods are given a mounted reel here.
            if (rod.isIceRod && !rod.mountedReel)
            {
                rod.mountedReel = Node("Reel", rod.reelMountPosition).AddComponent<FishingReel>();
            }
            // A mounted reel is fitted as well, whether it came with the prefab or was just made.
            if (rod.mountedReel)
            {
                FitReel(rod.mountedReel);
            }
        }

        static FishingReel MakeReelPrefab()
        {
            FishingReel reel = EngineHost.NewPrefab("FishingReel").AddComponent<FishingReel>();
            FitReel(reel);
            return reel;
        }

        static void FitReel(FishingReel reel)
        {
            Transform t = reel.transform;
            if (!reel.mountPosition)
            {
                reel.mountPosition = Node("Mount", t).transform;
            }
            if (!reel.handMountPosition)
            {
                reel.handMountPosition = Node("HandMount", t).transform;
            }
            if (!reel.handle)
            {
                reel.handle = Node("Handle", t).transform;
            }
            if (!reel.handleGrab)
            {
                reel.handleGrab = Node("HandleGrab", reel.handle).transform;
            }
            if (!reel.lineGuard)
            {
                reel.lineGuard = Node("LineGuard", t).transform;
            }
            if (!reel.spoolParent)
            {
                reel.spoolParent = Node("SpoolParent", t).transform;
            }
            if (!reel.spool)
            {
                reel.spool = Node("Spool", reel.spoolParent).transform;
            }
            if (!reel.arch)
            {
                reel.arch = Node("Arch", t).transform;
            }
            if (!reel.drag)
            {
                reel.drag = Node("Drag", t).transform;
            }
            if (!reel.line)
            {
                reel.line = Node("Line", reel.spool);
                reel.line.AddComponent<MeshRenderer>();
            }
            if (!reel.reelLineFinish)
            {
                reel.reelLineFinish = Node("LineFinish", t).transform;
            }
        }

        static FishingLine MakeLinePrefab()
        {
            FishingLine line = EngineHost.NewPrefab("FishingLine").AddComponent<FishingLine>();
            FitLine(line);
            return line;
        }

        static void FitLine(FishingLine line)
        {
            if (!line.lineMaterial)
            {
                line.lineMaterial = new Material(Shader.Find("Standard"));
            }
            if (!line.lineMaterialOpaque)
            {
                line.lineMaterialOpaque = new Material(Shader.Find("Standard"));
            }
            if (!line.model)
            {
                line.model = Node("Model", line.transform);
            }
        }

        static Bait MakeBaitPrefab()
        {
            Bait bait = EngineHost.NewPrefab("Bait").AddComponent<Bait>();
            FitBait(bait);
            return bait;
        }

        static void FitBait(Bait bait)
        {
            GameObject node = bait.gameObject;
            if (!node.GetComponent<Rigidbody>())
            {
                Rigidbody body = node.AddComponent<Rigidbody>();
                body.mass = 0.01f;
                body.drag = 3f;
                // The bait starts kinematic, with a mass of 0.01 and drag of 3.
                body.isKinematic = true;
            }
            // Any collider counts; a sphere is added only when there is none.
            if (!node.GetComponent<Collider>())
            {
                node.AddComponent<SphereCollider>();
            }
            if (!node.GetComponent<BaitAnimation>())
            {
                node.AddComponent<BaitAnimation>();
            }
            if (!node.GetComponent<FishLikesParams>())
            {
                node.AddComponent<FishLikesParams>();
            }
            if (!bait.catchPosition)
            {
                bait.catchPosition = Node("CatchPosition", node.transform).transform;
            }
            // A bait with no part positions gets one, at its origin.
            if (bait.baitPartsPositions.Count == 0)
            {
                bait.baitPartsPositions.Add(Node("BaitPart", node.transform).transform);
            }
        }

        static FishingFloat MakeFloatPrefab()
        {
            FishingFloat fishingFloat = EngineHost.NewPrefab("FishingFloat").AddComponent<FishingFloat>();
            FitFloat(fishingFloat);
            return fishingFloat;
        }

        static void FitFloat(FishingFloat fishingFloat)
        {
            if (!fishingFloat.GetComponent<Rigidbody>())
            {
                Rigidbody body = fishingFloat.gameObject.AddComponent<Rigidbody>();
                body.drag = 3f;
                // Like the bait, the float starts kinematic with drag of 3.
                body.isKinematic = true;
            }
            if (!fishingFloat.model)
            {
                fishingFloat.model = Node("Model", fishingFloat.transform).transform;
            }
        }

        static List<FloatWeight> MakeFloatWeightPrefabs()
        {
            List<FloatWeight> weights = new List<FloatWeight>();
            for (int i = 0; i < 6; i++)
            {
                FloatWeight weight = EngineHost.NewPrefab("FloatWeight" + i, typeof(FloatWeight)).GetComponent<FloatWeight>();
                // Six weights, from 0.3 down by 0.03 each: 0.30, 0.27, 0.24, 0.21, 0.18, 0.15.
                weight.weight = 0.3f - i * 0.03f;
                weights.Add(weight);
            }
            return weights;
        }

        #endregion

        #region Fish

        // One zone for a grid of spawners; it reaches the bank, so its fish show as the level starts.
        static FishSpawnersGroupCollider MakeFishSpawnersGroup(Transform parent, Vector3 position)
        {
            GameObject node = Node("FishSpawnersGroup", parent);
            node.transform.position = position;
            node.layer = IgnoreRaycastLayer;
            SphereCollider zone = node.AddComponent<SphereCollider>();
            zone.isTrigger = true;
            // Centred at (0, -3, 20), the 25 m sphere reaches the spawn point at (0, 1, 0), which
            // is about 20.4 m away (the square root of 16 + 400). Moving the two more than 25 m
            // apart ends that.
            zone.radius = 25f;
            return node.AddComponent<FishSpawnersGroupCollider>();
        }

        static void MakeFishSpawner(string name, Transform parent, Vector3 position, Fish fishPrefab, int count)
        {
            GameObject node = Node(name, parent);
            node.tag = "FISH_SPAWNER";
            node.transform.position = position;
            // The spawner's zone is kept off the game's rays as well.
            node.layer = IgnoreRaycastLayer;
            SphereCollider zone = node.AddComponent<SphereCollider>();
            zone.isTrigger = true;
            zone.radius = 25f;
            // The marker mesh the spawner removes when the level starts.
            Node("Marker", node.transform).AddComponent<MeshRenderer>();
            FishSpawner spawner = node.AddComponent<FishSpawner>();
            spawner.fishPrefab = fishPrefab;
            // The spawner's species always matches its prefab's.
            spawner.species = fishPrefab.species;
            spawner.count = count;
        }

        // A fish of the species, with the sizes and prizes of the species' own prefab when the
        // fish data has one.
        internal static Fish MakeFishPrefab(Fish.Species species)
        {
            GameObject prefab = EngineHost.NewPrefab("Fish_" + species);
            prefab.tag = "FISH";
            Transform t = prefab.transform;
            // Kinematic, so physics neither drops nor pushes the box.
            prefab.AddComponent<Rigidbody>().isKinematic = true;
            BoxCollider box = prefab.AddComponent<BoxCollider>();
            box.size = new Vector3(0.2f, 0.3f, 1f);
            // The fish's AI (Scenes.FishAI.cs); the fish sets its other variables when it starts.
            AssembleFishTree(prefab.AddComponent<BehaviorDesigner.Runtime.BehaviorTree>());
            FishAnimSwim swim = prefab.AddComponent<FishAnimSwim>();
            // The swim animation starts off; the animation controller holds a reference to it.
            swim.enabled = false;
            FishAnimationController animation = prefab.AddComponent<FishAnimationController>();
            animation.fishAnimSwim = swim;
            // The watch animation's timer (the controller switches it off on each change).
            animation.fishWatchAnims.Add(prefab.AddComponent<FishPartAnimParent>());

            Fish fish = prefab.AddComponent<Fish>();
            fish.species = species;
            // The HUD shows the net cursor (and NET_START) when a heavy one can be netted.
            fish.useFishingNet = true;
            FishBitesAnyTime(fish);
            fish.modelNormal = Node("Model", t);
            fish.modelRig = Node("ModelRig", t);
            fish.modelRig.AddComponent<Animator>();
            fish.rigRenderer = Node("Body", fish.modelRig.transform).AddComponent<SkinnedMeshRenderer>();
            // The rigged model starts hidden, and the plain one is shown.
            fish.modelRig.SetActive(false);
            fish.mouth = Node("Mouth", t).transform;
            // This is the front face of the 1 m box, which is centred on the fish and runs from z
            // -0.5 to 0.5.
            fish.mouth.localPosition = new Vector3(0f, 0f, 0.5f);
            // The mouth part the controller switches on while the fish tries the bait or is shown.
            animation.mouth = fish.mouth.gameObject.AddComponent<FishPartAnim>();
            fish.stateIndicator = Node("StateIndicator", t).AddComponent<MeshRenderer>();
            GameObject ripples = Node("WaterInteractive", t);
            ripples.AddComponent<MeshRenderer>();
            fish.waterInteractive = ripples.AddComponent<UltimateWater.WaterInteractive>();
            fish.boxCollider = box;
            // A killed fish floats up (Fish.Kill switches it on).
            prefab.AddComponent<UltimateWater.WaterFloat>().enabled = false;
            fish.animController = animation;
            fish.mainMaterial = new Material(Shader.Find("Standard"));
            fish.watchMaterial = new Material(Shader.Find("Standard"));

            Fish model = SpeciesPrefab(species);
            // The stats come from the fish data's own prefab for the species. Without one, the
            // fish keeps its component defaults and only its name is set.
            if (model != null && model != fish)
            {
                fish.fishName = model.fishName;
                fish.fishDescription = model.fishDescription;
                fish.WeightMinMax = model.WeightMinMax;
                fish.LengthMinMax = model.LengthMinMax;
                fish.moneyFactor = model.moneyFactor;
                fish.expFactor = model.expFactor;
                fish.isSaltwater = model.isSaltwater;
            }
            else
            {
                // The name becomes "FISH/" followed by the species' enum name.
                fish.fishName = "FISH/" + species;
            }
            return fish;
        }

        static Fish SpeciesPrefab(Fish.Species species)
        {
            if (GlobalSettings.Instance == null || GlobalSettings.Instance.fishManager == null)
            {
                return null;
            }
            FishManager.FishDefinition definition = GlobalSettings.Instance.fishManager.GetFishDefinition(species);
            // This returns null when there is no fish data or no definition for the species.
            return definition != null ? definition.fishPrefab : null;
        }

        #endregion

        #region Helpers

        static GameObject UiNode(string name, Transform parent)
        {
            GameObject node = new GameObject(name, typeof(RectTransform));
            // With worldPositionStays false, the new node keeps its local values as created.
            node.transform.SetParent(parent, false);
            return node;
        }

        static Text Label(string name, Transform parent, string text = "")
        {
            // The text is empty unless one is passed.
            Text label = UiNode(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        static Image Picture(string name, Transform parent)
        {
            return UiNode(name, parent).AddComponent<Image>();
        }

        static Slider Bar(string name, Transform parent)
        {
            GameObject node = UiNode(name, parent);
            Slider slider = node.AddComponent<Slider>();
            // The cast holds because UiNode makes every node with a RectTransform.
            slider.fillRect = (RectTransform)Picture("Fill", node.transform).transform;
            return slider;
        }

        #endregion
    }
}
