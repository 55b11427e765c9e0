using System.Collections.Generic;
using BitStrap;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Header that shows or hides its child tab buttons.
/// </summary>
public class EquipmentCategoryButton : MonoBehaviour
{
    public Image arrowImage = null;
    public Image separatorImage = null;
    public Text nameText = null;

    public List<GameObject> childButtons = new List<GameObject>();
    public bool expandAtStart = false;
    [ReadOnly] public bool isExpanded = false;

    private EquipmentGUI equipmentGUI = null;

    private void OnEnable()
    {
        // Re-enabling collapses the category; the check skips the first enable, which runs before
        // Start finds the GUI.
        if (equipmentGUI != null)
        {
            Expand(false);
        }
    }

    void Start ()
    {
        equipmentGUI = FindObjectOfType<EquipmentGUI>();

        // isExpanded starts opposite to the target so the early return in Expand lets the first
        // call through.
        isExpanded = !expandAtStart;
        Expand(expandAtStart);
    }

    public void ToggleExpand()
    {
        Expand(!isExpanded);
    }

    public void Expand(bool expand)
    {
        if (expand == isExpanded) return;

        for (int i = 0; i < childButtons.Count; i++)
        {
            // While expanding, ice-only tabs stay hidden for normal gear and normal-only tabs for
            // ice gear; collapsing hides all.
            if (!equipmentGUI.isIceEquipment && equipmentGUI.tabsOnlyIce.Contains(childButtons[i]) && expand) continue;
            if (equipmentGUI.isIceEquipment && equipmentGUI.tabsOnlyNormal.Contains(childButtons[i]) && expand) continue;

            childButtons[i].SetActive(expand);
        }

        // Arrow is mirrored horizontally when expanded.
        arrowImage.rectTransform.localScale = new Vector3(expand ? -1f : 1f, 1f, 1f);
        arrowImage.enabled = expand;
        if (separatorImage)
        {
            separatorImage.enabled = expand;
        }
        if (nameText)
        {
            nameText.rectTransform.anchoredPosition = new Vector2(expand ? 23f : 0f, 0f);
        }

        if (EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(null);

        // The parent must carry LayoutDynamicFix, since it is fetched without a null check.
        transform.parent.GetComponent<LayoutDynamicFix>().Refresh();

        isExpanded = expand;
    }
}
