using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using UltimateWater;

/// <summary>
/// The game-mode panels of the menu (career, tournament, fishery editor, trophy room) and the
/// "TrophyRoom" scene: the player among one wall mount per species, a pond of caught species, and
/// the aquarium wing (a big tank and a small one) behind doors that open with the aquarium pack
/// or cheats.
/// </summary>
public static partial class Scenes
{
    /// <summary>"Career" (the fishery list), "Tournament" (the list in tournament mode), "MoreGameModes".</summary>
    static partial void FillGameModes1Panel(MenuManager menu, GameObject panel)
    {
        MakeButton(panel, "Career", "Career", () => menu.ChangeState("LEVELS"));
        // gamePanels is indexed by the MenuState value, so its order must follow that enum.
        MakeButton(panel, "Tournament", "Tournament", () => menu.gamePanels[(int)MenuManager.MenuState.TOURNAMENT].GetComponent<FisherySettings>().ChooseTournament());
        MakeButton(panel, "MoreGameModes", ">", () => menu.ChangeState("GAME_MODES_2"));
    }

    /// <summary>"Editor" (the fishery editor scene), "TrophyRoom", "PrevGameModes".</summary>
    static partial void FillGameModes2Panel(MenuManager menu, GameObject panel)
    {
        MakeButton(panel, "Editor", "Fishery editor", () => menu.LoadScene("FisheryEditor"));
        MakeButton(panel, "TrophyRoom", "Trophy room", () => menu.LoadScene("TrophyRoom"));
        MakeButton(panel, "PrevGameModes", "<", () => menu.ChangeState("GAME_MODES_1"));
    }

    static void BuildTrophyRoom()
    {
        TrophyRoomScene.Build();
    }

    static class TrophyRoomScene
    {
        /// <summary>
        /// This tag marks every wall mount built by MakeHolder.
        /// </summary>
        public const string HolderTag = "TROPHY_FISH_HOLDER";

        // Everything under one root, the manager first, so that its Awake (player choice) runs
        // before the others wake.
        public static void Build()
        {
            GameObject root = Root("TrophyRoom");
            TrophyRoomManager manager = Child<TrophyRoomManager>(root, "TrophyRoomManager");
            // The manager gets the scene root, the parent of everything built here.
            manager.everythingParent = root;
            manager.waterType = FishingWaterSystem.WaterSystemType.KWS;
            manager.vrWaterType = FishingWaterSystem.WaterSystemType.KWS;
            manager.aquariumImage = new Texture2D(4, 4);
            manager.aquariumVRImage = new Texture2D(4, 4);
            manager.aquariumSignMaterial = new Material(Shader.Find("Standard"));
            manager._aquariumMaterials = new[] { new Material(Shader.Find("Standard")) };

            // The desktop player starts active and the VR one inactive.
            manager.trophyPlayer = MakePlayer(root, "TrophyPlayer", true);
            manager.trophyPlayerVR = MakePlayer(root, "TrophyPlayerVR", false);
            for (int i = 0; i < 3; i++)
                manager.quickJumpPoints.Add(Child(root, "QuickJump" + i));
            // The jump points stand at z 0, 8 and 16; the first keeps the origin.
            manager.quickJumpPoints[1].transform.position = new Vector3(0f, 0f, 8f);
            manager.quickJumpPoints[2].transform.position = new Vector3(0f, 0f, 16f);

            UIAquarium uiAquarium;
            manager.trophyRoomGUI = MakeGUI(root, out uiAquarium);

            GameObject hall = Child(root, "Hall");
            // The floor the player walks on, the hall's and the aquarium wing's.
            BoxCollider floor = Child(hall, "Floor").AddComponent<BoxCollider>();
            // The floor spans x -10..10 and z -10..30, with its top at y 0 (center -0.05,
            // half-height 0.05), so it covers both jump points and the aquarium wing at z 20.
            floor.center = new Vector3(0f, -0.05f, 10f);
            floor.size = new Vector3(20f, 0.1f, 40f);
            manager.doors.Add(Child(hall, "DoorLeft").transform);
            manager.doors.Add(Child(hall, "DoorRight").transform);
            GameObject exit = Child(hall, "Exit");
            exit.AddComponent<BoxCollider>();
            exit.AddComponent<TrophyRoomExit>();
            manager.exitInteract = exit;
            GameObject walls = Child(hall, "Mounts");
            List<FishManager.FishDefinition> definitions = GlobalSettings.Instance.fishManager.fishDefinitions;
            for (int i = 0; i < definitions.Count; i++)
                MakeHolder(walls, definitions[i].species, new Vector3(-4f, 1.75f, 2f * i));
            manager.fishDLCParent = Child(hall, "FishDLC");
            Child(manager.fishDLCParent, "FishDLCMounts");
            MakePond(hall, definitions);

            // The aquarium wing hangs off the root, not the hall, so it can be switched on and off
            // apart from the hall.
            manager.aquariumParent = Child(root, "AquariumWing");
            manager.aquariumDoors.Add(Child(manager.aquariumParent, "AquariumDoorLeft").transform);
            manager.aquariumDoors.Add(Child(manager.aquariumParent, "AquariumDoorRight").transform);
            manager.aquariumRoom = Child(manager.aquariumParent, "AquariumRoom");
            // The big tank, id 0, holds 10 fish and 20 weight at x 6. The small one, id 1, holds 4
            // fish and 5 weight at x -6. Both stand at z 20 in the wing.
            MakeAquarium(manager.aquariumRoom, uiAquarium, 0, 10, 20, new Vector3(6f, 1f, 20f));
            MakeAquarium(manager.aquariumRoom, uiAquarium, 1, 4, 5, new Vector3(-6f, 1f, 20f));
        }

