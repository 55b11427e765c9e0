/*
 * Holds one shop and inventory equipment entry: catalogue data (price, level, producer), ownership
 * state (bought, equipped, stack amount) and a list of display rows describing the item.
 * Initialize reads components from the prefab and fills `parameters` with translated name/value
 * rows, one layout per equipment type. It either appends new rows or, when `refresh` is true,
 * rewrites rows already in the list at fixed positions, so a non-refresh call must have built the
 * list first. CalculateValue turns prefab stats into a normalized value that the equipment manager
 * maps to price and level. Buy, SetAmount, Sell and Equip only flip ownership flags and the stack
 * count.
 */
using UnityEngine;
using BitStrap;
using System.Collections.Generic;

[System.Serializable]
public class EquipmentObject
{
    #region ENUMS
	public enum EquipmentType
    {
        /// <summary>
        /// COUNT sits last, so its integer value (13) equals the number of kinds listed before it.
        /// </summary>
        ROD, ICE_ROD, REEL, LINE, FLOAT, HOOK, BAIT, OTHER, BOILIE, ROD_STAND, FEEDER, FEEDER_BAIT, BITE_INDICATOR, COUNT
    }
    public enum EquipmentSubType
    {
        /// <summary>
        /// Only read together with OTHER here: FISHING_NET and DRILLER make IsBuyAndEquip true, and
        /// FLOAT_WEIGHT gets its own mass row in Initialize and its own branch in CalculateValue.
        /// </summary>
        FILLET, FILLET_FRIED, BEER, DRILLER, FISHING_NET, GAS_STOVE, FLOAT_WEIGHT
    }
    #endregion ENUMS
    #region CLASSES
	[System.Serializable]
    public class Parameter
    {
        public enum ParameterType
        {
            STRING, INT, FLOAT, BOOL
        }

        /// <summary>
        /// Defaults to STRING, the first enum member, so a row created without setting `type` is
        /// treated as a string row.
        /// </summary>
        public ParameterType type;
        public string parameterName = "EQUIPMENT/PARAMETER_TEST_NAME";
        public string parameterString = "EQUIPMENT/PARAMETER_TEST_VALUE";
        public int parameterInt = 1;
        public float parameterFloat = 1f;
        public bool parameterBool = true;
        /// <summary>
        /// Initialize clears this for the padding row of fly reels and for the float's weight row;
        /// those rows still keep their index in the list.
        /// </summary>
        public bool isVisible = true;
    }
    #endregion CLASSES

    public string id = string.Empty;
    public GameObject prefab;
    public Sprite icon;
	/// <summary>
	/// Replaced by CalculateValue whenever it computes a non-negative value; GetCurrentSellPrice
	/// passes it through the player settings' money adjustment.
	/// </summary>
	public int price = 100;

    /// <summary>
    /// Filled by Initialize from producerId through the equipment manager, and used as the prefix
    /// in GetFullName.
    /// </summary>
    [BitStrap.ReadOnly]
    public string producerName = string.Empty;
    public int producerId = 0;
    public Sprite producerIcon;

    public string equipmentName = string.Empty;
    /// <summary>
    /// When non-empty this translation key wins over producerName + equipmentName in GetFullName.
    /// </summary>
    public string equipmentTranslateName = string.Empty;
    /// <summary>
    /// Overwritten by CalculateValue together with price.
    /// </summary>
    public int level = 1;
    public string description = "EQUIPMENT/TEST_DESCRIPTION";

    public bool isBoughtAtStart;
    public bool isBought;
    public bool isEquipped;
    public bool canBeSold = true;
    public bool isAvailable = true;
    [HideInInspector]
    public bool isInDemo;
    public bool onlyCheat;
    [HideInInspector]
    public bool onlyBeta;

    /// <summary>
    /// Marks a stackable item: Buy and SetAmount change `amount` only when this is set, and Sell
    /// decrements instead of unbuying while amount &gt; 0.
    /// </summary>
    public bool hasAmount;
    /// <summary>
    /// Starts at -1, so the first Buy on a stackable item brings it to 0, and a second Buy brings
    /// it to 1.
    /// </summary>
    public int amount = -1;
    public int maxAmount = 99;

