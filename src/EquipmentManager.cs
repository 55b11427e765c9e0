/*
 * Keeps the catalogue of purchasable fishing gear, five switchable loadouts of equipped items and
 * baits, and the player's owned amounts, and saves them per save profile. Awake links the five set
 * lists into arrays, selects set 0 and merges the subtype lists (rod and reel kinds, fly lines,
 * lure kinds and DLC hooks) into the broad per-type lists. Start then stamps each item's type and
 * amount rules, initialises it and computes its price and level. Equipping writes into a set list
 * indexed by the equipment type's integer value, and currentEquipment and currentBaits are the
 * same list objects as the selected set's. Buying, selling, Save, Load and Reset walk the per-type
 * lists from GetEquipmentList, and Load and Reset end by rebuilding the set slots through
 * EquipObject and UnequipObject.
 */
using BitStrap;
using KGFMathExt;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentManager : MonoBehaviour
{
	/// <summary>
	/// Total filled by the CalculateEquipmentCount inspector button and shown read-only.
	/// </summary>
	[ReadOnly] public int equipmentCount = 0;
	/// <summary>
	/// Number of loadouts; equipmentSets, baitsSets and setSpecificParameters are all indexed 0 to
	/// 4 under this bound.
	/// </summary>
	public const int equipmentSetsAmount = 5;
	/// <summary>
	/// Index of the active loadout, written only by ChangeCurrentEquipmentSet.
	/// </summary>
	public int currentEquipmentSetId = 0;

	public List<EquipmentObject> equipmentAll = new List<EquipmentObject>();
	/// <summary>
	/// Broad per-type lists returned by GetEquipmentList. The rod, reel, line and hook lists also
	/// receive the subtype lists below during Awake, and Save, Load, Reset and the buy buttons walk
	/// these lists.
	/// </summary>
	public List<EquipmentObject> equipmentRods = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentIceRods = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentReels = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentLines = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentFloats = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentBaits = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentHooks = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentNets = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentOther = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentBoilies = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentRodStands = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentFeeders = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentFeederBaits = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentBiteIndicator = new List<EquipmentObject>();

	[Header("Rods")]
	public List<EquipmentObject> equipmentRodsSpinning = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentRodsCasting = new List<EquipmentObject>();

	[Header("Reels")]
	public List<EquipmentObject> equipmentReelsStandard = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentReelsLineCounter = new List<EquipmentObject>();

	[Header("Ground")]
	public List<EquipmentObject> equipmentRodsGround = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentReelsGround = new List<EquipmentObject>();

	[Header("Fly")]
	public List<EquipmentObject> equipmentRodsFly = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentReelsFly = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentLinesFly = new List<EquipmentObject>();

	[Header("Hooks/Lures")]
	public List<EquipmentObject> equipmentNormalHooks = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentSpinners = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentSpoons = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentWobblers = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentSoftBaits = new List<EquipmentObject>();
	public List<EquipmentObject> equipmentFlies = new List<EquipmentObject>();
	/// <summary>
	/// Items sorted in Awake by their Bait component's type when the DLC is installed, otherwise
	/// added to equipmentHooks unchanged; only entries typed HOOK are considered.
	/// </summary>
	public List<EquipmentObject> equipmentDLC_01 = new List<EquipmentObject>();

	[Header("Current")]
	public List<EquipmentObject> currentEquipment = new List<EquipmentObject>((int)EquipmentObject.EquipmentType.COUNT);
	public List<EquipmentObject> currentBaits = new List<EquipmentObject>();

	/// <summary>
	/// Filled in Awake from the five named set lists below, so index 0 is equipmentSet_01 and index
	/// 4 is equipmentSet_05; the arrays hold references to those lists, not copies.
	/// </summary>
	public List<EquipmentObject>[] equipmentSets = new List<EquipmentObject>[equipmentSetsAmount];
	public List<EquipmentObject>[] baitsSets = new List<EquipmentObject>[equipmentSetsAmount];

	/// <summary>
	/// Each equipment set holds one slot per EquipmentType value at index (int)type, and each bait
	/// set's Count fixes how many bait slots that loadout has.
	/// </summary>
	public List<EquipmentObject> equipmentSet_01 = new List<EquipmentObject>((int)EquipmentObject.EquipmentType.COUNT);
	public List<EquipmentObject> baitsSet_01 = new List<EquipmentObject>();

	public List<EquipmentObject> equipmentSet_02 = new List<EquipmentObject>((int)EquipmentObject.EquipmentType.COUNT);
	public List<EquipmentObject> baitsSet_02 = new List<EquipmentObject>();

	public List<EquipmentObject> equipmentSet_03 = new List<EquipmentObject>((int)EquipmentObject.EquipmentType.COUNT);
	public List<EquipmentObject> baitsSet_03 = new List<EquipmentObject>();

	public List<EquipmentObject> equipmentSet_04 = new List<EquipmentObject>((int)EquipmentObject.EquipmentType.COUNT);
	public List<EquipmentObject> baitsSet_04 = new List<EquipmentObject>();

	public List<EquipmentObject> equipmentSet_05 = new List<EquipmentObject>((int)EquipmentObject.EquipmentType.COUNT);
	public List<EquipmentObject> baitsSet_05 = new List<EquipmentObject>();

	/// <summary>
	/// Item ids indexed by (int)EquipmentType: RefreshStartEquipment equips entry j into set 0 and
	/// IsThisStartEquipment compares against it; an empty entry means no start item for that type.
	/// </summary>
	[Space(10)]
	public List<string> startEquipment = new List<string>();

	/// Parameters for every rod/reel set
	[Serializable]
	public class SetSpecificParameters
	{
		/// <summary>
		/// Active values are read through currentSetSpecificParameters, which is the same object as
		/// the selected set's entry, so changes there stay with that set and are saved under its
		/// postfix.
		/// </summary>
		public float currentFloatWeight;
		public float currentHookSize;
		public float currentFloatDepth = 50f;
	}

	/// <summary>
	/// The list below must hold at least equipmentSetsAmount entries: Awake reads entry 0 and Save,
	/// Load and RefreshStartEquipment index entries 0 to 4.
	/// </summary>
	[Space(10)]
	public EquipmentManager.SetSpecificParameters currentSetSpecificParameters;

	/// Parameters for every rod/reel set
	public List<SetSpecificParameters> setSpecificParameters = new List<SetSpecificParameters>();

	/// Set randomly for every rod
	[Header("Random params set")]
	public List<FishingRod> equipmentFishingRods = new List<FishingRod>();
	/// <summary>
	/// Targets of the ShuffleRods, CalculateRodParams, ShuffleReels and CalculateReelParams
	/// inspector buttons, which overwrite durability, drag and line values in list order.
	/// </summary>
	public List<FishingReel> equipmentFishingReels = new List<FishingReel>();

	public float minFloatDepth = 30;
	public float maxFloatDepth = 250;

	public float currentFloatDepth;
	public float currentFloatWeight;

	[Space(10)]
	public List<float> hookSizesCm = new List<float>();
	public float currentHookSize;

	[HideInInspector]
	public PlayerSettingsMy playerSettings;

	/// <summary>
	/// Fraction of the list price paid back by SellObject; a price of 150 returns 99.
	/// </summary>
	public float sellObjectFactor = 0.66f;

	/// <summary>
	/// One flag per EquipmentType index, raised by EquipmentChanged and cleared by ResetChanged; as
	/// with the set lists, the capacity argument creates no entries.
	/// </summary>
	[Header("Equipment Change")]
	public List<bool> equipmentChanged = new List<bool>((int)EquipmentObject.EquipmentType.COUNT);

	[Header("Producer Names")]
	public List<string> producerNames = new List<string>();

	[Header("Prices")]
	public float globalPriceMultiplier = 1f;
	/// <summary>
	/// Each range holds the price at curve value 0 (x) and at 1 (y) for GetEquipmentPriceAndLevel;
	/// types without a range keep a base price of 1 before the global multiplier.
	/// </summary>
	public Vector2 priceRod = Vector2.one;
	public Vector2 priceIceRod = Vector2.one;
	public Vector2 priceReel = Vector2.one;
	public Vector2 priceLine = Vector2.one;
	public Vector2 priceFloat = Vector2.one;
	public Vector2 priceBait = Vector2.one;
	public Vector2 priceHook = Vector2.one;

	void Awake()
	{
		// Order matters: the set arrays must be filled before ChangeCurrentEquipmentSet(0) reads
		// them, and the DLC loop must run before the lure lists are merged so that DLC lures reach
		// equipmentHooks through those merges.
		equipmentSets[0] = equipmentSet_01;
		equipmentSets[1] = equipmentSet_02;
		equipmentSets[2] = equipmentSet_03;
		equipmentSets[3] = equipmentSet_04;
		equipmentSets[4] = equipmentSet_05;
		baitsSets[0] = baitsSet_01;
		baitsSets[1] = baitsSet_02;
		baitsSets[2] = baitsSet_03;
		baitsSets[3] = baitsSet_04;
		baitsSets[4] = baitsSet_05;

		ChangeCurrentEquipmentSet(0);

		// Rods and reels of every subtype end up in one list each; GetRodId indexes this merged
		// order.
		foreach (EquipmentObject eq in equipmentRodsSpinning) equipmentRods.Add(eq);
		foreach (EquipmentObject eq in equipmentRodsCasting) equipmentRods.Add(eq);
		foreach (EquipmentObject eq in equipmentReelsStandard) equipmentReels.Add(eq);
		foreach (EquipmentObject eq in equipmentReelsLineCounter) equipmentReels.Add(eq);

		foreach (EquipmentObject eq in equipmentRodsGround) equipmentRods.Add(eq);
		foreach (EquipmentObject eq in equipmentReelsGround) equipmentReels.Add(eq);

		foreach (EquipmentObject eq in equipmentRodsFly) equipmentRods.Add(eq);
		foreach (EquipmentObject eq in equipmentReelsFly) equipmentReels.Add(eq);
		foreach (EquipmentObject eq in equipmentLinesFly) equipmentLines.Add(eq);

		foreach (EquipmentObject eq in equipmentDLC_01)
		{
			if (eq.equipmentType == EquipmentObject.EquipmentType.HOOK)
			{
				// With the DLC, lures are routed by their Bait component into the matching lure
				// list; a bait type outside these five cases is added nowhere on this path.
				if (DLCManager.Instance && DLCManager.Instance.IsDLCInstalled(DLCManager.DLC_ID.EQUIPMENT_01))
				{
					switch (eq.prefab.GetComponent<Bait>().baitType)
					{
						case Bait.BaitType.WOBBLER: equipmentWobblers.Add(eq); break;
						case Bait.BaitType.SOFT_BAIT: equipmentSoftBaits.Add(eq); break;
						case Bait.BaitType.SPINNER: equipmentSpinners.Add(eq); break;
						case Bait.BaitType.SPOON: equipmentSpoons.Add(eq); break;
						case Bait.BaitType.FLY: equipmentFlies.Add(eq); break;
					}
				}
				else
				{
					// Without the DLC the item goes straight into equipmentHooks and skips the
					// lure lists.
					equipmentHooks.Add(eq);
				}
			}
		}

		// Hooks/Lure types
		foreach (EquipmentObject eq in equipmentNormalHooks) equipmentHooks.Add(eq);
		foreach (EquipmentObject eq in equipmentWobblers) equipmentHooks.Add(eq);
		foreach (EquipmentObject eq in equipmentSoftBaits) equipmentHooks.Add(eq);
		foreach (EquipmentObject eq in equipmentSpinners) equipmentHooks.Add(eq);
		foreach (EquipmentObject eq in equipmentSpoons) equipmentHooks.Add(eq);
		foreach (EquipmentObject eq in equipmentFlies) equipmentHooks.Add(eq);
	}

	// Use this for initialization
	void Start()
	{
		// Start runs after Awake, so the merged lists from Awake are complete before types are
		// stamped.
		playerSettings = GlobalSettings.Instance.playerSettings;

		// Counted types (rods, ice rods, reels, lines, floats) get hasAmount and a cap of 5, while
		// the other types keep their serialized amount settings. Each type is stamped from the
		// list the item sits in, overriding any serialized value.
		foreach (EquipmentObject eq in equipmentRods)
		{
			eq.equipmentType = EquipmentObject.EquipmentType.ROD;
			eq.hasAmount = true;
			eq.maxAmount = 5;
			eq.Initialize();
		}

		foreach (EquipmentObject eq in equipmentIceRods)
		{
			eq.equipmentType = EquipmentObject.EquipmentType.ICE_ROD;
			eq.hasAmount = true;
			eq.maxAmount = 5;
			eq.Initialize();
		}

		foreach (EquipmentObject eq in equipmentReels)
		{
			eq.equipmentType = EquipmentObject.EquipmentType.REEL;
			eq.hasAmount = true;
			eq.maxAmount = 5;
			eq.Initialize();
		}

		foreach (EquipmentObject eq in equipmentLines)
		{
			eq.equipmentType = EquipmentObject.EquipmentType.LINE;
			eq.hasAmount = true;
			eq.maxAmount = 5;
			eq.Initialize();
		}

		foreach (EquipmentObject eq in equipmentFloats)
		{
			eq.equipmentType = EquipmentObject.EquipmentType.FLOAT;
			eq.hasAmount = true;
			eq.maxAmount = 5;
			eq.Initialize();
		}

		foreach (EquipmentObject eq in equipmentBaits)
		{
			eq.equipmentType = EquipmentObject.EquipmentType.BAIT;
			eq.Initialize();
		}

		foreach (EquipmentObject eq in equipmentHooks)
		{
			eq.equipmentType = EquipmentObject.EquipmentType.HOOK;
			eq.Initialize();
		}

		foreach (EquipmentObject eq in equipmentOther)
		{
			eq.equipmentType = EquipmentObject.EquipmentType.OTHER;
			eq.Initialize();
		}

		foreach (EquipmentObject eq in equipmentBoilies)
		{
			eq.equipmentType = EquipmentObject.EquipmentType.BOILIE;
			eq.Initialize();
		}

		foreach (EquipmentObject eq in equipmentRodStands)
		{
			eq.equipmentType = EquipmentObject.EquipmentType.ROD_STAND;
			eq.Initialize();
		}

		foreach (EquipmentObject eq in equipmentFeeders)
		{
			eq.equipmentType = EquipmentObject.EquipmentType.FEEDER;
			eq.Initialize();
		}

		foreach (EquipmentObject eq in equipmentFeederBaits)
		{
			// Feeder baits are repriced to 66% of their serialized price, rounded, so 50 becomes
			// 33; this runs on every Start, before Initialize.
			eq.price = Mathf.RoundToInt(eq.price * 0.66f);
			eq.equipmentType = EquipmentObject.EquipmentType.FEEDER_BAIT;
			eq.Initialize();
		}

		foreach (EquipmentObject eq in equipmentBiteIndicator)
		{
			eq.equipmentType = EquipmentObject.EquipmentType.BITE_INDICATOR;
			eq.Initialize();
		}

		// Recomputes price and level for the main lists once all types are stamped.
		UpdateAllPriceAndLevel();
	}

	/// <summary>
	/// Maps a broad type to its merged list; any type without a case, such as COUNT, yields null,
	/// which the callers that loop over all types skip.
	/// </summary>
	public List<EquipmentObject> GetEquipmentList(EquipmentObject.EquipmentType type)
	{
		switch (type)
		{
			case EquipmentObject.EquipmentType.ROD: return equipmentRods;
			case EquipmentObject.EquipmentType.ICE_ROD: return equipmentIceRods;
			case EquipmentObject.EquipmentType.REEL: return equipmentReels;
			case EquipmentObject.EquipmentType.LINE: return equipmentLines;
			case EquipmentObject.EquipmentType.FLOAT: return equipmentFloats;
			case EquipmentObject.EquipmentType.BAIT: return equipmentBaits;
			case EquipmentObject.EquipmentType.HOOK: return equipmentHooks;
			case EquipmentObject.EquipmentType.OTHER: return equipmentOther;
			case EquipmentObject.EquipmentType.BOILIE: return equipmentBoilies;
			case EquipmentObject.EquipmentType.ROD_STAND: return equipmentRodStands;
			case EquipmentObject.EquipmentType.FEEDER: return equipmentFeeders;
			case EquipmentObject.EquipmentType.FEEDER_BAIT: return equipmentFeederBaits;
			case EquipmentObject.EquipmentType.BITE_INDICATOR: return equipmentBiteIndicator;
		}
		return null;
	}

	public List<EquipmentObject> GetEquipmentSpecificList(EquipmentTileViewParameters equipmentTileViewParameters)
	{
		return GetEquipmentSpecificList(equipmentTileViewParameters.equipmentType, equipmentTileViewParameters.rodType, equipmentTileViewParameters.reelType, equipmentTileViewParameters.lineType, equipmentTileViewParameters.baitType, equipmentTileViewParameters.allTypes);
	}

	/// <summary>
	/// Resolves a filter to a list. Rods and reels return the merged list when allTypes is set and
	/// their subtype list otherwise, lines ignore lineType, hooks ignore allTypes and use baitType
	/// (SAKURA_DLC_01 returns the raw DLC list), and any other type falls back to GetEquipmentList.
	/// A subtype with no case returns null.
	/// </summary>
	public List<EquipmentObject> GetEquipmentSpecificList(EquipmentObject.EquipmentType type, FishingRod.RodType rodType, FishingReel.ReelType reelType, FishingLine.LineType lineType, Bait.BaitType baitType, bool allTypes)
	{

		if (type == EquipmentObject.EquipmentType.ROD)
		{
			if (allTypes) return GetEquipmentList(type);
			switch (rodType)
			{
				case FishingRod.RodType.SPINNING: return equipmentRodsSpinning;
				case FishingRod.RodType.CASTING: return equipmentRodsCasting;
				case FishingRod.RodType.GROUND: return equipmentRodsGround;
				case FishingRod.RodType.FLY_FISHING: return equipmentRodsFly;
			}
		}
		else if (type == EquipmentObject.EquipmentType.REEL)
		{
			if (allTypes) return GetEquipmentList(type);
			switch (reelType)
			{
				case FishingReel.ReelType.STANDARD: return equipmentReelsStandard;
				case FishingReel.ReelType.LINE_COUNTER: return equipmentReelsLineCounter;
				case FishingReel.ReelType.GROUND: return equipmentReelsGround;
				case FishingReel.ReelType.FLY: return equipmentReelsFly;
			}
		}
		else if (type == EquipmentObject.EquipmentType.LINE)
		{
			return GetEquipmentList(type);
		}
		else if (type == EquipmentObject.EquipmentType.HOOK)
		{
			switch (baitType)
			{
				case Bait.BaitType.HOOK: return equipmentNormalHooks;
				case Bait.BaitType.WOBBLER: return equipmentWobblers;
				case Bait.BaitType.SOFT_BAIT: return equipmentSoftBaits;
				case Bait.BaitType.SPINNER: return equipmentSpinners;
				case Bait.BaitType.SPOON: return equipmentSpoons;
				case Bait.BaitType.FLY: return equipmentFlies;
				case Bait.BaitType.SAKURA_DLC_01: return equipmentDLC_01;
			}
		}
		else
			return GetEquipmentList(type);

		return null;
	}

	/// <summary>
	/// Same mapping as the hook branch above but without the DLC case, which returns null here.
	/// </summary>
	public List<EquipmentObject> GetHooksList(Bait.BaitType type)
	{
		switch (type)
		{
			case Bait.BaitType.HOOK: return equipmentNormalHooks;
			case Bait.BaitType.WOBBLER: return equipmentWobblers;
			case Bait.BaitType.SOFT_BAIT: return equipmentSoftBaits;
			case Bait.BaitType.SPINNER: return equipmentSpinners;
			case Bait.BaitType.SPOON: return equipmentSpoons;
			case Bait.BaitType.FLY: return equipmentFlies;
		}
		return null;
	}

	/// <summary>
	/// Linear search for the first item with this id in the type's list. An empty id returns null
	/// quietly, which Load relies on for empty slots, while an unknown id also logs an error.
	/// </summary>
	public EquipmentObject FindEquipment(EquipmentObject.EquipmentType type, string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}

		List<EquipmentObject> list = GetEquipmentList(type);
		if (list != null)
		{
			foreach (EquipmentObject eq in list)
			{
				if (eq.id == id) return eq;
			}
		}

		Debug.LogError("FindEquipment not found: " + id);

		return null;
	}

	/// <summary>
	/// The subtype argument takes no part in the search: only equipmentOther is searched, by id.
	/// </summary>
	public EquipmentObject FindEquipment(EquipmentObject.EquipmentSubType type, string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}

		foreach (EquipmentObject eq in equipmentOther)
		{
			if (eq.id == id) return eq;
		}

		Debug.LogError("FindEquipment SubType not found: " + id);

		return null;
	}

	/// <summary>
	/// setId -1 targets the active set and 0 to 4 target that loadout. The previous occupant gets
	/// Equip(false) before the new item gets Equip(true), so re-equipping the same item leaves it
	/// equipped.
	/// </summary>
	public void EquipObject(EquipmentObject equipmentObject, int setId = -1, int baitId = -1)
	{
		if (equipmentObject.equipmentType == EquipmentObject.EquipmentType.BAIT)
		{
			List<EquipmentObject> currentBaits = setId == -1 ? this.currentBaits : baitsSets[setId];
			// The free-slot search always scans the active set's bait list, even when setId names
			// another set; the bounds check then uses the target list.
			int availableBaitSlot = baitId == -1 ? GetAvailableBaitSlot() : baitId;
			if (availableBaitSlot < 0 || availableBaitSlot >= currentBaits.Count)
			{
				Debug.LogWarning("No slot ID");
				return;
			}
			currentBaits[availableBaitSlot] = equipmentObject;
		}
		else if (equipmentObject.equipmentType == EquipmentObject.EquipmentType.ROD_STAND || equipmentObject.equipmentType == EquipmentObject.EquipmentType.BOILIE)
		{
			// Rod stands and boilies are shared: the item is placed in every set, releasing
			// whatever each set held.
			for (int i = 0; i < equipmentSets.Length; i++)
			{
				if (equipmentSets[i][(int)equipmentObject.equipmentType] != null)
					equipmentSets[i][(int)equipmentObject.equipmentType].Equip(false);
				equipmentSets[i][(int)equipmentObject.equipmentType] = equipmentObject;
			}
		}
		else
		{
			// Indexing by (int)type requires the set list to already hold a slot for this type,
			// else it throws.
			var currentEquipment = setId == -1 ? this.currentEquipment : equipmentSets[setId];
			if (currentEquipment[(int)equipmentObject.equipmentType] != null)
			{
				currentEquipment[(int)equipmentObject.equipmentType].Equip(false);
			}
			currentEquipment[(int)equipmentObject.equipmentType] = equipmentObject;
		}
		equipmentObject.Equip(true);
	}

	/// <summary>
	/// Mirrors EquipObject. For baits, baitId defaults to slot 0 and the slot is cleared even when
	/// its occupant had no prefab; rod stand and boilie removal ignores setId and clears every set.
	/// </summary>
	public void UnequipObject(EquipmentObject.EquipmentType equipmentType, int setId = -1, int baitId = 0)
	{
		if (equipmentType == EquipmentObject.EquipmentType.BAIT)
		{
			List<EquipmentObject> currentBaits = setId == -1 ? this.currentBaits : baitsSets[setId];
			if (currentBaits[baitId] != null && currentBaits[baitId].prefab != null)
			{
				currentBaits[baitId].Equip(false);
			}
			currentBaits[baitId] = null;
		}
		else if (equipmentType == EquipmentObject.EquipmentType.ROD_STAND || equipmentType == EquipmentObject.EquipmentType.BOILIE)
		{
			for (int i = 0; i < equipmentSets.Length; i++)
			{
				if (equipmentSets[i][(int)equipmentType] != null)
					equipmentSets[i][(int)equipmentType].Equip(false);
				equipmentSets[i][(int)equipmentType] = null;
			}
		}
		else
		{
			var currentEquipment = setId == -1 ? this.currentEquipment : equipmentSets[setId];
			if (currentEquipment[(int)equipmentType] != null)
			{
				currentEquipment[(int)equipmentType].Equip(false);
			}
			currentEquipment[(int)equipmentType] = null;
		}
	}

	/// return -1 if outside of range
	public int GetAvailableBaitSlot()
	{
		// A slot counts as free when it is null or holds an item without a prefab; slots [A, null,
		// B] give 1, and three occupied slots give -1.
		for (int i = 0; i < currentBaits.Count; i++)
		{
			if (currentBaits[i] == null || currentBaits[i].prefab == null)
			{
				return i;
			}
		}

		return -1;
	}

	public bool HasAvailableBaitSlot()
	{
		return GetAvailableBaitSlot() >= 0;
	}

	public bool HasBoilieEquiped()
	{
		// Uses Unity's object-to-bool conversion on the prefab, so a missing or destroyed prefab
		// counts as not equipped.
		return GetCurrentEquipment(EquipmentObject.EquipmentType.BOILIE) != null && GetCurrentEquipment(EquipmentObject.EquipmentType.BOILIE).prefab;
	}

	/// <summary>
	/// Charges the item's current price, marks it bought, then writes both the equipment save and
	/// the player settings.
	/// </summary>
	public void BuyObject(EquipmentObject equipmentObject)
	{
		playerSettings.AddMoney(-equipmentObject.GetCurrentSellPrice());
		equipmentObject.Buy();
		Save();
		playerSettings.Save();
	}

	public void SellObject(EquipmentObject equipmentObject)
	{
		// The refund is the base price times sellObjectFactor, rounded: a price of 150 at 0.66
		// pays 99.
		playerSettings.AddMoney(Mathf.RoundToInt(equipmentObject.price * sellObjectFactor));
		equipmentObject.Sell();
		Save();
		playerSettings.Save();
	}

	public EquipmentObject GetCurrentEquipment(EquipmentObject.EquipmentType equipmentType)
	{
		if (currentEquipment == null)
		{
			Debug.LogError("currentEquipment == null");
			return null;
		}
		// Reads the active set's slot for this type, which must exist.
		return currentEquipment[(int)equipmentType];
	}

	public List<EquipmentObject> GetCurrentEquipmentBaits()
	{
		return currentBaits;
	}

	public void ChangeCurrentEquipmentSet(int setId)
	{
		currentEquipmentSetId = setId;
		// These are reference assignments, so later equips through currentEquipment and
		// currentBaits write straight into the chosen set; setId must be 0 to 4.
		currentEquipment = equipmentSets[setId];
		currentBaits = baitsSets[setId];
		currentSetSpecificParameters = setSpecificParameters[setId];
	}

	public int CountFillets(int fishMoney)
	{
		// Each fillet is valued at 1.3 times the FILLET_01 price, rounded up: with price 100, 260
		// money gives 2 and 261 gives 3.
		return Mathf.CeilToInt(fishMoney / (FindEquipment(EquipmentObject.EquipmentType.OTHER, "FILLET_01").price * 1.3f));
	}

	public void AddFillets(int fishMoney)
	{
		// Same rounding as CountFillets; the result is added to the fillet stock without a cap.
		EquipmentObject filletEquipment = FindEquipment(EquipmentObject.EquipmentType.OTHER, "FILLET_01");
		int fillets = Mathf.CeilToInt(fishMoney / (filletEquipment.price * 1.3f));
		filletEquipment.amount += Mathf.CeilToInt(fillets);
		Debug.Log("Added fillets: " + fillets + " fishMoney: " + fishMoney);
	}

	public void AddYoungFishBait(int size, int amount)
	{
		EquipmentObject bait = null;
		// Sizes 1, 2 and 3 pick the small, medium and large young-fish bait; any other size adds
		// nothing but is still logged.
		if (size == 1)
		{
			bait = FindEquipment(EquipmentObject.EquipmentType.BAIT, "BAIT_YOUNG_FISH_S_01");
		}
		else if (size == 2)
		{
			bait = FindEquipment(EquipmentObject.EquipmentType.BAIT, "BAIT_YOUNG_FISH_M_01");
		}
		else if (size == 3)
		{
			bait = FindEquipment(EquipmentObject.EquipmentType.BAIT, "BAIT_YOUNG_FISH_L_01");
		}

		if (bait != null)
		{
			bait.amount += amount;
		}

		Debug.Log("AddYoungFishBait size:" + size);
	}

	public int GetRodId()
	{
		// Returns the position of the active rod in the merged equipmentRods list, matched by
		// prefab; with no rod or no match it returns 0, the same as the first rod.
		if (GetCurrentEquipment(EquipmentObject.EquipmentType.ROD) != null && GetCurrentEquipment(EquipmentObject.EquipmentType.ROD).prefab)
		{
			for (int i = 0; i < equipmentRods.Count; i++)
			{
				if (equipmentRods[i].prefab == GetCurrentEquipment(EquipmentObject.EquipmentType.ROD).prefab)
				{
					return i;
				}
			}
		}
		return 0;
	}

	[Button]
	public void BuyAll()
	{
		// Inspector helper that walks every type index and marks each item bought, without saving.
		for (int i = 0; i < (int)EquipmentObject.EquipmentType.COUNT; i++)
		{
			var list = GetEquipmentList((EquipmentObject.EquipmentType)i);
			if (list != null)
			{
				for (int j = 0; j < list.Count; j++)
				{
					list[j].Buy();
				}
			}
		}
	}

	[Button]
	public void BuyAllMax()
	{
		// Fills each item to its maxAmount through SetAmount, without saving.
		for (int i = 0; i < (int)EquipmentObject.EquipmentType.COUNT; i++)
		{
			var list = GetEquipmentList((EquipmentObject.EquipmentType)i);
			if (list != null)
			{
				for (int j = 0; j < list.Count; j++)
				{
					list[j].SetAmount(list[j].maxAmount);
				}
			}
		}
	}

	/// <summary>
	/// True if any type has been flagged by EquipmentChanged since the last ResetChanged.
	/// </summary>
	public bool HasAnythingChanged()
	{
		for (int i = 0; i < equipmentChanged.Count; i++)
		{
			if (equipmentChanged[i])
				return true;
		}
		return false;
	}

	public void ResetChanged()
	{
		for (int i = 0; i < equipmentChanged.Count; i++)
		{
			equipmentChanged[i] = false;
		}
	}

	public void EquipmentChanged(EquipmentObject.EquipmentType equipmentType)
	{
		// COUNT serves as a marker for rods, ice rods and lines together. The flag is set from
		// GameController.Instance converted to bool, so it is raised only while that instance
		// evaluates true.
		if (equipmentType == EquipmentObject.EquipmentType.COUNT)
		{
			equipmentChanged[(int)EquipmentObject.EquipmentType.ROD] = GameController.Instance;
			equipmentChanged[(int)EquipmentObject.EquipmentType.ICE_ROD] = GameController.Instance;
			equipmentChanged[(int)EquipmentObject.EquipmentType.LINE] = GameController.Instance;
		}
		else
		{
			equipmentChanged[(int)equipmentType] = GameController.Instance;
		}
	}

	/// <summary>
	/// A negative id means no producer and returns an empty string; other ids must lie inside
	/// producerNames.
	/// </summary>
	public string GetProducerName(int id)
	{
		if (id >= 0) return producerNames[id];
		return string.Empty;
	}

	/// Returns value 0 - 1
	public float CalculateEquipmentDurability()
	{
		return 0;
	}

	[Button]
	public void UpdateAllPriceAndLevel()
	{
		// Recomputes nine lists; rod stands, feeders, feeder baits and bite indicators are not
		// included here.
		foreach (EquipmentObject eq in equipmentRods)
		{
			eq.CalculateValue();
		}
		foreach (EquipmentObject eq in equipmentIceRods)
		{
			eq.CalculateValue();
		}
		foreach (EquipmentObject eq in equipmentReels)
		{
			eq.CalculateValue();
		}
		foreach (EquipmentObject eq in equipmentLines)
		{
			eq.CalculateValue();
		}
		foreach (EquipmentObject eq in equipmentFloats)
		{
			eq.CalculateValue();
		}
		foreach (EquipmentObject eq in equipmentBaits)
		{
			eq.CalculateValue();
		}
		foreach (EquipmentObject eq in equipmentHooks)
		{
			eq.CalculateValue();
		}
		foreach (EquipmentObject eq in equipmentOther)
		{
			eq.CalculateValue();
		}
		foreach (EquipmentObject eq in equipmentBoilies)
		{
			eq.CalculateValue();
		}
	}

	/// <returns> x - price, y - level </returns>
	public Vector2 GetEquipmentPriceAndLevel(EquipmentObject.EquipmentType equipmentType, float value)
	{
		// A negative value returns (-1, -1). Above 1 the item is in a higher tier: 1 is
		// subtracted, and at the end the top price of the rod, reel or line range is added and the
		// level is set one past maxPlayerLevelPrices.
		Vector2 xy = Vector2.one;

		if (value < 0f)
		{
			return -xy;
		}

		bool higherLevel = value > 1f;
		if (higherLevel)
			value -= 1;

		// The 1.5 power makes low values rise slowly, so 0.25 becomes 0.125; Mathf.Lerp clamps its
		// factor to 0..1.
		value = Mathf.Pow(value, 1.5f);

		if (equipmentType == EquipmentObject.EquipmentType.ROD)
		{
			// Example with priceRod (10, 1000): value 0.25 curves to 0.125 and gives 10 + 0.125 *
			// 990 = 133.75 before the multiplier.
			xy.x = Mathf.Lerp(priceRod.x, priceRod.y, value);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.ICE_ROD)
		{
			xy.x = Mathf.Lerp(priceIceRod.x, priceIceRod.y, value);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.REEL)
		{
			xy.x = Mathf.Lerp(priceReel.x, priceReel.y, value);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.LINE)
		{
			xy.x = Mathf.Lerp(priceLine.x, priceLine.y, value);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.FLOAT)
		{
			xy.x = Mathf.Lerp(priceFloat.x, priceFloat.y, value);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.BAIT)
		{
			xy.x = Mathf.Lerp(priceBait.x, priceBait.y, value);
		}
		else if (equipmentType == EquipmentObject.EquipmentType.HOOK)
		{
			xy.x = Mathf.Lerp(priceHook.x, priceHook.y, value);
		}

		xy.x *= globalPriceMultiplier;

		if (equipmentType == EquipmentObject.EquipmentType.REEL)
		{
			// Reels reach a level 20% sooner for the same value; this scaling affects only the
			// level, since the price is already set.
			value *= 1.2f;
		}

		// The level spans 0 to maxPlayerLevelPrices along the curve and is then clamped to
		// 1..maxPlayerLevel; with maxPlayerLevelPrices 20, 0.125 gives 2.5, and a reel gives 3.
		xy.y = Mathf.Lerp(0f, (int)playerSettings.maxPlayerLevelPrices, value);
		xy.y = Mathf.Clamp(xy.y, 1, (int)playerSettings.maxPlayerLevel);

		if (higherLevel)
		{
			if (equipmentType == EquipmentObject.EquipmentType.ROD)
				xy.x += priceRod.y;
			else if (equipmentType == EquipmentObject.EquipmentType.REEL)
				xy.x += priceReel.y;
			else if (equipmentType == EquipmentObject.EquipmentType.LINE)
				xy.x += priceLine.y;
			// Overrides the clamp, and the added top price is not scaled by globalPriceMultiplier:
			// value 1.25 for the rod above yields 133.75 + 1000 = 1133.75 at multiplier 1, and
			// level 21.
			xy.y = (int)playerSettings.maxPlayerLevelPrices + 1f;
		}

		return xy;
	}

	[Button]
	public void CalculateEquipmentCount()
	{
		// Inspector tally of list sizes into equipmentCount.
		equipmentCount = 0;
		equipmentCount += equipmentRods.Count;
		equipmentCount += equipmentIceRods.Count;
		equipmentCount += equipmentReels.Count;
		equipmentCount += equipmentLines.Count;
		equipmentCount += equipmentFloats.Count;
		equipmentCount += equipmentBaits.Count;
		equipmentCount += equipmentOther.Count;
		equipmentCount += equipmentRods.Count;
		equipmentCount += equipmentNormalHooks.Count;
		equipmentCount += equipmentSpinners.Count;
		equipmentCount += equipmentSpoons.Count;
		equipmentCount += equipmentWobblers.Count;
		equipmentCount += equipmentSoftBaits.Count;
	}

	[Button]
	public void CopyRodsToTypes()
	{
		// Sorts the merged rods into the spinning and casting lists by their FishingRod component;
		// entries are appended, so existing contents stay and other rod types are left out.
		for (int i = 0; i < equipmentRods.Count; i++)
		{
			FishingRod.RodType rodType = equipmentRods[i].prefab.GetComponent<FishingRod>().rodType;
			if (rodType == FishingRod.RodType.SPINNING)
			{
				equipmentRodsSpinning.Add(equipmentRods[i]);
			}
			else if (rodType == FishingRod.RodType.CASTING)
			{
				equipmentRodsCasting.Add(equipmentRods[i]);
			}
		}
	}

	[Button]
	public void CopyReelsToTypes()
	{
		// Same for reels, using the FishingReel type; only standard and line-counter reels are
		// copied.
		for (int i = 0; i < equipmentReels.Count; i++)
		{
			FishingReel.ReelType reelType = equipmentReels[i].prefab.GetComponent<FishingReel>().reelType;
			if (reelType == FishingReel.ReelType.STANDARD)
			{
				equipmentReelsStandard.Add(equipmentReels[i]);
			}
			else if (reelType == FishingReel.ReelType.LINE_COUNTER)
			{
				equipmentReelsLineCounter.Add(equipmentReels[i]);
			}
		}
	}

	[Button]
	public void ShuffleRods()
	{
		Utilities.Shuffle(equipmentFishingRods);
	}

	[Button]
	public void CalculateRodParams()
	{
		// Tuning pass over equipmentFishingRods in list order: the base starts at 19, rises 3.4
		// per rod and is jittered by up to ±25% of itself before dividing by 100. The first rod
		// gets 19 ± 4.75, so 0.1425..0.2375, and the second 22.4 ± 5.6, so 0.168..0.28.
		float currentRodValue = 19;
		for (int i = 0; i < equipmentFishingRods.Count; i++)
		{
			float value = currentRodValue;
			float diff = UnityEngine.Random.Range(-1f, 1f);
			diff = diff * currentRodValue * 0.25f;
			equipmentFishingRods[i].durability = Mathf.Clamp01((value + diff) / 100);
			currentRodValue += 3.4f;
		}
		Debug.Log("currentValue: " + currentRodValue);
	}

	[Button]
	public void ShuffleReels()
	{
		Utilities.Shuffle(equipmentFishingReels);
	}

	[Button]
	public void CalculateReelParams()
	{
		// Same scheme for reels with base 22, step 8.5 and divisor 200; the jitter pushes
		// durability and drag steps in opposite directions, since drag uses the value minus the
		// jitter.
		float currentReelValue = 22;
		for (int i = 0; i < equipmentFishingReels.Count; i++)
		{
			float value = currentReelValue;
			float highValue = currentReelValue;

			float diff = UnityEngine.Random.Range(-1f, 1f);
			diff = diff * currentReelValue * 0.25f;
			// durability
			equipmentFishingReels[i].durability = Mathf.Clamp01((value + diff) / 200);
			equipmentFishingReels[i].dragSteps = Mathf.RoundToInt(Mathf.Clamp01((highValue - diff) / 200) * FishingReel.maxDragSteps);
			// Line length ignores the jitter: for the first reel 22/200 = 0.11 lerps 6..30 to
			// 8.64, which rounds to 9 and becomes 90.
			equipmentFishingReels[i].maxLineLength = Mathf.RoundToInt(Mathf.Lerp(6f, 30f, Mathf.Clamp01(currentReelValue / 200))) * 10;
			currentReelValue += 8.5f;
		}
		Debug.Log("currentReelValue: " + currentReelValue);
	}

	public bool CheckMinimumRequiredEquipment()
	{
		// Ice levels need an ice rod and a line, other levels a rod, reel and line; a slot whose
		// item has no prefab counts as empty. GameController.Instance must exist.
		if (GameController.Instance.iceLevel)
		{
			if (GetCurrentEquipment(EquipmentObject.EquipmentType.ICE_ROD) == null || GetCurrentEquipment(EquipmentObject.EquipmentType.ICE_ROD).prefab == null) return false;
			if (GetCurrentEquipment(EquipmentObject.EquipmentType.LINE) == null || GetCurrentEquipment(EquipmentObject.EquipmentType.LINE).prefab == null) return false;
		}
		else
		{
			if (GetCurrentEquipment(EquipmentObject.EquipmentType.ROD) == null || GetCurrentEquipment(EquipmentObject.EquipmentType.ROD).prefab == null) return false;
			if (GetCurrentEquipment(EquipmentObject.EquipmentType.REEL) == null || GetCurrentEquipment(EquipmentObject.EquipmentType.REEL).prefab == null) return false;
			if (GetCurrentEquipment(EquipmentObject.EquipmentType.LINE) == null || GetCurrentEquipment(EquipmentObject.EquipmentType.LINE).prefab == null) return false;
		}
		return true;
	}

	[Button]
	public void TestUnequip()
	{
		// Walks as many type indices as set 0 has slots and unequips each in the active set; the
		// BAIT index clears bait slot 0, and rod stands or boilies are cleared in every set.
		var equip = equipmentSets[0];
		for (int i = 0; i < equip.Count; i++)
		{
			UnequipObject((EquipmentObject.EquipmentType)i);
		}
	}

	[Button]
	public void TestUnequipRod()
	{
		UnequipObject(EquipmentObject.EquipmentType.ROD);
	}

	[Button]
	public void CheckStartEquipment()
	{
		// Only for a player with no experience: if no slot of set 0 holds an item with a prefab,
		// the whole equipment state is Reset, which also saves.
		if (GlobalSettings.Instance.playerSettings.playersExperience > 0)
			return;
		bool sthWrong = true;
		var equip = equipmentSets[0];
		for (int i = 0; i < equip.Count; i++)
		{
			if (equip[i] != null && equip[i].prefab != null)
			{
				sthWrong = false;
				break;
			}
		}
		if (sthWrong)
		{
			Debug.LogError("CheckStartEquipment sthWrong");
			Reset();
		}
	}

	public bool CanBeSold(EquipmentObject equipmentObject)
	{
		return !IsThisStartEquipment(equipmentObject);
	}

	public bool IsThisStartEquipment(EquipmentObject equipmentObject)
	{
		// startEquipment is indexed by type; types past its end have no start item, and start
		// items can never be sold.
		if ((int)equipmentObject.equipmentType >= startEquipment.Count) return false;
		return startEquipment[(int)equipmentObject.equipmentType] == equipmentObject.id;
	}

	public void AddFakeBaits()
	{
		// Reads the start entry at index 6 as a bait id; if the player has none of that bait and
		// less money than its price, one unit is granted.
		var fish = FindEquipment(EquipmentObject.EquipmentType.BAIT, startEquipment[6]);
		if (fish.amount == 0 && (int)playerSettings.playersMoney < fish.price)
		{
			fish.amount = 1;
			Debug.LogError("AddFakeBaits");
		}
	}

	public void Save()
	{
		// Keys are built from item ids across all lists, so two items sharing an id write the same
		// key. Set 0 keys carry no postfix and sets 1 to 4 use 2_ to 5_, so the rod slot of set
		// index 2 is currentEquipment_3_ROD.
		string key = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();
		using (ES2Writer writer = ES2Writer.Create(key))
		{
			for (int i = 0; i < (int)EquipmentObject.EquipmentType.COUNT; i++)
			{
				var list = GetEquipmentList((EquipmentObject.EquipmentType)i);
				if (list != null)
				{
					for (int j = 0; j < list.Count; j++)
					{
						writer.Write(list[j].isBought, list[j].id + "_isBought");
						writer.Write(list[j].amount, list[j].id + "_amount");
					}
				}
			}

			for (int i = 0; i < equipmentSets.Length; i++)
			{
				string setPostFix = i == 0 ? string.Empty : (i + 1) + "_";
				var equipment = equipmentSets[i];
				for (int j = 0; j < equipment.Count; j++)
				{
					// Empty slots are written as an empty string, which Load maps back to an
					// unequip through FindEquipment's quiet null.
					if (equipment[j] != null)
						writer.Write(equipment[j].id, "currentEquipment_" + setPostFix + (EquipmentObject.EquipmentType)j);
					else
						writer.Write(string.Empty, "currentEquipment_" + setPostFix + (EquipmentObject.EquipmentType)j);
				}

				var baits = baitsSets[i];
				for (int j = 0; j < baits.Count; j++)
				{
					if (baits[j] != null)
						writer.Write(baits[j].id, "currentBaits_" + setPostFix + j);
					else
						writer.Write(string.Empty, "currentBaits_" + setPostFix + j);
				}

				// Float parameters put the postfix after the name, so set index 2 uses
				// currentFloatDepth3_.
				writer.Write(setSpecificParameters[i].currentFloatDepth, "currentFloatDepth" + setPostFix);
				writer.Write(setSpecificParameters[i].currentFloatWeight, "currentFloatWeight" + setPostFix);
				writer.Write(setSpecificParameters[i].currentHookSize, "currentHookSize" + setPostFix);
			}

			try
			{
				// A failing write is logged and swallowed, and Save Equipment is still logged
				// afterwards.
				writer.Save();
			}
			catch (System.Exception e)
			{
				Debug.LogException(e, this);
			}
			Debug.Log("Save Equipment");
		}
	}

	public void Load()
	{
		string key = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();
		using (ES2Reader reader = ES2Reader.Create(key))
		{
			for (int i = 0; i < (int)EquipmentObject.EquipmentType.COUNT; i++)
			{
				var list = GetEquipmentList((EquipmentObject.EquipmentType)i);
				if (list != null)
				{
					for (int j = 0; j < list.Count; j++)
					{
						// Missing keys fall back to not bought, and to amount 0 for counted items
						// or -1 for uncounted ones; a counted item saved with a negative amount is
						// raised to 0.
						list[j].isBought = SaveManager.Read(reader, list[j].id + "_isBought", false);
						list[j].amount = SaveManager.Read(reader, list[j].id + "_amount", list[j].hasAmount ? 0 : -1);
						if (list[j].hasAmount && list[j].amount < 0)
							list[j].amount = 0;
						if (list[j].hasAmount && list[j].amount < 0 && list[j].isBought && !list[j].isEquipped)
							list[j].amount = 1;
						// Owned items of the buy-and-equip kind are flagged equipped right away.
						if (list[j].isBought && list[j].IsBuyAndEquip())
							list[j].isEquipped = true;
					}
				}
			}

			for (int i = 0; i < equipmentSets.Length; i++)
			{
				string setPostFix = i == 0 ? string.Empty : (i + 1) + "_";
				var equipment = equipmentSets[i];
				for (int j = 0; j < equipment.Count; j++)
				{
					string equipId = SaveManager.Read(reader, "currentEquipment_" + setPostFix + (EquipmentObject.EquipmentType)j, string.Empty);
					// Equips into set i through EquipObject, so shared rod stands and boilies end
					// with whatever set index 4 saved, since each set's pass places or clears them
					// in all sets.
					EquipmentObject eo = FindEquipment((EquipmentObject.EquipmentType)j, equipId);
					if (eo != null)
					{
						EquipObject(eo, i);
					}
					else
					{
						UnequipObject((EquipmentObject.EquipmentType)j, i);
					}
				}

				var baits = baitsSets[i];
				for (int j = 0; j < baits.Count; j++)
				{
					string currentBait = SaveManager.Read(reader, "currentBaits_" + setPostFix + j, string.Empty);
					EquipmentObject eo = FindEquipment(EquipmentObject.EquipmentType.BAIT, currentBait);
					// An empty id, or one FindEquipment cannot match, clears the slot instead.
					if (eo != null && currentBait != string.Empty)
					{
						EquipObject(eo, i, j);
					}
					else
					{
						UnequipObject(EquipmentObject.EquipmentType.BAIT, i, j);
					}
				}

				// Defaults for sets with no saved values: depth 50, float weight 2, hook size 0.
				setSpecificParameters[i].currentFloatDepth = SaveManager.Read(reader, "currentFloatDepth" + setPostFix, 50f);
				setSpecificParameters[i].currentFloatWeight = SaveManager.Read(reader, "currentFloatWeight" + setPostFix, 2f);
				setSpecificParameters[i].currentHookSize = SaveManager.Read(reader, "currentHookSize" + setPostFix, 0f);
			}
		}
		// Set 0 is made active again after loading, whatever set was active before.
		AddFakeBaits();
		ChangeCurrentEquipmentSet(0);
		Debug.Log("Load Equipment");
	}

	public void Reset()
	{
		// Reset is skipped entirely on the ARCADE platform.
		if (GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE)
			return;

		for (int i = 0; i < (int)EquipmentObject.EquipmentType.COUNT; i++)
		{
			var list = GetEquipmentList((EquipmentObject.EquipmentType)i);
			if (list != null)
			{
				for (int j = 0; j < list.Count; j++)
				{
					// Ownership returns to each item's isBoughtAtStart and nothing stays equipped;
					// float weights get 2 units, counted items 0 and uncounted items -1.
					list[j].isBought = list[j].isBoughtAtStart;
					list[j].isEquipped = false;
					if (list[j].equipmentSubType == EquipmentObject.EquipmentSubType.FLOAT_WEIGHT)
						list[j].amount = 2;
					else
						list[j].amount = list[j].hasAmount ? 0 : -1;
				}
			}
		}

		// This hook is granted as bought with one unit after every reset, so FindEquipment must
		// find it.
		EquipmentObject featherHook = FindEquipment(EquipmentObject.EquipmentType.HOOK, "HOOK_GNOME_MIKADO_01");
		featherHook.isBought = true;
		featherHook.amount = 1;

		RefreshStartEquipment();

		Debug.Log("Reset Equipment");

		// Saves last so that the reset state replaces the profile's stored data.
		Save();
	}

	public void RefreshStartEquipment()
	{
		// Clears every bait slot in all five sets, then for each type grants the start item and
		// equips it only in set 0; the other sets get that type unequipped.
		for (int i = 0; i < equipmentSets.Length; i++)
		{
			string setPostFix = i == 0 ? string.Empty : (i + 1) + "_";
			var baits = baitsSets[i];
			for (int j = 0; j < baits.Count; j++)
			{
				UnequipObject(EquipmentObject.EquipmentType.BAIT, i, j);
			}

			var equipment = equipmentSets[i];
			for (int j = 0; j < equipment.Count; j++)
			{
				EquipmentObject eo = FindEquipment((EquipmentObject.EquipmentType)j, startEquipment[j]);
				if (eo != null)
				{
					// Reels and lines get an amount (1 and 30) instead of being marked bought;
					// other start items are marked bought.
					if (j == (int)EquipmentObject.EquipmentType.REEL)
						eo.amount = 1;
					else if (j == (int)EquipmentObject.EquipmentType.LINE)
						eo.amount = 30;
					else
						eo.isBought = true;
				}
				else if (!string.IsNullOrEmpty(startEquipment[j]))
				{
					Debug.LogError("StartEquipment not found: " + startEquipment[j]);
				}

				// For rod stands and boilies, which are shared, the unequip calls for sets 1 to 4
				// also clear the placement made for set 0.
				if (eo != null && i == 0)
				{
					EquipObject(eo, 0);
				}
				else
				{
					UnequipObject((EquipmentObject.EquipmentType)j, i);
				}
			}

			// Every set restarts with depth 50 and hook size 3.
			setSpecificParameters[i].currentFloatDepth = 50;
			setSpecificParameters[i].currentFloatWeight = 2; // 7g
			setSpecificParameters[i].currentHookSize = 3;
		}
	}
}