        // The UFPS body with its camera; no angler hands are needed in the room.
        static TrophyRoomPlayer MakePlayer(GameObject root, string name, bool active)
        {
            GameObject node = Child(root, name, active);
            node.AddComponent<vp_FPController>();
            node.AddComponent<vp_FPInput>();
            node.AddComponent<vp_FPInteractManager>();
            TrophyRoomPlayer player = node.AddComponent<TrophyRoomPlayer>();
            GameObject camera = Child(node, "FPSCamera");
            // Eye height is 1.75, the same height as the wall mounts, so they sit level with the
            // camera.
            camera.transform.localPosition = new Vector3(0f, 1.75f, 0.1f);
            camera.AddComponent<Camera>();
            camera.AddComponent<vp_FPCamera>();
            player.vrCameraParent = camera.transform;
            player.vrTeleport = Child(node, "VRTeleport", false);
            player.vrPlayerController = Child(node, "VRPlayerController", false);
            player.vrPointer = Child(node, "VRPointer", false);
            return player;
        }

        // A wall mount: the plate, the mount the record scales and the model on it.
        static void MakeHolder(GameObject parent, Fish.Species species, Vector3 position)
        {
            GameObject node = Child(parent, "Mount_" + species);
            // Unity throws when assigning a tag that is not in the project's tag list, so this tag
            // must be defined there.
            node.tag = HolderTag;
            node.transform.position = position;
            node.AddComponent<BoxCollider>();
            TrophyFishHolder holder = node.AddComponent<TrophyFishHolder>();
            holder.spieces = species;
            holder.plate = Child(node, "Plate");
            holder.fishMountPosition = Child(node, "FishMount").transform;
            holder.fishModel = Child(holder.fishMountPosition.gameObject, "FishModel").transform;
            holder.plateColliderDepth = 0.3f;
        }

        // The pond where the caught species swim (fresh water), with two spawn markers.
        static void MakePond(GameObject parent, List<FishManager.FishDefinition> definitions)
        {
            GameObject pond = Child(parent, "Pond");
            TrophyFishSpawner spawner = pond.AddComponent<TrophyFishSpawner>();
            for (int i = 0; i < 2; i++)
            {
                GameObject point = Child(pond, "SpawnPoint" + i);
                // The spawn points sit at local x 0 and 2, half a unit below the pond node.
                point.transform.localPosition = new Vector3(2f * i, -0.5f, 0f);
                point.AddComponent<MeshRenderer>();
                spawner.spawnPoints.Add(point.transform);
            }
            // One prefab is added per definition, in the same order as the wall mounts.
            foreach (FishManager.FishDefinition definition in definitions)
                spawner.fishPrefabs.Add(definition.fishPrefab);
        }

        #region Aquarium

        /// <summary>
        /// The array order is the order of the tank's environment array, so it fixes which index
        /// names which preset.
        /// </summary>
        static readonly string[] FreshwaterEnviros = { "GUI/AQUARIUM/ENVIRO_LAKE", "GUI/AQUARIUM/ENVIRO_RIVER" };
        static readonly string[] SaltwaterEnviros = { "GUI/AQUARIUM/ENVIRO_REEF", "GUI/AQUARIUM/ENVIRO_LAGOON" };

