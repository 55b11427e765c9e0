using System.Collections.Generic;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop and tackle box (INVENTORY: EquipmentGUI with its tabs of tiles, the equipped-gear
/// slots, the item info with Buy/Sell/Equip, the gear sets and the float/hook widgets) and the
/// model viewer (MODEL_VIEWER). A tile is clicked by its item id ("click ROD_STAND_01"); the
/// category column by "Rods", "Reels", "Hooks" ...; a slot by "SelectROD" / "RemoveROD"; the
/// sets by "Set1".."Set5" and "UseThisSet".
/// </summary>
public static partial class Scenes
{
    // Every scene that is not built in Scenes.cs registers here, one Register line each (the
    // equipment preview, the trophy room, the editor scenes ...).
    static partial void RegisterMore()
    {
        Register(EquipmentPreview, BuildEquipmentPreview);
        Register(FisheryEditorScene, BuildFisheryEditor);
        Register(FisheryEditorGameScene, BuildFisheryEditorGame);
        Register("TrophyRoom", BuildTrophyRoom);
    }

    static partial void FillInventoryPanel(MenuManager menu, GameObject panel)
    {
        Shop.Build(menu, panel);
    }

    static partial void FillModelViewerPanel(MenuManager menu, GameObject panel)
    {
        ModelViewerManager viewer = menu.modelViewerManager;
        // The last argument is the depth buffer in bits; the small texture is square and the big
        // one 16:9.
        viewer.renderTextureSmall = new RenderTexture(512, 512, 24);
        viewer.renderTextureBig = new RenderTexture(1920, 1080, 24);
        Picture(panel, "ModelView");
        MakeButton(panel, "ModelViewerBack", "Back", menu.ModelViewerBack);
    }

    static class Shop
    {
        // One tab a tile view, in the order of the tabs (EquipmentGUI.GetSelectedEquipment indexes
        // the tile views by the selected tab).
        struct TabDef
        {
            public string tab;
            public EquipmentObject.EquipmentType type;
            public bool allTypes;
            public FishingRod.RodType rodType;
            public Bait.BaitType baitType;
        }

        static readonly TabDef[] tabDefs =
        {
            new TabDef { tab = "GUI/BTN_RODS", type = EquipmentObject.EquipmentType.ROD, allTypes = true },
            new TabDef { tab = "GUI/BTN_RODS_SPINNING", type = EquipmentObject.EquipmentType.ROD, rodType = FishingRod.RodType.SPINNING },
            new TabDef { tab = "GUI/BTN_RODS_CASTING", type = EquipmentObject.EquipmentType.ROD, rodType = FishingRod.RodType.CASTING },
            new TabDef { tab = "GUI/BTN_ICE_RODS", type = EquipmentObject.EquipmentType.ICE_ROD },
            new TabDef { tab = "GUI/BTN_REELS", type = EquipmentObject.EquipmentType.REEL, allTypes = true },
            new TabDef { tab = "GUI/BTN_LINES", type = EquipmentObject.EquipmentType.LINE },
            new TabDef { tab = "GUI/BTN_FLOATS", type = EquipmentObject.EquipmentType.FLOAT },
            new TabDef { tab = "GUI/BTN_HOOKS", type = EquipmentObject.EquipmentType.HOOK, baitType = Bait.BaitType.HOOK },
            new TabDef { tab = "GUI/BTN_BAITS", type = EquipmentObject.EquipmentType.BAIT },
            new TabDef { tab = "GUI/BTN_OTHER", type = EquipmentObject.EquipmentType.OTHER },
            new TabDef { tab = "GUI/BTN_BOILIES", type = EquipmentObject.EquipmentType.BOILIE },
            new TabDef { tab = "GUI/BTN_ROD_STANDS", type = EquipmentObject.EquipmentType.ROD_STAND },
            new TabDef { tab = "GUI/BTN_FEEDERS", type = EquipmentObject.EquipmentType.FEEDER },
            new TabDef { tab = "GUI/BTN_FEEDER_BAITS", type = EquipmentObject.EquipmentType.FEEDER_BAIT },
            new TabDef { tab = "GUI/BTN_BITE_INDICATORS", type = EquipmentObject.EquipmentType.BITE_INDICATOR },
        };

        public static void Build(MenuManager menu, GameObject panel)
        {
            GameObject root = Child(panel, "EquipmentGUI");
            // EquipmentGUI exists before the builders run, since each of them stores its parts on
            // it.
            EquipmentGUI gui = root.AddComponent<EquipmentGUI>();
            gui.modelViewerManager = menu.modelViewerManager;

            BuildCategories(gui, root);
            BuildTabs(gui, root);
            BuildSlots(gui, root);
            BuildInfo(menu, gui, root);
            BuildWidgets(gui, root);
            BuildSets(gui, root);

            gui.msgParent = Child(root, "EquipmentMessageParent");
            gui.msgText = Label(gui.msgParent, "EquipmentMessage");
            gui.totalDurabilityText = Label(root, "TotalDurability");
            gui.toggleEquipmentButton = MakeButton(root, "ToggleEquipment", "EQUIPMENT/BTN_SHOW_ICE", gui.ToggleEquipment);
            gui.changeEquipmentBtn = MakeButton(root, "ChangeEquipment", "GUI/BTN_CHANGE", gui.ChangeEquipment);
            MakeButton(root, "RemoveAll", "GUI/BTN_REMOVE_ALL", gui.RemoveCurrent);

            Group(OnlyBought(root, "ShowAll", false, true), OnlyBought(root, "ShowBought", true, false));

            // The equipment test scene (EquipmentPreviewManager), reached as MenuManager.LoadScene(name).
            MakeButton(root, "EquipmentTest", "Equipment test", () => menu.LoadScene(EquipmentPreview));
        }

        /// <summary>
        /// One of the two show filters: onlyBought picks the caption and the filter, and isOn the
        /// starting state.
        /// </summary>
        static Toggle OnlyBought(GameObject parent, string name, bool onlyBought, bool isOn)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<Image>();
            Toggle toggle = go.AddComponent<Toggle>();
            // Set before any listener is added, so the starting state (ShowAll on, ShowBought off)
            // fires no ValueChanged.
            toggle.isOn = isOn;
            Label(go, name + "Text", onlyBought ? "GUI/ONLY_BOUGHT" : "GUI/ALL");
            EquipmentOnlyBoughtToggle onlyBoughtToggle = go.AddComponent<EquipmentOnlyBoughtToggle>();
            onlyBoughtToggle.onlyBought = onlyBought;
            toggle.onValueChanged.AddListener(on => onlyBoughtToggle.ValueChanged());
            return toggle;
        }

        // As a ToggleGroup: switching one on switches the others off.
        static void Group(params Toggle[] toggles)
        {
            foreach (Toggle toggle in toggles)
            {
                Toggle current = toggle;
                current.onValueChanged.AddListener(on =>
                {
                    // Only switching on acts. Switching the others off fires their listeners with
                    // false, which return here, so the cascade stops after one round. Switching
                    // the lit toggle off by hand leaves none on.
                    if (!on)
                        return;
                    foreach (Toggle other in toggles)
                    {
                        if (other != current)
                            other.isOn = false;
                    }
                });
            }
        }

        /// <summary>
        /// The category column: one EquipmentTypeButton a tab; "RodTypes" (EquipmentCategoryButton)
        /// unfolds the rod sub-tabs. Index 0 must be all rods and index 5 the ice rods
        /// (EquipmentGUI.SetEquipmentType presses them).
        /// </summary>
        static void BuildCategories(EquipmentGUI gui, GameObject root)
        {
            GameObject scroll = Child(root, "TypeScroll");
            scroll.AddComponent<RectTransform>();
            ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
            scrollRect.verticalScrollbar = Child<Scrollbar>(scroll, "TypeScrollbar");
            GameObject column = Child(scroll, "TypeButtons");
            VerticalLayoutGroup layout = column.AddComponent<VerticalLayoutGroup>();
            LayoutDynamicFix fix = column.AddComponent<LayoutDynamicFix>();
            fix.layout = layout;
            fix.rectTransform = column.AddComponent<RectTransform>();
            fix.scrollRectTransform = scroll.GetComponent<RectTransform>();
            fix.scrollRect = scrollRect;
            fix.scrollbar = scrollRect.verticalScrollbar;
            fix.bottomParameter = new Vector2(40f, 0f);
            scrollRect.content = fix.rectTransform;
            gui.layoutDynamicFix = fix;

            // Index 0 of the type buttons, the one that shows all rods (allTypes true).
            GameObject rods = TypeButton(gui, column, "Rods", EquipmentObject.EquipmentType.ROD, true);
            Button rodTypes = MakeButton(column, "RodTypes", ">", null);
            EquipmentCategoryButton category = rodTypes.gameObject.AddComponent<EquipmentCategoryButton>();
            category.arrowImage = Picture(rodTypes.gameObject, "RodTypesArrow");
            rodTypes.onClick.AddListener(category.ToggleExpand);
            GameObject spinning = TypeButton(gui, column, "RodsSpinning", EquipmentObject.EquipmentType.ROD, false);
            spinning.GetComponent<EquipmentTypeButton>().rodType = FishingRod.RodType.SPINNING;
            GameObject casting = TypeButton(gui, column, "RodsCasting", EquipmentObject.EquipmentType.ROD, false);
            casting.GetComponent<EquipmentTypeButton>().rodType = FishingRod.RodType.CASTING;
            category.childButtons.Add(spinning);
            category.childButtons.Add(casting);
            // The rod sub-buttons are listed both as the category's children, which it unfolds,
            // and in tabsSubCategories.
            gui.tabsCategories.Add(category);
            gui.tabsSubCategories.Add(spinning);
            gui.tabsSubCategories.Add(casting);

            GameObject reels = TypeButton(gui, column, "Reels", EquipmentObject.EquipmentType.REEL, true);
            TypeButton(gui, column, "Lines", EquipmentObject.EquipmentType.LINE, false);
            // Among the EquipmentTypeButtons this is the sixth (Rods, RodsSpinning, RodsCasting,
            // Reels and Lines come first), the index 5 named above; a type button inserted earlier
            // moves it.
            GameObject iceRods = TypeButton(gui, column, "IceRods", EquipmentObject.EquipmentType.ICE_ROD, false);
            GameObject floats = TypeButton(gui, column, "Floats", EquipmentObject.EquipmentType.FLOAT, false);
            GameObject hooks = TypeButton(gui, column, "Hooks", EquipmentObject.EquipmentType.HOOK, false);
            hooks.GetComponent<EquipmentTypeButton>().baitType = Bait.BaitType.HOOK;
            TypeButton(gui, column, "Baits", EquipmentObject.EquipmentType.BAIT, false);
            TypeButton(gui, column, "Other", EquipmentObject.EquipmentType.OTHER, false);
            GameObject boilies = TypeButton(gui, column, "Boilies", EquipmentObject.EquipmentType.BOILIE, false);
            GameObject stands = TypeButton(gui, column, "RodStands", EquipmentObject.EquipmentType.ROD_STAND, false);
            GameObject feeders = TypeButton(gui, column, "Feeders", EquipmentObject.EquipmentType.FEEDER, false);
            GameObject feederBaits = TypeButton(gui, column, "FeederBaits", EquipmentObject.EquipmentType.FEEDER_BAIT, false);
            GameObject indicators = TypeButton(gui, column, "BiteIndicators", EquipmentObject.EquipmentType.BITE_INDICATOR, false);

            // Lines, Hooks, Baits and Other are in neither list, like their shared slots in
            // BuildSlots; the rod sub-buttons are handled through tabsSubCategories.
            gui.tabsOnlyNormal.AddRange(new[] { rods, rodTypes.gameObject, reels, floats, boilies, stands, feeders, feederBaits, indicators });
            gui.tabsOnlyIce.Add(iceRods);
        }

        /// <summary>
        /// The name is both the object name and the caption, so the column is clicked by "Rods",
        /// "Reels" and so on.
        /// </summary>
        static GameObject TypeButton(EquipmentGUI gui, GameObject column, string name, EquipmentObject.EquipmentType type, bool allTypes)
        {
            Button button = MakeButton(column, name, name, null);
            EquipmentTypeButton typeButton = button.gameObject.AddComponent<EquipmentTypeButton>();
            typeButton.equipmentType = type;
            typeButton.allTypes = allTypes;
            typeButton.equipmentGUI = gui;
            typeButton.activeIndicator = Child(button.gameObject, name + "Active");
            button.onClick.AddListener(typeButton.ChangeType);
            return button.gameObject;
        }

        /// <summary>
        /// The tabs, each holding one tile view seven levels below EquipmentGUI (EquipmentTileView
        /// finds the GUI that far up). All tabs start shown, as in the editor; Tabs.Initialize
        /// hides the others.
        /// </summary>
        static void BuildTabs(EquipmentGUI gui, GameObject root)
        {
            GameObject tabsRoot = Child(root, "Tabs");
            Tabs tabs = tabsRoot.AddComponent<Tabs>();
            List<Tab> tabObjects = new List<Tab>();
            foreach (TabDef def in tabDefs)
            {
                // Every tab key must start with "GUI/BTN_" (eight characters).
                // "GUI/BTN_RODS_SPINNING" gives the label "RODS_SPINNING" and the object
                // "Tab_RODS_SPINNING"; a shorter key throws.
                string label = def.tab.Substring("GUI/BTN_".Length);
                GameObject tab = Child(tabsRoot, "Tab_" + label);
                // The Tab keeps the full key; only the object names use the short label.
                tabObjects.Add(new Tab { Name = def.tab, TabObject = tab });
                // Tabs, Tab_, Frame_, Body_, Area_, Holder_ and then Tiles_ make the seven levels;
                // adding or dropping one here breaks the lookup from the tile view.
                GameObject holder = Child(Child(Child(Child(tab, "Frame_" + label), "Body_" + label), "Area_" + label), "Holder_" + label);
                // Added in tabDefs order, so tile view n belongs to tab n.
                gui.equipmentTileView.Add(TileView(gui, holder, label, def));
            }
            tabs.TabObjects = tabObjects.ToArray();
            gui.tabs = tabs;
        }

        static EquipmentTileView TileView(EquipmentGUI gui, GameObject holder, string label, TabDef def)
        {
            GameObject go = Child(holder, "Tiles_" + label);
            EquipmentTileViewParameters parameters = go.AddComponent<EquipmentTileViewParameters>();
            parameters.equipmentType = def.type;
            parameters.allTypes = def.allTypes;
            parameters.rodType = def.rodType;
            parameters.baitType = def.baitType;
            EquipmentTileView view = go.AddComponent<EquipmentTileView>();

            GameObject scroll = Child(go, "Scroll_" + label);
            ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
            scrollRect.verticalScrollbar = Child<Scrollbar>(scroll, "Scrollbar_" + label);
            GameObject grid = Child(scroll, "Grid_" + label);
            grid.AddComponent<EasyLayout.EasyLayout>();
            scrollRect.content = grid.AddComponent<RectTransform>();
            view.Container = grid.transform;

            // The tile template: DefaultItem; every item gets a copy.
            GameObject tile = Child(grid, "Tile", false);
            tile.AddComponent<Image>();
            Button tileButton = tile.AddComponent<Button>();
            EquipmentTileViewComponent component = tile.AddComponent<EquipmentTileViewComponent>();
            tile.AddComponent<UIWidgets.Resizable>();
            Set(tile.AddComponent<EquipmentTileViewResizeHelper>(), "Tiles", view);
            component.icon = Picture(tile, "TileIcon");
            component.iconEquiped = Picture(tile, "TileEquipped");
            component.iconBought = Picture(tile, "TileBought");
            component.iconProducer = Picture(tile, "TileProducer");
            component.separator = Picture(tile, "TileSeparator");
            component.equipmentName = Label(tile, "TileName");
            component.amount = Label(tile, "TileAmount");
            component.dlcInfoParent = Child(tile, "TileDLC");
            component.dlcBanner = Picture(component.dlcInfoParent, "TileDLCBanner");
            component.equipmentTileView = view;
            // Added to the template, so every copy carries its own TileClick.
            tileButton.onClick.AddListener(tile.AddComponent<TileClick>().Click);
            view.DefaultItem = component;

            view.OnSelect.AddListener(gui.OnSelectObject);
            view.OnDeselect.AddListener(gui.OnDeselectObject);
            return view;
        }

        /// <summary>
        /// A tile is clicked as UIWidgets' item would be: its On Click entry selects its entry in
        /// its view. The tile takes its item's id as its name.
        /// </summary>
        sealed class TileClick : MonoBehaviour
        {
            EquipmentTileViewComponent component;

            void Awake()
            {
                component = GetComponent<EquipmentTileViewComponent>();
            }

            public void Click()
            {
                // Selecting through the view raises OnSelect, which TileView wires to
                // EquipmentGUI.OnSelectObject.
                component.equipmentTileView.SelectedIndex = component.Index;
            }

            void Update()
            {
                // Kept in step every frame so a tile can be found by its item's id. A tile without
                // an item keeps its name, and the name is written only when it differs.
                if (component.equipmentObject != null && gameObject.name != component.equipmentObject.id)
                    gameObject.name = component.equipmentObject.id;
            }
        }

        /// <summary>
        /// One slot a type (index = EquipmentType), three bait slots (the first is also the BAIT
        /// entry of the list). Normal-only slots sit under equipmentNormalParent, the ice rod under
        /// equipmentIceParent, the rest (line, hook and baits) is shared.
        /// </summary>
        static void BuildSlots(EquipmentGUI gui, GameObject root)
        {
            GameObject slots = Child(root, "CurrentEquipment");
            gui.equipmentNormalParent = Child(slots, "NormalSlots");
            gui.equipmentIceParent = Child(slots, "IceSlots");
            GameObject common = Child(slots, "CommonSlots");
            gui.hookAndBaitsWindow = Child(common, "HookAndBaits");

            // Runs before the type loop, which takes equipmentCurrentBaits[0] as its BAIT entry
            // and would otherwise index an empty list.
            for (int i = 0; i < 3; i++)
            {
                // Gives SlotBAIT1..SlotBAIT3 with buttons SelectBAIT1..SelectBAIT3 and baitId
                // 0..2.
                gui.equipmentCurrentBaits.Add(Slot(gui.hookAndBaitsWindow, "BAIT" + (i + 1), EquipmentObject.EquipmentType.BAIT, i));
            }
            // COUNT is the end marker and gets no slot.
            for (int i = 0; i < (int)EquipmentObject.EquipmentType.COUNT; i++)
            {
                EquipmentObject.EquipmentType type = (EquipmentObject.EquipmentType)i;
                GameObject parent;
                switch (type)
                {
                    case EquipmentObject.EquipmentType.ICE_ROD: parent = gui.equipmentIceParent; break;
                    case EquipmentObject.EquipmentType.LINE: parent = common; break;
                    case EquipmentObject.EquipmentType.HOOK: parent = gui.hookAndBaitsWindow; break;
                    case EquipmentObject.EquipmentType.OTHER: parent = Child(common, "OtherSlot", false); break;
                    default: parent = gui.equipmentNormalParent; break;
                }
                // One entry per type in enum order, so equipmentCurrentObjects[(int)type] is that
                // type's slot. BAIT points at the same object as bait slot one rather than getting
                // a fourth bait slot. Slot names come from the enum name, e.g. "SelectROD" and
                // "RemoveROD".
                gui.equipmentCurrentObjects.Add(type == EquipmentObject.EquipmentType.BAIT ? gui.equipmentCurrentBaits[0] : Slot(parent, type.ToString(), type, 0));
            }
        }

        static EquipmentCurrentObject Slot(GameObject parent, string name, EquipmentObject.EquipmentType type, int baitId)
        {
            GameObject go = Child(parent, "Slot" + name);
            EquipmentCurrentObject slot = go.AddComponent<EquipmentCurrentObject>();
            slot.equipmentType = type;
            slot.baitId = baitId;
            slot.selectButton = MakeButton(go, "Select" + name, string.Empty, slot.SelectObject);
            slot.defaultIcon = Picture(slot.selectButton.gameObject, "Empty" + name);
            slot.icon = Picture(slot.selectButton.gameObject, "Icon" + name);
            slot.equipmentChanged = Child(go, "Changed" + name);
            slot.removeButton = MakeButton(go, "Remove" + name, "X", slot.RemoveObjectBtn);
            return slot;
        }

        /// <summary>The info window of the selected item and its buttons.</summary>
        static void BuildInfo(MenuManager menu, EquipmentGUI gui, GameObject root)
        {
            GameObject info = Child(root, "ItemInfo");
            gui.infoParent = info;
            gui.infoIcon = Picture(info, "ItemIcon");
            gui.infoProducerIcon = Picture(info, "ItemProducer");
            gui.infoName = Label(info, "ItemName");
            gui.infoDescription = Label(info, "ItemDescription");
            gui.infoAmount = Label(info, "ItemAmount");
            gui.infoBestFor = BestFor(info, "BestFor");
            gui.infoBestForLures = BestFor(info, "BestForLures");
            gui.infoPriceParent = Child(info, "PriceParent");
            Label(gui.infoPriceParent, "PriceLabel", "GUI/PRICE");
            gui.infoPriceValue = Label(gui.infoPriceParent, "ItemPrice");
            gui.infoLevelParent = Child(info, "LevelParent");
            Label(gui.infoLevelParent, "LevelLabel", "GUI/LEVEL");
            gui.infoLevelValue = Label(gui.infoLevelParent, "ItemLevel");
            // Six parameter rows, Parameter1..Parameter6, added to infoParameters in that order.
            for (int i = 0; i < 6; i++)
            {
                EquipmentParameter parameter = Child<EquipmentParameter>(info, "Parameter" + (i + 1));
                parameter.nameText = Label(parameter.gameObject, "Parameter" + (i + 1) + "Name");
                parameter.valueText = Label(parameter.gameObject, "Parameter" + (i + 1) + "Value");
                gui.infoParameters.Add(parameter);
            }

            // The buttons stay outside the info window: EquipmentGUI.Awake hides the window before
            // it reads the Sell caption.
            GameObject buttons = Child(root, "ItemButtons");
            gui.infoBtnBuy = InfoButton(buttons, "Buy", "GUI/BTN_BUY", gui.BuyItem);
            gui.infoBtnSell = InfoButton(buttons, "Sell", "GUI/BTN_SELL", gui.SellItem);
            gui.infoBtnEquip = InfoButton(buttons, "Equip", "GUI/BTN_EQUIP", gui.EquipItem);
            // Bait goes to one of the three bait slots; the second row is only shown and hidden with them.
            GameObject baitButtons = Child(buttons, "BaitButtons");
            for (int i = 1; i <= 3; i++)
            {
                // The for variable is one variable shared by every pass, so each lambda needs its
                // own copy; without it all three buttons would call EquipBait(4). EquipBait gets
                // 1..3, while the bait slots carry baitId 0..2.
                int slot = i;
                gui.infoBtnEquipBaits.Add(InfoButton(baitButtons, "EquipBait" + i, string.Empty, () => gui.EquipBait(slot)));
            }
            gui.infoBtnEquipBaits.Add(InfoButton(Child(buttons, "BaitButtonsRow2"), "EquipBaitRow2", string.Empty, null));

            // Opens the MODEL_VIEWER state, whose panel FillModelViewerPanel builds.
            gui.infoBtnShow = MakeButton(buttons, "Show", "GUI/BTN_SHOW", () => menu.ChangeState("MODEL_VIEWER"));
        }

        // A best-for text two levels under its ScrollRect (EquipmentGUI.Awake finds it there).
        static Text BestFor(GameObject parent, string name)
        {
            GameObject scroll = Child(parent, name + "Scroll");
            ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
            scrollRect.verticalScrollbar = Child<Scrollbar>(scroll, name + "Scrollbar");
            GameObject content = Child(scroll, name + "Content");
            scrollRect.content = content.AddComponent<RectTransform>();
            return Label(content, name);
        }

        static Button InfoButton(GameObject parent, string name, string caption, UnityEngine.Events.UnityAction onClick)
        {
            Button button = MakeButton(parent, name, caption, onClick);
            button.gameObject.AddComponent<ButtonDeselectFix>();
            return button;
        }

        /// <summary>The float depth and weight sliders and the hook size slider.</summary>
        static void BuildWidgets(EquipmentGUI gui, GameObject root)
        {
            // Depth runs 30..250 and weight 0..10, in whole steps only, so weight has eleven
            // positions.
            gui.floatDepthWidget = FloatWidget(root, "FloatDepth", true, 30f, 250f);
            gui.floatWeightWidget = FloatWidget(root, "FloatWeight", false, 0f, 10f);

            GameObject sizeGo = Child(root, "HookSizeWidget");
            EquipmentSizeSlider size = sizeGo.AddComponent<EquipmentSizeSlider>();
            size.equipmentGUI = gui;
            size.text = Label(sizeGo, "HookSizeText");
            size.slider = Child<Slider>(sizeGo, "HookSize");
            size.slider.wholeNumbers = true;
            size.slider.onValueChanged.AddListener(value => size.UpdateValue());
            size.nextBtn = MakeButton(sizeGo, "HookSizeNext", ">", () => size.ChangeValue(true));
            size.prevBtn = MakeButton(sizeGo, "HookSizePrev", "<", () => size.ChangeValue(false));
            gui.equipmentSizeSlider = size;
        }

        static GameObject FloatWidget(GameObject root, string name, bool depth, float min, float max)
        {
            GameObject go = Child(root, name);
            Slider slider = go.AddComponent<Slider>();
            slider.wholeNumbers = true;
            slider.minValue = min;
            slider.maxValue = max;
            slider.fillRect = Picture(go, name + "Fill").rectTransform;
            FloatParamWidget widget = go.AddComponent<FloatParamWidget>();
            widget.isDepthWidget = depth;
            widget.text = Label(go, name + "Text");
            widget.weightColors.AddRange(new[] { Color.white, Color.green, Color.yellow, Color.red });
            slider.onValueChanged.AddListener(value => widget.UpdateValue());
            return go;
        }

        /// <summary>The five gear sets ("Set1".."Set5", one on at a time) and "UseThisSet".</summary>
        static void BuildSets(EquipmentGUI gui, GameObject root)
        {
            GameObject go = Child(root, "EquipmentSets");
            EquipmentSetsGUI sets = go.AddComponent<EquipmentSetsGUI>();
            sets.equipmentGUI = gui;
            sets.useThisSetBtn = MakeButton(go, "UseThisSet", "EQUIPMENT/USE_THIS_SET", sets.SetCurrentSet);
            sets.currentSetText = Label(go, "CurrentSetInfo");
            for (int i = 0; i < EquipmentManager.equipmentSetsAmount; i++)
            {
                // Same copy as for the bait buttons: the lambdas would otherwise all see the final
                // i, equipmentSetsAmount, and call ChangeSet with an id past the last set.
                int setId = i;
                GameObject toggleGo = Child(go, "Set" + (i + 1));
                toggleGo.AddComponent<Image>();
                Toggle toggle = toggleGo.AddComponent<Toggle>();
                Label(toggleGo, "Set" + (i + 1) + "Text", (i + 1).ToString());
                toggle.onValueChanged.AddListener(on =>
                {
                    // Ignores the false sent when Group switches this set off.
                    if (on)
                        sets.ChangeSet(setId);
                });
                sets.equipmentSetToggles.Add(toggle);
            }
            // Grouped after each toggle's own listener is added, so ChangeSet runs before the
            // other sets are switched off; their false events change nothing.
            Group(sets.equipmentSetToggles.ToArray());
        }
    }
}
