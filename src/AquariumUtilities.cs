/*
 * Static helpers. One searches a transform hierarchy depth-first by name. The others fill
 * FishManager's global lists, either by reading species records, kept fish and aquarium entries
 * from the current profile's ES2 save, or by generating kept fish from species definitions with
 * aquarium -1.
 */
using System;
using UnityEngine;

public static class AquariumUtilities
{
    /// <summary>
    /// Depth-first: each child's name is checked, then its whole subtree, before the next sibling.
    /// The parent itself is never matched, and null means no descendant has that name.
    /// </summary>
    public static Transform RecursiveFindChild(Transform parent, string childName)
    {
        foreach (Transform child in parent)
        {
            if (child.name == childName)
            {
                return child;
            }
            else
            {
                Transform found = RecursiveFindChild(child, childName);
                if (found != null)
                {
                    return found;
                }
            }
        }
        return null;
    }

    public static void TestLoad()
    {
        // The reader is opened on the current profile's prefix and disposed by the using block
        // even if a read throws.
        string filePrefix = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();
        using(ES2Reader reader = ES2Reader.Create(filePrefix))
        {
            foreach (FishManager.FishDefinition fish in GlobalSettings.Instance.fishManager.fishDefinitions)
            {
                fish.weight = SaveManager.Read<float>(reader, fish.species + "_weight", 0);
                fish.length = SaveManager.Read<float>(reader, fish.species + "_length", 0);
                fish.fishery = SaveManager.Read<string>(reader, fish.species + "_fishery", string.Empty);
                fish.caughtCount = SaveManager.Read<int>(reader, fish.species + "_caughtCount", 0);
                fish.caughtWeightSum = SaveManager.Read<float>(reader, fish.species + "_caughtWeightSum", 0);
                // Species with no catches get weight and length of zero. Otherwise the saved
                // values are clamped into the prefab's ranges.
                if (fish.caughtCount > 0)
                {
                    fish.weight = Mathf.Clamp(fish.weight, fish.fishPrefab.WeightMinMax.x, fish.fishPrefab.WeightMinMax.y);
                    fish.length = Mathf.Clamp(fish.length, fish.fishPrefab.LengthMinMax.x, fish.fishPrefab.LengthMinMax.y);
                }
                else
                {
                    fish.weight = 0;
                    fish.length = 0;
                }
            }

            // The count is read first, and keys are then read with indices 0 to count-1. The
            // results are appended to fishKeep and aquariums without clearing them.
            GlobalSettings.Instance.fishManager.fishKeptCount = SaveManager.Read<int>(reader, "fishKept_count", 0);
            for (int i = 0; i < GlobalSettings.Instance.fishManager.fishKeptCount; ++i)
            {
                // These reads pass no default, unlike the per-species and aquarium reads that
                // default to 0, -1 or empty.
                float length = SaveManager.Read<float>(reader, "fishKept_length_" + i);
                float weight = SaveManager.Read<float>(reader, "fishKept_weight_" + i);
                Fish.Species species = (Fish.Species)SaveManager.Read<int>(reader, "fishKept_species_" + i);
                string fishery = SaveManager.Read<string>(reader, "fishKept_fishery_" + i);
                int aquarium = SaveManager.Read<int>(reader, "fishKept_aquarium_" + i);

                FishManager.FishKept fish = new FishManager.FishKept(species, weight, length, fishery, aquarium);

                GlobalSettings.Instance.fishManager.fishKeep.Add(fish);
            }

            GlobalSettings.Instance.fishManager.aquariumsCount = SaveManager.Read<int>(reader, "aquariums_count", 0);
            for (int i = 0; i < GlobalSettings.Instance.fishManager.aquariumsCount; ++i)
            {
                FishManager.AquariumData aquarium = new FishManager.AquariumData();
                aquarium.id = SaveManager.Read<int>(reader, "aquarium_id_" + i, -1);
                aquarium.name = SaveManager.Read<string>(reader, "aquarium_name_" + i, string.Empty);
                aquarium.waterType = SaveManager.Read<int>(reader, "aquarium_water_" + i, -1);
                aquarium.enviroPreset = SaveManager.Read<int>(reader, "aquarium_enviro_" + i, -1);

                GlobalSettings.Instance.fishManager.aquariums.Add(aquarium);
            }
        }
    }

    public static void AddEachSpecie(int count = 1, float sizeRatio = 1f)
    {
        // A negative sizeRatio asks for a random size for every fish. Otherwise it picks a point
        // in the range; for example 0.5 with a length range of 20 to 60 gives 40.
        bool randomRatio = sizeRatio < 0;
        foreach (Fish.Species i in Enum.GetValues(typeof(Fish.Species)))
        {
            for (int k = 0; k < count; ++k)
            {
                Fish.Species species = i;
                FishManager.FishDefinition fish = GlobalSettings.Instance.fishManager.GetFishDefinition(species);
                // Species without a definition are skipped, so fewer than count times the species
                // count may be added.
                if (fish != null)
                {
                    if (randomRatio)
                        sizeRatio = UnityEngine.Random.Range(0f, 1f);
                    float length = Mathf.Lerp(fish.fishPrefab.LengthMinMax.x, fish.fishPrefab.LengthMinMax.y, sizeRatio);
                    float weight = Mathf.Lerp(fish.fishPrefab.WeightMinMax.x, fish.fishPrefab.WeightMinMax.y, sizeRatio);
                    string fishery = "TestFishery";
                    int aquarium = -1;
                    GlobalSettings.Instance.fishManager.fishKeep.Add(new FishManager.FishKept(species, weight, length, fishery, aquarium));
                }
            }
        }
    }

    public static void RemoveAllFish()
    {
        // Clears every kept fish in every aquarium without saving.
        GlobalSettings.Instance.fishManager.fishKeep.Clear();
    }

    public static void AddTestFish(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            // The integer overload of Random.Range excludes its maximum, so the value runs from 0
            // to the number of enum values minus one before the cast.
            Fish.Species species = (Fish.Species)UnityEngine.Random.Range(0, Enum.GetValues(typeof(Fish.Species)).Length);
            FishManager.FishDefinition fish = GlobalSettings.Instance.fishManager.GetFishDefinition(species);
            if (fish != null)
            {
                // The float overload can return either end of the prefab's range.
                float length = UnityEngine.Random.Range(fish.fishPrefab.LengthMinMax.x, fish.fishPrefab.LengthMinMax.y);
                float weight = UnityEngine.Random.Range(fish.fishPrefab.WeightMinMax.x, fish.fishPrefab.WeightMinMax.y);
                string fishery = "TestFishery";
                int aquarium = -1;
                GlobalSettings.Instance.fishManager.fishKeep.Add(new FishManager.FishKept(species, weight, length, fishery, aquarium));
            }
        }
    }
}
