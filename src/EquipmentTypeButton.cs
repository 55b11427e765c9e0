/*
 * Acts as a category tab on the equipment screen. ChangeType tells EquipmentGUI which category to
 * show. For rods, reels, lines and hooks it also passes the matching subtype as an int. When
 * allTypes is set, or the category has no subtype field, it passes -1 and true instead. Afterwards
 * it reports itself to the GUI as the active button.
 */
using UnityEngine;

public class EquipmentTypeButton : MonoBehaviour
{
    public EquipmentObject.EquipmentType equipmentType;
    public Bait.BaitType baitType;
    public FishingRod.RodType rodType;
    public FishingReel.ReelType reelType;
    public FishingLine.LineType lineType;
    public bool allTypes;
    public EquipmentGUI equipmentGUI;

    [Space(10f)]
    public GameObject activeIndicator;
    public GameObject newText;

    private void Awake()
    {
        // Only the rod tab starts with its indicator shown.
        activeIndicator.SetActive(equipmentType == EquipmentObject.EquipmentType.ROD);
    }

    private void Start()
    {
        // Hides the new label on the SAKURA_DLC_01 hook tab once the EQUIPMENT_01 DLC is
        // installed.
        if (newText && newText.activeSelf &&
            equipmentType == EquipmentObject.EquipmentType.HOOK && baitType == Bait.BaitType.SAKURA_DLC_01 &&
            DLCManager.Instance && DLCManager.Instance.IsDLCInstalled(DLCManager.DLC_ID.EQUIPMENT_01))
        {
            newText.SetActive(false);
        }
    }

    public void ChangeType()
    {
        if (allTypes)
        {
            equipmentGUI.ChangeTab(equipmentType, -1, true);
        }
        else if (equipmentType == EquipmentObject.EquipmentType.ROD)
        {
            equipmentGUI.ChangeTab(equipmentType, (int)rodType, false);
        }
        else if (equipmentType == EquipmentObject.EquipmentType.REEL)
        {
            equipmentGUI.ChangeTab(equipmentType, (int)reelType, false);
        }
        else if (equipmentType == EquipmentObject.EquipmentType.LINE)
        {
            equipmentGUI.ChangeTab(equipmentType, (int)lineType, false);
        }
        else if (equipmentType == EquipmentObject.EquipmentType.HOOK)
        {
            equipmentGUI.ChangeTab(equipmentType, (int)baitType, false);
        }
        else
        {
            equipmentGUI.ChangeTab(equipmentType, -1, true);
        }
        equipmentGUI.UpdateEquipmentTypeButton(this);
    }
}
