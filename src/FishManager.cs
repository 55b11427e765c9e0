using System;
using System.Collections.Generic;
using UnityEngine;

// Species catalogue (one definition per Fish.Species, list index = species value) with the
// player's records per species, the bait size to fish weight tables, and the kept fish and
// aquariums of the trophy room. Everything is saved in the current profile's file.
public class FishManager : MonoBehaviour
{
    #region Nested types
    [Serializable]
    public class FishDefinition
    {
        /// <summary>
        /// COUNT marks an entry whose species has not been set; GetFishDefinition never matches it
        /// for a real species.
        /// </summary>
        public Fish.Species species = Fish.Species.COUNT;
        public Fish fishPrefab = null;
        public Sprite icon = null;

        public bool isAvailable = true;
        [HideInInspector]
        public bool isAvailableFromDLCs = true;
        public bool onlyInBeta = false;
        public bool isInDemo = false;
        public List<DLCManager.DLC_ID> fromDLC = new List<DLCManager.DLC_ID>();

        // Player's records: the biggest fish caught (weight, length, fishery) and the totals.
        [HideInInspector]
        public float weight = 0;
        [HideInInspector]
        public float length = 0;
        [HideInInspector]
        public string fishery = string.Empty;
        [HideInInspector]
        public int caughtCount = 0;
        [HideInInspector]
        public float caughtWeightSum = 0;
    }

    [Serializable]
    public class FishKept
    {
        /// <summary>
        /// Ids are unique only within a run and are never saved; every Load builds the kept fish
        /// again with new ids.
        /// </summary>
        private static int nextInstanceID = 0;

        public int instanceID;
        public Fish.Species species;
        public float weight;
        public float length;
        public string fishery;
        // -1 = kept but in no aquarium.
        public int aquarium = -1;
        public bool isSaltwater;

        public FishKept(Fish.Species species, float weight, float length, string fishery, int aquarium)
        {
            instanceID = nextInstanceID++;
            this.species = species;
            this.weight = weight;
            this.length = length;
            this.fishery = fishery;
            this.aquarium = aquarium;

            // The saltwater flag is fixed here from the prefab; it is false when GlobalSettings,
            // the fish manager, the definition or the prefab is missing.
            FishDefinition fishDefinition = GetFishDefinition();
            isSaltwater = fishDefinition != null && fishDefinition.fishPrefab != null && fishDefinition.fishPrefab.isSaltwater;
        }

        public FishDefinition GetFishDefinition()
        {
            if (GlobalSettings.Instance == null || GlobalSettings.Instance.fishManager == null)
                return null;
            return GlobalSettings.Instance.fishManager.GetFishDefinition(species);
        }
    }

    [Serializable]
    public class AquariumData
    {
        public int id = -1;
        public string name = string.Empty;
        // AquariumWaterType stored as int (-1 = Undefined).
        public int waterType = -1;
        public int enviroPreset = -1;
    }
    #endregion

    // Catches of a species needed for its full level (encyclopedia slider maximum).
    public static int maxSpeciesLevel = 100;

    public List<FishDefinition> fishDefinitions = new List<FishDefinition>();

    [Space(10)]
    // Size range (fractions of the species' length range) open at species level 0 and at
    // maxSpeciesLevel; GetFishLevelSize lerps between them by the species level.
    public Vector2 fishLevelSizeMin = new Vector2(0f, 1f);
    public Vector2 fishLevelSizeMax = new Vector2(0f, 1f);

    [Space(10)]
    // Index = hook / fly / lure size; x = lightest, y = heaviest fish weight for that size.
    public List<Vector2> hookToFishWeight = new List<Vector2>();
    public List<Vector2> flyToFishWeight = new List<Vector2>();
    public List<Vector2> lureToFishWeight = new List<Vector2>();

    [HideInInspector]
    public List<FishKept> fishKeep = new List<FishKept>();
    [HideInInspector]
    public int fishKeptCount = 0;
    [HideInInspector]
    public List<AquariumData> aquariums = new List<AquariumData>();
    [HideInInspector]
    public int aquariumsCount = 0;

