using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's props: the models of the ground-bait gear, the rod pod and the bite alarm (the
/// menu data's bare prefabs get the parts their code reaches), the charge the hands can throw, the
/// map with its travel points and the fishery stats, and the world props (a lamp switch with its
/// lamps, a radio, an ambient sound area).
/// </summary>
public static partial class Scenes
{
    static partial void BuildFisheryProps(string sceneName, Transform root, GameController gameController)
    {
        FisheryProps.FitGroundGear();
        FisheryProps.FitPlayers(gameController);
        FisheryProps.FitFish(root);
        FisheryProps.MakeMap(root);
        FisheryProps.MakeWorldProps(root);
    }

    static class FisheryProps
    {
        #region Gear

        // Boilies, feeders and their baits, rod pods and bite alarms of the shop; the rods get
        // their bend warp and a mesh on their bending model (the pod tints it when looked at).
        public static void FitGroundGear()
        {
            if (GlobalSettings.Instance == null || GlobalSettings.Instance.equipmentManager == null)
            {
                return;
            }
            EquipmentManager equipment = GlobalSettings.Instance.equipmentManager;
            foreach (GameObject prefab in Prefabs(equipment, EquipmentObject.EquipmentType.BOILIE))
            {
                FitBoilie(Ensure<Boilie>(prefab), 1f);
                // Lighter than a charge: thrown alike, a ball flies farther.
                prefab.GetComponent<Rigidbody>().mass = 0.7f;
            }
            foreach (GameObject prefab in Prefabs(equipment, EquipmentObject.EquipmentType.FEEDER_BAIT))
            {
                FitBoilie(Ensure<Boilie>(prefab), 1f);
            }
            foreach (GameObject prefab in Prefabs(equipment, EquipmentObject.EquipmentType.FEEDER))
            {
                FitFeeder(prefab.GetComponent<Feeder>());
            }
            foreach (GameObject prefab in Prefabs(equipment, EquipmentObject.EquipmentType.ROD_STAND))
            {
                FitRodStand(prefab.GetComponent<RodStand>());
            }
            foreach (GameObject prefab in Prefabs(equipment, EquipmentObject.EquipmentType.BITE_INDICATOR))
            {
                FitBiteIndicator(prefab.GetComponent<BiteIndicator>());
            }
            foreach (GameObject prefab in Prefabs(equipment, EquipmentObject.EquipmentType.ROD))
            {
                FitRodModel(prefab.GetComponent<FishingRod>());
            }
        }

        static IEnumerable<GameObject> Prefabs(EquipmentManager equipment, EquipmentObject.EquipmentType type)
        {
            List<EquipmentObject> items = equipment.GetEquipmentList(type);
            if (items == null)
            {
                yield break;
            }
            foreach (EquipmentObject item in items)
            {
                if (item != null && item.prefab)
                {
                    yield return item.prefab;
                }
            }
        }

        // A ball that sinks and dissolves: its model, the attract trigger it stretches up to the
        // surface, the stain on the water and what fish think of it.
        public static void FitBoilie(Boilie boilie, float size)
        {
            GameObject node = boilie.gameObject;
            // Its only collider is the attract trigger, which fish see on the Boilie layer.
            Ensure<Rigidbody>(node).isKinematic = true;
            if (!boilie.ballModel)
            {
                boilie.ballModel = Part("Ball", node.transform);
                boilie.ballModel.AddComponent<MeshRenderer>().sharedMaterial = Colored("Boilie", new Color(0.8f, 0.6f, 0.2f));
            }
            if (!boilie.attractCollider)
            {
                GameObject trigger = Part("AttractTrigger", node.transform);
                trigger.AddTag("BOILIE");
                boilie.attractCollider = trigger.AddComponent<BoxCollider>();
                boilie.attractCollider.isTrigger = true;
                boilie.attractCollider.size = new Vector3(3f, 1f, 3f);
            }
            if (!boilie.onWaterMesh)
            {
                GameObject stain = Part("OnWater", node.transform);
                boilie.onWaterMesh = stain.AddComponent<MeshRenderer>();
                boilie.onWaterMesh.sharedMaterial = Colored("BoilieStain", new Color(0.6f, 0.5f, 0.2f));
                stain.AddComponent<UltimateWater.WaterFloat>().enabled = false;
            }
            if (!boilie.fishLikesParams)
            {
                boilie.fishLikesParams = Ensure<FishLikesParams>(node);
            }
            if (boilie.fishLikesParams.fishInterests.Count == 0)
            {
                boilie.fishLikesParams.fishInterests.Add(new FishLikesParams.FishInterest(Fish.Species.BROWN_TROUT, 0.7f));
                boilie.fishLikesParams.fishInterests.Add(new FishLikesParams.FishInterest(Fish.Species.RAINBOW_TROUT, 0.7f));
                boilie.fishLikesParams.fishInterests.Add(new FishLikesParams.FishInterest(Fish.Species.LAKE_TROUT, 0.5f));
            }
        }