        static void MakeAquarium(GameObject parent, UIAquarium ui, int id, int fishLimit, int weightLimit, Vector3 position)
        {
            GameObject node = Child(parent, "Aquarium" + id);
            node.transform.position = position;
            BoxCollider tank = node.AddComponent<BoxCollider>();
            tank.center = new Vector3(0f, 0.5f, 0f);
            tank.size = new Vector3(2f, 2f, 1f);
            AquariumController aquarium = node.AddComponent<AquariumController>();

            // GetUninitializedObject runs no constructor and no field initializer, so every
            // AquariumSettings field not assigned below stays zero or null.
            AquariumSettings settings = (AquariumSettings)RuntimeHelpers.GetUninitializedObject(typeof(AquariumSettings));
            settings.id = id;
            settings.fishLimitCount = fishLimit;
            settings.fishLimitWeight = weightLimit;
            settings.waterType = AquariumWaterType.Undefined;
            // -1 is not an index into either environment array built below, since each has two
            // entries (0 and 1).
            settings.enviroPreset = -1;
            Set(aquarium, "_settings", settings);

            GameObject cameraParent = Child(node, "AquariumCameraParent", false);
            GameObject cameraNode = Child(cameraParent, "AquariumCamera");
            Camera camera = cameraNode.AddComponent<Camera>();
            cameraNode.AddComponent<UnderwaterIME>();
            AquariumCameraController cameraController = cameraParent.AddComponent<AquariumCameraController>();
            Set(cameraController, "_cameraParent", cameraParent.transform);
            Set(cameraController, "_camera", camera);
            Set(aquarium, "_aquariumCameraNormal", cameraController);
            // The VR camera starts inactive; the normal camera's parent node starts inactive too.
            Set(aquarium, "_aquariumCameraVR", Child<AquariumCameraControllerVR>(node, "AquariumCameraVR", false));

            Set(aquarium, "_schoolController", Child<SchoolController>(node, "School"));
            Set(aquarium, "_aquariumWater", Child<Water>(node, "AquariumWater"));
            Set(aquarium, "_guiVr", Child<UIAquarium>(node, "AquariumGUIVR", false));

            AquariumRender render = new AquariumRender();
            // Only the KWS object starts active, matching the KWS water type set on the manager.
            AquariumRender.PlatformObjects platform = new AquariumRender.PlatformObjects { kwsObject = Child(node, "KWS"), crestObject = Child(node, "Crest", false) };
            Set(render, "_platformObjects", new[] { platform });
            // A new tank starts with the no-water object shown; the freshwater and saltwater
            // objects start inactive.
            Set(render, "_water", new AquariumRender.Water { noWater = Child(node, "NoWater"), freshwater = Child(node, "Freshwater", false), saltwater = Child(node, "Saltwater", false) });
            Set(render, "_freshwaterEnvironments", Environments(node, FreshwaterEnviros));
            Set(render, "_saltwaterEnvironments", Environments(node, SaltwaterEnviros));
            Set(render, "_aquariumCausticsMat", new Material(Shader.Find("Standard")));
            Set(render, "_aquariumFishCausticsMat", new Material(Shader.Find("Standard")));
            Set(aquarium, "_render", render);
        }

        static AquariumRender.Environment[] Environments(GameObject aquarium, string[] names)
        {
            AquariumRender.Environment[] environments = new AquariumRender.Environment[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // The child is named after the last path segment, e.g. "GUI/AQUARIUM/ENVIRO_LAKE"
                // becomes "ENVIRO_LAKE". A name without '/' gives LastIndexOf -1, so Substring(0)
                // keeps it whole. The full path stays in nameKey.
                GameObject node = Child(aquarium, names[i].Substring(names[i].LastIndexOf('/') + 1), false);
                // Each environment gets its own new WaterProfile, so no two presets share one.
                environments[i] = new AquariumRender.Environment { environment = node, kwsWaterSettings = node.AddComponent<KWSWaterSettings>(), nameKey = names[i], waterProfile = new WaterProfile() };
            }
            return environments;
        }

        #endregion

        #region GUI

