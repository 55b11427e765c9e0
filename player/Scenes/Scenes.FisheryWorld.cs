using System.Collections.Generic;
using System.Reflection;
using Sellaro.FootstepPro;
using Sellaro.IceFishing;
using UnityEngine;

/// <summary>
/// The level's world around the angler: the far hills tinted by the hour, the reeds whose glow
/// follows the hour, the summer and winter props and the trees that snow over on ice, the pier's
/// knock for a boat that runs into it, the ship on the ocean; on the frozen lake the footprints
/// the walking player leaves (his feet on a walking body, the footprint system, the ice's surface)
/// and the camera that renders the holes' masks.
/// </summary>
public static partial class Scenes
{
    // The editor's test level has the world of its saved level instead.
    static partial void BuildFisheryWorld(string sceneName, Transform root, GameController gameController)
    {
        if (sceneName == FisheryEditorGameScene)
        {
            return;
        }
        FisheryWorld.MakeDayAndSeason(root);
        FisheryWorld.FitPier(root);
        if (sceneName == OceanScene)
        {
            FisheryWorld.MakeShip(root);
        }
        if (IsIceFishery(sceneName))
        {
            FisheryWorld.MakeFootprints(root, gameController);
            FisheryWorld.MakeIceMasks(root, gameController);
        }
    }

    static class FisheryWorld
    {
        #region Day and season

        // The hills on the horizon take the colour of the hour (a winter gradient on ice); the
        // reeds at the bank glow by the hour, less as the player stands higher; the reeds go on
        // ice, where the ice tent stands; the trees take their snowy material on ice.
        public static void MakeDayAndSeason(Transform root)
        {
            GameObject hills = Node("Hills", root);
            hills.transform.position = new Vector3(0f, 0f, 150f);
            hills.AddComponent<MeshRenderer>().sharedMaterial = Colored("Hills", Color.white);
            ColorDayTime dayColor = hills.AddComponent<ColorDayTime>();
            dayColor.timeColor = DayGradient(new Color(0.05f, 0.05f, 0.15f), new Color(0.4f, 0.6f, 0.3f));
            dayColor.timeColorWinter = DayGradient(new Color(0.1f, 0.1f, 0.2f), new Color(0.9f, 0.95f, 1f));

            GameObject reeds = Node("Reeds", root);
            reeds.transform.position = new Vector3(-8f, 0f, 3f);
            reeds.AddComponent<MeshRenderer>().sharedMaterial = Colored("Reeds", Color.green);
            reeds.AddComponent<ParameterPerHour>().updateEmission = true;
            // They sway in the wind, a few degrees to and fro.
            Waver sway = reeds.AddComponent<Waver>();
            sway.RotationZ = true;
            sway.Amplitude = 6f;
            sway.Duration = 2f;

            GameObject tent = Node("IceTent", root);
            tent.transform.position = new Vector3(8f, 0f, 4f);
            tent.AddComponent<MeshRenderer>();
            tent.SetActive(false);

            RefreshSeason season = Node("Season", root).AddComponent<RefreshSeason>();
            season.objectsNormal.Add(reeds);
            season.objectsIce.Add(tent);

            GameObject trees = Node("Trees", root);
            trees.transform.position = new Vector3(0f, 1f, -30f);
            trees.AddComponent<MeshRenderer>();
            RefreshIceFishing snow = trees.AddComponent<RefreshIceFishing>();
            snow.materialNormal = Colored("TreesSummer", new Color(0.1f, 0.4f, 0.1f));
            snow.materialIce = Colored("TreesWinter", Color.white);
        }

        // Dark at midnight, the day's colour at noon.
        static Gradient DayGradient(Color night, Color day)
        {
            Gradient gradient = new Gradient();
            gradient.colorKeys = new[] { new GradientColorKey(night, 0f), new GradientColorKey(day, 0.5f), new GradientColorKey(night, 1f) };
            return gradient;
        }

        // A boat driven into the pier knocks on its wood.
        public static void FitPier(Transform root)
        {
            Transform pier = root.Find("Pier");
            if (pier)
            {
                pier.gameObject.AddComponent<CollisionSound>().soundNames.Add("Collision_Wood_01");
            }
        }

        // A ship out on the ocean sails to and fro along its waypoints.
        public static void MakeShip(Transform root)
        {
            GameObject ship = Node("Ship", root);
            ship.AddComponent<MeshRenderer>();
            ShipMover mover = ship.AddComponent<ShipMover>();
            for (int i = 0; i < 5; i++)
            {
                GameObject waypoint = Node("ShipWaypoint" + i, root);
                waypoint.transform.position = new Vector3(-300f + 150f * i, 0f, 200f);
                mover.waypoints.Add(waypoint);
            }
            mover.speed = 5f;
            mover.loopPingPong = true;
            mover.orientToPath = true;
        }