        // A feeder cage on the line: its own attract trigger (a Boilie on the same object), the
        // bait packed in it and the cloud it releases.
        static void FitFeeder(Feeder feeder)
        {
            if (feeder.feederType == Feeder.FeederType.WEIGHT)
            {
                return;
            }
            FitBoilie(Ensure<Boilie>(feeder.gameObject), 1f);
            if (!feeder.GetComponent<SphereCollider>())
            {
                feeder.gameObject.AddComponent<SphereCollider>().radius = 0.05f;
            }
            if (!feeder.baitRenderer)
            {
                feeder.baitRenderer = Part("FeederBait", feeder.transform).AddComponent<MeshRenderer>();
            }
            if (!feeder.baitParticles)
            {
                feeder.baitParticles = Part("FeederCloud", feeder.transform).AddComponent<ParticleSystem>();
            }
        }

        // A ground pod with two rod places; each place has its pick-up trigger with the rod
        // mounts inside it.
        static void FitRodStand(RodStand stand)
        {
            if (stand.isBoatStand || stand.rodPlaces.Count > 0)
            {
                return;
            }
            Part("Model", stand.transform).AddComponent<MeshRenderer>();
            for (int i = 0; i < 2; i++)
            {
                GameObject slot = Part("RodPlace" + (i + 1), stand.transform);
                slot.transform.localPosition = new Vector3(i == 0 ? -0.2f : 0.2f, 0.6f, 0f);
                BoxCollider box = slot.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.size = new Vector3(0.3f, 0.6f, 1.5f);
                slot.AddComponent<MeshRenderer>().enabled = false;
                RodStandTrigger trigger = slot.AddComponent<RodStandTrigger>();
                trigger.rodStand = stand;
                trigger.rodPlaceId = i;

                RodStand.RodPlace place = new RodStand.RodPlace();
                place.rodTrigger = box;
                place.rodNormalPosition = Part("RodNormal", slot.transform).transform;
                place.rodElectronicPosition = Part("RodElectronic", slot.transform).transform;
                place.electronicIndicatorPosition = Part("IndicatorMount", slot.transform).transform;
                place.electronicIndicatorHolderObject = Part("IndicatorHolder", slot.transform);
                stand.rodPlaces.Add(place);
            }
        }

        // A bell on the rod tip (it trembles and rings) or an electronic alarm with its light.
        static void FitBiteIndicator(BiteIndicator indicator)
        {
            if (indicator.indicatorType == BiteIndicator.IndicatorType.BELL)
            {
                if (string.IsNullOrEmpty(indicator.indicationSound))
                {
                    indicator.indicationSound = "BiteIndicator_Bell_01";
                }
                if (indicator.bells.Count == 0)
                {
                    indicator.bells.Add(Part("Bell", indicator.transform).transform);
                }
            }
            else if (indicator.indicatorType == BiteIndicator.IndicatorType.ELECTRONIC)
            {
                if (string.IsNullOrEmpty(indicator.indicationSound))
                {
                    indicator.indicationSound = "BiteIndicator_Electronic_01";
                }
                if (!indicator.indicationLight)
                {
                    indicator.indicationLight = Part("Light", indicator.transform);
                    indicator.indicationLight.AddComponent<MeshRenderer>();
                }
                if (!indicator.indicationPointLight)
                {
                    indicator.indicationPointLight = Part("PointLight", indicator.transform).AddComponent<Light>();
                }
            }
        }

