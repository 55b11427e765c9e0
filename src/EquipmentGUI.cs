/*
 * Runs the equipment screen. It fills one tile list per tab from the equipment manager and shows
 * an info panel with buy, sell and equip buttons for the selected item. It keeps the slots of the
 * edited set and its bait slots in step, and it checks combinations such as a float or feeder with
 * an artificial lure, or fly and non-fly gear, disabling equip and showing a message when they
 * clash. It also switches between the normal and ice layouts. Awake wires the slots and caches
 * widgets, and Start fetches the managers and then calls OnEnable by hand, because the engine's
 * first OnEnable finds no manager and skips its work. OnDisable strips invalid combinations,
 * applies pending changes in game and saves.
 */
using BitStrap;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;

//-----------------------------------------------------------------------------
// EquipmentGUI  
//-----------------------------------------------------------------------------

public class EquipmentGUI : MonoBehaviour
{
	//-----------------------------------------------------------------------------
	// Variables
	//-----------------------------------------------------------------------------
	public GameObject hookAndBaitsWindow;

	[Header("Current Equipment")]
	public List<EquipmentCurrentObject> equipmentCurrentObjects = new List<EquipmentCurrentObject>(13);
	/// <summary>
	/// Bait slots. The loops here never null-check them, so every entry must be assigned. EquipBait
	/// reaches them with a 1-based slot id (slot 1 is index 0).
	/// </summary>
	public List <EquipmentCurrentObject> equipmentCurrentBaits = new List<EquipmentCurrentObject>(3);

	public GameObject floatWeightWidget;
	public GameObject floatDepthWidget;
	public EquipmentSizeSlider equipmentSizeSlider;
	public Text totalDurabilityText;
	/// <summary>
	/// Set only by ShowOnlyBought. SellItem reads it to rebuild the lists when a sale leaves an
	/// item with nothing owned.
	/// </summary>
	[ReadOnly] public bool showOnlyBought = false;

	[ReadOnly][Space]
	public bool isIceEquipment = false;
	public GameObject equipmentNormalParent;
	public GameObject equipmentIceParent;
	public Button toggleEquipmentButton;

	/// <summary>
	/// Shown only in normal mode. Entry 0's parent also carries the vertical layout whose spacing
	/// SetEquipmentType adjusts.
	/// </summary>
	public List<GameObject> tabsOnlyNormal = new List<GameObject>();
	public List<GameObject> tabsOnlyIce = new List<GameObject>();

	/// <summary>
	/// Each category is collapsed, and every subcategory object is hidden, whenever the ice or
	/// normal mode changes.
	/// </summary>
	public List<EquipmentCategoryButton> tabsCategories = new List<EquipmentCategoryButton>();
	public List<GameObject> tabsSubCategories = new List<GameObject>();

	[Header("Tabs")]
	public Tabs tabs;
	public LayoutDynamicFix layoutDynamicFix;

	/// <summary>
	/// All three flags are recomputed in UpdateCanEquipmentBeChanged. When canEquipmentBeChanged is
	/// false, it overrides every equip button and replaces any message with the cannot-change text.
	/// </summary>
	public bool canEquipmentBeChanged = true;
	public bool canSetBeChanged = true;
	/// <summary>
	/// EquipItem reports a change to the manager only while this is true, so edits to a set other
	/// than the one in the player's hands are not announced as the current set changing.
	/// </summary>
	public bool isCurrentSet = true;

	/// <summary>
	/// GetSelectedEquipment indexes this list with tabs.selectedIndex, so its order must match the
	/// order of the tabs.
	/// </summary>
	public List<EquipmentTileView> equipmentTileView = new List<EquipmentTileView>();
	/// <summary>
	/// Replaced in Awake with the type buttons found among the children, so entries assigned in the
	/// inspector do not survive. SetEquipmentType relies on indices 0 (normal) and 5 (ice).
	/// </summary>
	public List<EquipmentTypeButton> equipmentTypeButtons = new List<EquipmentTypeButton>();

	[Header("Info Window")]
	public ModelViewerManager modelViewerManager;
	public GameObject infoParent;
	public Image infoIcon;
	public Image infoProducerIcon;
	public Text infoName;
	public Text infoDescription;
	public Text infoAmount;
	public Text infoBestFor;
	public Text infoBestForLures;
	/// <summary>
	/// Cached in Awake as the grandparent of the text, so that RefreshEquipmentParameters can size
	/// the scroll content and reset it to the top.
	/// </summary>
	private ScrollRect infoBestForScrollRect;
	private ScrollRect infoBestForLuresScrollRect;

	public GameObject infoPriceParent;
	public GameObject infoLevelParent;
	public Text infoPriceValue;
	public Text infoLevelValue;

	/// <summary>
	/// Rows in the info panel, filled in order from the item's parameter list. Entry 2 is handed to
	/// the size slider as the hook-to-weight row.
	/// </summary>
	public List<EquipmentParameter> infoParameters = new List<EquipmentParameter>();

	/// <summary>
	/// Used for the price or level text when the player cannot afford the item or has not reached
	/// its level. Otherwise that text is white.
	/// </summary>
	public Color requirementsColor = Color.red;
	public Button infoBtnBuy;
	public Button infoBtnEquip;
	public Button infoBtnSell;

	/// <summary>
	/// OnEnable labels entries 0 to 2 as bait slots 1 to 3. RefreshInfo toggles the parent objects
	/// of entries 0 and 3, so the list needs at least four entries.
	/// </summary>
	public List<Button> infoBtnEquipBaits = new List<Button>();
	
	[ReadOnly] public Text infoBtnSellText;

	public Button infoBtnShow;
	public Button changeEquipmentBtn;
	/// <summary>
	/// When not null, GetSelectedEquipment returns this instead of the tile selection. It is set to
	/// RefreshInfo's argument each time that method runs, so a call with no argument clears it.
	/// </summary>
	[ReadOnly] public EquipmentObject currentSelectedEquipment;

	[Header("Message")]
	public GameObject msgParent;
	public Text msgText;

	/// <summary>
	/// Both are assigned in Start from GlobalSettings. RefreshAll may also fetch the manager
	/// earlier. Until then the null manager makes OnEnable and RefreshList do nothing.
	/// </summary>
	[HideInInspector] public EquipmentManager equipmentManager;
	[HideInInspector] public PlayerSettingsMy playerSettings;
	
	public EquipmentGUI()
	{

	}
	
	//-----------------------------------------------------------------------------
	// Awake 
	//-----------------------------------------------------------------------------
	public void Awake()
	{
		// Starts with an empty panel and a disabled buy button until a selection gives RefreshInfo
		// something to show.
		infoParent.SetActive(false);
		infoBtnBuy.interactable = false;

		equipmentSizeSlider.gameObject.SetActive(false);

		for (int i = 0; i < equipmentCurrentObjects.Count; i++)
		{
			// Slots are optional per type, so null entries are skipped. Each slot that exists gets
			// a back reference to this screen.
			if (equipmentCurrentObjects[i])
				equipmentCurrentObjects[i].equipmentGUI = this;
		}

		for (int i = 0; i < equipmentCurrentBaits.Count; i++)
		{
			equipmentCurrentBaits[i].equipmentGUI = this;
		}

		// Collects every type button under this object, active or not, in hierarchy order. That
		// order fixes the indices used in SetEquipmentType.
		equipmentTypeButtons = GetComponentsInChildren<EquipmentTypeButton>().ToList();

		infoBtnSellText = infoBtnSell.GetComponentInChildren<Text>();

		// The ScrollRect sits two levels above the text. If the hierarchy changes, these lookups
		// return null and the sizing in RefreshEquipmentParameters fails.
		infoBestForScrollRect = infoBestFor.rectTransform.parent.parent.GetComponent<ScrollRect>();
		infoBestForLuresScrollRect = infoBestForLures.rectTransform.parent.parent.GetComponent<ScrollRect>();
	}

	//-----------------------------------------------------------------------------
	// Start 
	//-----------------------------------------------------------------------------
	private void Start()
	{
		// OnEnable has already run once before this point with a null manager. The explicit
		// OnEnable call at the end of Start performs the setup it skipped.
		equipmentManager = GlobalSettings.Instance.equipmentManager;
		playerSettings = GlobalSettings.Instance.playerSettings;

		floatDepthWidget.GetComponent<FloatParamWidget>().equipmentGUI = this;
		floatWeightWidget.GetComponent<FloatParamWidget>().equipmentGUI = this;

		// Setting true and then toggling makes SetEquipmentType(false) pass its equality guard, so
		// the normal layout, tabs and float widgets are fully set up once.
		isIceEquipment = true;
		ToggleEquipment();
		// Builds the full catalogue with no only-bought filter. ShowOnlyBought rebuilds it later
		// when the filter changes.
		RefreshList(false);

		// Initialised after the lists are filled, so the tabs start over populated tile views.
		tabs.Initialize();

		// Registers each tile view's vertical scrollbar with the menu manager's right-stick
		// scrollbar list, once per view.
		for (int i = 0; i < equipmentTileView.Count; i++)
			MenuManager.Instance.rightStickScrollbars.Add(equipmentTileView[i].ScrollRect.verticalScrollbar);
		
		// Runs the enable logic now that the manager exists. It runs again each time the screen is
		// re-enabled.
		OnEnable();
	}

