using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Inspector data of the GlobalSettings children, the least that lets the jobs run: a few
/// fisheries (the first free, one on licence, one from a DLC), five species (one from a DLC), one or two items of
/// each equipment type with the set lists, and the skills in SkillType order.
/// </summary>
public static partial class Scenes
{
    // Species with a placeholder prefab; list index = species value for the first four. The last
    // comes with the KARIBA_DAM pack (locked in the encyclopedia, listed in the DLC window).
    static readonly Fish.Species[] species = { Fish.Species.RAINBOW_TROUT, Fish.Species.BROWN_TROUT, Fish.Species.LAKE_TROUT, Fish.Species.BROOK_TROUT, Fish.Species.AFRICAN_TIGERFISH };

    static void FillLevels(LevelsManager levels)
    {
        // The first fishery is free for ever; its ocean part shares its entries (FisheryManager).
        levels.fisheryDefinitions.Add(Fishery(0, "PinasBay", "PINAS_BAY", 0, Fish.Species.RAINBOW_TROUT, Fish.Species.BROWN_TROUT));
        // The ocean's brown trout are all heavy enough for the landing net (over 8 kg).
        levels.fisheryDefinitions.Add(Fishery(1, "PinasBayOcean", "PINAS_BAY_OCEAN", 0, Fish.Species.BROWN_TROUT));
        levels.fisheryDefinitions.Add(Fishery(2, "MountainLake", "MOUNTAIN_LAKE", 100, Fish.Species.BROWN_TROUT, Fish.Species.BROOK_TROUT));
        LevelsManager.FisheryDefinition dlcFishery = Fishery(3, "KaribaDam", "KARIBA_DAM", 150, Fish.Species.LAKE_TROUT);
        dlcFishery.fromDLC.Add(DLCManager.DLC_ID.KARIBA_DAM);
        levels.fisheryDefinitions.Add(dlcFishery);
        // Frozen over: the level is fished through drilled holes (GameController.iceLevel).
        LevelsManager.FisheryDefinition iceFishery = Fishery(4, "FrozenLake", "FROZEN_LAKE", 80, Fish.Species.LAKE_TROUT, Fish.Species.BROOK_TROUT);
        iceFishery.iceLevel = true;
        levels.fisheryDefinitions.Add(iceFishery);
    }

    static LevelsManager.FisheryDefinition Fishery(int id, string sceneName, string name, int price, params Fish.Species[] fish)
    {
        return new LevelsManager.FisheryDefinition
        {
            orderId = id,
            fisheryId = id,
            unitySceneName = sceneName,
            entryPriceSmall = price,
            name = name,
            description = name + "_DESCRIPTION",
            location = name + "_LOCATION",
            leaderboardName = name,
            temperatureNormal = new float[] { 12f, 16f, 20f },
            fishSpecies = new List<Fish.Species>(fish)
        };
    }

    static void FillFish(FishManager fishManager)
    {
        Vector2[] weights = { new Vector2(0.3f, 8f), new Vector2(9f, 15f), new Vector2(1f, 25f), new Vector2(0.2f, 4f), new Vector2(0.5f, 15f) };
        Vector2[] lengths = { new Vector2(0.25f, 0.9f), new Vector2(0.25f, 1f), new Vector2(0.4f, 1.2f), new Vector2(0.2f, 0.6f), new Vector2(0.3f, 1f) };
        for (int i = 0; i < species.Length; i++)
        {
            // A whole fish (body, mouth, AI tree): the trophy room's pond makes live copies of it.
            Fish fish = FisheryScene.MakeFishPrefab(species[i]);
            fish.gameObject.AddComponent<ModelViewerObject>();
            fish.species = species[i];
            fish.fishName = "FISH/" + species[i];
            fish.WeightMinMax = weights[i];
            fish.LengthMinMax = lengths[i];
            fishManager.fishDefinitions.Add(new FishManager.FishDefinition { species = species[i], fishPrefab = fish });
        }
        fishManager.GetFishDefinition(Fish.Species.AFRICAN_TIGERFISH).fromDLC.Add(DLCManager.DLC_ID.KARIBA_DAM);
        fishManager.fishLevelSizeMin = new Vector2(0f, 0.5f);
        fishManager.fishLevelSizeMax = new Vector2(0f, 1f);
        // Index = hook / fly / lure size: the fish weights each size takes.
        for (int size = 0; size < 20; size++)
        {
            fishManager.hookToFishWeight.Add(new Vector2(0.05f * size, 1f + 2f * size));
            fishManager.flyToFishWeight.Add(new Vector2(0.05f * size, 0.5f + 1f * size));
            fishManager.lureToFishWeight.Add(new Vector2(0.1f * size, 2f + 3f * size));
        }
    }