        // What a cast bends: the rod's bend warp (a pod holds it at its stand position) and its
        // physics cube on two joints; and the mesh of its bending model.
        static void FitRodModel(FishingRod rod)
        {
            if (!rod)
            {
                return;
            }
            if (!rod.megaBendWarp)
            {
                rod.megaBendWarp = Part("BendWarp", rod.transform).AddComponent<MegaBendWarp>();
                rod.megaBendWarp.Length = rod.rodLength;
            }
            if (!rod.rodPhysics)
            {
                rod.rodPhysics = Part("RodPhysics", rod.transform);
                rod.rodPhysics.AddComponent<Rigidbody>().isKinematic = true;
                rod.rodPhysics.AddComponent<ConfigurableJoint>().anchor = Vector3.zero;
                rod.rodPhysics.AddComponent<ConfigurableJoint>().anchor = Vector3.up;
            }
            if (rod.bendObjects.Count > 0 && rod.bendObjects[0] && !rod.bendObjects[0].GetComponent<Renderer>())
            {
                rod.bendObjects[0].AddComponent<MeshRenderer>();
            }
        }

        #endregion

        #region Players

        // What every hand set holds besides the gear: the charge it can throw, its fall-back rod's
        // mesh, and the animator resting in the controller's entry state (Idle), which the throws
        // of boilies and charges wait for. The players carry the UFPS event handler that
        // interactables are used with.
        public static void FitPlayers(GameController gameController)
        {
            Explosive explosive = MakeExplosivePrefab();
            Attractor attractor = MakeAttractorPrefab();
            foreach (FishingPlayer player in new[] { gameController.normalPlayer, gameController.normalPlayerVR })
            {
                if (player == null)
                {
                    continue;
                }
                Ensure<vp_FPPlayerEventHandler>(player.gameObject);
                foreach (FishingHands hands in player.GetComponentsInChildren<FishingHands>(true))
                {
                    if (!hands.explosivePrefab)
                    {
                        hands.explosivePrefab = explosive;
                    }
                    if (!hands.attractorPrefab)
                    {
                        hands.attractorPrefab = attractor;
                    }
                    FitRodModel(hands.fishingRodPrefab);
                    Animator animator = hands.GetComponent<Animator>();
                    if (animator)
                    {
                        animator.Play("Idle", 0);
                    }
                }
            }
        }

        // A charge with its pin, its model, the area it reaches and its three effects.
        static Explosive MakeExplosivePrefab()
        {
            GameObject prefab = EngineHost.NewPrefab("Explosive");
            Rigidbody body = prefab.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            prefab.AddComponent<CapsuleCollider>().radius = 0.03f;
            Explosive explosive = prefab.AddComponent<Explosive>();
            explosive.model = Part("Model", prefab.transform);
            explosive.model.AddComponent<MeshRenderer>();
            explosive.pin = Part("Pin", prefab.transform);
            explosive.pin.AddComponent<MeshRenderer>();
            explosive.explosionArea = Part("ExplosionArea", prefab.transform);
            explosive.explosionArea.AddComponent<MeshRenderer>();
            explosive.particleExplosionDefault = Effect("ExplosionDefault");
            explosive.particleExplosionWater = Effect("ExplosionWater");
            explosive.particleHitWater = Effect("ExplosiveHitWater");
            return explosive;
        }

