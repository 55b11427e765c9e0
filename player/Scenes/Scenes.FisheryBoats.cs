using System;
using System.Collections.Generic;
using Sellaro.IceFishing;
using UnityEngine;

/// <summary>
/// The fishery parts for boats, ice and multiplayer: the (offline) multiplayer manager every level
/// holds and the HUD's remote-player panel; on open water a motor boat at the pier (and a kayak in
/// the fisheries that are not the ocean), the ocean level starting in its boat; on the ice level
/// the ice player variants with their augers, the holes controller with its hole and snow
/// prefabs, the ice sheet and an ice fish spawner.
/// </summary>
public static partial class Scenes
{
    // The harbour fishery the ocean level returns to (HUDManager.PortReturn), in the boat.
    const string HarbourScene = "PinasBay";
    const string OceanScene = "PinasBayOcean";

    static partial void BuildFisheryBoatsAndIce(string sceneName, Transform root, GameController gameController)
    {
        FisheryParts.MakeMultiplayerManager(root);
        FisheryParts.FitHudMultiplayer(gameController.hudManagerPrefab);
        if (IsIceFishery(sceneName))
        {
            FisheryParts.MakeIce(sceneName, root, gameController);
            return;
        }

        bool ocean = sceneName == OceanScene;
        gameController.oceanLevel = ocean;
        if (ocean)
        {
            gameController.harbourScene = HarbourScene;
        }
        FisheryParts.MakeBoat("Boat", root, new Vector3(6f, 0f, 8f), false);
        if (!ocean)
        {
            FisheryParts.MakeBoat("Kayak", root, new Vector3(-6f, 0f, 8f), true);
        }
        FisheryParts.MakeBoatExit(root);
        FisheryParts.FitKayakHands(root);
    }

    // The fishery of the menu data that is frozen over (FisheryDefinition.iceLevel).
    static bool IsIceFishery(string sceneName)
    {
        if (GlobalSettings.Instance == null || GlobalSettings.Instance.levelsManager == null)
        {
            return false;
        }
        LevelsManager.FisheryDefinition fishery = GlobalSettings.Instance.levelsManager.GetFisheryByName(sceneName);
        return fishery != null && fishery.iceLevel;
    }

    static class FisheryParts
    {
        #region Multiplayer

        // The Photon parts stay offline: the manager is there for GameController to initialise.
        public static void MakeMultiplayerManager(Transform root)
        {
            GameObject node = Node("MultiplayerManager", root);
            node.AddComponent<PhotonView>();
            node.AddComponent<MultiplayerChat>();
            node.AddComponent<PhotonLagSimulationGui>();
            node.AddComponent<PhotonStatsGui>();
            MultiplayerManager manager = node.AddComponent<MultiplayerManager>();
            manager.remotePlayersParent = Node("RemotePlayers", root);
        }

        // The multiplayer HUD's panel with a remote player's Steam profile (shown on a look at him).
        public static void FitHudMultiplayer(HUDManager hud)
        {
            HUDMultiplayer multiplayer = hud ? hud.hudMultiplayer : null;
            if (multiplayer == null || multiplayer.steamUserWidget)
            {
                return;
            }
            GameObject panel = Child(multiplayer.gameObject, "RemotePlayerInfo");
            SteamUserWidget widget = panel.AddComponent<SteamUserWidget>();
            widget.isForFishingPlayerRemote = true;
            widget.mediumAvatar = Picture(panel, "Avatar");
            widget.stateImage = Picture(panel, "State");
            widget.nameText = Label(panel, "RemoteName");
            widget.scoreText = Label(panel, "RemoteScore");
            widget.levelText = Label(panel, "RemoteLevel");
            widget.experienceText = Label(panel, "RemoteExperience");
            widget.totalFishCountText = Label(panel, "RemoteFishCount");
            widget.totalFishWeightText = Label(panel, "RemoteFishWeight");
            widget.biggestFishSpeciesText = Label(panel, "RemoteBiggestSpecies");
            widget.biggestFishWeightText = Label(panel, "RemoteBiggestWeight");
            widget.inviteBtn = MakeButton(panel, "RemoteInvite", "Invite", widget.InviteFriend);
            widget.addFriendBtn = MakeButton(panel, "RemoteAddFriend", "Add friend", widget.AddFriend);
            multiplayer.steamUserWidget = widget;
        }