    static void FillSkills(SkillsManager skillsManager)
    {
        for (int i = 0; i <= (int)SkillsManager.SkillType.STRENGTH_3; i++)
        {
            SkillsManager.SkillType type = (SkillsManager.SkillType)i;
            string typeName = type.ToString();
            int tier = typeName[typeName.Length - 1] - '0';
            float param = typeName.StartsWith("MORE_MONEY") ? 0.05f * tier : (typeName.StartsWith("MORE_EXP") || typeName.StartsWith("STRENGTH") ? 0.1f * tier : 0f);
            skillsManager.skills.Add(new SkillsManager.Skill
            {
                skillType = type,
                requiredLevel = 1 + 3 * (tier - 1),
                skillName = "SKILLS/" + typeName + "_NAME",
                skillDescription = "SKILLS/" + typeName + "_DESCRIPTION",
                param_1 = param
            });
        }
    }

    static void FillEquipment(EquipmentManager equipment)
    {
        EquipmentObject rod = Item("ROD_01", EquipmentObject.EquipmentType.ROD, typeof(FishingRod));
        rod.prefab.GetComponent<FishingRod>().rodType = FishingRod.RodType.SPINNING;
        equipment.equipmentRodsSpinning.Add(rod);
        EquipmentObject rod2 = Item("ROD_02", EquipmentObject.EquipmentType.ROD, typeof(FishingRod));
        rod2.prefab.GetComponent<FishingRod>().rodType = FishingRod.RodType.CASTING;
        rod2.prefab.GetComponent<FishingRod>().durability = 0.8f;
        equipment.equipmentRodsCasting.Add(rod2);

        EquipmentObject iceRod = Item("ICE_ROD_01", EquipmentObject.EquipmentType.ICE_ROD, typeof(FishingRod));
        iceRod.prefab.GetComponent<FishingRod>().rodType = FishingRod.RodType.ICE_FISHING;
        iceRod.prefab.GetComponent<FishingRod>().mountedReel = Child<FishingReel>(iceRod.prefab, "IceReel");
        equipment.equipmentIceRods.Add(iceRod);

        EquipmentObject reel = Item("REEL_01", EquipmentObject.EquipmentType.REEL, typeof(FishingReel));
        reel.prefab.GetComponent<FishingReel>().reelType = FishingReel.ReelType.STANDARD;
        reel.prefab.GetComponent<FishingReel>().dragSteps = 8;
        equipment.equipmentReelsStandard.Add(reel);

        equipment.equipmentLines.Add(Item("LINE_01", EquipmentObject.EquipmentType.LINE, typeof(FishingLine)));
        equipment.equipmentFloats.Add(Item("FLOAT_01", EquipmentObject.EquipmentType.FLOAT, typeof(FishingFloat)));

        EquipmentObject hook = Item("HOOK_01", EquipmentObject.EquipmentType.HOOK, typeof(Bait));
        hook.sizes = new List<float> { 4f, 6f };
        equipment.equipmentNormalHooks.Add(hook);
        EquipmentObject mikado = Item("HOOK_GNOME_MIKADO_01", EquipmentObject.EquipmentType.HOOK, typeof(Bait));
        mikado.sizes = new List<float> { 8f };
        equipment.equipmentNormalHooks.Add(mikado);

        // The shop's "best for" line reads the FishLikesParams of baits, boilies and feeder baits.
        EquipmentObject worm = Item("BAIT_WORM_01", EquipmentObject.EquipmentType.BAIT, typeof(BaitPart), typeof(FishLikesParams));
        worm.prefab.GetComponent<FishLikesParams>().fishInterests.Add(new FishLikesParams.FishInterest(Fish.Species.RAINBOW_TROUT, 0.8f));
        worm.prefab.GetComponent<FishLikesParams>().fishInterests.Add(new FishLikesParams.FishInterest(Fish.Species.BROWN_TROUT, 0.6f));
        worm.prefab.GetComponent<FishLikesParams>().fishInterests.Add(new FishLikesParams.FishInterest(Fish.Species.LAKE_TROUT, 0.6f));
        worm.prefab.GetComponent<FishLikesParams>().fishInterests.Add(new FishLikesParams.FishInterest(Fish.Species.BROOK_TROUT, 0.6f));
        equipment.equipmentBaits.Add(worm);
        equipment.equipmentBaits.Add(Item("BAIT_MAGGOT_01", EquipmentObject.EquipmentType.BAIT, typeof(BaitPart), typeof(FishLikesParams)));

        equipment.equipmentOther.Add(OtherItem("FILLET_01", EquipmentObject.EquipmentSubType.FILLET, 10, true));
        equipment.equipmentOther.Add(OtherItem("FILLET_FRIED_01", EquipmentObject.EquipmentSubType.FILLET_FRIED, 15, true));
        equipment.equipmentOther.Add(OtherItem("BEER_01", EquipmentObject.EquipmentSubType.BEER, 5, true));
        equipment.equipmentOther.Add(OtherItem("GAS_STOVE_01", EquipmentObject.EquipmentSubType.GAS_STOVE, 40, false));
        equipment.equipmentOther.Add(OtherItem("FISHING_NET_01", EquipmentObject.EquipmentSubType.FISHING_NET, 60, false));
        equipment.equipmentOther.Add(Item("DRILLER_01", EquipmentObject.EquipmentType.OTHER));
        // Loose float weights: the tackle box's float-weight slider goes up to the number owned.
        EquipmentObject floatWeights = Item("FLOAT_WEIGHT_01", EquipmentObject.EquipmentType.OTHER, typeof(FloatWeight));
        floatWeights.equipmentSubType = EquipmentObject.EquipmentSubType.FLOAT_WEIGHT;
        floatWeights.price = 1;
        equipment.equipmentOther.Add(floatWeights);

        EquipmentObject boilie = Item("BOILIE_01", EquipmentObject.EquipmentType.BOILIE, typeof(Boilie), typeof(FishLikesParams));
        FisheryProps.FitBoilie(boilie.prefab.GetComponent<Boilie>(), 1f);
        equipment.equipmentBoilies.Add(boilie);
        EquipmentObject stand = Item("ROD_STAND_01", EquipmentObject.EquipmentType.ROD_STAND, typeof(RodStand));
        stand.hasAmount = false;
        equipment.equipmentRodStands.Add(stand);
        // The boats' rod holders (BoatSimulator.RefreshRodStands looks this one up).
        EquipmentObject boatHolders = Item("BOAT_FISH_HOLDERS_01", EquipmentObject.EquipmentType.ROD_STAND, typeof(RodStand));
        boatHolders.hasAmount = false;
        boatHolders.price = 120;
        equipment.equipmentRodStands.Add(boatHolders);
        equipment.equipmentFeeders.Add(Item("FEEDER_01", EquipmentObject.EquipmentType.FEEDER, typeof(Feeder)));
        // A plain weight on the ground rig: it feeds nothing (the shop lists no duration or
        // effectiveness); its FeederWeight holds its model and weight (no code sizes it).
        EquipmentObject weight = Item("FEEDER_WEIGHT_01", EquipmentObject.EquipmentType.FEEDER, typeof(Feeder), typeof(FeederWeight));
        weight.prefab.GetComponent<Feeder>().feederType = Feeder.FeederType.WEIGHT;
        weight.prefab.GetComponent<FeederWeight>().model = Child<MeshRenderer>(weight.prefab, "Model").gameObject;
        equipment.equipmentFeeders.Add(weight);
        equipment.equipmentFeederBaits.Add(Item("FEEDER_BAIT_01", EquipmentObject.EquipmentType.FEEDER_BAIT, typeof(FishLikesParams)));
        EquipmentObject bell = Item("BITE_INDICATOR_01", EquipmentObject.EquipmentType.BITE_INDICATOR, typeof(BiteIndicator));
        bell.prefab.GetComponent<BiteIndicator>().indicatorType = BiteIndicator.IndicatorType.BELL;
        bell.hasAmount = false;
        equipment.equipmentBiteIndicator.Add(bell);

        // One slot per equipment type in every set, three bait slots, and the per-set parameters.
        List<EquipmentObject>[] sets = { equipment.equipmentSet_01, equipment.equipmentSet_02, equipment.equipmentSet_03, equipment.equipmentSet_04, equipment.equipmentSet_05 };
        List<EquipmentObject>[] baits = { equipment.baitsSet_01, equipment.baitsSet_02, equipment.baitsSet_03, equipment.baitsSet_04, equipment.baitsSet_05 };
        for (int i = 0; i < EquipmentManager.equipmentSetsAmount; i++)
        {
            sets[i].AddRange(new EquipmentObject[(int)EquipmentObject.EquipmentType.COUNT]);
            baits[i].AddRange(new EquipmentObject[3]);
            equipment.setSpecificParameters.Add(new EquipmentManager.SetSpecificParameters { currentFloatWeight = 2f, currentHookSize = 3f });
        }
        equipment.equipmentChanged.AddRange(new bool[(int)EquipmentObject.EquipmentType.COUNT]);

        // Start gear by EquipmentType order: rod, ice rod, reel, line, float, hook, bait, the rest none.
        equipment.startEquipment.AddRange(new string[(int)EquipmentObject.EquipmentType.COUNT]);
        equipment.startEquipment[(int)EquipmentObject.EquipmentType.ROD] = "ROD_01";
        equipment.startEquipment[(int)EquipmentObject.EquipmentType.ICE_ROD] = "ICE_ROD_01";
        equipment.startEquipment[(int)EquipmentObject.EquipmentType.REEL] = "REEL_01";
        equipment.startEquipment[(int)EquipmentObject.EquipmentType.LINE] = "LINE_01";
        equipment.startEquipment[(int)EquipmentObject.EquipmentType.FLOAT] = "FLOAT_01";
        equipment.startEquipment[(int)EquipmentObject.EquipmentType.HOOK] = "HOOK_01";
        equipment.startEquipment[(int)EquipmentObject.EquipmentType.BAIT] = "BAIT_WORM_01";
        for (int i = 0; i < equipment.startEquipment.Count; i++)
        {
            if (equipment.startEquipment[i] == null)
                equipment.startEquipment[i] = string.Empty;
        }

        for (int size = 0; size < 20; size++)
            equipment.hookSizesCm.Add(0.5f + 0.2f * size);
        equipment.producerNames.Add("Producer");
        equipment.priceRod = new Vector2(50f, 900f);
        equipment.priceIceRod = new Vector2(40f, 500f);
        equipment.priceReel = new Vector2(40f, 800f);
        equipment.priceLine = new Vector2(5f, 120f);
        equipment.priceFloat = new Vector2(2f, 20f);
        equipment.priceBait = new Vector2(1f, 15f);
        equipment.priceHook = new Vector2(1f, 30f);
    }

