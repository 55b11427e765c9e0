/*
 * Lets the level editor give a selected level object a fish species and a spawn amount. The
 * species index is stored in the object's CustomProperties.x and the amount in CustomProperties.y.
 * InitList builds the dropdown once from the fish manager's definitions, keeping only available
 * species that have been caught at least once, and records each option's definition index in
 * fishIds so a dropdown position maps back to a species. Show binds an object and chooses between
 * the dropdown and an info text. UpdateFishSpecies and UpdateFishAmount write the controls back
 * into the bound object.
 */
using System.Collections.Generic;
using UnityEngine;
using LE_LevelEditor.Core;
using UnityEngine.UI;

public class FisheryEditorFishDropdown : MonoBehaviour
{
    /// <summary>
    /// Definition index for each dropdown option, in the same order. It is filled in ascending
    /// index order, so it stays sorted for the BinarySearch in Show.
    /// </summary>
    public List<int> fishIds = new List<int>();
    public Dropdown dropdown;
    public Text infoNoSpeciesText;
    public Slider slider;
    public Text sliderText;
    [BitStrap.ReadOnly]
    public LE_Object le_Object;

    private FishManager fishManager;

    void Start()
    {
        InitList();
    }

    /// <summary>
    /// Passing null hides the panel. Otherwise the slider is loaded from CustomProperties.y and
    /// clamped to at least 1, so a stored 0 shows as 1. One of four cases then sets what is
    /// visible: no fish counted at all, an unset species (-1) that is defaulted to the first
    /// option, a species not yet caught, or a normal species selected in the dropdown.
    /// </summary>
    public void Show(LE_Object leObject)
    {
        // Called here as well because Start may not have run yet, or the global fish manager may
        // have been missing when it did.
        InitList();
        this.le_Object = leObject;

        gameObject.SetActive(leObject != null);

        if (leObject)
        {
            slider.value = (int)le_Object.CustomProperties.y;
            slider.value = Mathf.Clamp(slider.value, 1, slider.maxValue);
            UpdateSliderText();

            if (fishManager && fishManager.GetTotalFishCount() == 0)
            {
                dropdown.gameObject.SetActive(false);
                infoNoSpeciesText.gameObject.SetActive(true);
                infoNoSpeciesText.text = Utilities.GetTranslation("EDITOR/SPAWNER_ANY_FISH", false);
            }
            else if (fishManager && fishManager.GetTotalFishCount() > 0 && (int)le_Object.CustomProperties.x == -1)
            {
                dropdown.gameObject.SetActive(true);
                infoNoSpeciesText.gameObject.SetActive(false);
                dropdown.value = 0;
                dropdown.RefreshShownValue();
                le_Object.CustomProperties.x = fishIds[dropdown.value];
                le_Object.CustomProperties.y = slider.value;
                Debug.LogError("Create/fix FishSpawner Editor");
            }
            else if (fishManager && !HasFishUnlocked((int)le_Object.CustomProperties.x))
            {
                dropdown.gameObject.SetActive(false);
                infoNoSpeciesText.gameObject.SetActive(true);
                infoNoSpeciesText.text = Utilities.GetTranslation("EDITOR/SPAWNER_LOCKED", false)+":\n"+Utilities.GetTranslation(fishManager.GetFishName((Fish.Species)(int)le_Object.CustomProperties.x), false);
            }
            else
            {
                dropdown.gameObject.SetActive(true);
                infoNoSpeciesText.gameObject.SetActive(false);
                // Maps the stored definition index back to its dropdown position, which relies on
                // fishIds being sorted.
                dropdown.value = fishIds.BinarySearch((int)le_Object.CustomProperties.x);
                dropdown.RefreshShownValue();
            }
        }
    }

    /// <summary>
    /// The body runs only once. It returns early while the global fish manager is absent and again
    /// after fishManager has been captured, so options and fishIds are never appended twice.
    /// </summary>
    private void InitList()
    {
        if(!GlobalSettings.Instance || !GlobalSettings.Instance.fishManager)
        {
            return;
        }

        if(fishManager != null)
        {
            return;
        }

        fishManager = GlobalSettings.Instance.fishManager;

        dropdown.options.Clear();
        dropdown.options.Capacity = 0;

        for (int i = 0; i < fishManager.fishDefinitions.Count; i++)
        {
            if(fishManager.fishDefinitions[i].isAvailable && fishManager.fishDefinitions[i].isAvailableFromDLCs && HasFishUnlocked(i))
            {
                dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation(fishManager.fishDefinitions[i].fishPrefab.fishName, false)));
                fishIds.Add(i);
            }
            
        }

        dropdown.value = 0;
        dropdown.RefreshShownValue();
    }

    /// <summary>
    /// A species counts as unlocked when its definition's caughtCount is above zero. An index past
    /// the end logs an error and counts as locked.
    /// </summary>
    public bool HasFishUnlocked(int fishId)
    {
        if(fishId >= fishManager.fishDefinitions.Count)
        {
            Debug.LogError("Editor fish not found "+fishId);
            return false;
        }
        return fishManager.fishDefinitions[fishId].caughtCount > 0;
    }

    public void UpdateFishSpecies()
    {
        // Copies the selected option's species index into CustomProperties.x, but only when an
        // object is bound.
        if(fishManager && le_Object && dropdown.value >= 0 && dropdown.value < fishManager.fishDefinitions.Count)
        {
            le_Object.CustomProperties.x = fishIds[dropdown.value];
        }
    }

    /// <summary>
    /// A value below 1 is pushed back to 1 and the method returns without writing anything.
    /// Otherwise the whole-number amount is stored in CustomProperties.y and the label is
    /// refreshed.
    /// </summary>
    public void UpdateFishAmount()
    {
        if(slider.value < 1)
        {
            slider.value = 1;
            return;
        }

        if (le_Object)
        {
            le_Object.CustomProperties.y = (int)slider.value;
            UpdateSliderText();
        }
    }

    public void UpdateSliderText()
    {
        sliderText.text = "Fish Amount: " + slider.value;
    }

    public void LanguageChanged()
    {
    }
}