        #endregion

        #region Boats

        // A boat (or kayak) moored at the pier: the hull with its body, the board/leave/wheel
        // interaction zones, the rocking parents (centre > engine > objects), the wheel, the
        // propeller, the gauges and the poses the player and the boat take.
        public static BoatSimulator MakeBoat(string name, Transform root, Vector3 position, bool kayak)
        {
            GameObject node = Node(name, root);
            node.transform.position = position;
            Transform t = node.transform;
            // The hull floats on the flat water: it moves and turns on the surface only.
            Rigidbody body = node.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            BoxCollider hull = node.AddComponent<BoxCollider>();
            hull.size = kayak ? new Vector3(0.8f, 0.5f, 3.5f) : new Vector3(2.2f, 1f, 5.5f);

            Transform center = Node("CenterParent", t).transform;
            FishPartAnim bobbing = center.gameObject.AddComponent<FishPartAnim>();
            bobbing.updatePosition = true;
            bobbing.useX = false;
            bobbing.useZ = false;
            bobbing.duration = 1.5f;
            bobbing.startRotation = new Vector3(0f, -0.05f, 0f);
            bobbing.finishRotation = new Vector3(0f, 0.05f, 0f);
            Transform engine = Node("EngineParent", t).transform;
            Transform objects = Node("ObjectsParent", t).transform;
            Node("Model", objects).AddComponent<MeshRenderer>();

            BoatSimulator boat = node.AddComponent<BoatSimulator>();
            boat.isKayak = kayak;
            boat.centerParent = center;
            boat.engineParent = engine;
            boat.objectsParent = objects;
            // The engine turns either way from straight ahead (left up to .y, right down to .x).
            boat.engineParentMaxRotationZ = new Vector2(-5f, 5f);
            boat.modelParent = objects.Find("Model").gameObject;
            boat.enterPosition = Pose("EnterPosition", objects, new Vector3(0f, 0.3f, kayak ? 0f : -1.5f));
            boat.startPosition = Pose("StartPosition", t, Vector3.zero);
            boat.returnPosition = Pose("ReturnPosition", root, position + new Vector3(0f, 0f, -3f));
            boat.fishingPosition = Pose("FishingPosition", objects, new Vector3(0f, 0.3f, 0.5f));
            boat.watchFishPosition = Pose("WatchFishPosition", objects, new Vector3(0.8f, 0.8f, 0.5f));
            boat.watchPlayerPosition = Pose("WatchPlayerPosition", objects, new Vector3(0f, 0.3f, 0f));
            boat.forcePosition = Pose("ForcePosition", objects, new Vector3(0f, -0.3f, kayak ? 0f : -2.6f));
            boat.steeringWheel = Node("SteeringWheel", objects);
            if (!kayak)
            {
                boat.propeller = Node("Propeller", engine.gameObject.transform);
                boat.engineSound = "BoatEngine_01";
                boat.waterSound = "BoatWater_01";
                boat.engineIdleSound = "BoatEngineIdle_01";
                boat.engineStartSound = "BoatEngineStart_01";
                boat.engineStopSound = "BoatEngineStop_01";
                boat.gaugeSpeed = Gauge("GaugeSpeed", objects, BoatGauge.GaugeType.SPEED);
                boat.gaugeFuel = Gauge("GaugeFuel", objects, BoatGauge.GaugeType.FUEL);
                boat.gaugeDirection = Gauge("GaugeDirection", objects, BoatGauge.GaugeType.DIRECTION);
            }
            else
            {
                boat.paddles = Node("Paddles", objects);
                boat.forwardForce = 150f;
                boat.backwardForce = 100f;
                boat.turnForce = 60f;
            }
            boat.collisionDefaultSound = "BoatHit_01";
            boat.collisionTerrainSound = "BoatHitTerrain_01";
            boat.waterSplashEffectsPos.Add(Node("SplashPosition", objects));
            Node("WaterVolumeSubtract", objects).AddComponent<UltimateWater.WaterVolumeSubtract>();

            boat.interactiveEnter = Interactive("InteractiveEnter", t, boat, true, false, new Vector3(3f, 2f, 6f));
            boat.interactiveExit = Interactive("InteractiveExit", objects, boat, false, false, new Vector3(1f, 1f, 1f));
            boat.interactiveDriveStart = Interactive("InteractiveDriveStart", objects, boat, false, true, new Vector3(0.6f, 0.6f, 0.6f));
            boat.interactiveDriveStop = Interactive("InteractiveDriveStop", objects, boat, false, true, new Vector3(0.6f, 0.6f, 0.6f));
            return boat;
        }