	//-----------------------------------------------------------------------------
	// OnEnable 
	//-----------------------------------------------------------------------------
	void OnEnable()
	{
		// Null on the engine's first OnEnable, before Start. Only the message clearing at the end
		// runs in that case.
		if (equipmentManager)
		{
			// Called before the refreshes, so that RefreshAll reads the slots after
			// CheckStartEquipment has run.
			equipmentManager.CheckStartEquipment();

			// Must run before RefreshAll, because RefreshInfo and RefreshMessage read
			// canEquipmentBeChanged to enable equip and choose the message.
			UpdateCanEquipmentBeChanged();
			RefreshAll();
			// Clears any tile selection and pinned item, so the panel opens empty.
			DeselectedEquipment();

			// potrzebne dla wcisnięcia ESC i przejścia do menu:
			if (!GameController.Instance)
			{
				// w sklepie
				equipmentManager.ResetChanged();
				// With no GameController, both the manager's change record and the change markers
				// on the slots are cleared on every open.
				ResetChanged();
			}
			else
			{
				// In game, markers are cleared only when nothing has changed. Pending changes keep
				// their markers, and OnDisable applies them through ChangeEquipment.
				if (!equipmentManager.HasAnythingChanged())
				{
					// ukrywa etykietę 'stare' przy posiadanym sprzęcie w sekcjach ROD, REEL, LINE itd.
					ResetChanged();
				}
			}

			if (GameController.Instance)
			{
				// Matches the layout to the level. SetEquipmentType does nothing when the mode
				// already matches.
				SetEquipmentType(GameController.Instance.iceLevel);
			}

			// żeby jeżeli bez sensu ustawietny był float lub wziązek na lód (sztuczna przynęta i float) ktoś nie mógł tego 'trzymac'
			CheckFloatArtificialBait();

			// Fixed at three bait slots. The label is the translated equip text, a line break,
			// then the translated bait word and the 1-based slot number, so i = 1 gives the "...
			// 2" label.
			for (int i = 0; i < 3; i++)
			{
				infoBtnEquipBaits[i].GetComponentInChildren<Text>(true).text = Utilities.GetTranslation("GUI/BTN_EQUIP") + "\n" + Utilities.GetTranslation("EQUIPMENT/BAIT") + " " + (i + 1);
			}
		}

		// Runs even when the manager is null, so no stale message is left from an earlier visit.
		msgText.text = string.Empty;
	}

	//-----------------------------------------------------------------------------
	// OnDisable 
	//-----------------------------------------------------------------------------
	void OnDisable()
	{
		// Runs before saving, so an invalid float, feeder and lure combination is stripped from
		// the slots before they are written.
		CheckFloatArtificialBait();

		// In game with pending changes, the player's hands apply the new set and the markers are
		// reset. Otherwise only the HUD bait display is redrawn for the hands in use.
		if(GameController.Instance && equipmentManager.HasAnythingChanged())
		{
			ChangeEquipment();
		}
		else if (HUDManager.Instance)
		{
			HUDManager.Instance.hudBaits.Refresh(HUDManager.Instance.fishingPlayer.currentHands);
		}
		
		// Saving needs a manager, GlobalSettings and a loaded profile. Without a loaded profile
		// the changes stay in memory only.
		if (equipmentManager != null && GlobalSettings.Instance != null && GlobalSettings.Instance.saveManager.isProfileLoaded)
		{
			equipmentManager.Save();
			playerSettings.Save();
		}

	}
	
	//-----------------------------------------------------------------------------
	// RefreshList 
	//-----------------------------------------------------------------------------
	public void RefreshList(bool onlyBought)
	{
		if(equipmentManager == null)
			return;

		// Each tile view is cleared and rebuilt from scratch, using the equipment manager's list
		// for that view's own filter parameters.
		for (int j = 0; j < equipmentTileView.Count; j++)
		{
			equipmentTileView[j].Clear();
			
			List<EquipmentObject> equipmentObjects = new List<EquipmentObject>();
			equipmentObjects = equipmentManager.GetEquipmentSpecificList(equipmentTileView[j].equipmentTileViewParameters);

			// The type of the first entry picks the sort key for the whole list. Natural baits
			// sort by their BaitPart priceFactor, everything else by price, both ascending. For
			// example, prices 300, 50 and 120 are listed as 50, 120, 300.
			if (equipmentObjects[0].equipmentType == EquipmentObject.EquipmentType.BAIT)
			{
				equipmentObjects.Sort((f1, f2) => f1.prefab.GetComponent<BaitPart>().priceFactor.CompareTo(f2.prefab.GetComponent<BaitPart>().priceFactor));
			}
			else
			{
				equipmentObjects.Sort((f1, f2) => f1.price.CompareTo(f2.price));
			}

			foreach (EquipmentObject item in equipmentObjects)
			{
				// With the only-bought filter, an item is kept if any are owned or it is equipped.
				// For example, amount 0 and not equipped is skipped, and amount 0 but equipped
				// stays.
				if (onlyBought && item.amount == 0 && !item.isEquipped)
					continue;

				// Cheat-only and beta-only items are hidden unless the matching global switch is
				// on.
				if (item.onlyCheat && !GlobalSettings.Instance.turnOnCheats)
					continue;

				if (item.onlyBeta && !GlobalSettings.Instance.isBeta)
					continue;

				// Unavailable items are hidden unless turnOnMyCheats is set.
				if (!(item.isAvailable || GlobalSettings.Instance.turnOnMyCheats))
					continue;

				// Demo builds list only items marked for the demo. Full builds list everything
				// that passed the filters above.
				if (!GlobalSettings.Instance.isDemo || item.isInDemo)
				{
					// The tile stores the equipment object itself, so GetSelectedEquipment can
					// return it directly from the data source.
					EquipmentTileViewItem newItem = new EquipmentTileViewItem();
					newItem.icon = item.icon;
					newItem.equipmentName = item.GetFullName();
					newItem.equipmentId = item.id;
					newItem.equipmentObject = item;

					equipmentTileView[j].Add(newItem);
				}
			}
		}
	}

	//-----------------------------------------------------------------------------
	// OnSelectObject 
	//-----------------------------------------------------------------------------
	public void OnSelectObject(int index, ListViewItem item)
	{
		// Ignores the index and item passed in. RefreshInfo is called without an argument, so it
		// clears any pinned item and re-reads the selection from the active tab.
		RefreshInfo();
		RefreshMessage();
	}

