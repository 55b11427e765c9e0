/*
 * Stores the equipment category, per-category subtypes and allTypes flag that EquipmentTileView
 * reads from its own GameObject.
 */
using UnityEngine;

public class EquipmentTileViewParameters : MonoBehaviour
{
    public EquipmentObject.EquipmentType equipmentType;
    public Bait.BaitType baitType;
    public FishingRod.RodType rodType;
    public FishingReel.ReelType reelType;
    public FishingLine.LineType lineType;
    public bool allTypes;
}
