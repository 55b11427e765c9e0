/*
 * Lists the player's kept fish for one aquarium as a filterable, sorted panel of UIFish rows and
 * sends sell, move, inspect and edit actions to the AquariumController. Initialize builds one
 * hidden row per kept fish and resets the filters. Show then binds an aquarium, refreshes each
 * row's match state and applies filtering and sorting. Actions that change where fish are kept
 * re-sort and re-filter the rows, and the cheat actions rebuild the whole list. Initialize must
 * run before Show, because Show and the filters walk _fishKeep.
 */
using KGFUtils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIManageAquarium : MonoBehaviour
{
    #region Variables

    [SerializeField] Text _nameText;
    [SerializeField] UIFish _fishPrefab;
    [SerializeField] Transform _fishContainer;
    [SerializeField] Dropdown _fishTypeDropdown;
    [SerializeField] Toggle _waterFilterToggle;
    [SerializeField] Toggle _fishMatchingToggle;
    [SerializeField] UIFishInfo _fishInfo;
    [SerializeField] GameObject _saltwaterToggleLabel;
    [SerializeField] GameObject _freshwaterToggleLabel;
    [SerializeField] Text _fishCountText;
    [SerializeField] Text _fishMaxWeightText;
    [SerializeField] GameObject _cheatButtons;
    [SerializeField] int _defaultDropdownValue;
    [SerializeField] bool _defaultWaterToggle;

    private AquariumController _aquarium;
    /// <summary>
    /// One row per kept fish, in the order SortFish last produced. Rows are hidden or shown but
    /// only removed on sell or rebuild.
    /// </summary>
    private List<UIFish> _fishKeep;

    #endregion

    #region Public Functions

    public void Initialize()
    {
        _cheatButtons.SetActive(GlobalSettings.Instance == null || GlobalSettings.Instance.turnOnCheats);

        // On a rebuild, the old rows are destroyed first so rows for the same fish are not
        // duplicated.
        if (_fishKeep != null)
        {
            foreach (UIFish fishKeep in _fishKeep)
                Destroy(fishKeep.gameObject);
        }

        _fishKeep = new List<UIFish>();

        foreach (FishManager.FishKept fish in GlobalSettings.Instance.fishManager.fishKeep)
        {
            UIFish uiFish = Instantiate(_fishPrefab, _fishContainer);
            uiFish.Initialize(fish, OnFishClicked);
            // Rows start hidden, and FilterVisibleFish in Show decides which appear.
            uiFish.gameObject.SetActive(false);
            _fishKeep.Add(uiFish);
        }

        _fishTypeDropdown.ClearOptions();
        // The option order sets the indices that IsFishTypeMatch switches on: 0 all, 1 keep, 2
        // aquarium.
        var options = new List<string>
        {
            Utilities.GetTranslation("GUI/AQUARIUM/ALL"),
            Utilities.GetTranslation("GUI/AQUARIUM/KEEP"),
            Utilities.GetTranslation("GUI/AQUARIUM/AQUARIUM")
        };
        _fishTypeDropdown.AddOptions(options);
        // Setting these values may fire the change handlers, but those skip filtering while
        // _aquarium is still null.
        _fishTypeDropdown.value = _defaultDropdownValue;

        _waterFilterToggle.isOn = _defaultWaterToggle;
    }

    public void Show(AquariumController aquarium)
    {
        _aquarium = aquarium;

        _nameText.text = aquarium.Settings.name;
        _fishMaxWeightText.text = UtilitiesUnits.GetWeightString(aquarium.Settings.fishLimitWeight);
        _saltwaterToggleLabel.SetActive(aquarium.Settings.waterType == AquariumWaterType.Saltwater);
        _freshwaterToggleLabel.SetActive(aquarium.Settings.waterType == AquariumWaterType.Freshwater);
        _fishInfo.Hide();
        UpdateFishCount();

        foreach (UIFish fish in _fishKeep)
            fish.UpdateMatched(_aquarium.Settings);

        FilterVisibleFish();
        SortFish();

        gameObject.SetActive(true);
    }

    public void SetAquarium(AquariumController aquarium)
    {
        _aquarium = aquarium;
    }

    public UIFish GetFish(FishManager.FishKept fish)
    {
        // First throws InvalidOperationException if no row has the fish's instanceID.
        return _fishKeep.First(x => x.FishKept.instanceID == fish.instanceID);
    }

    #endregion

    #region Private Functions

    void UpdateFishCount()
    {
        _fishCountText.text = $"{_aquarium.Settings.currentFishCount}/{_aquarium.Settings.fishLimitCount}";
    }

    /// <summary>
    /// A row is shown only when all three filters pass.
    /// </summary>
    void FilterVisibleFish()
    {
        foreach (UIFish fish in _fishKeep)
            fish.gameObject.SetActive(IsFishTypeMatch(fish) && IsFishWaterMatch(fish.FishKept) && IsFishMatching(fish.FishKept));
    }

    void SortFish()
    {
        _fishKeep.Sort(SortFish);

        // Each row moved to the front pushes the earlier ones down, so the display is the sorted
        // list reversed. Sorted [A, B] ends with B above A.
        foreach (UIFish fish in _fishKeep)
            fish.transform.SetAsFirstSibling();
    }

    bool IsFishTypeMatch(UIFish fish)
    {
        switch(_fishTypeDropdown.value)
        {
            // An out-of-range dropdown value falls through to the "all" rule. An aquarium value of
            // -1 marks a fish not placed in any aquarium.
            default:
            case 0: return fish.FishKept.aquarium == _aquarium.Settings.id || fish.FishKept.aquarium == -1;
            case 1: return fish.isMatched && fish.FishKept.aquarium == -1;
            case 2: return fish.FishKept.aquarium == _aquarium.Settings.id;
        }
    }

    bool IsFishWaterMatch(FishManager.FishKept fish)
    {
        if (!_waterFilterToggle.isOn)
            return true;

        if (fish.isSaltwater)
            return _aquarium.Settings.waterType == AquariumWaterType.Saltwater;
        else
            return _aquarium.Settings.waterType == AquariumWaterType.Freshwater;
    }

    bool IsFishMatching(FishManager.FishKept fish)
    {
        // When the toggle is off, every fish passes. When it is on, both water type and weight
        // must fit.
        if (!_fishMatchingToggle.isOn)
            return true;

        bool isMatchingWater = fish.isSaltwater
            ? _aquarium.Settings.waterType == AquariumWaterType.Saltwater
            : _aquarium.Settings.waterType == AquariumWaterType.Freshwater;

        // The weight check is inclusive, so a 5.0 fish passes a 5.0 limit.
        bool isMatchingWeight = fish.weight <= _aquarium.Settings.fishLimitWeight;

        return isMatchingWater && isMatchingWeight;
    }

    bool IsAquariumMatch(FishManager.FishKept fish)
    {
        return fish.aquarium == _aquarium.Settings.id || fish.aquarium == -1;
    }

    #endregion

    #region Button Functions

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnFishTypeChanged(int value)
    {
        // The handlers ignore the passed value and read the controls directly. Filtering waits
        // until an aquarium is bound.
        if (_aquarium != null)
            FilterVisibleFish();
    }

    public void OnWaterFilterChanged(bool value)
    {
        if (_aquarium != null)
            FilterVisibleFish();
    }

    public void OnMatchingFilterChanged(bool value)
    {
        if (_aquarium != null)
            FilterVisibleFish();
    }

    public void OnEdit()
    {
        _aquarium.OnRemakeAquarium();
    }

    public void OnClose()
    {
        _aquarium.OnCloaseManageAquarium();
    }

    public void OnSellFish(UIFish fish)
    {
        _aquarium.OnSellFish(fish.FishKept);
        // The row is removed from the list before it is destroyed, so later loops never touch a
        // destroyed row. Order is unchanged, so no re-sort is needed.
        _fishKeep.Remove(fish);
        Destroy(fish.gameObject);
        UpdateFishCount();
    }

    public void OnRemoveFish(UIFish fish)
    {
        _aquarium.OnRemoveFromAquarium(fish.FishKept);
        // The controller has changed the fish's aquarium, which affects both sort order and the
        // type filter. The row and the info panel are then refreshed for the new state.
        SortFish();
        FilterVisibleFish();
        UpdateFishCount();
        fish.UpdateState();
        _fishInfo.ShowFish(fish, _aquarium);
    }

    public void OnInspectFish(UIFish fish)
    {
        _aquarium.OnInspectFish(fish.FishKept);
    }

    public void OnInspectNextFish()
    {
        _aquarium.InspectNeighbourFish(true);
    }

    public void OnInspectPreviousFish()
    {
        _aquarium.InspectNeighbourFish(false);
    }

    public void OnPutInAquariumFish(UIFish fish)
    {
        _aquarium.OnPutInTheAquarium(fish.FishKept);
        SortFish();
        FilterVisibleFish();
        UpdateFishCount();
        fish.UpdateState();
        _fishInfo.ShowFish(fish, _aquarium);
    }

    public void OnAddAllFishMaxSize()
    {
        // Each cheat changes the kept-fish collection itself, so all rows are rebuilt and shown
        // again. Initialize also resets the dropdown and water toggle to their defaults.
        AquariumUtilities.AddEachSpecie();
        Initialize();
        Show(_aquarium);
    }

    public void OnAddAllFishMinSize()
    {
        AquariumUtilities.AddEachSpecie(sizeRatio: 0);
        Initialize();
        Show(_aquarium);
    }

    public void OnAddAllFishRandomSize()
    {
        AquariumUtilities.AddEachSpecie(sizeRatio: -1);
        Initialize();
        Show(_aquarium);
    }

    public void OnRemoveAllFish()
    {
        AquariumUtilities.RemoveAllFish();
        // The fish are cleared both from the kept data and from the aquarium controller before the
        // rows are rebuilt.
        _aquarium.RemoveAllFish();
        Initialize();
        Show(_aquarium);
    }

    #endregion

    #region Event Handlers

    private void OnFishClicked(UIFish fish)
    {
        _fishInfo.ShowFish(fish, _aquarium);
    }

    /// <summary>
    /// bool.CompareTo orders false before true, so the list ascends to matched, unplaced,
    /// water-matching fish. Reversed by SortFish's sibling loop, those show on top. Ties end in an
    /// ordinal-insensitive species string compare, shown reversed. List.Sort is not stable, so
    /// fully equal rows may swap.
    /// </summary>
    private int SortFish(UIFish first, UIFish second)
    {
        int isMatchResult = first.isMatched.CompareTo(second.isMatched);
        if (isMatchResult != 0)
            return isMatchResult;

        bool isFirstInAquarium = first.FishKept.aquarium == -1;
        bool isSecondInAquarium = second.FishKept.aquarium == -1;
        int isInAquariumResult = isFirstInAquarium.CompareTo(isSecondInAquarium);

        if (isInAquariumResult != 0)
            return isInAquariumResult;

        bool isFirstWaterMatch = first.FishKept.isSaltwater
            ? _aquarium.Settings.waterType == AquariumWaterType.Saltwater
            : _aquarium.Settings.waterType == AquariumWaterType.Freshwater;
        bool isSecondWaterMatch = second.FishKept.isSaltwater
            ? _aquarium.Settings.waterType == AquariumWaterType.Saltwater
            : _aquarium.Settings.waterType == AquariumWaterType.Freshwater;

        int isWaterMatchResult = isFirstWaterMatch.CompareTo(isSecondWaterMatch);
        if (isWaterMatchResult != 0)
            return isWaterMatchResult;

        return first.FishKept.species.ToString().CompareTo(second.FishKept.species.ToString());
    }

    #endregion
}