        static Transform Pose(string name, Transform parent, Vector3 localPosition)
        {
            Transform pose = Node(name, parent).transform;
            pose.localPosition = localPosition;
            return pose;
        }

        static BoatGauge Gauge(string name, Transform parent, BoatGauge.GaugeType type)
        {
            GameObject node = Node(name, parent);
            BoatGauge gauge = node.AddComponent<BoatGauge>();
            gauge.gaugeType = type;
            gauge.pointer = Node("Pointer", node.transform).transform;
            gauge.pointerVector = new Vector3(0f, 0f, -1f);
            gauge.pointerMinMax = new Vector2(-120f, 120f);
            gauge.speed = 1f;
            gauge.speedDown = 1f;
            return gauge;
        }

        // A zone the player looks at to board (enter), to leave, or at the wheel (drive).
        static BoatInteractive Interactive(string name, Transform parent, BoatSimulator boat, bool enter, bool drive, Vector3 size)
        {
            GameObject node = Node(name, parent);
            node.AddComponent<MeshRenderer>();
            BoxCollider box = node.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            BoatInteractive interactive = node.AddComponent<BoatInteractive>();
            interactive.boatSimulator = boat;
            interactive.enterBoat = enter;
            interactive.driveBoat = drive;
            interactive.InteractDistance = 4f;
            return interactive;
        }

        // Where the player steps ashore when leaving a boat: the pier by the spawn point.
        public static void MakeBoatExit(Transform root)
        {
            Transform exit = Pose("BoatExitPoint", root, new Vector3(0f, 1f, 4f));
            foreach (BoatSimulator boat in root.GetComponentsInChildren<BoatSimulator>(true))
            {
                boat.exitPosition = exit;
            }
        }

        // The paddling arms of every hand set play the kayak's paddle sound (KayakController).
        public static void FitKayakHands(Transform root)
        {
            foreach (FishingHands hands in root.GetComponentsInChildren<FishingHands>(true))
            {
                if (hands.kayakHandsAnimation && !hands.kayakHandsAnimation.GetComponent<KayakController>())
                {
                    KayakController kayak = hands.kayakHandsAnimation.gameObject.AddComponent<KayakController>();
                    kayak.vrHandsMaterial = new Material(Shader.Find("Standard"));
                    kayak.armsMeshRenderers.Add(Node("hand_left", hands.kayakHandsAnimation).AddComponent<SkinnedMeshRenderer>());
                    kayak.armsMeshRenderers.Add(Node("hand_right", hands.kayakHandsAnimation).AddComponent<SkinnedMeshRenderer>());
                    kayak.armsMeshRenderers.Add(Node("arms", hands.kayakHandsAnimation).AddComponent<SkinnedMeshRenderer>());
                }
            }
        }

        #endregion

        #region Ice