    /// <summary>
    /// A shop item with a placeholder prefab and a blank icon; counted items start with none. Its
    /// gear has the parts that the level and the model viewer use; a bait part knows its item.
    /// </summary>
    // An item of the tackle box's Other tab: counted (food, drink) or bought once (gear).
    static EquipmentObject OtherItem(string id, EquipmentObject.EquipmentSubType subType, int price, bool hasAmount)
    {
        EquipmentObject item = Item(id, EquipmentObject.EquipmentType.OTHER);
        item.equipmentSubType = subType;
        item.price = price;
        item.hasAmount = hasAmount;
        return item;
    }

    static EquipmentObject Item(string id, EquipmentObject.EquipmentType type, params Type[] components)
    {
        GameObject prefab = Prefab(id, components);
        prefab.AddComponent<ModelViewerObject>();
        FisheryScene.FitGear(prefab);
        if (prefab.GetComponent<FishingReel>())
            prefab.GetComponent<FishingReel>().shortLine = Child<MeshRenderer>(prefab, "ShortLine");
        if (prefab.GetComponent<BaitPart>())
            prefab.GetComponent<BaitPart>().id = id;
        return new EquipmentObject
        {
            id = id,
            equipmentName = id,
            equipmentType = type,
            prefab = prefab,
            icon = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f)),
            hasAmount = true,
            amount = 0
        };
    }
}