    public EquipmentType equipmentType;
    public EquipmentSubType equipmentSubType;

    /// <summary>
    /// Recomputed at the end of Initialize: with an empty fromDLC it copies isAvailable, otherwise
    /// it is true when any listed DLC is installed.
    /// </summary>
    public bool isAvailableFromDLCs = true;
    public List<DLCManager.DLC_ID> fromDLC = new List<DLCManager.DLC_ID>();
    public List<Parameter> parameters = new List<Parameter>();

	/// <summary>
	/// Hook sizes. Initialize(false) adds 1 to each entry in place, and those shifted values then
	/// index the fish weight tables and feed the average in CalculateValue.
	/// </summary>
	public List<float> sizes = new List<float>();
    
    public void Awake()
    {
    }
    
    public int GetCurrentSellPrice()
    {
        return GlobalSettings.Instance.playerSettings.GetMoneyUpdated(price);
    }

    /// <summary>
    /// Each type branch writes rows in a fixed order, so with refresh == true the same index always
    /// maps to the same row. Refreshing after the equipment type or prefab changes would index rows
    /// built for a different layout.
    /// </summary>
    public void Initialize(bool refresh = false)
    {
        // Without a GlobalSettings instance the producer lookup is skipped and producerName keeps
        // its old value.
        if (GlobalSettings.Instance)
        {
            producerName = GlobalSettings.Instance.equipmentManager.GetProducerName(producerId);
        }

        // `parameter` is reused for every row; parameterIndex is only advanced in the REEL branch,
        // where the fly reel's missing size row shifts later positions.
        Parameter parameter = null;
        int parameterIndex = 0;
        // ICE_ROD shares the first three rows with ROD (type, durability, length) and then adds
        // three rows taken from its mounted reel.
        if(equipmentType == EquipmentType.ROD || equipmentType == EquipmentType.ICE_ROD)
		{
            FishingRod rod = prefab.GetComponent<FishingRod>();
            // Must run before weightDurability is read in the durability row below.
            rod.CalculateWeightDurability();

            // On refresh the existing row at index 0 is rewritten in place; otherwise a new row is
            // built and appended after its fields are set.
            parameter = refresh ? parameters[0] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/TYPE"); parameter.type = Parameter.ParameterType.STRING;
            // A rod type not matched in this chain leaves parameterString as it was: the
            // placeholder text on a new row, or the previous value on refresh.
            if (rod.rodType == FishingRod.RodType.CASTING) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/ROD_CASTING");
            else if (rod.rodType == FishingRod.RodType.FLY_FISHING) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/ROD_FLY");
            else if (rod.rodType == FishingRod.RodType.GROUND) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/ROD_FEEDER");
            else if (rod.rodType == FishingRod.RodType.ICE_FISHING) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/ROD_ICE");
            else if(rod.rodType == FishingRod.RodType.SPINNING) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/ROD_SPINNING");
            else if(rod.rodType == FishingRod.RodType.BAT) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/ROD_BAT");
            if (!refresh) parameters.Add(parameter);

            parameter = refresh ? parameters[1] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/DURABILITY"); parameter.type = Parameter.ParameterType.STRING;
            parameter.parameterString = UtilitiesUnits.GetWeightString(rod.weightDurability);
            if (!refresh) parameters.Add(parameter);

            parameter = refresh ? parameters[2] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/LENGTH"); parameter.type = Parameter.ParameterType.STRING;
            int length = rod.lengthSimple;
            // Non-ice rods show 75% of lengthSimple rounded to the nearest 10, e.g. 270 → 270 ×
            // 0.75 / 10 = 20.25 → 20 → 200; ice rods show lengthSimple unchanged.
            if(equipmentType != EquipmentType.ICE_ROD)
                length = Mathf.RoundToInt((float)rod.lengthSimple * 0.75f / 10f) * 10;
            // Imperial display keeps one decimal, metric shows none.
            parameter.parameterString = UtilitiesUnits.GetLengthCmString(length, GlobalSettings.Instance.playerSettings.imperialUnits ? "F1" : "F0");
            if (!refresh) parameters.Add(parameter);

            if (equipmentType == EquipmentType.ICE_ROD)
            {
                FishingReel reel = rod.mountedReel.GetComponent<FishingReel>();
                // Computes maxDragWeight, which the next row displays.
                reel.CalculateDragWeight();

                parameter = refresh ? parameters[3] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/DURABILITY") + ": " + Utilities.GetTranslation("EQUIPMENT/REEL"); parameter.type = Parameter.ParameterType.STRING;
                parameter.parameterString = UtilitiesUnits.GetWeightString(reel.maxDragWeight);
                if (!refresh) parameters.Add(parameter);

                parameter = refresh ? parameters[4] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/DRAG_PRECISION"); parameter.type = Parameter.ParameterType.STRING;
                // Shown as a fraction of 10, e.g. dragSteps 7 gives "7/10".
                parameter.parameterString = reel.dragSteps.ToString() + "/" + 10;
                if (!refresh) parameters.Add(parameter);

                parameter = refresh ? parameters[5] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/LINE_CAPACITY"); parameter.type = Parameter.ParameterType.STRING;
                parameter.parameterString = UtilitiesUnits.GetLengthString(reel.maxLineLength);
                if (!refresh) parameters.Add(parameter);
            }
		}
        if(equipmentType == EquipmentType.REEL)
        {
            FishingReel reel = prefab.GetComponent<FishingReel>();
            // Clamps the prefab component itself, so both the displayed "n/10" and
            // CalculateDragWeight use at most 10 steps.
            if (reel.dragSteps > 10)
                reel.dragSteps = 10;
            reel.CalculateDragWeight();

            // parameterIndex++ hands out rows in the order they were first appended, so refresh
            // finds each row wherever the fly reel layout put it.
            parameter = refresh ? parameters[parameterIndex++] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/TYPE"); parameter.type = Parameter.ParameterType.STRING;
            if (reel.reelType == FishingReel.ReelType.STANDARD) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/REEL_SPINNING");
            else if (reel.reelType == FishingReel.ReelType.LINE_COUNTER) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/REEL_LINE_COUNTER");
            else if (reel.reelType == FishingReel.ReelType.GROUND) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/REEL_GROUND");
            else if (reel.reelType == FishingReel.ReelType.FLY) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/REEL_FLY");
            if (!refresh) parameters.Add(parameter);

            // Fly reels get no size row, so their durability row is at index 1 instead of 2.
            if (reel.reelType != FishingReel.ReelType.FLY)
            {
                parameter = refresh ? parameters[parameterIndex++] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/SIZE"); parameter.type = Parameter.ParameterType.INT;
                parameter.parameterInt = reel.reelSize;
                if (!refresh) parameters.Add(parameter);
            }

            parameter = refresh ? parameters[parameterIndex++] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/DURABILITY"); parameter.type = Parameter.ParameterType.STRING;
            parameter.parameterString = UtilitiesUnits.GetWeightString(reel.maxDragWeight);
            if (!refresh) parameters.Add(parameter);

            parameter = refresh ? parameters[parameterIndex++] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/DRAG_PRECISION"); parameter.type = Parameter.ParameterType.STRING;
            parameter.parameterString = reel.dragSteps.ToString() + "/" + 10;
            if (!refresh) parameters.Add(parameter);

            parameter = refresh ? parameters[parameterIndex++] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/LINE_CAPACITY"); parameter.type = Parameter.ParameterType.STRING;
            parameter.parameterString = UtilitiesUnits.GetLengthString(reel.maxLineLength);
            if (!refresh) parameters.Add(parameter);

            // Fly reels append one hidden empty row so they also end with five rows, as other
            // reels do (type, size, durability, drag, capacity). isVisible can be cleared after
            // Add because the list holds a reference to the same object.
            if (reel.reelType == FishingReel.ReelType.FLY)
            {
                parameter = refresh ? parameters[parameterIndex++] : new Parameter();
                if (!refresh) parameters.Add(parameter);
                parameter.isVisible = false;
            }
        }
        if(equipmentType == EquipmentType.LINE)
        {
            FishingLine line = prefab.GetComponent<FishingLine>();
            // Must precede reading weightDurability; the value is shown with two decimals.
            line.CalculateWeightDurability();

            parameter = refresh ? parameters[0] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/DURABILITY"); parameter.type = Parameter.ParameterType.STRING;
            parameter.parameterString = UtilitiesUnits.GetWeightString(line.weightDurability,"F2");
            if (!refresh) parameters.Add(parameter);

            // Refreshes `thikness` before the thickness row reads it; the row shows millimetres
            // with two decimals.
            line.UpdateThickness();
            parameter = refresh ? parameters[1] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/THICKNESS"); parameter.type = Parameter.ParameterType.STRING;
            parameter.parameterString = UtilitiesUnits.GetLengthMMString(line.thikness, 2);
            if (!refresh) parameters.Add(parameter);

            parameter = refresh ? parameters[2] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/TYPE"); parameter.type = Parameter.ParameterType.STRING;
            if (line.lineType == FishingLine.LineType.MONOFILAMENT) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/LINE_MONOFILAMENT");
            else if(line.lineType == FishingLine.LineType.BRAID) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/LINE_BRAID");
            else if (line.lineType == FishingLine.LineType.FLUORO) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/LINE_FLUORO");
            else if (line.lineType == FishingLine.LineType.FLY)
            {
                if (line.flyLineType == FishingLine.FlyLineType.FLOATING)
                    parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/LINE_FLY_FLOATING");
                else if (line.flyLineType == FishingLine.FlyLineType.SINKING)
                    parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/LINE_FLY_SINKING");
                else if (line.flyLineType == FishingLine.FlyLineType.SINK_TIP)
                    parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/LINE_FLY_SINK_TIP");
            }
            if (!refresh) parameters.Add(parameter);
        }
        if(equipmentType == EquipmentType.HOOK)
        {
            Bait bait = prefab.GetComponent<Bait>();

            // Row 0 lists every hook size, separated by commas.
            parameter = refresh ? parameters[0] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/SIZE"); parameter.type = Parameter.ParameterType.STRING;
            parameter.parameterString = string.Empty;  
            for (int i = 0; i < sizes.Count; i++)
            {
                // Only the first, non-refresh call shifts each size up by 1, so refreshes do not
                // shift them again; e.g. stored {0, 2} becomes {1, 3} and is shown as the hook
                // size strings for 1 and 3.
                if(!refresh)
                    sizes[i]++;//Fish hook size start by 1
                parameter.parameterString += UtilitiesUnits.GetHookSizeString((int)sizes[i]);
                if (i < sizes.Count - 1)
                    parameter.parameterString += ", ";
            }
            if (!refresh) parameters.Add(parameter);

            // Row 1 depends on the bait type: a plain hook shows how many bait parts it holds
            // (INT), any lure shows its kind (STRING).
            if (bait.baitType == Bait.BaitType.HOOK)
            {
                parameter = refresh ? parameters[1] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/MAX_BAITS"); parameter.type = Parameter.ParameterType.INT;
                parameter.parameterInt = bait.baitPartsMax;
                if (!refresh) parameters.Add(parameter);
            }
            else
            {
                parameter = refresh ? parameters[1] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/TYPE"); parameter.type = Parameter.ParameterType.STRING;
                if (bait.baitType == Bait.BaitType.WOBBLER) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/BAIT_WOBBLER");
                else if (bait.baitType == Bait.BaitType.SOFT_BAIT) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/BAIT_SOFT_BAIT");
                else if (bait.baitType == Bait.BaitType.SPINNER) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/BAIT_SPINNER");
                else if (bait.baitType == Bait.BaitType.SPOON) parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/BAIT_SPOON");
                else if (bait.baitType == Bait.BaitType.FLY)
                {
                    // Flies are labelled by fly type; a bait type not matched here keeps the row's
                    // previous text.
                    if (bait.flyType == Bait.FlyType.DRY)
                        parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/FLY_DRY");
                    else if (bait.flyType == Bait.FlyType.WET)
                        parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/FLY_WET");
                    else if (bait.flyType == Bait.FlyType.NYMPH)
                        parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/FLY_NYMPH");
                    else if (bait.flyType == Bait.FlyType.STREAMER)
                        parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/FLY_STREAMER");
                }
                if (!refresh) parameters.Add(parameter);
            }

            // In casual mode a third row shows the fish weight range the item suits, looked up by
            // its first and last size.
            if (GlobalSettings.Instance.playerSettings.IsCasual())
            {
                FishManager fishManager = GlobalSettings.Instance.fishManager;
                Vector2 weightFrom = Vector2.one;
                Vector2 weightTo = Vector2.one;
                // With no sizes no range row is created, and on this path an existing third row is
                // left as it is.
                if (sizes.Count > 0)
                {
                    if (bait.baitType == Bait.BaitType.HOOK)
                    {
                        // The range runs from the x of the first size's entry to the y of the last
                        // size's entry; hooks, flies and other lures each use their own table.
                        weightFrom = fishManager.hookToFishWeight[(int)sizes[0]];
                        weightTo = fishManager.hookToFishWeight[(int)sizes[sizes.Count - 1]];
                    }
                    else if (bait.baitType == Bait.BaitType.FLY)
                    {
                        weightFrom = fishManager.flyToFishWeight[(int)sizes[0]];
                        weightTo = fishManager.flyToFishWeight[(int)sizes[sizes.Count - 1]];
                    }
                    else
                    {
                        weightFrom = fishManager.lureToFishWeight[(int)sizes[0]];
                        weightTo = fishManager.lureToFishWeight[(int)sizes[sizes.Count - 1]];
                    }
                    string weightString = UtilitiesUnits.GetWeightString(weightFrom.x) + " - " + UtilitiesUnits.GetWeightString(weightTo.y);

                    // Reuses row 2 only when it exists; the Contains check appends a new row only
                    // once. This also covers switching to casual after the row was removed.
                    parameter = refresh && parameters.Count > 2 ? parameters[2] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/HOOK_TO_WEIGHT"); parameter.type = Parameter.ParameterType.STRING;
                    parameter.parameterString = weightString;
                    if (!parameters.Contains(parameter)) parameters.Add(parameter);
                }
            }
            else if (parameters.Count > 2)
            {
                parameters.RemoveAt(2);
            }
        }
        else if (equipmentType == EquipmentType.BAIT)
        {
            // BAIT items get no parameter rows.
            BaitPart baitPart = prefab.GetComponent<BaitPart>();
        }
        else if(equipmentType == EquipmentType.FLOAT)
        {
            FishingFloat component = prefab.GetComponent<FishingFloat>();

            // Floats get three rows: length, optimal load and a hidden real mass row.
            parameter = refresh ? parameters[0] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/LENGTH"); parameter.type = Parameter.ParameterType.STRING;
            parameter.parameterString = UtilitiesUnits.GetLengthCmString(component.length);
            if (!refresh) parameters.Add(parameter);

            parameter = refresh ? parameters[1] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/OPTIMAL_WEIGHT"); parameter.type = Parameter.ParameterType.STRING;

            // Shows the load in whole grams, and in imperial mode appends the converted weight in
            // brackets, e.g. 4.6 g → "5 grams (…)".
            parameter.parameterString = Mathf.RoundToInt(component.optimalBurden) + " " + Utilities.GetTranslation("UNITS/GRAMS");
            if (GlobalSettings.Instance.playerSettings.imperialUnits)
                parameter.parameterString += " (" + UtilitiesUnits.GetWeightGramString(Mathf.RoundToInt(component.optimalBurden)) + ")";
            if (!refresh) parameters.Add(parameter);

            parameter = refresh ? parameters[2] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/WEIGHT"); parameter.type = Parameter.ParameterType.STRING;
            parameter.parameterString = UtilitiesUnits.GetWeightGramString(component.realMass);
            if (!refresh) parameters.Add(parameter);
            // The mass row stays at index 2 but is hidden.
            parameter.isVisible = false;
        }
        else if (equipmentType == EquipmentType.ROD_STAND)
        {
            RodStand rodStand = prefab.GetComponent<RodStand>();

            // Boat stands show a category label instead of the number of rod places.
            parameter = refresh ? parameters[0] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("GUI/BTN_RODS");
            if (rodStand.isBoatStand)
            {
                parameter.type = Parameter.ParameterType.STRING;
                parameter.parameterString = Utilities.GetTranslation("EDITOR/CATEGORY_BOATS");
            }
            else
            {
                parameter.type = Parameter.ParameterType.INT;
                parameter.parameterInt = rodStand.rodPlaces.Count;
            }
            if (!refresh) parameters.Add(parameter);

            parameter = refresh ? parameters[1] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/ELECTRONIC_INDICATOR"); parameter.type = Parameter.ParameterType.STRING;
            // Only horizontal stands report support for the electronic indicator.
            if (rodStand.isHorizontal)
                parameter.parameterString = Utilities.GetTranslation("GUI/BTN_YES");
            else
                parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/CANT_BE_USED");
            if (!refresh) parameters.Add(parameter);

            parameter = refresh ? parameters[2] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/PLACEMENT"); parameter.type = Parameter.ParameterType.STRING;
            // Boat stands go on any boat, stands marked onlyOnTerrain only on ground, and all
            // others on ground or piers.
            if (rodStand.isBoatStand)
                parameter.parameterString = Utilities.GetTranslation("All Boats");
            else if (rodStand.onlyOnTerrain)
                parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/GROUND");
            else
                parameter.parameterString = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/GROUND_PIERS");
            if (!refresh) parameters.Add(parameter);
        }
        else if(equipmentType == EquipmentType.BITE_INDICATOR)
        {
            BiteIndicator indicator = prefab.GetComponent<BiteIndicator>();

            parameter = refresh ? parameters[0] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/VOLUME"); parameter.type = Parameter.ParameterType.STRING;
            // Bells map to medium volume and electronic indicators to high; any other type keeps
            // the row's previous text.
            if (indicator.indicatorType == BiteIndicator.IndicatorType.BELL)
                parameter.parameterString = Utilities.GetTranslation("GUI/QUALITY_MEDIUM");
            else if (indicator.indicatorType == BiteIndicator.IndicatorType.ELECTRONIC)
                parameter.parameterString = Utilities.GetTranslation("GUI/QUALITY_HIGH");
            if (!refresh) parameters.Add(parameter);
        }
        else if (equipmentType == EquipmentType.FEEDER)
        {
            Feeder feeder = prefab.GetComponent<Feeder>();

            parameter = refresh ? parameters[0] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/DURATION"); parameter.type = Parameter.ParameterType.STRING;
            // Weight-only feeders show "-" for both rows. Otherwise duration is seconds truncated
            // to whole minutes, e.g. 150 s → 2.5 → 2 minutes.
            if (feeder.feederType == Feeder.FeederType.WEIGHT)
                parameter.parameterString = "-";
            else
                parameter.parameterString = string.Empty + (int)(feeder.duration/60f) + " " + Utilities.GetTranslation("UNITS/MINUTES");
            if (!refresh) parameters.Add(parameter);

            parameter = refresh ? parameters[1] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/EFFECTIVENESS"); parameter.type = Parameter.ParameterType.STRING;
            if (feeder.feederType == Feeder.FeederType.WEIGHT)
                parameter.parameterString = "-";
            else
                parameter.parameterString = string.Empty + Mathf.RoundToInt(feeder.multiplier * 100) + " %";
            if (!refresh) parameters.Add(parameter);
        }
        else if (equipmentType == EquipmentType.OTHER && equipmentSubType == EquipmentSubType.FLOAT_WEIGHT)
        {
            FloatWeight floatWeight = prefab.GetComponent<FloatWeight>();
            parameter = refresh ? parameters[0] : new Parameter(); parameter.parameterName = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/MASS"); parameter.type = Parameter.ParameterType.STRING;
            // Mass is shown in grams with one decimal, plus the converted weight in brackets when
            // imperial units are on.
            parameter.parameterString = floatWeight.weight.ToString("F1") + " " + Utilities.GetTranslation("UNITS/GRAMS");
            if (GlobalSettings.Instance.playerSettings.imperialUnits)
                parameter.parameterString += " (" + UtilitiesUnits.GetWeightGramString(floatWeight.weight) + ")";
            if (!refresh) parameters.Add(parameter);
        }

        if (fromDLC.Count > 0)
        {
            isAvailableFromDLCs = DLCManager.Instance.IsAnyDLCInstalled(fromDLC);
        }
        else
        {
            isAvailableFromDLCs = isAvailable;
        }
    }