	//-----------------------------------------------------------------------------
	// RefreshInfo 
	//-----------------------------------------------------------------------------
	public void RefreshInfo(EquipmentObject selectedEquipment = null)
	{
		// Stored before the null check below. A non-null argument pins the item for later
		// GetSelectedEquipment calls, and a null argument clears the pin.
		currentSelectedEquipment = selectedEquipment;

		// True when a specific item was passed in. In that case the equip button is disabled near
		// the end, whatever the rules in between decide.
		bool onlyChange = selectedEquipment != null;

		if(selectedEquipment == null)
			selectedEquipment = GetSelectedEquipment();
		
		// Selecting an item locked behind a DLC starts the purchase flow for its first DLC and
		// then treats the selection as empty, so the panel closes.
		if (selectedEquipment != null && !selectedEquipment.isAvailableFromDLCs && selectedEquipment.fromDLC.Count > 0)
		{
			DLCManager.Instance.BuyDLC(selectedEquipment.fromDLC[0]);
			selectedEquipment = null;
		}
		
		infoParent.SetActive(selectedEquipment != null);
		infoBtnShow.gameObject.SetActive(selectedEquipment != null);

		// Every button starts enabled and is narrowed by the item's rules, then by
		// canEquipmentBeChanged, onlyChange and sandbox mode, in that order.
		bool equipActive = true;
		bool buyActive = true;
		bool sellActive = true;

		// Called for null as well. It hides all parameter rows and clears the best-for texts in
		// that case.
		RefreshEquipmentParameters(selectedEquipment);

		if (selectedEquipment == null)
		{
			infoIcon.sprite = null;
			infoProducerIcon.sprite = null;
			infoName.text = string.Empty;
			infoDescription.text = string.Empty;
			infoBestFor.text = string.Empty;
			infoBestForLures.text = string.Empty;
			
			infoPriceParent.SetActive(false);
			infoLevelParent.SetActive(false);
			equipmentSizeSlider.gameObject.SetActive(false);

			buyActive = false;
			sellActive = false;
			equipActive = false;

			infoBtnSellText.text = Utilities.GetTranslation("GUI/BTN_SELL");
		}
		else
		{
			infoIcon.sprite = selectedEquipment.icon;
			infoProducerIcon.sprite = selectedEquipment.producerIcon;
			infoName.text = selectedEquipment.GetFullName();
			infoDescription.text = Utilities.GetTranslation(selectedEquipment.description);
			infoDescription.text = string.Empty;

			// The shown price and CheckPrice both use GetCurrentSellPrice, so the colour below
			// always matches the number displayed.
			infoPriceValue.text = string.Empty + selectedEquipment.GetCurrentSellPrice() + " $";
			infoLevelValue.text = string.Empty + selectedEquipment.level;

			infoPriceValue.color = CheckPrice(selectedEquipment)?Color.white:requirementsColor;
			infoLevelValue.color = CheckLevel(selectedEquipment)?Color.white:requirementsColor;

			// The size slider appears only for a hook that is already in the current set. Any
			// other item hides it.
			if (selectedEquipment.equipmentType == EquipmentObject.EquipmentType.HOOK && IsEquippedInCurrentSet(selectedEquipment))
			{
				SetEquipmentSliderActive(true, selectedEquipment);
			}
			else
			{
				SetEquipmentSliderActive(false);
			}

			// The sell button shows the refund: price times sellObjectFactor, rounded. For
			// example, a price of 250 with a factor of 0.4 gives "+100 $". It falls back to the
			// plain label further down when selling is not allowed.
			infoBtnSellText.text = Utilities.GetTranslation("GUI/BTN_SELL") + " +" + Mathf.RoundToInt(selectedEquipment.price * equipmentManager.sellObjectFactor) + " $";

			// Counted items can be bought until maxAmount is reached, as long as price and level
			// allow. For example, amount 5 with maxAmount 5 disables buy.
			if (selectedEquipment.hasAmount)
			{
				infoPriceParent.SetActive(true);
				infoLevelParent.SetActive(true);

				buyActive = selectedEquipment.amount < selectedEquipment.maxAmount && CheckPrice(selectedEquipment) && CheckLevel(selectedEquipment);
				
				// Start equipment always keeps one unit: it can be sold only with more than one,
				// or when it is equipped and at least one is owned. For example, a single
				// unequipped start item cannot be sold.
				if (equipmentManager.IsThisStartEquipment(selectedEquipment))
				{
					sellActive = selectedEquipment.amount > 1 || (selectedEquipment.isEquipped && selectedEquipment.amount > 0);
				}
				else
				{
					sellActive = selectedEquipment.amount > 0;
				}

				// Types that take one item per slot need at least one owned and must not already
				// be in the current set.
				if (IsEquipmentWithAmount(selectedEquipment.equipmentType))
				{
					equipActive = selectedEquipment.amount > 0 && !IsEquippedInCurrentSet(selectedEquipment);
				}
				else if(selectedEquipment.equipmentType == EquipmentObject.EquipmentType.OTHER && selectedEquipment.equipmentSubType == EquipmentObject.EquipmentSubType.FLOAT_WEIGHT)
				{
					equipActive = false;
				}
				else if(selectedEquipment.equipmentType == EquipmentObject.EquipmentType.BAIT)
				{
					// Natural baits need only a positive amount. The three per-slot buttons below
					// decide which slot they go to.
					equipActive = selectedEquipment.amount > 0;
				}
				else
				{
					// Counted items of type OTHER are never equippable. Any other counted type
					// needs at least one owned.
					equipActive = selectedEquipment.amount > 0 && selectedEquipment.equipmentType != EquipmentObject.EquipmentType.OTHER;
				}

				// Bite indicators cannot be equipped while playing an ice level.
				if (selectedEquipment.equipmentType == EquipmentObject.EquipmentType.BITE_INDICATOR && GameController.Instance && GameController.Instance.iceLevel)
					equipActive = false;
			}
			else
			{
				// Single-purchase items hide their price once bought. They can be sold only when
				// bought, not equipped and marked sellable.
				infoPriceParent.SetActive(!selectedEquipment.isBought);
				infoLevelParent.SetActive(true);

				buyActive = !selectedEquipment.isBought && CheckPrice(selectedEquipment) && CheckLevel(selectedEquipment);
				sellActive = selectedEquipment.isBought && !selectedEquipment.isEquipped && selectedEquipment.canBeSold;

				// Drills, fishing nets and gas stoves are owned but never equipped from this
				// panel.
				if (selectedEquipment.equipmentSubType == EquipmentObject.EquipmentSubType.DRILLER ||
					selectedEquipment.equipmentSubType == EquipmentObject.EquipmentSubType.FISHING_NET ||
					selectedEquipment.equipmentSubType == EquipmentObject.EquipmentSubType.GAS_STOVE)
				{
					equipActive = false;
				}
				else
				{
					equipActive = selectedEquipment.isBought && !selectedEquipment.isEquipped;
				}
			}

			infoAmount.text = selectedEquipment.amount.ToString();
			infoAmount.gameObject.SetActive(selectedEquipment.hasAmount);

			// While the set cannot be changed, equipping is blocked whatever the item rules above
			// allowed.
			if (!canEquipmentBeChanged)
				equipActive = false;
			
			// Replaces the refund label with the plain sell text whenever selling is disabled.
			if (!sellActive)
				infoBtnSellText.text = Utilities.GetTranslation("GUI/BTN_SELL");
		}

		// Hides the producer image when the item has no producer icon or nothing is selected.
		infoProducerIcon.gameObject.SetActive(infoProducerIcon.sprite != null);

		if(onlyChange)
			equipActive = false;

		// Sandbox profiles cannot buy or sell. Equipping still follows the rules above.
		if (playerSettings.IsSandbox())
		{
			buyActive = false;
			sellActive = false;
		}

		UpdateEquipVisibility(equipActive);
		infoBtnBuy.interactable = buyActive;
		infoBtnSell.interactable = sellActive;

		// Every button has DeselectFix called after its state is set, and the per-slot bait
		// buttons get the same call in the loop below.
		infoBtnSell.GetComponent<ButtonDeselectFix>().DeselectFix();
		infoBtnBuy.GetComponent<ButtonDeselectFix>().DeselectFix();
		infoBtnEquip.GetComponent<ButtonDeselectFix>().DeselectFix();

		for (int i = 0; i < infoBtnEquipBaits.Count; i++)
		{
			infoBtnEquipBaits[i].GetComponent<ButtonDeselectFix>().DeselectFix();
		}

		// Natural baits swap the single equip button for the groups of per-slot buttons, using the
		// parents of entries 0 and 3. Every other item, or no selection, shows the single button.
		if (selectedEquipment != null && selectedEquipment.equipmentType == EquipmentObject.EquipmentType.BAIT)
		{
			infoBtnEquip.gameObject.SetActive(false);
			infoBtnEquipBaits[0].transform.parent.gameObject.SetActive(true);
			infoBtnEquipBaits[3].transform.parent.gameObject.SetActive(true);
		}
		else
		{
			infoBtnEquip.gameObject.SetActive(true);
			infoBtnEquipBaits[0].transform.parent.gameObject.SetActive(false);
			infoBtnEquipBaits[3].transform.parent.gameObject.SetActive(false);
		}

		// The model viewer always gets the selection, including null when nothing is selected.
		if(selectedEquipment != null)
			modelViewerManager.InstantiateObject(selectedEquipment);
		else
			modelViewerManager.InstantiateObject(null);
	}

	//-----------------------------------------------------------------------------
	// RemoveCurrent 
	//-----------------------------------------------------------------------------
	public void RemoveCurrent()
	{
		// Calls RemoveObject(false) on every slot. Null type slots are skipped, and every bait
		// slot is treated as assigned.
		for (int i = 0; i < equipmentCurrentObjects.Count; i++)
		{
			if (equipmentCurrentObjects[i])
				equipmentCurrentObjects[i].RemoveObject(false);
		}

		for (int i = 0; i < equipmentCurrentBaits.Count; i++)
		{
			equipmentCurrentBaits[i].RemoveObject(false);
		}
	}

	//-----------------------------------------------------------------------------
	// RefreshCurrent 
	//-----------------------------------------------------------------------------
	public void RefreshCurrent()
	{
		// Redraws each slot and both float parameter widgets from the current equipment, without
		// changing what is equipped.
		for (int i = 0; i < equipmentCurrentObjects.Count; i++)
		{
			if (equipmentCurrentObjects[i])
				equipmentCurrentObjects[i].Refresh();
		}

		for (int i = 0; i < equipmentCurrentBaits.Count; i++)
		{
			equipmentCurrentBaits[i].Refresh();
		}

		floatDepthWidget.GetComponent<FloatParamWidget>().Refresh();
		floatWeightWidget.GetComponent<FloatParamWidget>().Refresh();
	}

	//-----------------------------------------------------------------------------
	// RefreshBaits 
	//-----------------------------------------------------------------------------
	public void RefreshBaits()
	{
		int baitsNumber = 0;

		// The number of bait slots comes from the equipped hook's Bait.baitPartsMax. With no hook
		// it stays 0 and every bait slot is turned off.
		if (equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject != null)
		{
			baitsNumber = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject.prefab.GetComponent<Bait>().baitPartsMax;
		}

		// Slots below the limit are activated and the rest deactivated. For example, baitPartsMax
		// 2 with three slots leaves slots 0 and 1 on and slot 2 off.
		for (int i = 0; i < equipmentCurrentBaits.Count; i++)
		{
			equipmentCurrentBaits[i].SetActive(i < baitsNumber);
		}
	}