        // The frozen level: the ice sheet over the water, the holes controller, an ice fish
        // spawner, and the ice player variants (copies of the players) whose hands carry the
        // auger.
        public static void MakeIce(string sceneName, Transform root, GameController gameController)
        {
            gameController.fisheryIceId = gameController.fisheryId;

            GameObject ice = Node("Ice", root);
            gameController.iceTop = Node("IceTop", ice.transform);
            gameController.iceTop.tag = "Ice";
            gameController.iceTop.AddComponent<MeshRenderer>();
            gameController.iceTop.AddComponent<BoxCollider>().size = new Vector3(200f, 0.1f, 200f);
            // Not ground for the fish's depth rays nor for the driller's terrain check.
            gameController.iceTop.layer = LayerMask.NameToLayer("Water");
            gameController.iceBottom = Node("IceBottom", ice.transform);
            gameController.iceBottom.AddComponent<MeshRenderer>();
            gameController.iceBottom.transform.localPosition = new Vector3(0f, -0.6f, 0f);
            gameController.iceObjects.Add(ice);

            MakeHolesController(root);
            MakeIceFishSpawner(sceneName, root, gameController);

            Auger auger = MakeAugerPrefab();
            gameController.icePlayer = IcePlayer("IcePlayer", gameController.normalPlayer, root, auger);
            gameController.icePlayerVR = IcePlayer("IcePlayerVR", gameController.normalPlayerVR, root, auger);

            foreach (EquipmentObject item in GlobalSettings.Instance.equipmentManager.equipmentIceRods)
            {
                FitIceRod(item.prefab ? item.prefab.GetComponent<FishingRod>() : null);
            }
            FitIceRod(gameController.icePlayer.GetComponentInChildren<FishingHands>(true).fishingIceRodPrefab);
        }

        // An ice rod bends through its whole bend warp while it fishes (FishingRod.StartBend), its
        // physics cube stretched from the handle to the tip.
        static void FitIceRod(FishingRod rod)
        {
            if (rod && !rod.megaBendWarp)
            {
                rod.megaBendWarp = Node("BendWarp", rod.transform).AddComponent<MegaBendWarp>();
                rod.megaBendWarp.Length = rod.rodLength;
            }
            if (rod && !rod.rodPhysics)
            {
                rod.rodPhysics = Node("RodPhysics", rod.transform);
                rod.rodPhysics.AddComponent<Rigidbody>().isKinematic = true;
                rod.rodPhysics.AddComponent<ConfigurableJoint>().anchor = Vector3.zero;
                rod.rodPhysics.AddComponent<ConfigurableJoint>().anchor = Vector3.up;
            }
        }

        static FishingPlayer IcePlayer(string name, FishingPlayer player, Transform root, Auger auger)
        {
            FishingPlayer icePlayer = UnityEngine.Object.Instantiate(player, root);
            icePlayer.name = name;
            foreach (FishingHands hands in icePlayer.GetComponentsInChildren<FishingHands>(true))
            {
                hands.drillerPrefab = auger;
                GameObject walking = Node("DrillerWalking", hands.leftArm.transform);
                walking.AddComponent<MeshRenderer>();
                hands.drillerWalking = walking.AddComponent<Auger>();
                walking.SetActive(false);
            }
            return icePlayer;
        }

        // The hand auger: each hand set makes its own from this; turned by DRILLING it bores
        // 0.6 m of ice in about two seconds.
        static Auger MakeAugerPrefab()
        {
            GameObject prefab = EngineHost.NewPrefab("Auger");
            Auger auger = prefab.AddComponent<Auger>();
            auger.drillSound = "IceDrill_01";
            auger.depthSpeed = 0.0005f;
            auger.previousRotation = -666f;
            foreach (string part in new[] { "Handle", "Screw" })
            {
                GameObject node = Node(part, prefab.transform);
                node.AddComponent<MeshRenderer>();
                ChangeMaterial materials = node.AddComponent<ChangeMaterial>();
                materials.materials.Add(new Material(Shader.Find("Standard")));
                materials.materials.Add(new Material(Shader.Find("Transparent")));
                auger.modelParts.Add(node.GetComponent<MeshRenderer>());
            }
            return auger;
        }