        #endregion

        #region Ice

        // The ice is a snow surface that takes boot prints; the system keeps the last hundred. Each
        // ice player has a body whose walk clip lifts and sets down his two feet.
        public static void MakeFootprints(Transform root, GameController gameController)
        {
            Node("FootprintSystem", root).AddComponent<FootprintSystem>().Fade = FootprintSystem.FadeType.Count;

            SurfaceType snow = new SurfaceType { name = "IceSnow" };
            Set(gameController.iceTop.AddComponent<Surface>(), "_SurfaceType", snow);

            GameObject print = EngineHost.NewPrefab("Footprint");
            Material material = Colored("Footprint", Color.white);
            material.SetFloat("_DiffuseStrength", 1f);
            material.SetFloat("_NormalsStrength", 1f);
            Set(print.AddComponent<Footprint>(), "_Material", material);

            FootstepDataType boots = new FootstepDataType { name = "Boots" };
            Set(boots, "_Entries", new List<FootstepDataType.Entry> { new FootstepDataType.Entry { SurfaceType = snow, FootPrefab = print } });

            foreach (FishingPlayer player in new[] { gameController.icePlayer, gameController.icePlayerVR })
            {
                MakeBody(player, boots);
            }
        }

        // The feet stand at the player's feet; a step lifts one 20 cm, above the trigger plane 5 cm
        // over the ground, and sets it down; the other foot half a stride later.
        static void MakeBody(FishingPlayer player, FootstepDataType boots)
        {
            StandardController controller = player.gameObject.AddComponent<StandardController>();
            GameObject body = Node("Body", player.transform);
            AnimationClip walk = new AnimationClip("Walk", 0.8f);
            Foot(body, "FootLeft", -0.15f, controller, boots);
            Foot(body, "FootRight", 0.15f, controller, boots);
            walk.SetCurve("FootLeft", typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 0.2f), new Keyframe(0.4f, 0f), new Keyframe(0.8f, 0f)));
            walk.SetCurve("FootRight", typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.4f, 0f), new Keyframe(0.6f, 0.2f), new Keyframe(0.8f, 0f)));
            body.AddComponent<Animator>().AddState(walk, "IsMoving", true);
            body.AddComponent<vp_FPBodyAnimator>();
        }

        static void Foot(GameObject body, string name, float side, StandardController controller, FootstepDataType boots)
        {
            GameObject node = Node(name, body.transform);
            node.transform.localPosition = new Vector3(side, 0f, 0f);
            Foot foot = node.AddComponent<Foot>();
            foot.Controller = controller;
            foot.Type = boots;
            foot.TriggerHeight = 0.05f;
            foot.Triggers.Add(Node("Sole", node.transform).AddComponent<FootTrigger>());
            // A print only where the foot is down on the ground, at most one every 0.3 s.
            Set(node.AddComponent<MaximumDistanceToGround>(), "MaxDistance", 0.1f);
            Set(node.AddComponent<MinimumTime>(), "MinTime", 0.3f);
        }

        // The camera behind each ice player's view that renders the mask layer (the holes cut
        // in the ice) for the ice's shader; it draws no footprints. A drilled hole's mask also
        // keeps footprints off it.
        public static void MakeIceMasks(Transform root, GameController gameController)
        {
            foreach (FishingPlayer player in new[] { gameController.icePlayer, gameController.icePlayerVR })
            {
                GameObject node = Node("MaskCamera", player.ufpsCameraCamera.transform);
                node.AddComponent<Camera>();
                MaskCamera mask = node.AddComponent<MaskCamera>();
                mask._MainCamera = player.ufpsCameraCamera;
                Set(mask, "_Shader", Shader.Find("Hidden/IceMask"));
                node.AddComponent<CameraSettings>();
            }

            Component holes = root.Find("HolesController").gameObject.GetComponent(typeof(Hole).Assembly.GetType("Sellaro.IceFishing.HolesController"));
            GameObject hole = (GameObject)holes.GetType().GetField("HolePrefab", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(holes);
            hole.GetComponentInChildren<HoleView>(true).NormalMask.AddComponent<DynamicMask>();
        }

        #endregion

        static Material Colored(string name, Color color)
        {
            Material material = new Material(Shader.Find("Standard"));
            material.name = name;
            material.color = color;
            return material;
        }
    }
}