	//-----------------------------------------------------------------------------
	// RefreshMessage 
	//-----------------------------------------------------------------------------
	public void RefreshMessage()
	{
		string msgString = string.Empty;
		// Each check below compares what is equipped in the slots ("Current") with the selected
		// item ("Selected"). Two equipped items are never compared with each other here.
		EquipmentObject currentlySelectedEquipment = GetSelectedEquipment();

		bool floatCurrent = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.FLOAT].equipmentObject != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.FLOAT].equipmentObject.prefab != null;
		bool floatCurrentSelected = currentlySelectedEquipment != null && currentlySelectedEquipment.equipmentType == EquipmentObject.EquipmentType.FLOAT;

		bool feederCurrent = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.FEEDER].equipmentObject != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.FEEDER].equipmentObject.prefab != null;
		bool feederCurrentSelected = currentlySelectedEquipment != null && currentlySelectedEquipment.equipmentType == EquipmentObject.EquipmentType.FEEDER;

		// Here "lure" means the hook slot holds a Bait whose type is anything other than a plain
		// hook, so flies count as lures as well.
		bool lureCurrent = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject.prefab != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject.prefab.GetComponent<Bait>().baitType != Bait.BaitType.HOOK;
		bool lureCurrentSelected = currentlySelectedEquipment != null && currentlySelectedEquipment.equipmentType == EquipmentObject.EquipmentType.HOOK && currentlySelectedEquipment.prefab.GetComponent<Bait>().baitType != Bait.BaitType.HOOK;

		bool hookCurrent = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject.prefab != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject.prefab.GetComponent<Bait>().baitType == Bait.BaitType.HOOK;
		bool hookCurrentSelected = currentlySelectedEquipment != null && currentlySelectedEquipment.equipmentType == EquipmentObject.EquipmentType.HOOK && currentlySelectedEquipment.prefab.GetComponent<Bait>().baitType == Bait.BaitType.HOOK;

		bool baitCurrentSelected = currentlySelectedEquipment != null && currentlySelectedEquipment.equipmentType == EquipmentObject.EquipmentType.BAIT;
		
		FishingRod rod = null;
		FishingRod rodSelected = null;

		FishingReel reel = null;
		FishingReel reelSelected = null;

		FishingLine line = null;
		FishingLine lineSelected = null;

		Bait bait = null;
		Bait baitSelected = null;

		// The rod, reel, line and bait components are read from the equipped prefabs. The selected
		// item fills only the variable for its own type, and the rest stay null so their
		// conditions fail.
		if (equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.ROD].equipmentObject != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.ROD].equipmentObject.prefab != null)
			rod = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.ROD].equipmentObject.prefab.GetComponent<FishingRod>();

		if (equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.REEL].equipmentObject != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.REEL].equipmentObject.prefab != null)
			reel = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.REEL].equipmentObject.prefab.GetComponent<FishingReel>();

		if (equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.LINE].equipmentObject != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.LINE].equipmentObject.prefab != null)
			line = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.LINE].equipmentObject.prefab.GetComponent<FishingLine>();

		if (equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject.prefab != null)
			bait = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject.prefab.GetComponent<Bait>();

		if (currentlySelectedEquipment != null && currentlySelectedEquipment.equipmentType == EquipmentObject.EquipmentType.ROD)
			rodSelected = currentlySelectedEquipment.prefab.GetComponent<FishingRod>();

		if (currentlySelectedEquipment != null && currentlySelectedEquipment.equipmentType == EquipmentObject.EquipmentType.REEL)
			reelSelected = currentlySelectedEquipment.prefab.GetComponent<FishingReel>();

		if (currentlySelectedEquipment != null && currentlySelectedEquipment.equipmentType == EquipmentObject.EquipmentType.LINE)
			lineSelected = currentlySelectedEquipment.prefab.GetComponent<FishingLine>();

		if (currentlySelectedEquipment != null && currentlySelectedEquipment.equipmentType == EquipmentObject.EquipmentType.HOOK)
			baitSelected = currentlySelectedEquipment.prefab.GetComponent<Bait>();

		// Stays true when no rule matches. Only the first matching rule in the chain below sets a
		// message, so at most one problem is reported.
		bool weGood = true;
		
		if (currentlySelectedEquipment == null)
		{
		}
		else if (!isIceEquipment && (floatCurrent && lureCurrentSelected || floatCurrentSelected && lureCurrent || feederCurrent && lureCurrentSelected || feederCurrentSelected && lureCurrent))
		{
			msgString = Utilities.GetTranslation("EQUIPMENT/MSG_ARTIFICIAL_WITH_FLOAT");

			weGood = false;
		}
		else if (!isIceEquipment && ((feederCurrentSelected && floatCurrent) || (floatCurrentSelected && feederCurrent)))
		{
			msgString = Utilities.GetTranslation("EQUIPMENT/MSG_FLOATS_WITH_FEEDERS");

			weGood = false;
		}
		else if (!isIceEquipment && !floatCurrent && !feederCurrent && hookCurrentSelected)
		{
			msgString = Utilities.GetTranslation("EQUIPMENT/MSG_HOOK_WITHOUT_FLOAT");
			
			weGood = false;
		}
		else if (lureCurrent && baitCurrentSelected)
		{
			msgString = Utilities.GetTranslation("EQUIPMENT/MSG_ARTIFICIAL_WITH_NATURAL");

			weGood = false;
		}
		else if ((rod != null && rod.rodType == FishingRod.RodType.FLY_FISHING && reelSelected != null && reelSelected.reelType != FishingReel.ReelType.FLY)   // rod reel
			||
			(rod != null && rod.rodType != FishingRod.RodType.FLY_FISHING && reelSelected != null && reelSelected.reelType == FishingReel.ReelType.FLY) 
			||
			(reel != null && reel.reelType == FishingReel.ReelType.FLY && rodSelected != null && rodSelected.rodType != FishingRod.RodType.FLY_FISHING)
			||
			(reel != null && reel.reelType != FishingReel.ReelType.FLY && rodSelected != null && rodSelected.rodType == FishingRod.RodType.FLY_FISHING))
		{
			msgString = Utilities.GetTranslation("EQUIPMENT/MSG_FLY_EQUIPMENT_ROD_REEL");

			weGood = false;
		}
		else if (!isIceEquipment && (
			(line != null && line.lineType == FishingLine.LineType.FLY && reelSelected != null && reelSelected.reelType != FishingReel.ReelType.FLY)  // line reel
			||
			(line != null && line.lineType != FishingLine.LineType.FLY && reelSelected != null && reelSelected.reelType == FishingReel.ReelType.FLY)
			||
			(reel != null && reel.reelType == FishingReel.ReelType.FLY && lineSelected != null && lineSelected.lineType != FishingLine.LineType.FLY)
			||
			(reel != null && reel.reelType != FishingReel.ReelType.FLY && lineSelected != null && lineSelected.lineType == FishingLine.LineType.FLY)))
		{
			msgString = Utilities.GetTranslation("EQUIPMENT/MSG_FLY_EQUIPMENT_LINE_REEL");

			weGood = false;
		}
		else if (!isIceEquipment && (
			(line != null && line.lineType == FishingLine.LineType.FLY && baitSelected != null && baitSelected.baitType != Bait.BaitType.FLY)   // line bait
			||
			(line != null && line.lineType != FishingLine.LineType.FLY && baitSelected != null && baitSelected.baitType == Bait.BaitType.FLY)
			||
			(bait != null && bait.baitType == Bait.BaitType.FLY && lineSelected != null && lineSelected.lineType != FishingLine.LineType.FLY)
			||
			(bait != null && bait.baitType != Bait.BaitType.FLY && lineSelected != null && lineSelected.lineType == FishingLine.LineType.FLY)))
		{
			msgString = Utilities.GetTranslation("EQUIPMENT/MSG_FLY_EQUIPMENT_LINE_BAIT");

			weGood = false;
		}

		// Overrides any combination message, even when the combination is valid.
		if (!canEquipmentBeChanged)
			msgString = Utilities.GetTranslation("EQUIPMENT/MSG_CANT_CHANGE_FISHING");

		// This only disables the equip buttons, never enables them. It must run after RefreshInfo
		// has set them, which is why the callers here always call RefreshInfo first.
		if (!weGood)
			UpdateEquipVisibility(false);

		msgText.text = msgString;
		
	}

	//-----------------------------------------------------------------------------
	// CheckFloatArtificialBait 
	//-----------------------------------------------------------------------------
	public void CheckFloatArtificialBait()
	{
		// Same equipped-state flags as in RefreshMessage. Here they drive removals from the slots
		// instead of messages.
		bool floatCurrent = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.FLOAT].equipmentObject != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.FLOAT].equipmentObject.prefab != null;
		bool feederCurrent = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.FEEDER].equipmentObject != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.FEEDER].equipmentObject.prefab != null;
		bool lureCurrent = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject.prefab != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject.prefab.GetComponent<Bait>().baitType != Bait.BaitType.HOOK;
		bool hookCurrent = equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject.prefab != null && equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].equipmentObject.prefab.GetComponent<Bait>().baitType == Bait.BaitType.HOOK;

		// On ice a lure always wins: a float or feeder next to a lure is removed and the lure
		// stays.
		if (isIceEquipment)
		{
			if (floatCurrent || feederCurrent)
			{
				if (lureCurrent)
				{
					if (floatCurrent)
					{
						equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.FLOAT].RemoveObject(false);
						Debug.LogError("EQUIPMENT/MSG_ARTIFICIAL_WITH_FLOAT remove float");
					}

					if (feederCurrent)
					{
						equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.FEEDER].RemoveObject(false);
						Debug.LogError("EQUIPMENT/MSG_ARTIFICIAL_WITH_FLOAT remove feeder");
					}

					msgText.text = Utilities.GetTranslation("EQUIPMENT/MSG_ARTIFICIAL_WITH_FLOAT");
				}
			}
		}
		else
		{
			// In normal mode the float or feeder wins: a lure next to either one is removed from
			// the hook slot.
			if (floatCurrent || feederCurrent)
			{
				if (lureCurrent)
				{
					equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].RemoveObject(false);
					msgText.text = Utilities.GetTranslation("EQUIPMENT/MSG_ARTIFICIAL_WITH_FLOAT");

					Debug.LogError("EQUIPMENT/MSG_ARTIFICIAL_WITH_FLOAT remove hook 1");
				}
			}
			else if(hookCurrent)
			{
				equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].RemoveObject(false);
				msgText.text = Utilities.GetTranslation("EQUIPMENT/MSG_ARTIFICIAL_WITH_FLOAT");

				Debug.LogError("EQUIPMENT/MSG_ARTIFICIAL_WITH_FLOAT remove hook 2");
			}
		}
	}

	//-----------------------------------------------------------------------------
	// RefreshAll 
	//-----------------------------------------------------------------------------
	public void RefreshAll()
	{
		// Fetches the manager if Start has not run yet, so the screen can be refreshed before the
		// first Start.
		if(equipmentManager == null)
			equipmentManager = GlobalSettings.Instance.equipmentManager;

		if (equipmentManager)
		{
			// RefreshMessage comes last, so that its equip lock is not overwritten by the button
			// state that RefreshInfo sets.
			RefreshInfo();
			RefreshCurrent();
			RefreshBaits();
			RefreshMessage();
		}
	}

	//-----------------------------------------------------------------------------
	// SetEquipmentSliderActive 
	//-----------------------------------------------------------------------------
	private void SetEquipmentSliderActive(bool active, EquipmentObject selectedEquipment = null)
	{
		if (active)
		{
			// The slider is bound to the item and to parameter row 2, which shows the fish weight
			// range for the chosen size. The object is activated before Refresh is called.
			equipmentSizeSlider.equipmentObject = selectedEquipment;
			equipmentSizeSlider.hookToWeightParameter = infoParameters[2];

			equipmentSizeSlider.gameObject.SetActive(true);
			equipmentSizeSlider.Refresh();
		}
		else
		{
			equipmentSizeSlider.gameObject.SetActive(false);
		}
	}
	
	//-----------------------------------------------------------------------------
	// GetEquipmentParameter 
	//-----------------------------------------------------------------------------
	private EquipmentParameter GetEquipmentParameter(string name)
	{
		// Returns the last row whose name text equals the given name, because later matches
		// overwrite earlier ones. Returns null when no row matches. Every row is logged while
		// searching.
		EquipmentParameter parameter = null;
		int j = 0;
		foreach (EquipmentParameter item in infoParameters)
		{
			if(item.nameText.text == name)
				parameter = item;

			Debug.Log("EquipmentParameter--------------------------------------------" + "EquipmentParameter " + j + " --------- " + item.nameText.text);
			j++;
		}

		return parameter;
	}

	//-----------------------------------------------------------------------------
	// SetHookToWeightParameter 
	//-----------------------------------------------------------------------------
	private void SetHookToWeightParameter(EquipmentObject equipmentObject, EquipmentParameter hookToWeightParameter)
	{
		// Items without a Bait component hide the row and stop here.
		Bait bait = equipmentObject.prefab.GetComponent<Bait>();

		Debug.Log("------------bait -------------" + bait + " -------- hook to weight " + hookToWeightParameter);

		if (bait == null)
		{
			hookToWeightParameter.gameObject.SetActive(false);
			return;
		}

		// The slider value indexes the item's sizes list, and the size found there indexes the
		// weight tables. For example, slider 2 with sizes [4, 6, 8] gives size 8, then
		// hookToFishWeight[8].
		int size = (int)equipmentObject.sizes[(int)equipmentSizeSlider.slider.value];
		FishManager fishManager = GlobalSettings.Instance.fishManager;
		Vector2 minMax = Vector2.one;

		// Plain hooks use the hook table and flies the fly table. Every other bait type uses the
		// lure table.
		if (bait.baitType == Bait.BaitType.HOOK)
		{
			minMax = fishManager.hookToFishWeight[size];
		}
		else if (bait.baitType == Bait.BaitType.FLY)
		{
			minMax = fishManager.flyToFishWeight[size];
		}
		else
		{
			minMax = fishManager.lureToFishWeight[size];
		}

		// The row reads "min - max" with two decimals per bound, formatted by GetWeightString.
		string weightString = UtilitiesUnits.GetWeightString(minMax.x, "F2") + " - " + UtilitiesUnits.GetWeightString(minMax.y, "F2");

		hookToWeightParameter.SetParameter(Utilities.GetTranslation("EQUIPMENT_PARAMETERS/HOOK_TO_WEIGHT"), weightString);
	}

	//-----------------------------------------------------------------------------
	// CheckPrice 
	//-----------------------------------------------------------------------------
	public bool CheckPrice(EquipmentObject equipmentObject)
	{
		// Affordable when the current price is at most the player's money cast to int. With a
		// fractional balance of 99.9 the cast gives 99, so a price of 100 fails.
		return equipmentObject.GetCurrentSellPrice() <= (int)playerSettings.playersMoney;
	}

	//-----------------------------------------------------------------------------
	// CheckLevel 
	//-----------------------------------------------------------------------------
	public bool CheckLevel(EquipmentObject equipmentObject)
	{
		// Met when the item's level does not exceed the player's level cast to int. For example,
		// level 5 passes for a player at level 5 or higher.
		return equipmentObject.level <= (int)playerSettings.playersLevel;
	}

	//-----------------------------------------------------------------------------
	// OnDeselectObject 
	//-----------------------------------------------------------------------------
	public void OnDeselectObject(int index, ListViewItem item)
	{
	}

	//-----------------------------------------------------------------------------
	// BuyItem 
	//-----------------------------------------------------------------------------
	public void BuyItem()
	{
		// Purchases are routed by type: natural baits through the first bait slot, OTHER straight
		// to the manager, and every other type through the slot for its type.
		EquipmentObject selectedEquipment = GetSelectedEquipment();

		if (selectedEquipment.equipmentType == EquipmentObject.EquipmentType.BAIT)
		{
			equipmentCurrentBaits[0].BuyObject(selectedEquipment);
		}
		else if (selectedEquipment.equipmentType == EquipmentObject.EquipmentType.OTHER)
		{
			equipmentManager.BuyObject(selectedEquipment);
		}
		else
		{
			equipmentCurrentObjects[(int)selectedEquipment.equipmentType].BuyObject(selectedEquipment);
		}

		// Passing the stored pin keeps a pinned item shown. A non-null pin also sets onlyChange,
		// so equip stays disabled after the purchase.
		RefreshInfo(currentSelectedEquipment);
		RefreshMessage();
		RefreshTileViews();
	}

	//-----------------------------------------------------------------------------
	// SellItem 
	//-----------------------------------------------------------------------------
	public void SellItem()
	{
		// Uses the same routing as BuyItem, so each type is sold through the same slot or manager
		// call that bought it.
		EquipmentObject selectedEquipment = GetSelectedEquipment();

		if (selectedEquipment.equipmentType == EquipmentObject.EquipmentType.BAIT)
		{
			equipmentCurrentBaits[0].SellObject(selectedEquipment);
		}
		else if (selectedEquipment.equipmentType == EquipmentObject.EquipmentType.OTHER)
		{
			equipmentManager.SellObject(selectedEquipment);
		}
		else
		{
			equipmentCurrentObjects[(int)selectedEquipment.equipmentType].SellObject(selectedEquipment);
		}

		RefreshInfo(currentSelectedEquipment);
		RefreshMessage();
		RefreshTileViews();

		// Under the only-bought filter, an item that is now gone and not equipped is removed by
		// rebuilding the lists.
		if (selectedEquipment.amount == 0 && !selectedEquipment.isEquipped && showOnlyBought)
		{
			ShowOnlyBought(showOnlyBought);
		}
	}

	//-----------------------------------------------------------------------------
	// EquipItem 
	//-----------------------------------------------------------------------------
	public void EquipItem()
	{
		EquipmentObject selectedEquipment = GetSelectedEquipment();

		// Nothing selected: equip is disabled and the method stops before any slot changes.
		if (selectedEquipment == null)
		{
			UpdateEquipVisibility(false);
			Debug.LogError("EquipItem equipmentObject == null");
			return;
		}

		// Natural baits are already in a slot when EquipBait calls this method, so only the shared
		// refreshes below run for them.
		if (selectedEquipment.equipmentType == EquipmentObject.EquipmentType.BAIT)
		{
		}
		else
		{
			if (selectedEquipment.equipmentType == EquipmentObject.EquipmentType.HOOK)
			{
				// A hook stores its size from the slider. An index past the end uses the last
				// size, and an empty list gives 0. For example, sizes [2, 4] with slider 3 stores
				// 4.
				if ((int)equipmentSizeSlider.slider.value < selectedEquipment.sizes.Count)
				{
					equipmentManager.currentSetSpecificParameters.currentHookSize = (int)selectedEquipment.sizes[(int)equipmentSizeSlider.slider.value];
				}
				else if(selectedEquipment.sizes.Count > 0)
				{
					equipmentManager.currentSetSpecificParameters.currentHookSize = (int)selectedEquipment.sizes[selectedEquipment.sizes.Count-1];
				}
				else
				{
					equipmentManager.currentSetSpecificParameters.currentHookSize = 0;
				}
			}

			EquipmentCurrentObject equipCurrObject = equipmentCurrentObjects[(int)selectedEquipment.equipmentType];

			// Types with one item per slot have the present item removed before the new one goes
			// in.
			if (IsEquipmentWithAmount(selectedEquipment.equipmentType) && equipCurrObject.equipmentObject != null)
			{
				equipCurrObject.RemoveObject(false);
			}
			
			// Marks the slot as changed before equipping. OnEnable, ResetChanged and
			// ChangeEquipment clear this marker.
			equipCurrObject.ShowEquipmentChanged(true);

			equipCurrObject.EquipObject(selectedEquipment, false);
		}

		// RefreshMessage runs after RefreshInfo so that an invalid combination leaves equip
		// disabled. CheckFloatArtificialBait then strips any clash the new item created.
		RefreshBaits();
		RefreshInfo();
		RefreshTotalDurability();
		RefreshMessage();
		RefreshTileViews();
		CheckFloatArtificialBait();
		
		// The manager is told about the change only for the set in the player's hands, and only
		// while changes are allowed.
		if (isCurrentSet && canEquipmentBeChanged)
			equipmentManager.EquipmentChanged(selectedEquipment.equipmentType);

		// Equipping a float shows the float-parameters tutorial with a 0.5 delay.
		if (selectedEquipment.equipmentType == EquipmentObject.EquipmentType.FLOAT)
			TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.FLOAT_PARAMS_01, 0.5f);
	}

	//-----------------------------------------------------------------------------
	// EquipBait 
	//-----------------------------------------------------------------------------
	public void EquipBait(int baitSlotId)
	{
		EquipmentObject selectedEquipment = GetSelectedEquipment();

		if (selectedEquipment == null)
		{
			UpdateEquipVisibility(false);
			Debug.LogError("EquipItem equipmentObject == null");
			return;
		}

		// baitSlotId is 1-based, matching the button labels set in OnEnable: slot 1 maps to index
		// 0.
		EquipmentCurrentObject equipCurrObject = equipmentCurrentBaits[baitSlotId - 1];

		// An occupied bait slot is emptied first, so each slot holds one bait.
		if (equipCurrObject.equipmentObject != null)
		{
			equipCurrObject.RemoveObject(false);
		}

		equipCurrObject.ShowEquipmentChanged(true);

		equipCurrObject.EquipObject(selectedEquipment, false);
		
		// Runs the shared refreshes, change notice and combination checks. Its BAIT branch skips
		// slot handling because the bait is already placed here.
		EquipItem();
	}

	//-----------------------------------------------------------------------------
	// UnequipItem 
	//-----------------------------------------------------------------------------
	public void UnequipItem()
	{
		// Only refreshes the panels. It does not change any slot itself.
		RefreshTotalDurability();
		RefreshMessage();
		RefreshTileViews();
	}

	//-----------------------------------------------------------------------------
	// GetSelectedEquipment 
	//-----------------------------------------------------------------------------
	public EquipmentObject GetSelectedEquipment()
	{
		// dla 'przeplatanego' dzialania z shopGUI
		if (currentSelectedEquipment != null)
			return currentSelectedEquipment;

		// Falls back to the selection in the tile view of the active tab. An index of -1 means
		// nothing is selected and returns null.
		EquipmentTileView tileView = equipmentTileView[tabs.selectedIndex];

		if (tileView.SelectedIndex < 0)
			return null;

		// Every tile added in RefreshList is an EquipmentTileViewItem carrying its equipment
		// object, so the cast and lookup return that object.
		EquipmentTileViewItem item = tileView.DataSource[tileView.SelectedIndex] as EquipmentTileViewItem;

		return item.equipmentObject;
	}

	//-----------------------------------------------------------------------------
	// DeselectedEquipment 
	//-----------------------------------------------------------------------------
	public void DeselectedEquipment()
	{
		foreach(var tView in equipmentTileView)
		{
			// -1 clears the selection in every view, not only the active one.
			tView.SelectedIndex = -1;
		}

		infoBtnShow.gameObject.SetActive(false);
		// Called without an argument, so the pinned item is cleared too and the panel ends up
		// empty.
		RefreshInfo();
	}

	//-----------------------------------------------------------------------------
	// ShowHookAndBaits 
	//-----------------------------------------------------------------------------
	public void ShowHookAndBaits(bool show)
	{
		hookAndBaitsWindow.SetActive(show);
	}

	//-----------------------------------------------------------------------------
	// SetEquipmentType 
	//-----------------------------------------------------------------------------
	public void SetEquipmentType(bool ice)
	{
		// Repeating the current mode does nothing, so none of the layout resets below run twice.
		if (isIceEquipment == ice)
			return;

		isIceEquipment = ice;

		// Shows the parent object and the tab groups for the chosen mode and hides those of the
		// other mode.
		equipmentNormalParent.SetActive(!isIceEquipment);
		equipmentIceParent.SetActive(isIceEquipment);

		for (int i = 0; i < tabsOnlyNormal.Count; i++)
		{
			tabsOnlyNormal[i].SetActive(!isIceEquipment);
		}

		for (int i = 0; i < tabsOnlyIce.Count; i++)
		{
			tabsOnlyIce[i].SetActive(isIceEquipment);
		}

		// Subcategories are hidden and categories collapsed, so the new mode opens with every tab
		// group closed.
		for (int i = 0; i < tabsSubCategories.Count; i++)
		{
			tabsSubCategories[i].SetActive(false);
		}

		for (int i = 0; i < tabsCategories.Count; i++)
		{
			tabsCategories[i].Expand(false);
		}

		// to toggle buttons
		if (isIceEquipment)
		{
			// ICE				
			equipmentTypeButtons[5].ChangeType();

			((VerticalLayoutGroup)tabsOnlyNormal[0].transform.parent.GetComponent<VerticalLayoutGroup>()).spacing = -100.0f;
		}
		else
		{
			// NORMAL
			equipmentTypeButtons[0].ChangeType();

			((VerticalLayoutGroup)tabsOnlyNormal[0].transform.parent.GetComponent<VerticalLayoutGroup>()).spacing = 0.0f;
		}

		// Any earlier selection may belong to a tab that is now hidden, so it is cleared before
		// the float widgets are decided.
		DeselectedEquipment();

		// Float widgets are always hidden on ice. In normal mode the combination is first checked,
		// then the widgets are shown if a float with a prefab is equipped.
		if (isIceEquipment)
		{
			ShowFloatParams(false);
		}
		else
		{
			CheckFloatArtificialBait();

			if (equipmentManager.GetCurrentEquipment(EquipmentObject.EquipmentType.FLOAT) != null && equipmentManager.GetCurrentEquipment(EquipmentObject.EquipmentType.FLOAT).prefab != null)
			{
				ShowFloatParams(true);
			}
		}

		// The toggle button names the other mode, the one it will switch to.
		toggleEquipmentButton.GetComponentInChildren<Text>().text = isIceEquipment ? Utilities.GetTranslation("EQUIPMENT/BTN_SHOW_NORMAL") : Utilities.GetTranslation("EQUIPMENT/BTN_SHOW_ICE");

		// Layout is refreshed last, after all the objects above have been shown or hidden.
		layoutDynamicFix.Refresh();
	}

	//-----------------------------------------------------------------------------
	// ToggleEquipment 
	//-----------------------------------------------------------------------------
	public void ToggleEquipment()
	{
		// Flips between modes, so SetEquipmentType's equality guard never stops it.
		SetEquipmentType(!isIceEquipment);
	}

	//-----------------------------------------------------------------------------
	// ShowFloatParams 
	//-----------------------------------------------------------------------------
	public void ShowFloatParams(bool show)
	{
		// The depth and weight widgets are always shown or hidden together.
		floatDepthWidget.SetActive(show);
		floatWeightWidget.SetActive(show);
	}

	//-----------------------------------------------------------------------------
	// ChangeTab 
	//-----------------------------------------------------------------------------
	public void ChangeTab(EquipmentObject equipmentObject)
	{
		// The subtype is the enum value of the prefab's rod, reel, line or bait type, cast to int.
		// Other types keep 0, which ChangeTab ignores for them.
		var t = equipmentObject.equipmentType;
		int subtype = 0;

		if (t == EquipmentObject.EquipmentType.ROD)
		{
			subtype = (int)equipmentObject.prefab.GetComponent<FishingRod>().rodType;
		}
		else if (t == EquipmentObject.EquipmentType.REEL)
		{
			subtype = (int)equipmentObject.prefab.GetComponent<FishingReel>().reelType;
		}
		else if (t == EquipmentObject.EquipmentType.LINE)
		{
			subtype = (int)equipmentObject.prefab.GetComponent<FishingLine>().lineType;
		}
		else if (t == EquipmentObject.EquipmentType.HOOK)
		{
			subtype = (int)equipmentObject.prefab.GetComponent<Bait>().baitType;
		}

		// allTypes is false, so rods and reels open their subtype tab when one matches.
		ChangeTab(t, subtype, false);
	}

	//-----------------------------------------------------------------------------
	// ChangeTab 
	//-----------------------------------------------------------------------------
	public void ChangeTab(EquipmentObject.EquipmentType equipmentType, int subType, bool allTypes)
	{
		// Rod and reel subtypes are compared as raw integers, so they must match the underlying
		// values of the rod and reel type enums. Any other value opens the tab for all rods or all
		// reels.
		if (equipmentType == EquipmentObject.EquipmentType.ROD)
		{
			if (allTypes)
			{
				tabs.SelectTab("GUI/BTN_RODS", true);
			}
			else
			{
				if (subType == 0)
				{
					tabs.SelectTab("GUI/BTN_RODS_SPINNING", true);
				}
				else if (subType == 1)
				{
					tabs.SelectTab("GUI/BTN_RODS_CASTING", true);
				}
				else if (subType == 4)
				{
					tabs.SelectTab("GUI/BTN_RODS_GROUND", true);
				}
				else if (subType == 2)
				{
					tabs.SelectTab("GUI/BTN_RODS_FLY", true);
				}
				else
				{
					tabs.SelectTab("GUI/BTN_RODS", true);
				}
			}
		}
		else if (equipmentType == EquipmentObject.EquipmentType.ICE_ROD)
		{
			// Ice rods, lines, floats and the remaining plain types each have a single tab and
			// ignore subType.
			tabs.SelectTab("GUI/BTN_ICE_RODS", true);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.REEL)
		{
			if (allTypes)
			{
				tabs.SelectTab("GUI/BTN_REELS", true);
			}
			else
			{
				if (subType == 0)
				{
					tabs.SelectTab("GUI/BTN_REELS_STANDARD", true);
				}
				else if (subType == 1)
				{
					tabs.SelectTab("GUI/BTN_REELS_LINE_COUNTER", true);
				}
				else if (subType == 2)
				{
					tabs.SelectTab("GUI/BTN_REELS_GROUND", true);
				}
				else if (subType == 3)
				{
					tabs.SelectTab("GUI/BTN_REELS_FLY", true);
				}
				else
				{
					tabs.SelectTab("GUI/BTN_REELS", true);
				}
			}
		}
		else if (equipmentType == EquipmentObject.EquipmentType.LINE)
		{
			tabs.SelectTab("GUI/BTN_LINES", true);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.FLOAT)
		{
			tabs.SelectTab("GUI/BTN_FLOATS", true);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.HOOK)
		{
			// Hook subtypes are compared with Bait.BaitType values. A value that matches none of
			// them leaves the current tab unchanged.
			if (subType == (int)Bait.BaitType.WOBBLER)
			{
				tabs.SelectTab("GUI/BTN_WOBBLER", true);
			}
			else if (subType == (int)Bait.BaitType.HOOK)
			{
				tabs.SelectTab("GUI/BTN_HOOKS", true);
			}

			if (subType == (int)Bait.BaitType.SOFT_BAIT)
			{
				tabs.SelectTab("GUI/BTN_SOFT_BAITS", true);
			}

			if (subType == (int)Bait.BaitType.SPINNER)
			{
				tabs.SelectTab("GUI/BTN_SPINNERS", true);
			}

			if (subType == (int)Bait.BaitType.SPOON)
			{
				tabs.SelectTab("GUI/BTN_SPOONS", true);
			}

			if (subType == (int)Bait.BaitType.FLY)
			{
				tabs.SelectTab("GUI/BTN_FLIES", true);
			}

			if(subType == (int)Bait.BaitType.SAKURA_DLC_01)
			{
				tabs.SelectTab("GUI/BTN_SAKURA_DLC_01", true);
			}
		}
		else if (equipmentType == EquipmentObject.EquipmentType.BAIT)
		{
			tabs.SelectTab("GUI/BTN_BAITS", true);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.OTHER)
		{
			tabs.SelectTab("GUI/BTN_OTHER", true);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.BOILIE)
		{
			tabs.SelectTab("GUI/BTN_BOILIES", true);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.ROD_STAND)
		{
			tabs.SelectTab("GUI/BTN_ROD_STANDS", true);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.FEEDER)
		{
			tabs.SelectTab("GUI/BTN_FEEDERS", true);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.FEEDER_BAIT)
		{
			tabs.SelectTab("GUI/BTN_FEEDER_BAITS", true);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.BITE_INDICATOR)
		{
			tabs.SelectTab("GUI/BTN_BITE_INDICATORS", true);
		}

		// Every tab switch ends with an empty selection and panel.
		DeselectedEquipment();
	}

	//-----------------------------------------------------------------------------
	// RefreshTileViews 
	//-----------------------------------------------------------------------------
	public void RefreshTileViews()
	{
		for (int i = 0; i < equipmentTileView.Count; i++)
		{
			// Refreshes each view's tile components in place. It does not rebuild the lists, so
			// the filters in RefreshList are not applied again.
			equipmentTileView[i].RefreshTileViewComponents();
		}
	}

	//-----------------------------------------------------------------------------
	// ShowOnlyBought 
	//-----------------------------------------------------------------------------
	public void ShowOnlyBought(bool onlyBought)
	{
		// The lists are rebuilt with the new filter before the flag and the views are updated.
		RefreshList(onlyBought);
		showOnlyBought = onlyBought;

		for (int i = 0; i < equipmentTileView.Count; i++)
		{
			equipmentTileView[i].ShowOnlyBought(onlyBought);
			// Switching each view off and back on makes the engine run its OnDisable and OnEnable
			// callbacks.
			equipmentTileView[i].enabled = false;
			equipmentTileView[i].enabled = true;
		}
	}

	//-----------------------------------------------------------------------------
	// UpdateEquipmentTypeButton 
	//-----------------------------------------------------------------------------
	public void UpdateEquipmentTypeButton(EquipmentTypeButton currentTypeButton)
	{
		foreach (EquipmentTypeButton typeButton in equipmentTypeButtons)
		{
			// Exactly one indicator ends up lit: every indicator is switched off, then the chosen
			// button's is switched on.
			typeButton.activeIndicator.SetActive(false);
		}

		currentTypeButton.activeIndicator.SetActive(true);
	}

	//-----------------------------------------------------------------------------
	// RefreshEquipmentParameters 
	//-----------------------------------------------------------------------------
	public void RefreshEquipmentParameters(EquipmentObject equipmentObject)
	{
		// With no item, every row is hidden and both best-for texts are cleared. The scroll sizing
		// below is skipped.
		if (equipmentObject == null)
		{
			for (int i = 0; i < infoParameters.Count; i++)
			{
				infoParameters[i].gameObject.SetActive(false);
			}

			infoBestFor.text = string.Empty;
			infoBestForLures.text = string.Empty;

			return;
		}
		else
		{
			// The item's parameters are initialised before they are read, so the rows show fresh
			// values.
			equipmentObject.Initialize(true);
		}


		// Row i shows parameter i when it is marked visible. Rows beyond the item's parameter
		// count are hidden. Float values use two decimals, so 1.5 shows as "1.50".
		for (int i = 0; i < infoParameters.Count; i++)
		{
			if (i < equipmentObject.parameters.Count)
			{
				infoParameters[i].gameObject.SetActive(equipmentObject.parameters[i].isVisible);

				if (equipmentObject.parameters[i].isVisible)
				{
					infoParameters[i].nameText.text = equipmentObject.parameters[i].parameterName;

					if (equipmentObject.parameters[i].type == EquipmentObject.Parameter.ParameterType.STRING)
					{
						infoParameters[i].valueText.text = Utilities.GetTranslation(equipmentObject.parameters[i].parameterString);
					}
					else if (equipmentObject.parameters[i].type == EquipmentObject.Parameter.ParameterType.INT)
					{
						infoParameters[i].valueText.text = equipmentObject.parameters[i].parameterInt.ToString();
					}
					else if (equipmentObject.parameters[i].type == EquipmentObject.Parameter.ParameterType.FLOAT)
					{
						infoParameters[i].valueText.text = equipmentObject.parameters[i].parameterFloat.ToString("F2");
					}
					else if (equipmentObject.parameters[i].type == EquipmentObject.Parameter.ParameterType.BOOL)
					{
						infoParameters[i].valueText.text = equipmentObject.parameters[i].parameterBool.ToString();
					}
				}
			}
			else
			{
				infoParameters[i].gameObject.SetActive(false);
			}
		}

		// The best-for list is built for natural baits, boilies, feeder baits and artificial
		// lures. Plain hooks and all other types get none.
		if (equipmentObject.equipmentType == EquipmentObject.EquipmentType.BAIT || equipmentObject.equipmentType == EquipmentObject.EquipmentType.BOILIE || equipmentObject.equipmentType == EquipmentObject.EquipmentType.FEEDER_BAIT
			|| (equipmentObject.equipmentType == EquipmentObject.EquipmentType.HOOK && equipmentObject.prefab.GetComponent<Bait>().baitType != Bait.BaitType.HOOK))
		{
			infoBestFor.text = "<b>" + Utilities.GetTranslation("GUI/BEST_FOR") + "</b>: ";

			FishLikesParams fishLikesParams = equipmentObject.prefab.GetComponent<FishLikesParams>();

			foreach (FishLikesParams.FishInterest item in fishLikesParams.fishInterests)
			{
				FishManager.FishDefinition fishDefinition = GlobalSettings.Instance.fishManager.GetFishDefinition(item.species);

				// A species is listed when its interest is at least 0.5 and it is available in the
				// base game and its DLCs. For example, interests of 0.7 and 0.3 list only the
				// first species.
				if (item.interest >= 0.5f && fishDefinition != null && fishDefinition.isAvailable && fishDefinition.isAvailableFromDLCs)
				{
					infoBestFor.text += GlobalSettings.Instance.fishManager.GetFishName(item.species);
					infoBestFor.text += ", ";
				}
			}

			// Each name is followed by ", ", so the last two characters are removed to drop the
			// final separator.
			infoBestFor.text = infoBestFor.text.Remove(infoBestFor.text.Length - 2, 2); // do usuniecia ostatni przecinek
			// The same text is written to both fields. The type check below then keeps it in the
			// lures field for hook-type items and in the general field for every other type.
			infoBestForLures.text = infoBestFor.text;
			infoBestFor.enabled = !(equipmentObject.equipmentType == EquipmentObject.EquipmentType.HOOK);
			infoBestForLures.enabled = equipmentObject.equipmentType == EquipmentObject.EquipmentType.HOOK;
		}
		else
		{
			infoBestFor.text = string.Empty;
			infoBestForLures.text = string.Empty;
		}

		if (equipmentObject.equipmentType == EquipmentObject.EquipmentType.HOOK)
			infoBestFor.text = string.Empty;
		else
			infoBestForLures.text = string.Empty;

		// Each scroll content is resized to the text's preferred size and scrolled back to the
		// top, where a normalized position of 1 is the top.
		infoBestForScrollRect.content.sizeDelta = new Vector2(infoBestFor.preferredWidth, infoBestFor.preferredHeight);
		infoBestForScrollRect.verticalScrollbar.value = 1.0f;
		infoBestForScrollRect.verticalNormalizedPosition = 1.0f;

		infoBestForLuresScrollRect.content.sizeDelta = new Vector2(infoBestForLures.preferredWidth, infoBestForLures.preferredHeight);
		infoBestForLuresScrollRect.verticalScrollbar.value = 1.0f;
		infoBestForLuresScrollRect.verticalNormalizedPosition = 1.0f;

		// Hides each scroll area whose text ended up empty.
		infoBestForScrollRect.gameObject.SetActive(infoBestFor.text != string.Empty);
		infoBestForLuresScrollRect.gameObject.SetActive(infoBestForLures.text != string.Empty);
	}

	//-----------------------------------------------------------------------------
	// RefreshTotalDurability 
	//-----------------------------------------------------------------------------
	public void RefreshTotalDurability()
	{

	}

	//-----------------------------------------------------------------------------
	// ChangeEquipment 
	//-----------------------------------------------------------------------------
	public void ChangeEquipment()
	{
		// Outside a game scene nothing happens. In game, the player's current hands apply the new
		// equipment and the change markers are cleared.
		if ((bool)GameController.Instance)
		{
			GameController.Instance.fishingPlayer.currentHands.ChangeEquipmentButton();
			ResetChanged();
		}
	}

	//-----------------------------------------------------------------------------
	// ResetChanged 
	//-----------------------------------------------------------------------------
	public void ResetChanged()
	{
		// Clears the changed marker on every slot, skipping null type slots.
		for (int i = 0; i < equipmentCurrentObjects.Count; i++)
		{
			if (equipmentCurrentObjects[i])
				equipmentCurrentObjects[i].ShowEquipmentChanged(false);
		}

		for (int i = 0; i < equipmentCurrentBaits.Count; i++)
		{
			equipmentCurrentBaits[i].ShowEquipmentChanged(false);
		}
	}

	//-----------------------------------------------------------------------------
	// IsEquipmentWithAmount 
	//-----------------------------------------------------------------------------
	public bool IsEquipmentWithAmount(EquipmentObject.EquipmentType equipmentType)
	{
		// Types for which EquipItem empties the slot before equipping, and for which RefreshInfo
		// allows equip only when the item is owned and not already in the current set. BAIT and
		// OTHER are not in this list.
		return equipmentType == EquipmentObject.EquipmentType.HOOK ||
			   equipmentType == EquipmentObject.EquipmentType.BOILIE ||
			   equipmentType == EquipmentObject.EquipmentType.ROD ||
			   equipmentType == EquipmentObject.EquipmentType.ICE_ROD ||
			   equipmentType == EquipmentObject.EquipmentType.REEL ||
			   equipmentType == EquipmentObject.EquipmentType.LINE ||
			   equipmentType == EquipmentObject.EquipmentType.FEEDER ||
			   equipmentType == EquipmentObject.EquipmentType.FEEDER_BAIT ||
			   equipmentType == EquipmentObject.EquipmentType.FLOAT || 
			   equipmentType == EquipmentObject.EquipmentType.BITE_INDICATOR;
	}

	//-----------------------------------------------------------------------------
	// IsEquippedInCurrentSet 
	//-----------------------------------------------------------------------------
	public bool IsEquippedInCurrentSet(EquipmentObject equipmentObject)
	{
		// Items of the buy-and-equip kind answer with their own equipped flag. Any other item
		// counts as equipped only when it is the object held in its type's slot, compared by
		// reference.
		if (equipmentObject.IsBuyAndEquip())
			return equipmentObject.isEquipped;
		else
			return equipmentCurrentObjects[(int)equipmentObject.equipmentType].equipmentObject == equipmentObject;
	}

	//-----------------------------------------------------------------------------
	// UpdateCanEquipmentBeChanged 
	//-----------------------------------------------------------------------------
	public void UpdateCanEquipmentBeChanged()
	{
		// Outside a game scene equipment can always be changed, and isCurrentSet and
		// canSetBeChanged keep their previous values.
		canEquipmentBeChanged = true;

		if (!GameController.Instance)
			return;

		// The hands for the set being edited are looked up by the manager's current set id.
		FishingHands currentSet = GameController.Instance.fishingPlayer.allFishingHands[equipmentManager.currentEquipmentSetId];

		if (GameController.Instance.iceLevel)
		{
			// On ice levels the set ids are compared. Elsewhere the hands objects themselves are
			// compared.
			isCurrentSet = equipmentManager.currentEquipmentSetId == GameController.Instance.fishingPlayer.currentHands.equipmentSetId;
		}
		else
		{
			isCurrentSet = GameController.Instance.fishingPlayer.currentHands == currentSet;
		}

		// True when the player may change equipment, or when the rod in hand rests on a rod stand.
		canSetBeChanged = GameController.Instance.fishingPlayer.CanChangeEquipment() || (GameController.Instance.fishingPlayer.currentHands.fishingRod && GameController.Instance.fishingPlayer.currentHands.fishingRod.isOnRodStand);

		Utilities.LogError(GameController.Instance.iceLevel, "equipmentManager.currentEquipmentSetId: " + equipmentManager.currentEquipmentSetId + " isCurrentSet: " + isCurrentSet + " canSetBeChanged: " + canSetBeChanged, "lightblue");

		// zakładasz sprzęt do zestawu innego niż aktualnie użytkowany
		if (!isCurrentSet)
		{
			// For a set other than the one in the player's hands, editing is blocked only while
			// that set's rod rests on a rod stand.
			canEquipmentBeChanged = !currentSet.fishingRod || !currentSet.fishingRod.isOnRodStand; // dla lodu
		}
		else
		{
			// For the set in the player's hands, the player's own CanChangeEquipment decides.
			canEquipmentBeChanged = GameController.Instance.fishingPlayer.CanChangeEquipment();
		}
	}

	//-----------------------------------------------------------------------------
	// UpdateEquipVisibility 
	//-----------------------------------------------------------------------------
	public void UpdateEquipVisibility(bool showEquipBtn)
	{
		// Changes whether the equip buttons can be clicked, not whether they are shown. The main
		// button and every per-slot bait button get the same state.
		infoBtnEquip.interactable = showEquipBtn;

		for (int i = 0; i < infoBtnEquipBaits.Count; i++)
		{
			infoBtnEquipBaits[i].interactable = showEquipBtn;
		}
	}
}
