// Water of an aquarium. Stored as int; the values double as the water dropdown index
// (Freshwater, Saltwater), and a missing save reads as -1 (Undefined).
public enum AquariumWaterType
{
    Undefined = -1,
    Freshwater = 0,
    Saltwater = 1
}