    //-------------------------------------------------------
    void Start()
    {
        UpdateDLCSettings();
    }

    #region Definitions
    //-------------------------------------------------------
    public FishDefinition GetFishDefinition(Fish.Species species)
    {
        int index = (int)species;
        // Fast path for a list in species order; the species check makes a misplaced entry fall
        // through to the full search.
        if (index >= 0 && index < fishDefinitions.Count && fishDefinitions[index] != null && fishDefinitions[index].species == species)
            return fishDefinitions[index];

        foreach (FishDefinition fishDefinition in fishDefinitions)
        {
            if (fishDefinition != null && fishDefinition.species == species)
                return fishDefinition;
        }
        return null;
    }

    //-------------------------------------------------------
    public string GetFishName(Fish.Species species)
    {
        FishDefinition fishDefinition = GetFishDefinition(species);
        if (fishDefinition == null || fishDefinition.fishPrefab == null)
            return species.ToString();
        return Utilities.GetTranslation(fishDefinition.fishPrefab.fishName);
    }

    //-------------------------------------------------------
    // The heaviest record of all caught species, or null when nothing has been caught.
    public FishDefinition GetBiggestFishDefinition()
    {
        FishDefinition biggest = null;
        foreach (FishDefinition fishDefinition in fishDefinitions)
        {
            // Uncaught species and zero weights are skipped; on equal weights the earlier entry in
            // the list stays.
            if (fishDefinition == null || fishDefinition.caughtCount <= 0 || fishDefinition.weight <= 0)
                continue;
            if (biggest == null || fishDefinition.weight > biggest.weight)
                biggest = fishDefinition;
        }
        return biggest;
    }

    //-------------------------------------------------------
    public int GetTotalFishCount()
    {
        int count = 0;
        foreach (FishDefinition fishDefinition in fishDefinitions)
        {
            if (fishDefinition != null)
                count += fishDefinition.caughtCount;
        }
        return count;
    }

    //-------------------------------------------------------
    public float GetTotalFishWeight()
    {
        float weight = 0;
        foreach (FishDefinition fishDefinition in fishDefinitions)
        {
            if (fishDefinition != null)
                weight += fishDefinition.caughtWeightSum;
        }
        return weight;
    }

    //-------------------------------------------------------
    // Size fractions (x = min, y = max) a new fish of the species may have; the species level is
    // its catch count, capped at maxSpeciesLevel.
    public Vector2 GetFishLevelSize(Fish.Species species)
    {
        FishDefinition fishDefinition = GetFishDefinition(species);
        // Example: maxSpeciesLevel 100, 25 catches, min (0, 0.5), max (0, 1) gives t 0.25 and (0,
        // 0.625); 250 catches count as 100.
        int level = fishDefinition == null ? 0 : Mathf.Clamp(fishDefinition.caughtCount, 0, maxSpeciesLevel);
        // maxSpeciesLevel is public and static; at 0 the full fishLevelSizeMax is used and no
        // division by zero happens.
        float t = maxSpeciesLevel > 0 ? (float)level / maxSpeciesLevel : 1f;
        return Vector2.Lerp(fishLevelSizeMin, fishLevelSizeMax, t);
    }

    //-------------------------------------------------------
    public void UpdateDLCSettings()
    {
        foreach (FishDefinition fishDefinition in fishDefinitions)
        {
            if (fishDefinition == null)
                continue;
            // A DLC species is available when any of its DLCs is installed; others follow isAvailable.
            if (fishDefinition.fromDLC.Count > 0)
                fishDefinition.isAvailableFromDLCs = DLCManager.Instance != null && DLCManager.Instance.IsAnyDLCInstalled(fishDefinition.fromDLC);
            else
                fishDefinition.isAvailableFromDLCs = fishDefinition.isAvailable;
        }
    }
    #endregion

