/*
 * Displays equipment items as tiles in a UIWidgets TileView. EquipmentTileView fills a pooled
 * EquipmentTileViewComponent from each EquipmentTileViewItem through SetData and records every
 * component it fills, so RefreshTileViewComponents can redraw them later. It also tints each
 * tile's name with the list's highlight, select and default colors. EquipmentTileViewComponent
 * shows an item's icon, equipped and bought markers, stack amount, producer logo, name and DLC
 * marker. EquipmentTileViewItem is the serializable data a tile is built from.
 */
using System;
using System.Collections.Generic;
using UIWidgets;
using UIWidgets.Extensions;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentTileView : TileView<EquipmentTileViewComponent, EquipmentTileViewItem>
{
    /// <summary>
    /// Lets the base initialization run once, even though both Awake and Unity call Start.
    /// </summary>
    private bool isStartedTileViewSample = false;
    public EquipmentGUI equipmentGui;
    public EquipmentTileViewParameters equipmentTileViewParameters;
    /// <summary>
    /// Orders two items by their equipmentName.
    /// </summary>
    private System.Comparison<EquipmentTileViewItem> itemsComparison = delegate(EquipmentTileViewItem x, EquipmentTileViewItem y)
    {
        return x.equipmentName.CompareTo(y.equipmentName);
    };
    public List<EquipmentTileViewComponent> equipmentTileViewComponents = new List<EquipmentTileViewComponent>();

    protected override void Awake()
    {
        equipmentTileViewParameters = GetComponent<EquipmentTileViewParameters>();
        // Gets EquipmentGUI from the object seven parents up, so this view has to sit at exactly
        // that depth below it.
        equipmentGui = transform.parent.parent.parent.parent.parent.parent.parent.GetComponent<EquipmentGUI>();
        // Calling Start from Awake sets up the base TileView early. The flag then makes Unity's
        // own Start call return at once.
        Start();
    }

    public override void Start()
    {
        if (isStartedTileViewSample)
        {
            return;
        }

        isStartedTileViewSample = true;
        base.Start();
        // Clears the data source's sort comparison, so items keep the order in which they were
        // added.
        DataSource.Comparison = null;
    }

    protected override void SetData(EquipmentTileViewComponent component, EquipmentTileViewItem item)
    {
        component.SetData(item);
        // The list gains one entry per SetData call, and RefreshTileViewComponents refreshes every
        // entry.
        equipmentTileViewComponents.Add(component);
        component.GetComponent<RectTransform>().localRotation = Quaternion.identity;
    }

    public void RefreshTileViewComponents()
    {
        for (int i = 0; i < equipmentTileViewComponents.Count; i++)
        {
            equipmentTileViewComponents[i].Refresh();
        }
    }

    public void ShowOnlyBought(bool onlyBought)
    {
        // Makes the EasyLayout container recompute element positions before the tile view works
        // out which items are visible.
        Container.GetComponent<EasyLayout.EasyLayout>().RepositionUIElements();
        Container.GetComponent<EasyLayout.EasyLayout>().OnRectTransformRemoved();
        Container.GetComponent<EasyLayout.EasyLayout>().UpdateLayout();

        // Reports scroll positions at both ends. The update, visible-count and resize calls that
        // follow then rebuild the tiles for the current item set.
        OnScrollRectUpdate(Vector2.zero);
        OnScrollRectUpdate(Vector2.one);

        UpdateView();
        ScrollUpdate();
        CalculateMaxVisibleItems();
        SetNeedResize();
        ForEachComponent(MarkLayoutForRebuild);
    }

    protected override void HighlightColoring(EquipmentTileViewComponent component)
    {
        base.HighlightColoring(component);
        // The name text is tinted along with the base coloring so it matches the tile's state.
        component.equipmentName.color = HighlightedColor;
    }

    protected override void SelectColoring(EquipmentTileViewComponent component)
    {
        base.SelectColoring(component);
        component.equipmentName.color = SelectedColor;
    }

    protected override void DefaultColoring(EquipmentTileViewComponent component)
    {
        base.DefaultColoring(component);
        component.equipmentName.color = DefaultColor;
    }
}

/// <summary>
/// UI elements of one tile. SetData fills them from an item, and Refresh re-reads the stored item's
/// state for a tile that is already filled.
/// </summary>
public class EquipmentTileViewComponent : ListViewItem
{
    [SerializeField]
    public Image icon;
    public Image iconEquiped;
    public Image iconBought;
    public Image iconProducer;
    public Image separator;
    [SerializeField]
    public Text equipmentName;
    public Text amount;
    [BitStrap.ReadOnly]
    public EquipmentObject equipmentObject;

    public GameObject dlcInfoParent;
    public Image dlcBanner;

    public EquipmentTileView equipmentTileView;
    public bool SetNativeSize = true;

    public void Remove()
    {
        // Deletes this tile's item from the owning view's data source at the tile's index.
        equipmentTileView.DataSource.RemoveAt(Index);
    }