        // The room's GUI: the crosshair, the plate info and the desktop aquarium screens.
        static TrophyRoomGUI MakeGUI(GameObject root, out UIAquarium uiAquarium)
        {
            // The canvas comes first so that the scaler and every screen below share it.
            GameObject canvas = Panel(root, "TrophyRoomGUI").gameObject;
            canvas.AddComponent<CanvasScaler>();
            TrophyRoomGUI gui = canvas.AddComponent<TrophyRoomGUI>();
            gui.cursorParent = Picture(canvas, "Crosshair").gameObject;
            gui.infoFishParent = Child(canvas, "FishInfo");
            gui.infoFishName = Label(gui.infoFishParent, "FishInfoName");
            gui.infoFishWeight = Label(gui.infoFishParent, "FishInfoWeight");
            gui.infoFishLength = Label(gui.infoFishParent, "FishInfoLength");
            gui.infoFishFishery = Label(gui.infoFishParent, "FishInfoFishery");

            GameObject screens = Child(canvas, "Aquarium");
            uiAquarium = screens.AddComponent<UIAquarium>();
            gui.uiAquarium = uiAquarium;
            // The manage screen is built first because MakeInspect and MakeFishInfo wire their
            // buttons to its methods.
            UIManageAquarium manage = MakeManage(screens);
            Set(uiAquarium, "_aquariumInfo", MakeInfo(screens));
            Set(uiAquarium, "_createAquarium", MakeCreate(screens));
            Set(uiAquarium, "_manageAquarium", manage);
            Set(uiAquarium, "_fishInspect", MakeInspect(screens, manage));
            Set(uiAquarium, "_fader", MakeFader(screens));
            return gui;
        }

        // The banner shown while the player looks at an aquarium.
        static UIAquariumInfo MakeInfo(GameObject parent)
        {
            // The info banner, like the other aquarium screens, starts hidden.
            GameObject node = Child(parent, "AquariumInfo", false);
            UIAquariumInfo info = node.AddComponent<UIAquariumInfo>();
            GameObject namePanel = Child(node, "AquariumNamePanel");
            Set(info, "_aquariumNamePanel", namePanel);
            Set(info, "_aquariumName", Label(namePanel, "AquariumName"));
            Set(info, "_fishCountText", Label(namePanel, "AquariumFishCount"));
            Set(info, "_inputText", Label(node, "AquariumManageHint"));
            Set(info, "_inspectInputText", Label(node, "AquariumInspectHint"));
            Set(info, "_canvasGroup", node.AddComponent<CanvasGroup>());
            return info;
        }

        // "AquariumName", "WaterType", "Environment", "CreateAquarium", "CancelAquarium".
        static UICreateAquarium MakeCreate(GameObject parent)
        {
            GameObject node = Child(parent, "CreateAquarium", false);
            UICreateAquarium create = node.AddComponent<UICreateAquarium>();
            InputField name = TextField(node, "AquariumName");
            // onEndEdit fires once when editing ends, not on every keystroke.
            name.onEndEdit.AddListener(create.OnNameChanged);
            Set(create, "_nameInputField", name);
            Set(create, "_waterTypeHeader", Label(node, "WaterTypeHeader", "GUI/AQUARIUM/WATER"));
            Set(create, "_waterTypeDropdown", Choice(node, "WaterType", create.OnWaterChanged));
            Set(create, "_enviroPresetHeader", Label(node, "EnvironmentHeader", "GUI/AQUARIUM/ENVIRONMENT"));
            Set(create, "_enviroPresetDropdown", Choice(node, "Environment", create.OnEnviroChanged));
            Set(create, "_emptyWarning", Label(node, "NotEmptyWarning", "GUI/AQUARIUM/NOT_EMPTY").gameObject);
            MakeButton(node, "CreateAquarium", "GUI/AQUARIUM/CREATE", create.OnCreate);
            MakeButton(node, "CancelAquarium", "GUI/BTN_CANCEL", create.OnCancel);
            return create;
        }

