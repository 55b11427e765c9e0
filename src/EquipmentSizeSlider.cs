/*
 * Lets the player step through the sizes of the selected equipment item with a slider and
 * next/previous buttons. Refresh sets the slider range to the item's size list and places the
 * slider on the stored hook size of the current set. UpdateValue then renders the chosen size and
 * tells EquipmentGUI whether it differs from the stored one. It also shows or hides the step
 * buttons and, outside simulator difficulty, shows the fish weight range for that size.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentSizeSlider : MonoBehaviour
{
    public Text text;
    public Slider slider;
    public Button nextBtn;
    public Button prevBtn;
    private EquipmentManager equipmentManager;
    public EquipmentGUI equipmentGUI;

    [BitStrap.ReadOnly]
    public Bait bait;
    [BitStrap.ReadOnly]
    public EquipmentObject equipmentObject;

    public EquipmentParameter hookToWeightParameter;

    private void Start()
    {
    
    }

    private void OnEnable()
    {
   
    }

    public void Refresh()
    {
        if (GlobalSettings.Instance)
        {
             equipmentManager = GlobalSettings.Instance.equipmentManager;
        }

        if (equipmentObject != null && equipmentObject.sizes.Count > 0)
        {
            // The slider value is an index into sizes, so its maximum is the last index. With 3
            // sizes the slider runs from 0 to 2.
            slider.maxValue = equipmentObject.sizes.Count - 1;
        }
        else
        {
            slider.maxValue = 0;
        }
        // BinarySearch finds the stored hook size's index in sizes, which requires sizes to be in
        // ascending order.
        slider.value = equipmentObject.sizes.BinarySearch(equipmentManager.currentSetSpecificParameters.currentHookSize);
        UpdateValue();
    }

    public void ChangeValue(bool next)
    {
        if (next && slider.value < slider.maxValue)
        {
            slider.value += 1f;

        }
        else if (!next && slider.value > slider.minValue)
        {
            slider.value -= 1f;
        }
    }

    public void UpdateValue()
    {
        if (equipmentObject != null && equipmentObject.sizes.Count > 0)
        {
            text.text = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/SIZE") + ": " + UtilitiesUnits.GetHookSizeString((int)equipmentObject.sizes[(int)slider.value]);
            // Passes true to UpdateEquipVisibility when the size under the slider differs from the
            // stored current hook size.
            equipmentGUI.UpdateEquipVisibility(equipmentManager.currentSetSpecificParameters.currentHookSize != (int)equipmentObject.sizes[(int)slider.value]);
        }
        else
        {
            text.text = Utilities.GetTranslation("EQUIPMENT_PARAMETERS/SIZE");
        }

        bool canBeChanged = equipmentGUI.canEquipmentBeChanged;
        // Each step button hides at its own end of the range, or whenever equipment cannot be
        // changed.
        nextBtn.gameObject.SetActive(slider.value != slider.maxValue && canBeChanged);
        prevBtn.gameObject.SetActive(slider.value != slider.minValue && canBeChanged);

        if (GlobalSettings.Instance.playerSettings.difficulty != PlayerSettingsMy.Difficulty.SIMULATOR)
        {
            SetHookToWeightParameter();
        }
    }

    public void LanguageChanged()
    {
    }

    private void SetHookToWeightParameter()
    {
        // The weight row is hidden for items whose prefab has no Bait component or that have no
        // sizes.
        Bait bait = equipmentObject.prefab.GetComponent<Bait>();
        if (bait == null || equipmentObject.sizes.Count == 0)
        {
            hookToWeightParameter.gameObject.SetActive(false);
            return;
        }
        else
        {
            int size = (int)equipmentObject.sizes[(int)slider.value];
            hookToWeightParameter.gameObject.SetActive(true);
            FishManager fishManager = GlobalSettings.Instance.fishManager;
            Vector2 vector2 = Vector2.one;

            // Hooks, flies and all other bait types each read their own FishManager table. The
            // table is indexed by the size value itself, not the slider index, and x and y are
            // shown as the low and high weight.
            if (bait.baitType == Bait.BaitType.HOOK)
            {
                vector2 = fishManager.hookToFishWeight[size];
            }
            else if (bait.baitType == Bait.BaitType.FLY)
            {
                vector2 = fishManager.flyToFishWeight[size];
            }
            else
            {
                vector2 = fishManager.lureToFishWeight[size];
            }

            string value = UtilitiesUnits.GetWeightString(vector2.x, "F2") + " - " + UtilitiesUnits.GetWeightString(vector2.y, "F2");
            hookToWeightParameter.SetParameter(Utilities.GetTranslation("EQUIPMENT_PARAMETERS/HOOK_TO_WEIGHT"), value);
        }
    }
}
