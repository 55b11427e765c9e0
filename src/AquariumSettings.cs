/*
 * Data for one aquarium, shared by the controller and the UI. The id links it to saved aquarium
 * data and to kept fish; the name, water type and preset describe its layout; currentFishCount is
 * recalculated by AquariumController.
 */
using UnityEngine;

[System.Serializable]
public class AquariumSettings
{
    [HideInInspector]
    public string name;

    [HideInInspector]
    public int currentFishCount;

    /// <summary>
    /// -1 is the value before an id is assigned, and kept fish use -1 for "in no aquarium".
    /// </summary>
    public int id = -1;

    public int fishLimitCount = 100;

    public int fishLimitWeight = 20;

    public AquariumWaterType waterType = AquariumWaterType.Undefined;

    /// <summary>
    /// -1 means no environment chosen yet, which IsCreated treats as not created.
    /// </summary>
    public int enviroPreset = -1;

    /// <summary>
    /// Copies only id, name, water type and preset. Field initializers leave the fish count at zero
    /// and the limits at 100 and 20.
    /// </summary>
    public AquariumSettings(AquariumSettings other)
    {
        this.id = other.id;
        this.name = other.name;
        this.waterType = other.waterType;
        this.enviroPreset = other.enviroPreset;
    }

    public bool IsCreated()
    {
        // Both a water type and a preset must be set for the aquarium to count as created.
        return waterType != AquariumWaterType.Undefined && enviroPreset != -1;
    }

    public bool IsMaxCapacityReached()
    {
        // For example, 100 fish against the default limit of 100 reports full.
        return currentFishCount >= fishLimitCount;
    }

    public bool HasAnyFish()
    {
        return currentFishCount > 0;
    }
}