        // The kept-fish list ("FishRow(Clone)" rows, "FishFilter", "WaterFilter", "MatchingFilter"),
        // "EditAquarium", "CloseAquarium", the cheat buttons and the selected fish's panel.
        static UIManageAquarium MakeManage(GameObject parent)
        {
            GameObject node = Child(parent, "ManageAquarium", false);
            UIManageAquarium manage = node.AddComponent<UIManageAquarium>();
            Set(manage, "_nameText", Label(node, "ManageAquariumName"));
            Set(manage, "_fishCountText", Label(node, "ManageFishCount"));
            Set(manage, "_fishMaxWeightText", Label(node, "ManageMaxWeight"));
            Set(manage, "_saltwaterToggleLabel", Label(node, "SaltwaterLabel", "GUI/AQUARIUM/SALTWATER").gameObject);
            Set(manage, "_freshwaterToggleLabel", Label(node, "FreshwaterLabel", "GUI/AQUARIUM/FRESHWATER").gameObject);
            Set(manage, "_fishTypeDropdown", Choice(node, "FishFilter", manage.OnFishTypeChanged));
            Set(manage, "_waterFilterToggle", Switch(node, "WaterFilter", manage.OnWaterFilterChanged));
            Set(manage, "_fishMatchingToggle", Switch(node, "MatchingFilter", manage.OnMatchingFilterChanged));
            Set(manage, "_fishContainer", Child(node, "FishList").transform);
            Set(manage, "_fishPrefab", MakeFishRow());
            MakeButton(node, "EditAquarium", "GUI/AQUARIUM/EDIT", manage.OnEdit);
            MakeButton(node, "CloseAquarium", "GUI/BTN_CLOSE", manage.OnClose);

            GameObject cheats = Child(node, "AquariumCheats");
            // The cheat buttons share one parent, so a single object shows or hides all four.
            MakeButton(cheats, "AddAllFishMax", "Add all (max)", manage.OnAddAllFishMaxSize);
            MakeButton(cheats, "AddAllFishMin", "Add all (min)", manage.OnAddAllFishMinSize);
            MakeButton(cheats, "AddAllFishRandom", "Add all (random)", manage.OnAddAllFishRandomSize);
            MakeButton(cheats, "RemoveAllFish", "Remove all", manage.OnRemoveAllFish);
            Set(manage, "_cheatButtons", cheats);

            Set(manage, "_fishInfo", MakeFishInfo(node, manage));
            return manage;
        }

        static Toggle Switch(GameObject parent, string name, UnityEngine.Events.UnityAction<bool> onValueChanged)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<Image>();
            Toggle toggle = go.AddComponent<Toggle>();
            // The toggle's label text is its own object name.
            Label(go, name + "Label", name);
            toggle.onValueChanged.AddListener(onValueChanged);
            return toggle;
        }

        // One row of the kept-fish list: a button that selects the fish.
        static UIFish MakeFishRow()
        {
            // Each row is a UIFish with a button that selects its fish; the text and image fields
            // are the parts it fills in.
            GameObject prefab = EngineHost.NewPrefab("FishRow");
            prefab.AddComponent<Image>();
            UIFish row = prefab.AddComponent<UIFish>();
            prefab.AddComponent<Button>();
            prefab.GetComponent<Button>().onClick.AddListener(row.OnClicked);
            Set(row, "_backgroundImage", prefab.GetComponent<Image>());
            Set(row, "_canvasGroup", prefab.AddComponent<CanvasGroup>());
            Set(row, "_nameText", Label(prefab, "FishRowName"));
            Set(row, "_weightText", Label(prefab, "FishRowWeight"));
            Set(row, "_lengthText", Label(prefab, "FishRowLength"));
            Set(row, "_fishIcon", Picture(prefab, "FishRowIcon"));
            Set(row, "_selectedImage", Picture(prefab, "FishRowSelected"));
            Set(row, "_inAquariumPanel", Label(prefab, "FishRowInAquarium", "GUI/AQUARIUM/IN_AQUARIUM").gameObject);
            Set(row, "_saltwaterPanel", Label(prefab, "FishRowSaltwater", "GUI/AQUARIUM/SALTWATER").gameObject);
            Set(row, "_freshwaterPanel", Label(prefab, "FishRowFreshwater", "GUI/AQUARIUM/FRESHWATER").gameObject);
            return row;
        }

