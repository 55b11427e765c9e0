using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row in the fish guide list; clicking it shows details or offers the DLC purchase.
/// </summary>
public class EncyclopediaWidget : MonoBehaviour
{
    [HideInInspector] public FishManager.FishDefinition fishDefinition = null;
    [HideInInspector] public EncyclopediaGUI encyclopediaGUI = null;

    public GameObject dlcInfoParent = null;
    public Image dlcBanner = null;

    public Text fishNameText = null;
    public Text fishDescriptionText = null;
    public Text caughtCountText = null;
    public Image fishIcon = null;
    public Image foreground = null;

    public Slider speciesLevelSlider = null;

    public Text biggestWeightText = null;
    public Text biggestLengthText = null;
    public Text biggestFisheryText = null;

    public void SetFish(FishManager.FishDefinition fishDef)
    {
        fishDefinition = fishDef;
    }

    public void RefreshWidget()
    {
        // The DLC info block shows only for fish not owned through a DLC.
        dlcInfoParent.SetActive(!fishDefinition.isAvailableFromDLCs);
        if (fishDefinition.fromDLC.Count > 0)
        {
            dlcBanner.sprite = DLCManager.Instance.FindDLCSettings(fishDefinition.fromDLC[0]).banner;
        }

        // The icon is only replaced when one is set, so the prefab's sprite stays otherwise.
        if (fishDefinition.icon != null)
        {
            fishIcon.sprite = fishDefinition.icon;
        }
        fishNameText.text = Utilities.GetTranslation(fishDefinition.fishPrefab.fishName);
        fishDescriptionText.text = Utilities.GetTranslation(fishDefinition.fishPrefab.fishDescription);

        caughtCountText.text = string.Empty + fishDefinition.caughtCount;

        speciesLevelSlider.value = fishDefinition.caughtCount;
        speciesLevelSlider.fillRect.gameObject.SetActive(fishDefinition.caughtCount > 0);

        biggestWeightText.text = string.Empty + (fishDefinition.length == 0 ? " -" : UtilitiesUnits.GetWeightString(fishDefinition.weight));
        biggestLengthText.text = string.Empty + (fishDefinition.length == 0 ? " -" : UtilitiesUnits.GetLengthString(fishDefinition.length));
        biggestFisheryText.text = string.Empty + (fishDefinition.length == 0 ? " -" : Utilities.GetTranslation(fishDefinition.fishery));

        foreground.gameObject.SetActive(false);
    }

    /// <summary>
    /// Click handler: owned fish open in the detail panel, locked fish start a purchase of their
    /// first DLC.
    /// </summary>
    public void RefreshGUI()
    {
        if (fishDefinition.fromDLC.Count > 0)
        {
            // The cheat flag unlocks only these two DLCs, and it changes the shared definition,
            // not just this widget.
            if (fishDefinition.fromDLC[0] == DLCManager.DLC_ID.THAILAND || fishDefinition.fromDLC[0] == DLCManager.DLC_ID.FISH_01)
            {
                if (GlobalSettings.Instance.turnOnMyCheats)
                {
                    fishDefinition.isAvailableFromDLCs = true;
                }
            }
        }

        if (fishDefinition.isAvailableFromDLCs)
        {
            encyclopediaGUI.RefreshWidget(fishDefinition);
        }
        else
        {
            // Reaching here assumes fromDLC is not empty; a base-game fish that is unavailable
            // would throw.
            DLCManager.Instance.BuyDLC(fishDefinition.fromDLC[0]);
        }
    }

    public void ShowFish()
    {
        encyclopediaGUI.modelViewerManager.InstantiateObject(fishDefinition.fishPrefab.GetComponent<ModelViewerObject>(), fishDefinition.fishPrefab.fishName);
        MenuManager.Instance.ChangeState(MenuManager.MenuState.MODEL_VIEWER);
    }
}