        // The attractor held in the left hand by its grip, below its model.
        static Attractor MakeAttractorPrefab()
        {
            GameObject prefab = EngineHost.NewPrefab("Attractor");
            Attractor attractor = prefab.AddComponent<Attractor>();
            attractor.model = Part("Model", prefab.transform);
            attractor.model.AddComponent<MeshRenderer>();
            attractor.grabPosition = Part("GrabPosition", prefab.transform).transform;
            attractor.grabPosition.localPosition = new Vector3(0f, -0.1f, 0f);
            return attractor;
        }

        static ParticleSystem Effect(string name)
        {
            return EngineHost.NewPrefab(name, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        }

        #endregion

        #region Fish

        // A fish killed by a blast floats up and can be picked up (FishInteractive, switched on
        // by Fish.Kill; the water float holds it on the surface).
        public static void FitFish(Transform root)
        {
            List<Fish> prefabs = new List<Fish>();
            foreach (FishSpawner spawner in root.GetComponentsInChildren<FishSpawner>(true))
            {
                prefabs.Add(spawner.fishPrefab);
            }
            if (GlobalSettings.Instance && GlobalSettings.Instance.fishManager)
            {
                foreach (FishManager.FishDefinition definition in GlobalSettings.Instance.fishManager.fishDefinitions)
                {
                    prefabs.Add(definition.fishPrefab);
                }
            }
            foreach (Fish fish in prefabs)
            {
                if (fish && !fish.GetComponent<FishInteractive>())
                {
                    // Reached from the pier's end where it floats up out in the lake.
                    FishInteractive interactive = fish.gameObject.AddComponent<FishInteractive>();
                    interactive.enabled = false;
                    interactive.InteractDistance = 13f;
                    Ensure<UltimateWater.WaterFloat>(fish.gameObject).enabled = false;
                }
            }
        }

        #endregion

        #region Map

        // The map over the level: its normal and frozen layouts, each with the travel points and
        // the fishery stats panel (hour buttons, close button). It shows through the menu's map
        // button (MenuManager.ShowMap) and is hidden until then.
        public static void MakeMap(Transform root)
        {
            GameObject map = Part("Map", root);
            map.AddComponent<Canvas>();
            MapController controller = map.AddComponent<MapController>();

            Transform pier = Point("TravelPoint_Pier", root, new Vector3(15f, 1f, 5f), 270f);
            Transform waterfall = Point("TravelPoint_Waterfall", root, new Vector3(0f, 1f, 30f), 0f);
            controller.mapParentNormal = MapLayout(map, "MapNormal", controller, pier, waterfall);
            controller.mapParentIce = MapLayout(map, "MapIce", controller, pier, waterfall);
        }

        static GameObject MapLayout(GameObject map, string name, MapController controller, Transform pier, Transform waterfall)
        {
            GameObject layout = Child(map, name, false);
            Picture(layout, name + "Image");
            MapPoint(layout, "MapPier", pier);
            MapPoint(layout, "MapWaterfall", waterfall);
            controller.infoTexts.Add(Label(layout, name + "TravelInfo", "MAP/TRAVEL_INFO"));

            GameObject panel = Child(layout, "FisheryStats");
            LevelStatsController stats = panel.AddComponent<LevelStatsController>();
            stats.nameText = Label(panel, "MapFisheryName");
            stats.descriptionText = Label(panel, "MapFisheryStats");
            stats.hourText = Label(panel, "MapHour");
            stats.hourInc = MakeButton(panel, "MapHourInc", "+", () => stats.ChangeHour(true));
            stats.hourDec = MakeButton(panel, "MapHourDec", "-", () => stats.ChangeHour(false));
            MakeButton(panel, "CloseMap", "Close", stats.CloseMap);
            return layout;
        }

        static void MapPoint(GameObject layout, string name, Transform travelPosition)
        {
            MapButton point = null;
            Button button = MakeButton(layout, name, name, () => point.Travel());
            point = button.gameObject.AddComponent<MapButton>();
            point.travelPosition = travelPosition;
        }

        static Transform Point(string name, Transform root, Vector3 position, float yaw)
        {
            Transform point = Part(name, root).transform;
            point.position = position;
            point.eulerAngles = new Vector3(0f, yaw, 0f);
            return point;
        }

        #endregion

        #region World props

        // On the pier: a switch for its two lamps (looked at and used with the boarding button),
        // a radio that switches the music radio off, and the waterfall's sound area.
        public static void MakeWorldProps(Transform root)
        {
            // The drawer of the debug lines a bending rod asks for (FishingRod.UpdateBend).
            Part("GizmosDrawer", root).AddComponent<GizmosDrawer>();

            GameObject hud = Part("PropsHUD", root);
            hud.AddComponent<Canvas>();
            GameObject cursor = Picture(hud, "CursorTurnLights").gameObject;
            cursor.SetActive(false);

            GameObject props = Part("Props", root);
            Material glowing = Colored("LampGlowing", Color.yellow);
            Material turnedOff = Colored("LampTurnedOff", Color.gray);
            List<InteractableLamp> lamps = new List<InteractableLamp>
            {
                Lamp(props.transform, "PierLamp1", new Vector3(3f, 0f, 6f), glowing, turnedOff),
                Lamp(props.transform, "PierLamp2", new Vector3(-3f, 0f, 6f), glowing, turnedOff)
            };

            GameObject switchNode = Part("LampSwitch", props.transform);
            switchNode.transform.position = new Vector3(1.5f, 2.4f, 3f);
            switchNode.AddComponent<MeshRenderer>();
            switchNode.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.3f, 0.1f);
            LampSwitchController lampSwitch = switchNode.AddComponent<LampSwitchController>();
            Set(lampSwitch, "_lamps", lamps);
            Set(lampSwitch, "_cursorTurnLights", cursor);

            GameObject radio = Part("Radio", props.transform);
            radio.transform.position = new Vector3(-1.5f, 2.4f, 3f);
            radio.AddComponent<MeshRenderer>();
            radio.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.25f, 0.15f);
            RadioInteractive radioInteractive = radio.AddComponent<RadioInteractive>();
            radioInteractive.Target = RadioManager.Instance ? RadioManager.Instance.gameObject : null;
            radioInteractive.TargetMessage = "Stop";