	/// <summary>
	/// Computes a type-specific value and passes it to the equipment manager for price and level.
	/// Types without a branch here (and FLOAT_WEIGHT, whose branch sets nothing) leave value at -1,
	/// so their price and level stay unchanged. HOOK uses `sizes` as Initialize left them.
	/// </summary>
	public void CalculateValue()
    {
        float value = -1f;
        if(equipmentType == EquipmentType.ROD)
		{
			FishingRod rod = prefab.GetComponent<FishingRod>();
            value = rod.durability;
		}
        else if (equipmentType == EquipmentType.ICE_ROD)
        {
            FishingRod rod = prefab.GetComponent<FishingRod>();
            FishingReel reel = rod.mountedReel;
            // The four weights 1.5 + 1.7 + 0.3 + 0.8 add up to 4.3, so the division yields their
            // weighted average; e.g. a line capacity of 85 gives InverseLerp(50, 120) = 0.5 → 0.4
            // before dividing.
            value = rod.durability * 1.5f;
            value += reel.durability * 1.7f;
            value += ((float)reel.dragSteps + 1f) / (float)FishingReel.maxDragSteps * 0.3f;
            value += Mathf.InverseLerp(50f, 120f, reel.maxLineLength) * 0.8f;
            value /= 4.3f;

            //Ice fishing kits with rod + reel + line + hook cost more that the same kits with rod + reel + line. 
            value *= 1.2f;
        }
        else if (equipmentType == EquipmentType.REEL)
        {
            FishingReel reel = prefab.GetComponent<FishingReel>();
            // Weights 1.7 + 0.3 + 0.8 add up to 2.8, the divisor below; capacity is scaled over
            // 60–350, so 205 contributes 0.5 × 0.8 = 0.4.
            value = reel.durability * 1.7f;
            value += ((float)reel.dragSteps + 1f) / (float)FishingReel.maxDragSteps * 0.3f;
            value += Mathf.InverseLerp(60f, 350f, reel.maxLineLength) * 0.8f;
            value /= 2.8f;
        }
        else if (equipmentType == EquipmentType.LINE)
        {
            FishingLine line = prefab.GetComponent<FishingLine>();
            value = line.durability;
        }
        else if (equipmentType == EquipmentType.HOOK)
        {
            Bait bait = prefab.GetComponent<Bait>();
            // E.g. an average size of 9 gives 0.5. A plain hook with baitPartsMax 3 adds 1 to
            // reach 1.5, is halved to 0.75, and is then scaled by valueMultiplier.
            value = Utilities.GetAverage(sizes) / 18f;
            if (bait.baitType == Bait.BaitType.HOOK)
            {
                value += bait.baitPartsMax / 3f;
                value *= 0.5f; //All hooks should be less valuable than baits. Addicional is for baitPartsMax = 3
            }
            value *= bait.valueMultiplier;
        }
        else if (equipmentType == EquipmentType.BAIT)
        {
            BaitPart baitPart = prefab.GetComponent<BaitPart>();
            // A bait part's value is its priceFactor scaled by 0.65.
            value = baitPart.priceFactor;
            value *= 0.65f;
        }
        else if (equipmentType == EquipmentType.FLOAT)
        {
            FishingFloat fl = prefab.GetComponent<FishingFloat>();
            // Optimal load over 30 g, e.g. 15 g → 0.5.
            value = fl.optimalBurden / (float)30;
        }
        else if (equipmentType == EquipmentType.OTHER && equipmentSubType == EquipmentSubType.FLOAT_WEIGHT)
        {
            FloatWeight floatWeight = prefab.GetComponent<FloatWeight>();
        }

        // ROD, REEL and LINE pass through unclamped; every other type is limited to [-1, 1], e.g.
        // an ice rod at 1.3 becomes 1.
        if(equipmentType != EquipmentType.ROD && equipmentType != EquipmentType.REEL && equipmentType != EquipmentType.LINE)
            value = Mathf.Clamp(value, -1, 1);

        Vector2 priceAndLevel = GlobalSettings.Instance.equipmentManager.GetEquipmentPriceAndLevel(equipmentType, value);
        // A negative value (the -1 default) leaves price and level as they were.
        if (value >= 0)
        {
            price = Mathf.RoundToInt(priceAndLevel[0]);
            level = Mathf.RoundToInt(priceAndLevel[1]);
        }
    }