    public void SetData(EquipmentTileViewItem item)
    {
        // A null item clears the icon, producer logo and name. The shared steps after the branch
        // then hide the icon and the producer logo.
        if (item == null)
        {
            icon.sprite = null;
            iconProducer.sprite = null;
            equipmentName.text = string.Empty;
        }
        else
        {
            if (item.icon)
            {
                icon.sprite = item.icon;
                // Keeps the icon's height and scales its width by the sprite's aspect ratio. For
                // example, a 200x100 sprite in an 80-high box becomes 160 by 80.
                icon.rectTransform.sizeDelta = new Vector2(icon.rectTransform.sizeDelta.y * (item.icon.rect.width / item.icon.rect.height), icon.rectTransform.sizeDelta.y);
            }

            equipmentObject = item.equipmentObject;

            iconEquiped.gameObject.SetActive(equipmentTileView.equipmentGui.IsEquippedInCurrentSet(equipmentObject));

            // Stackable items count as bought when any are in stock or one is equipped. Other
            // items use isBought.
            if (equipmentObject.hasAmount)
            {
                iconBought.gameObject.SetActive(equipmentObject.amount > 0 || equipmentObject.isEquipped);
            }
            else
            {
                iconBought.gameObject.SetActive(equipmentObject.isBought);
            }

            // The count is shown only for stackable items that are in stock or equipped. For
            // example, amount 0 on an unequipped item shows nothing.
            if (!equipmentObject.hasAmount)
            {
                amount.text = string.Empty;
            }
            else if (equipmentObject.amount > 0 || equipmentObject.isEquipped)
            {
                amount.text = equipmentObject.amount.ToString();
            }
            else
            {
                amount.text = string.Empty;
            }

            iconProducer.sprite = equipmentObject.producerIcon;

            equipmentName.text = equipmentObject.GetFullName();
        }

        // When SetNativeSize is on, this resizes the icon to the sprite's pixel size, replacing
        // the aspect-based size set above.
        if (SetNativeSize)
        {
            icon.SetNativeSize();
        }

        // Without a sprite the icon becomes fully transparent instead of drawing a plain white
        // rectangle.
        icon.color = icon.sprite == null ? Color.clear : Color.white;

        iconProducer.gameObject.SetActive(iconProducer.sprite != null);

        RefreshDLC();
    }

    [BitStrap.Button]
    public void Refresh()
    {
        // Puts every element back at fixed anchored positions, then reapplies the same marker and
        // amount rules as SetData.
        icon.rectTransform.anchoredPosition = new Vector2(0, 2);
        iconEquiped.rectTransform.anchoredPosition = new Vector2(65, 35);
        iconBought.rectTransform.anchoredPosition = new Vector2(95, 35);
        iconProducer.rectTransform.anchoredPosition = new Vector2(-80, 36);
        separator.rectTransform.anchoredPosition = new Vector2(-5, -63);
        equipmentName.rectTransform.anchoredPosition = new Vector2(0, -94);
        amount.rectTransform.anchoredPosition = new Vector2(88, 41);
        
        iconEquiped.gameObject.SetActive(equipmentTileView.equipmentGui.IsEquippedInCurrentSet(equipmentObject));

        if (equipmentObject.hasAmount)
        {
            iconBought.gameObject.SetActive(equipmentObject.amount > 0 || equipmentObject.isEquipped);
        }
        else
        {
            iconBought.gameObject.SetActive(equipmentObject.isBought);
        }

        iconProducer.gameObject.SetActive(iconProducer.sprite != null);

        if (!equipmentObject.hasAmount)
        {
            amount.text = string.Empty;
        }
        else if (equipmentObject.amount > 0 || equipmentObject.isEquipped)
        {
            amount.text = equipmentObject.amount.ToString();
        }
        else
        {
            amount.text = string.Empty;
        }

        RefreshDLC();
    }

    public void RefreshDLC()
    {
        // The DLC marker is shown whenever isAvailableFromDLCs is false.
        dlcInfoParent.SetActive(!equipmentObject.isAvailableFromDLCs);

        if (dlcInfoParent.activeSelf)
        {
            if (equipmentObject.fromDLC.Count > 0)
            {
                // The banner sprite comes from the first entry in fromDLC. The banner image is
                // then hidden, leaving the rest of the marker at a fixed offset and 0.6 scale.
                dlcBanner.sprite = DLCManager.Instance.FindDLCSettings(equipmentObject.fromDLC[0]).banner;
            }

            dlcInfoParent.transform.localPosition = new Vector3(0f, 12f, 0f);
            dlcInfoParent.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            dlcBanner.gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// Serializable data for one tile. The icon and name are read directly, and equipmentObject
/// supplies the equipped, bought and amount state.
/// </summary>
[Serializable]
public class EquipmentTileViewItem
{
    [SerializeField]
    public Sprite icon;
    [SerializeField]
    public string equipmentName;
    [SerializeField]
    public string equipmentId;
    [SerializeField]
    public EquipmentObject equipmentObject;
}
