/*
 * Shows the hook and its bait parts for the current fishing hands. Refresh hides the whole widget
 * unless there is a bait with a prefab and the rod is not on its stand, then fills the hook widget
 * and one widget per bait part. If any icon is missing, IsIconOk schedules another Refresh through
 * HUDManager and the current pass stops.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The widget that holds all the visible hooking gear + bait.
/// </summary>
public class HUDBaits : MonoBehaviour
{
    public HUDBaitsWidget hookWidget;
    public List<HUDBaitsWidget> baitWidgets = new List<HUDBaitsWidget>();
    public Text noBaitMessage;

    public void Refresh(FishingHands fishingHands)
    {
        if (fishingHands == null)
        {
            return;
        }

        // Visible only when there is bait with an equipment object and prefab and the rod is not
        // on its stand.
        this.gameObject.SetActive(fishingHands.bait && fishingHands.bait.equipmentObject != null && fishingHands.bait.equipmentObject.prefab != null && !fishingHands.fishingRod.isOnRodStand);
        if (!fishingHands.bait)
        {
            return;
        }
        
        if (!IsIconOk(fishingHands.bait.equipmentObject))
        {
            return;
        }
        hookWidget.Refresh(fishingHands.bait.equipmentObject, fishingHands.bait.hookSize);
        
        for (int i = 0; i < baitWidgets.Count; i++)
        {
            // Widgets beyond the number of bait parts are cleared and hidden.
            if (i < fishingHands.bait.baitParts.Count)
            {
                if (fishingHands.bait.baitParts[i] && !IsIconOk(fishingHands.bait.baitParts[i].equipmentObject))
                {
                    return;
                }
                baitWidgets[i].Refresh((fishingHands.bait.baitParts[i] && fishingHands.bait.equipmentObject != null) ? fishingHands.bait.baitParts[i].equipmentObject : null);
                baitWidgets[i].gameObject.SetActive(true);
            }
            else
            {
                baitWidgets[i].Refresh(null);
                baitWidgets[i].gameObject.SetActive(false);
            }
        }
        // Shows the no-bait message when the bait is a plain hook with no bait parts attached.
        noBaitMessage.transform.parent.gameObject.SetActive(fishingHands.bait && fishingHands.bait.baitType == Bait.BaitType.HOOK && fishingHands.bait.HasAnyBaitParts() == false);
    }

    // Editor can sometimes not have icons loaded?
    private bool IsIconOk(EquipmentObject equipmentObject)
    {
        // A missing icon schedules a retry after 0.5 to 1 seconds, refreshing from the fishing
        // player's current hands, and returns false so the caller stops.
        if (equipmentObject != null && equipmentObject.icon == null && GlobalSettings.Instance)
        {
            LeanTween.delayedCall(UnityEngine.Random.Range(0.5f, 1f), () =>
            {
                HUDManager.Instance.hudBaits.Refresh(GameController.Instance.fishingPlayer.currentHands);
            });

            return false;
        }
        return true;
    }
}
