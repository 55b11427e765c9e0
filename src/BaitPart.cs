/*
 * Ties one piece of bait to an equipment entry. Start looks the entry up by id in the equipment
 * manager. Each EatBaitPart call then counts the amount down, and once the amount is already zero
 * it removes the piece and unequips its slot. GetFishInterest forwards to the piece's
 * fish-preference settings.
 */
using UnityEngine;

public class BaitPart : MonoBehaviour {
    [HideInInspector]
    public Bait baitParent;
    /// <summary>
    /// Slot index passed to DestroyBaitPart and UnequipObject once the piece is used up.
    /// </summary>
    [HideInInspector]
    public int baitPosition;
    [BitStrap.ReadOnly]
    public EquipmentObject equipmentObject;
    public string id = string.Empty;
    [Space(10)]
    public float defaultValue;
    public FishLikesParams fishLikesParams;
    public float priceFactor = 0.5f;
    public int baitPartSize = 1;

    void Awake() {

    }
    void Start() {
        if(GlobalSettings.Instance) {
            equipmentObject = GlobalSettings.Instance.equipmentManager.FindEquipment(EquipmentObject.EquipmentType.BAIT, id);
            if(equipmentObject == null) {
                Debug.LogError("BaitPart no equipmentObject: " + id);
            }
        }
    }

    /// <summary>
    /// Does nothing on the arcade platform or in sandbox mode. An amount of 1 drops to 0 and the
    /// piece stays; only the next call, finding 0, destroys it.
    /// </summary>
    public void EatBaitPart() {
        if(GlobalSettings.Instance && GlobalSettings.Instance.currentPlatform != GlobalSettings.Platform.ARCADE && !GlobalSettings.Instance.playerSettings.IsSandbox()) {
            if (equipmentObject!=null) {
                if(equipmentObject.amount<=0) {
                    equipmentObject.amount = 0;
                    baitParent.DestroyBaitPart(baitPosition);
                    GlobalSettings.Instance.equipmentManager.UnequipObject(EquipmentObject.EquipmentType.BAIT, -1, baitPosition);
                } else {
                    equipmentObject.amount--;
                }
            } else {
                Debug.LogError("EquipmentObject not found " + id);
            }
        }
    }
    
    public void ReturnToEquipment() {
    }

    public float GetFishInterest(Fish.Species species) {
        return fishLikesParams.GetFishInterest(species);
    }
}
