using BitStrap;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One equipped-gear slot: shows the item icon and keeps the equipped amount in step with the
/// manager.
/// </summary>
public class EquipmentCurrentObject : MonoBehaviour
{
    public Image icon = null;
    public Image defaultIcon = null;
    public GameObject equipmentChanged = null;
    public Button selectButton = null;
    public Button removeButton = null;

    [HideInInspector] public EquipmentGUI equipmentGUI = null;
    [ReadOnly] public EquipmentObject equipmentObject = null;
    public EquipmentObject.EquipmentType equipmentType = EquipmentObject.EquipmentType.COUNT;
    public int baitId = 0;

    public void Awake()
    {
        ShowEquipmentChanged(false);
    }

    public void EquipObject(EquipmentObject newObject, bool onlyRefresh = false)
    {
        // An object with no prefab counts as empty, so the slot keeps its current item.
        if (newObject == null || newObject.prefab == null) return;

        equipmentObject = newObject;

        defaultIcon.enabled = false;
        icon.sprite = equipmentObject.icon;
        if (equipmentObject.icon)
        {
            // Width scales with the sprite's aspect at fixed height, e.g. 64 high with a 200x100
            // sprite gives 128 wide.
            icon.rectTransform.sizeDelta = new Vector2(icon.rectTransform.sizeDelta.y * (equipmentObject.icon.rect.width / equipmentObject.icon.rect.height), icon.rectTransform.sizeDelta.y);
        }
        icon.color = new Color(icon.color.r, icon.color.g, icon.color.b, equipmentObject.icon == null ? 0f : 1f);
        selectButton.interactable = true;
        removeButton.gameObject.SetActive(equipmentType == EquipmentObject.EquipmentType.FLOAT ||
            equipmentType == EquipmentObject.EquipmentType.BAIT ||
            equipmentType == EquipmentObject.EquipmentType.HOOK ||
            equipmentType == EquipmentObject.EquipmentType.BOILIE ||
            equipmentType == EquipmentObject.EquipmentType.ROD_STAND ||
            equipmentType == EquipmentObject.EquipmentType.FEEDER);
        removeButton.gameObject.SetActive(true);

        // A refresh shows gear already taken from stock, so the amount drops only on a real equip.
        if (equipmentObject.hasAmount && !onlyRefresh)
        {
            equipmentObject.amount--;
        }

        // The slot's bait index is passed on both refresh and a real equip.
        equipmentGUI.equipmentManager.EquipObject(equipmentObject, -1, baitId);

        if (equipmentType == EquipmentObject.EquipmentType.FLOAT)
        {
            equipmentGUI.ShowFloatParams(true);
        }
    }

    public void RemoveObjectBtn()
    {
        if (equipmentObject != null && equipmentObject.prefab)
        {
            if (equipmentType == EquipmentObject.EquipmentType.FLOAT || equipmentType == EquipmentObject.EquipmentType.FEEDER)
            {
                // Removing a float or feeder also clears the hook slot.
                equipmentGUI.equipmentCurrentObjects[(int)EquipmentObject.EquipmentType.HOOK].RemoveObject();
            }
        }

        RemoveObject();
    }

    public void RemoveObject(bool onlyRefresh = false)
    {
        defaultIcon.enabled = true;
        icon.sprite = null;
        selectButton.interactable = false;
        removeButton.gameObject.SetActive(false);

        // Stock is returned only on a real removal, mirroring the decrement in EquipObject.
        if (equipmentObject != null && equipmentObject.hasAmount && !onlyRefresh)
        {
            equipmentObject.amount++;
        }

        if (equipmentObject != null && equipmentObject.prefab && equipmentGUI.isCurrentSet && equipmentGUI.canEquipmentBeChanged)
        {
            equipmentGUI.equipmentManager.EquipmentChanged(equipmentType);
            ShowEquipmentChanged(true);
        }

        equipmentGUI.equipmentManager.UnequipObject(equipmentType, -1, baitId);

        equipmentGUI.RefreshInfo(null);
        // Cleared before SetActive so the icon becomes fully transparent.
        equipmentObject = null;

        SetActive(false);

        if (equipmentType == EquipmentObject.EquipmentType.FLOAT)
        {
            equipmentGUI.ShowFloatParams(false);
        }

        equipmentGUI.UnequipItem();
    }

    public void BuyObject(EquipmentObject equipmentObject)
    {
        equipmentGUI.equipmentManager.BuyObject(equipmentObject);
    }

    public void SellObject(EquipmentObject equipmentObject)
    {
        equipmentGUI.equipmentManager.SellObject(equipmentObject);
    }

    public void SelectObject()
    {
        equipmentGUI.DeselectedEquipment();

        equipmentGUI.ChangeTab(equipmentObject);
        equipmentGUI.RefreshInfo(equipmentObject);
    }

    public void ShowEquipmentChanged(bool show)
    {
        if (!GameController.Instance) {
            show = false;
        }


        show = false;


        equipmentChanged.SetActive(show);
    }

    /// <summary>
    /// Icon alpha: 0 when empty, 0.1 when inactive, 1 when active.
    /// </summary>
    public void SetActive(bool active)
    {
        Color color = icon.color;
        if (equipmentObject == null)
        {
            color.a = 0f;
        }
        else
        {
            if (active == false)
                color.a = 0.1f;
            else
                color.a = 1f;
        }
        icon.color = color;
    }

    public void Refresh()
    {
        EquipmentObject eObject = null;
        // Bait slots read their entry by baitId; other types read the single current item.
        if (equipmentType == EquipmentObject.EquipmentType.BAIT) eObject = equipmentGUI.equipmentManager.GetCurrentEquipmentBaits()[baitId];
        else eObject = equipmentGUI.equipmentManager.GetCurrentEquipment(equipmentType);

        if (eObject != null && eObject.prefab != null) {
            // Items with an amount are shown as a refresh so their stock is not spent again.
            EquipObject(eObject, eObject.hasAmount);
        }
        else
        {
            RemoveObject(true);
        }

        removeButton.interactable = equipmentGUI.canEquipmentBeChanged;
    }
}