    #region Save / Load
    //-------------------------------------------------------
    public void Save()
    {
        WriteToProfile(writer =>
        {
            foreach (FishDefinition fish in fishDefinitions)
            {
                if (fish == null)
                    continue;
                // Keys use the species enum name, so renaming an enum member loses that species'
                // records.
                writer.Write(fish.weight, fish.species + "_weight");
                writer.Write(fish.length, fish.species + "_length");
                writer.Write(fish.fishery ?? string.Empty, fish.species + "_fishery");
                writer.Write(fish.caughtCount, fish.species + "_caughtCount");
                writer.Write(fish.caughtWeightSum, fish.species + "_caughtWeightSum");
            }

            WriteFishKeep(writer);
            WriteAquariums(writer);
        });
        Debug.Log("Save FishManager");
    }

    //-------------------------------------------------------
    public void SaveFishKeep()
    {
        // Only the kept-fish tags are rewritten; records and aquariums in the file stay as they
        // were.
        WriteToProfile(WriteFishKeep);
    }

    //-------------------------------------------------------
    // Stores the aquarium's name, water type and preset under its id (a new entry for a new id).
    public void SaveAquarium(AquariumSettings settings)
    {
        AquariumData aquarium = null;
        foreach (AquariumData data in aquariums)
        {
            // The first aquarium with a matching id is updated, so ids are expected to be unique.
            if (data.id == settings.id)
            {
                aquarium = data;
                break;
            }
        }
        if (aquarium == null)
        {
            aquarium = new AquariumData();
            aquarium.id = settings.id;
            aquariums.Add(aquarium);
        }
        aquarium.name = settings.name;
        aquarium.waterType = (int)settings.waterType;
        aquarium.enviroPreset = settings.enviroPreset;

        // Only the aquarium tags are rewritten.
        WriteToProfile(WriteAquariums);
    }

    //-------------------------------------------------------
    // Writes the given tags into the current profile's file, keeping its other tags.
    private void WriteToProfile(Action<ES2Writer> write)
    {
        string id = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();
        using (ES2Writer writer = ES2Writer.Create(id))
        {
            // All tags are written before the single Save; a failed Save is logged and swallowed,
            // leaving memory changed and the file not.
            write(writer);

            try
            {
                writer.Save();
            }
            catch (Exception e)
            {
                Debug.LogException(e, this);
            }
        }
    }

    //-------------------------------------------------------
    private void WriteFishKeep(ES2Writer writer)
    {
        // The count must match the indexed entries, which run 0 to count-1.
        fishKeptCount = fishKeep.Count;
        writer.Write(fishKeptCount, "fishKept_count");
        for (int i = 0; i < fishKeep.Count; ++i)
        {
            FishKept fish = fishKeep[i];
            writer.Write(fish.length, "fishKept_length_" + i);
            writer.Write(fish.weight, "fishKept_weight_" + i);
            writer.Write((int)fish.species, "fishKept_species_" + i);
            writer.Write(fish.fishery ?? string.Empty, "fishKept_fishery_" + i);
            writer.Write(fish.aquarium, "fishKept_aquarium_" + i);
        }
    }

    //-------------------------------------------------------
    private void WriteAquariums(ES2Writer writer)
    {
        aquariumsCount = aquariums.Count;
        // Same rule as the kept fish: the count first, then entries 0 to count-1.
        writer.Write(aquariumsCount, "aquariums_count");
        for (int i = 0; i < aquariums.Count; ++i)
        {
            AquariumData aquarium = aquariums[i];
            writer.Write(aquarium.id, "aquarium_id_" + i);
            writer.Write(aquarium.name ?? string.Empty, "aquarium_name_" + i);
            writer.Write(aquarium.waterType, "aquarium_water_" + i);
            writer.Write(aquarium.enviroPreset, "aquarium_enviro_" + i);
        }
    }