            GameObject waterfall = Part("WaterfallSound", props.transform);
            waterfall.transform.position = new Vector3(0f, 2f, 40f);
            BoxCollider area = waterfall.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = new Vector3(10f, 6f, 4f);
            SoundArea sound = waterfall.AddComponent<SoundArea>();
            sound.soundName = "Waterfall_01";
            sound.collider = area;
            sound.maxDistance = 50f;
        }

        static InteractableLamp Lamp(Transform parent, string name, Vector3 position, Material glowing, Material turnedOff)
        {
            GameObject node = Part(name, parent);
            node.transform.position = position;
            MeshRenderer mesh = node.AddComponent<MeshRenderer>();
            mesh.sharedMaterials = new[] { Colored(name + "Pole", Color.black), turnedOff };
            GameObject light = Part("Light", node.transform);
            light.transform.localPosition = new Vector3(0f, 3f, 0f);
            light.AddComponent<Light>();
            InteractableLamp lamp = node.AddComponent<InteractableLamp>();
            Set(lamp, "_light", light);
            Set(lamp, "_lightMesh", mesh);
            Set(lamp, "_materialIndex", 1);
            Set(lamp, "_glowingMaterial", glowing);
            Set(lamp, "_turnedOffMaterial", turnedOff);
            return lamp;
        }

        #endregion

        #region Helpers

        static GameObject Part(string name, Transform parent)
        {
            GameObject node = new GameObject(name);
            node.transform.SetParent(parent, false);
            return node;
        }

        static T Ensure<T>(GameObject node) where T : Component
        {
            T component = node.GetComponent<T>();
            return component ? component : node.AddComponent<T>();
        }

        static Material Colored(string name, Color color)
        {
            Material material = new Material(Shader.Find("Standard"));
            material.name = name;
            material.color = color;
            return material;
        }


        #endregion
    }
}