        // "PutInAquarium" (out of the tank), "RemoveFromAquarium" (in it), "InspectFish", "SellFish".
        static UIFishInfo MakeFishInfo(GameObject parent, UIManageAquarium manage)
        {
            // The node is deactivated before UIFishInfo is added, so that component's Awake waits
            // until the panel is first shown.
            GameObject node = new GameObject("FishDetails", typeof(RectTransform));
            node.transform.SetParent(parent.transform, false);
            node.SetActive(false);
            UIFishInfo info = node.AddComponent<UIFishInfo>();
            Set(info, "_manageAquarium", manage);
            Set(info, "_rect", node.GetComponent<RectTransform>());
            // The viewer goes under the manage screen, not under FishDetails, so hiding the
            // details panel leaves it active.
            Set(info, "_modelViewer", MakeModelViewer(parent));
            Set(info, "_fishNameText", Label(node, "FishDetailsName"));
            Set(info, "_fishWeightText", Label(node, "FishDetailsWeight"));
            Set(info, "_fishLengthText", Label(node, "FishDetailsLength"));
            Set(info, "_fisheryText", Label(node, "FishDetailsFishery"));
            Set(info, "_habitatText", Label(node, "FishDetailsHabitat"));
            Set(info, "_sellPriceText", Label(node, "FishDetailsPrice"));
            GameObject inPanel = Child(node, "InAquariumPanel");
            MakeButton(inPanel, "RemoveFromAquarium", "GUI/AQUARIUM/REMOVE", info.OnRemoveFromAquarium);
            MakeButton(inPanel, "InspectFish", "GUI/AQUARIUM/INSPECT", info.OnInspect);
            GameObject outPanel = Child(node, "OutOfAquariumPanel");
            // Of the three action buttons, only PutInAquarium is kept on the info panel; the rest
            // are only wired.
            Set(info, "_insertButton", MakeButton(outPanel, "PutInAquarium", "GUI/AQUARIUM/PUT_IN", info.OnPutInAquarium));
            GameObject cannot = Child(node, "CanNotInsertPanel");
            Set(info, "_canNotInsertText", Label(cannot, "CanNotInsertReason"));
            Set(info, "_inPanel", inPanel);
            Set(info, "_outPanel", outPanel);
            Set(info, "_canNotInsertPanel", cannot);
            MakeButton(node, "SellFish", "GUI/AQUARIUM/SELL", info.OnSell);
            return info;
        }

        static ModelViewerManager MakeModelViewer(GameObject parent)
        {
            GameObject node = Child(parent, "FishModelViewer");
            ModelViewerManager viewer = node.AddComponent<ModelViewerManager>();
            viewer.modelCamera = Child<Camera>(node, "FishModelCamera");
            // The model parent is a Rigidbody's object; only its transform is kept.
            viewer.modelParent = Child<Rigidbody>(node, "FishModelParent").transform;
            return viewer;
        }

        // The close look at one fish: its texts, "InspectPrevious"/"InspectNext", "InspectInfo", "CloseInspect".
        static UIFishInspect MakeInspect(GameObject parent, UIManageAquarium manage)
        {
            GameObject node = Child(parent, "FishInspect");
            UIFishInspect inspect = node.AddComponent<UIFishInspect>();
            // The node stays active, so Awake still runs, but a disabled behaviour gets no Update
            // until it is enabled.
            inspect.enabled = false;
            GameObject view = Child(node, "FishInspectView", false);
            Set(inspect, "_parent", view);
            // The inspect camera starts inactive, and only its transform is kept.
            Set(inspect, "_camera", Child<Camera>(node, "FishInspectCamera", false).transform);
            GameObject information = Child(view, "FishInspectInformation");
            Set(inspect, "_informationParent", information);
            Set(inspect, "_fishNameText", Label(information, "InspectName"));
            Set(inspect, "_fishWeightText", Label(information, "InspectWeight"));
            Set(inspect, "_fishLengthText", Label(information, "InspectLength"));
            Set(inspect, "_fisheryText", Label(information, "InspectFishery"));
            Set(inspect, "_habitatText", Label(information, "InspectHabitat"));
            Set(inspect, "_exitTextVR", Label(view, "InspectExitVR"));
            GameObject navigation = Child(view, "InspectNavigation");
            MakeButton(navigation, "InspectPrevious", "<", manage.OnInspectPreviousFish);
            MakeButton(navigation, "InspectNext", ">", manage.OnInspectNextFish);
            Set(inspect, "_inspectNavigationButtons", navigation);
            MakeButton(view, "InspectInfo", "i", inspect.ToggleInformation);
            MakeButton(view, "CloseInspect", "GUI/BTN_CLOSE", inspect.OnClose);
            return inspect;
        }

        static UIFader MakeFader(GameObject parent)
        {
            GameObject node = Child(parent, "Fader", false);
            Picture(node, "FaderBlack");
            UIFader fader = node.AddComponent<UIFader>();
            Set(fader, "_canvasGroup", node.AddComponent<CanvasGroup>());
            return fader;
        }

        #endregion

    }
}
