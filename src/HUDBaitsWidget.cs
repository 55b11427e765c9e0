/*
 * Displays one bait or hooking gear item as an icon plus either a count or a hook size. A null
 * item clears the texts and makes the icon fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single HUD element that shows bait or hooking gear (hook, sinker) on screen!
/// </summary>
public class HUDBaitsWidget : MonoBehaviour
{
    public Image icon;
    public Text amount;
    public Text size;

    public void Refresh(EquipmentObject equipmentObject,int hookSize = 0)
    {
        if (equipmentObject != null)
        {
            icon.sprite = equipmentObject.icon;
            icon.color = Color.white;

            if (equipmentObject.equipmentType == EquipmentObject.EquipmentType.BAIT)
            {
                // Shows amount plus one, so a stored amount of 0 displays as 1.
                amount.text = (equipmentObject.amount + 1).ToString();
                size.text = string.Empty;
            }
            else
            {
                amount.text = string.Empty;
                // Non-bait items show the hook size instead, defaulting to size 0 when the caller
                // passes none.
                size.text = UtilitiesUnits.GetHookSizeString(hookSize);
            }
        }
        else
        {
            icon.sprite = null;
            icon.color = new Color(1, 1, 1, 0);

            amount.text = string.Empty;
            size.text = string.Empty;
        }
    }
}
