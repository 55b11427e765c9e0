/*
 * Detail panel for the fish entry selected on the aquarium management screen. ShowFish deselects
 * the previous entry and spawns the fish model in the model viewer. It then fills the texts,
 * decides whether the fish can go into the given aquarium and sizes the panel to match. The entry
 * it keeps is what the insert, remove, inspect and sell buttons pass on to UIManageAquarium. Hide
 * destroys the shown model and clears the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFishInfo : MonoBehaviour
{
    [SerializeField]
    private ModelViewerManager _modelViewer;

    [SerializeField]
    private UIManageAquarium _manageAquarium;

    [SerializeField]
    private RectTransform _rect;

    [SerializeField]
    private Text _fishNameText;

    [SerializeField]
    private Text _fishWeightText;

    [SerializeField]
    private Text _fishLengthText;

    [SerializeField]
    private Text _fisheryText;

    [SerializeField]
    private Text _habitatText;

    [SerializeField]
    private Text _sellPriceText;

    [SerializeField]
    private GameObject _inPanel;

    [SerializeField]
    private GameObject _outPanel;

    [SerializeField]
    private GameObject _canNotInsertPanel;

    [SerializeField]
    private Text _canNotInsertText;

    [SerializeField]
    private Button _insertButton;

    /// <summary>
    /// Panel heights: the first is used when insertion is possible, the second when the extra
    /// cannot-insert message is shown.
    /// </summary>
    [SerializeField]
    private float _canInsertSize = 330;

    [SerializeField]
    private float _canNotInsertSize = 370;

    private UIFish _currentFish;

	public void ShowFish(UIFish fish, AquariumController aquarium)
    {
        // The previous entry's highlight is cleared here, and the new entry is highlighted at the
        // end of ShowFish.
        if (_currentFish != null)
            _currentFish.SetSelected(false);

        _currentFish = fish;

        FishManager.FishDefinition fishDefinition = fish.FishKept.GetFishDefinition();
        _modelViewer.InstantiateObject(fishDefinition.fishPrefab.GetComponent<ModelViewerObject>(), fishDefinition.fishPrefab.fishName);

        _fishNameText.text = Utilities.GetTranslation(fishDefinition.fishPrefab.fishName);
        _fishWeightText.text = UtilitiesUnits.GetWeightString(fish.FishKept.weight);
        _fishLengthText.text = UtilitiesUnits.GetLengthString(fish.FishKept.length);
        _fisheryText.text = Utilities.GetTranslation(fish.FishKept.fishery);
        _habitatText.text = Utilities.GetTranslation(fish.FishKept.isSaltwater ? "GUI/AQUARIUM/SALTWATER" : "GUI/AQUARIUM/FRESHWATER");

        // Exactly one of the in and out panels is shown, depending on whether the fish's aquarium
        // index is -1.
        _inPanel.SetActive(fish.FishKept.aquarium != -1);
        _outPanel.SetActive(fish.FishKept.aquarium == -1);

        bool hasSpaceCapacity = !aquarium.Settings.IsMaxCapacityReached();
        bool fishSizeEnough = fish.FishKept.weight <= aquarium.Settings.fishLimitWeight;
        // These are the same water and weight rules as UIFish.UpdateMatched, plus the aquarium's
        // capacity check.
        bool waterMatch = fish.FishKept.isSaltwater ? aquarium.Settings.waterType == AquariumWaterType.Saltwater : aquarium.Settings.waterType == AquariumWaterType.Freshwater;

        bool canInsert = hasSpaceCapacity && fishSizeEnough && waterMatch;
        _canNotInsertPanel.SetActive(!canInsert);

        if (!canInsert)
		{
            _canNotInsertText.text = GetCanNotInsertMessage(hasSpaceCapacity, fishSizeEnough, waterMatch);
        }

        _insertButton.interactable = canInsert;

        // Without a GlobalSettings instance the price is the rounded weight, so 2.6 becomes 3 and
        // shows as "3 $". With an instance, the player settings formula using the prefab's money
        // factor replaces it.
        int cost = Mathf.RoundToInt(fish.FishKept.weight);

        if (GlobalSettings.Instance)
            cost = GlobalSettings.Instance.playerSettings.GetFishToMoney(fish.FishKept.weight, fishDefinition.fishPrefab.moneyFactor);

        _sellPriceText.text = cost.ToString("0 $");

        _rect.sizeDelta = new Vector2(_rect.sizeDelta.x, canInsert ? _canInsertSize : _canNotInsertSize);

        fish.SetSelected(true);

        gameObject.SetActive(true);
    }

	private string GetCanNotInsertMessage(bool hasSpaceCapacity, bool fishSizeEnough, bool waterMatch)
    {
        // Only one reason is shown, checked in the order habitat, capacity, size. A fish in the
        // wrong water that is also too heavy gets the habitat message.
        if (!waterMatch)
            return Utilities.GetTranslation("GUI/AQUARIUM/CANT_INSERT_HABITAT");

        if (!hasSpaceCapacity)
            return Utilities.GetTranslation("GUI/AQUARIUM/CANT_INSERT_CAPACITY");

        if (!fishSizeEnough)
            return Utilities.GetTranslation("GUI/AQUARIUM/CANT_INSERT_SIZE");

        return Utilities.GetTranslation("GUI/AQUARIUM/CANT_INSERT_AQUARIUM");
    }

    public void Hide()
    {
        // Destroying the viewer's current object removes the model that ShowFish spawned.
        if (_modelViewer.currentObject)
            Destroy(_modelViewer.currentObject.gameObject);

        if (_currentFish != null)
            _currentFish.SetSelected(false);

        _currentFish = null;

        gameObject.SetActive(false);
    }

    public void OnPutInAquarium()
    {
        _manageAquarium.OnPutInAquariumFish(_currentFish);
    }

    public void OnRemoveFromAquarium()
    {
        _manageAquarium.OnRemoveFish(_currentFish);
    }

    public void OnInspect()
    {
        _manageAquarium.OnInspectFish(_currentFish);
    }

    public void OnSell()
    {
        _manageAquarium.OnSellFish(_currentFish);
        // After selling, the panel closes, which also clears the stored entry and its highlight.
        Hide();
    }
}