    /// <summary>
    /// Returns the translated name when set, otherwise the producer and equipment name joined by a
    /// space, otherwise an empty string.
    /// </summary>
    public string GetFullName()
    {
        if (equipmentTranslateName != string.Empty) return Utilities.GetTranslation(equipmentTranslateName);
        if (equipmentName != string.Empty) return (producerName + " " + equipmentName);
        return string.Empty;
    }
    /// <summary>
    /// Marks the item bought, equips nets and drillers at once, and adds one to a stackable item's
    /// amount.
    /// </summary>
    public void Buy()
    {
        isBought = true;
        if (IsBuyAndEquip())
            isEquipped = true;
        if (hasAmount)
        {
            amount++;
        }	
    }
    /// <summary>
    /// Works like Buy but assigns the stack count directly; non-stackable items ignore newAmount.
    /// </summary>
    public void SetAmount(int newAmount)
    {
        isBought = true;
        if (IsBuyAndEquip())
            isEquipped = true;
        if (hasAmount)
        {
            amount = newAmount;
        }
    }
    /// <summary>
    /// A stackable item with amount &gt; 0 loses one unit and stays bought; otherwise it is
    /// unequipped and unbought, e.g. amount 1 → 0 stays owned, and the next Sell drops it.
    /// </summary>
    public void Sell()
    {
        if (hasAmount && amount > 0)
        {
            amount--;
        }
        else
        {
            Equip(false);
            isBought = false;
        }
    }
    public void Equip(bool equip)
    {
        isEquipped = equip;
    }

	/// <summary>
	/// True only for OTHER items whose subtype is FISHING_NET or DRILLER.
	/// </summary>
	public bool IsBuyAndEquip()
    {
        return equipmentType == EquipmentObject.EquipmentType.OTHER && (equipmentSubType == EquipmentObject.EquipmentSubType.FISHING_NET || equipmentSubType == EquipmentObject.EquipmentSubType.DRILLER);
    }

    /// <summary>
    /// False for rods, reels, lines, hooks and baits, and true for every other type.
    /// </summary>
    public bool CanAllBeSold()
    {
        return equipmentType != EquipmentType.ROD && equipmentType != EquipmentType.REEL && equipmentType != EquipmentType.LINE && equipmentType != EquipmentType.HOOK && equipmentType != EquipmentType.BAIT;
    }
}