    //-------------------------------------------------------
    public void Load()
    {
        string id = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();
        using (ES2Reader reader = ES2Reader.Create(id))
        {
            foreach (FishDefinition fish in fishDefinitions)
            {
                if (fish == null)
                    continue;
                fish.weight = SaveManager.Read<float>(reader, fish.species + "_weight", 0);
                fish.length = SaveManager.Read<float>(reader, fish.species + "_length", 0);
                fish.fishery = SaveManager.Read<string>(reader, fish.species + "_fishery", string.Empty);
                fish.caughtCount = SaveManager.Read<int>(reader, fish.species + "_caughtCount", 0);
                fish.caughtWeightSum = SaveManager.Read<float>(reader, fish.species + "_caughtWeightSum", 0);
                // Records of caught species stay inside the prefab's ranges; uncaught ones are zero.
                if (fish.caughtCount > 0)
                {
                    if (fish.fishPrefab != null)
                    {
                        // A record outside the prefab's current ranges is pulled back into them;
                        // with no prefab the stored values stay.
                        fish.weight = Mathf.Clamp(fish.weight, fish.fishPrefab.WeightMinMax.x, fish.fishPrefab.WeightMinMax.y);
                        fish.length = Mathf.Clamp(fish.length, fish.fishPrefab.LengthMinMax.x, fish.fishPrefab.LengthMinMax.y);
                    }
                }
                else
                {
                    fish.weight = 0;
                    fish.length = 0;
                }
            }

            // Cleared before reading so nothing from the previous profile remains; a file without
            // the count gives no kept fish.
            fishKeep.Clear();
            fishKeptCount = SaveManager.Read<int>(reader, "fishKept_count", 0);
            for (int i = 0; i < fishKeptCount; ++i)
            {
                float length = SaveManager.Read<float>(reader, "fishKept_length_" + i, 0);
                float weight = SaveManager.Read<float>(reader, "fishKept_weight_" + i, 0);
                // A missing species tag reads as species value 0.
                Fish.Species species = (Fish.Species)SaveManager.Read<int>(reader, "fishKept_species_" + i, 0);
                string fishery = SaveManager.Read<string>(reader, "fishKept_fishery_" + i, string.Empty);
                // A missing aquarium tag leaves the fish in no aquarium.
                int aquarium = SaveManager.Read<int>(reader, "fishKept_aquarium_" + i, -1);

                // The constructor looks up the saltwater flag, so it is only right when
                // GlobalSettings' fish manager is set.
                fishKeep.Add(new FishKept(species, weight, length, fishery, aquarium));
            }

            aquariums.Clear();
            aquariumsCount = SaveManager.Read<int>(reader, "aquariums_count", 0);
            for (int i = 0; i < aquariumsCount; ++i)
            {
                AquariumData aquarium = new AquariumData();
                aquarium.id = SaveManager.Read<int>(reader, "aquarium_id_" + i, -1);
                aquarium.name = SaveManager.Read<string>(reader, "aquarium_name_" + i, string.Empty);
                aquarium.waterType = SaveManager.Read<int>(reader, "aquarium_water_" + i, -1);
                aquarium.enviroPreset = SaveManager.Read<int>(reader, "aquarium_enviro_" + i, -1);
                aquariums.Add(aquarium);
            }
        }

        // DLC availability follows what is installed now, not anything stored.
        UpdateDLCSettings();
    }

    //--------------------------------------------------------------------------
    public void Reset()
    {
        // Only the player's records go; prefabs, icons and availability flags stay.
        foreach (FishDefinition fish in fishDefinitions)
        {
            if (fish == null)
                continue;
            fish.weight = 0;
            fish.length = 0;
            fish.fishery = string.Empty;
            fish.caughtCount = 0;
            fish.caughtWeightSum = 0;
        }

        fishKeep.Clear();
        fishKeptCount = 0;
        aquariums.Clear();
        aquariumsCount = 0;

        // The counts are written as 0, so older indexed entries left in the file are never read
        // again.
        Save();
    }
    #endregion
}