        static void MakeHolesController(Transform root)
        {
            GameObject node = Node("HolesController", root);
            Type controllerType = typeof(Hole).Assembly.GetType("Sellaro.IceFishing.HolesController");
            Component controller = node.AddComponent(controllerType);
            Material iceMaterial = new Material(Shader.Find("Standard"));
            Set(controller, "HolePrefab", MakeHolePrefab());
            Set(controller, "iceMaterial", iceMaterial);
            Set(controller, "_HolesParent", node);
            List<GameObject> snow = new List<GameObject>();
            for (int i = 0; i < 2; i++)
            {
                snow.Add(EngineHost.NewPrefab("DrilledSnow" + i, typeof(MeshRenderer)));
            }
            Set(controller, "_DrilledSnowList", snow);
        }

        // A hole: the collider the hit check finds (tag "Hole", on the hole itself), its centre, the
        // rim that keeps the bait off the ice edge, and the view's planes, tube, masks and
        // drilling particles.
        static GameObject MakeHolePrefab()
        {
            GameObject prefab = EngineHost.NewPrefab("Hole");
            prefab.tag = "Hole";
            // On the ice's layer: not ground for the ray under the ice rod's tip
            // (FishingController.CanLowerIceLine), so the line goes down through it.
            prefab.layer = LayerMask.NameToLayer("Water");
            Transform t = prefab.transform;
            SphereCollider hitCollider = prefab.AddComponent<SphereCollider>();
            hitCollider.isTrigger = true;
            hitCollider.radius = 0.5f;
            Hole hole = prefab.AddComponent<Hole>();
            hole.holeCenter = Node("HoleCenter", t).transform;
            hole.aroundHoleCollider = Node("AroundHole", t).AddComponent<MeshCollider>();

            GameObject viewNode = Node("View", t);
            HoleView view = viewNode.AddComponent<HoleView>();
            view.IcePlane = Plane("IcePlane", viewNode.transform);
            view.WaterPlane = Plane("WaterPlane", viewNode.transform);
            view.Tube = Node("Tube", viewNode.transform);
            view.TubeModel = Plane("TubeModel", view.Tube.transform);
            view.NormalMask = Plane("NormalMask", viewNode.transform);
            view.UnderwaterMask = Plane("UnderwaterMask", viewNode.transform);
            view.FakeUnderwaterMask = Plane("FakeUnderwaterMask", viewNode.transform);
            view.Particles = Node("Particles", viewNode.transform).AddComponent<ParticleSystem>();
            Set(hole, "_View", view);
            Set(hole, "_Data", new HoleData());
            return prefab;
        }

        static GameObject Plane(string name, Transform parent)
        {
            GameObject node = Node(name, parent);
            node.AddComponent<MeshRenderer>();
            return node;
        }

        // Under the ice the level keeps its own spawners (GameController.iceFishSpawners); the
        // open-water levels destroy them. Its fish wait beside the level's own spawner's, 20 m out,
        // so a hole drilled a few metres beyond finds fish of either (the level keeps a random
        // part of its spawners).
        static void MakeIceFishSpawner(string sceneName, Transform root, GameController gameController)
        {
            Transform parent = gameController.fishSpawnersParent ? gameController.fishSpawnersParent.transform : root;
            LevelsManager.FisheryDefinition fishery = GlobalSettings.Instance.levelsManager.GetFisheryByName(sceneName);
            Fish.Species species = fishery.fishSpecies[fishery.fishSpecies.Count - 1];
            GameObject node = Node("IceFishSpawner_" + species, parent);
            node.tag = "FISH_SPAWNER";
            node.transform.position = new Vector3(0f, -4f, 20f);
            node.layer = FisheryScene.IgnoreRaycastLayer;
            SphereCollider zone = node.AddComponent<SphereCollider>();
            zone.isTrigger = true;
            zone.radius = 25f;
            Node("Marker", node.transform).AddComponent<MeshRenderer>();
            FishSpawner spawner = node.AddComponent<FishSpawner>();
            spawner.fishPrefab = FisheryScene.MakeFishPrefab(species);
            spawner.species = species;
            spawner.count = 3;
            gameController.iceFishSpawners.Add(node);
        }

        #endregion
    }
}
