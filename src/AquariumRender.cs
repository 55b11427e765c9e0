/*
 * Serializable scene switcher held by AquariumController. It toggles platform objects for the
 * active water system, shows one of three water objects, activates one environment from the
 * freshwater or saltwater list by preset index, and answers profile and display-name lookups from
 * those same lists. A preset index is a position in the list for the chosen water type, and any
 * type other than Freshwater uses the saltwater list.
 */
using System.Collections.Generic;
using UnityEngine;
using UltimateWater;

[System.Serializable]
public class AquariumRender
{
    [SerializeField]
    private AquariumRender.PlatformObjects[] _platformObjects;
    /// <summary>
    /// Inside this class, Water resolves to the nested AquariumRender.Water with its three
    /// GameObjects, not to the UltimateWater component.
    /// </summary>
    [SerializeField]
    private Water _water;
    [SerializeField]
    private AquariumRender.Environment[] _saltwaterEnvironments;
    [SerializeField]
    private AquariumRender.Environment[] _freshwaterEnvironments;
    [SerializeField]
    private Material _aquariumCausticsMat;
    [SerializeField]
    private Material _aquariumFishCausticsMat;
    [SerializeField]
    private string _causticsTag = "AquariumCaustics";

    /// <summary>
    /// Calls the per-transform overload on the root object of every environment in both lists.
    /// </summary>
    public void SetCaustics()
    {
        foreach (var env in _saltwaterEnvironments)
        {
            SetCaustics(env.environment.transform);
        }
        foreach (var env in _freshwaterEnvironments)
        {
            SetCaustics(env.environment.transform);
        }
    }

    public void SetCaustics(Transform parent)
    {
    }

    public void SetWaterSystem(FishingWaterSystem.WaterSystemType waterType)
    {
        foreach (var plat in _platformObjects)
        {
            // Per platform pair, the Crest object shows only for Crest and the KWS object only for
            // KWS. Any other system hides both.
            plat.crestObject.SetActive(waterType == FishingWaterSystem.WaterSystemType.Crest);
            plat.kwsObject.SetActive(waterType == FishingWaterSystem.WaterSystemType.KWS);
        }

        EnableKWSWater(waterType == FishingWaterSystem.WaterSystemType.KWS);
    }

    private void EnableKWSWater(bool enabled)
    {
    }

    public void SetWater(AquariumWaterType waterType)
    {
        // Exactly one of the three objects is active for each known water type, and Undefined
        // shows the empty tank.
        _water.noWater.SetActive(waterType == AquariumWaterType.Undefined);
        _water.saltwater.SetActive(waterType == AquariumWaterType.Saltwater);
        _water.freshwater.SetActive(waterType == AquariumWaterType.Freshwater);
    }

    public void SetEnviro(int preset, AquariumWaterType waterType)
    {
        // Only the environment whose index equals preset is active. For example, preset 2 with
        // four freshwater entries turns on index 2, turns off 0, 1 and 3, and hides every
        // saltwater entry. A preset of -1 or one out of range hides all environments.
        if (waterType == AquariumWaterType.Freshwater)
        {
            for (int i = 0; i < _freshwaterEnvironments.Length; ++i)
            {
                _freshwaterEnvironments[i].environment.SetActive(i == preset);
            }

            for (int j = 0; j < _saltwaterEnvironments.Length; ++j)
            {
                _saltwaterEnvironments[j].environment.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < _saltwaterEnvironments.Length; ++i)
            {
                _saltwaterEnvironments[i].environment.SetActive(i == preset);
            }

            for (int j = 0; j < _freshwaterEnvironments.Length; ++j)
            {
                _freshwaterEnvironments[j].environment.SetActive(false);
            }
        }
    }

    public WaterProfile GetWaterProfile(int preset, AquariumWaterType waterType)
    {
        // The loop acts as a bounds-checked index, so a preset of -1 or one past the end returns
        // null.
        if (waterType == AquariumWaterType.Freshwater)
        {
            for (int i = 0; i < _freshwaterEnvironments.Length; ++i)
            {
                if(i == preset) return _freshwaterEnvironments[i].waterProfile;
            }
        }
        else
        {
            for (int i = 0; i < _saltwaterEnvironments.Length; ++i)
            {
                if (i == preset) return _saltwaterEnvironments[i].waterProfile;
            }
        }
        return null;
    }

    public void SetAquarium(AquariumSettings settings)
    {
        // Water is set before the environment. Both read the same settings, so one call keeps them
        // consistent.
        SetWater(settings.waterType);
        SetEnviro(settings.enviroPreset, settings.waterType);
    }

    public List<string> GetEnvironments(AquariumWaterType waterType)
    {
        List<string> enviros = new List<string>();

        // Names are added in array order, so a list position equals the preset index used by
        // SetEnviro and GetWaterProfile.
        if (waterType == AquariumWaterType.Freshwater)
        {
            for (int i = 0; i < _freshwaterEnvironments.Length; ++i)
            {
                enviros.Add(Utilities.GetTranslation(_freshwaterEnvironments[i].nameKey));
            }
        }
        else
        {
            for (int i = 0; i < _saltwaterEnvironments.Length; ++i)
            {
                enviros.Add(Utilities.GetTranslation(_saltwaterEnvironments[i].nameKey));
            }
        }
        return enviros;
    }

    public void OnCameraChanged(bool isUnderwater)
    {
        // Both lists are updated whether or not an environment is active, so a later environment
        // switch starts in the right state.
        for (int i = 0; i < _freshwaterEnvironments.Length; ++i)
        {
            _freshwaterEnvironments[i].kwsWaterSettings.SetUnderwater(isUnderwater);
        }
        for (int i = 0; i < _saltwaterEnvironments.Length; ++i)
        {
            _saltwaterEnvironments[i].kwsWaterSettings.SetUnderwater(isUnderwater);
        }
    }

    [System.Serializable]
    public class Water
    {
        public GameObject noWater;
        public GameObject saltwater;
        public GameObject freshwater;
    }

    [System.Serializable]
    public class PlatformObjects
    {
        public GameObject kwsObject;
        public GameObject crestObject;
    }

    [System.Serializable]
    public class Environment
    {
        public GameObject environment;
        public KWSWaterSettings kwsWaterSettings;
        public string nameKey;
        public WaterProfile waterProfile;
    }
}
