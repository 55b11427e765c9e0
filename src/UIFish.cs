/*
 * Represents one entry in a list of kept fish. Initialize fills the labels from the fish data and
 * stores a click callback, which OnClicked invokes with this entry. UpdateMatched dims entries
 * that cannot go into the given aquarium. UpdateState shows whether the fish is already in an
 * aquarium, and SetSelected toggles the highlight.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIFish : MonoBehaviour
{
    [SerializeField]
    private Text _nameText;

    [SerializeField]
    private Text _weightText;

    [SerializeField]
    private Text _lengthText;

    [SerializeField]
    private Image _fishIcon;

    [SerializeField]
    private Image _selectedImage;

    [SerializeField]
    private Image _backgroundImage;

    [SerializeField]
    private GameObject _inAquariumPanel;

    [SerializeField]
    private GameObject _saltwaterPanel;

    [SerializeField]
    private GameObject _freshwaterPanel;

    [SerializeField]
    private CanvasGroup _canvasGroup;

    [SerializeField]
    private float _invalidAlpha = 0.8f;

    public FishManager.FishKept FishKept { get; private set; }

    public bool isMatched { get; private set; }

    private Action<UIFish> _onClickCallback;

    /// <summary>
    /// Every re-enable clears the highlight, so a reused entry starts unselected.
    /// </summary>
    private void OnEnable()
    {
        SetSelected(false);
    }

    public void Initialize(FishManager.FishKept fish, Action<UIFish> onClickCallback)
    {
        _onClickCallback = onClickCallback;
        FishKept = fish;

        FishManager.FishDefinition fishDefinition = fish.GetFishDefinition();

        _fishIcon.sprite = fishDefinition.icon;
        _nameText.text = Utilities.GetTranslation(fishDefinition.fishPrefab.fishName);
        _weightText.text = UtilitiesUnits.GetWeightString(fish.weight);
        _lengthText.text = UtilitiesUnits.GetLengthString(fish.length);

        // These panels read the prefab's Fish component, while UpdateMatched reads the kept fish's
        // own saltwater flag.
        bool isSaltwater = fishDefinition.fishPrefab.GetComponent<Fish>().isSaltwater;
        _saltwaterPanel.SetActive(isSaltwater);
        _freshwaterPanel.SetActive(!isSaltwater);

        UpdateState();
    }

    public void UpdateMatched(AquariumSettings aquariumSettings)
    {
        // A match needs the aquarium's water type to equal the fish's habitat and the weight to be
        // at most the limit; an Undefined water type matches no fish. With a limit of 3 and a
        // weight of 3.5, isMatched is false, the background is hidden and alpha drops to
        // _invalidAlpha.
        bool waterMatch = FishKept.isSaltwater ? aquariumSettings.waterType == AquariumWaterType.Saltwater : aquariumSettings.waterType == AquariumWaterType.Freshwater;
        bool fishSizeEnough = FishKept.weight <= aquariumSettings.fishLimitWeight;

        isMatched = waterMatch && fishSizeEnough;

        _backgroundImage.enabled = isMatched;
        _canvasGroup.alpha = isMatched ? 1 : _invalidAlpha;
    }

    public void UpdateState()
    {
        // An aquarium index of -1 means the fish is not in any aquarium.
        _inAquariumPanel.SetActive(FishKept.aquarium != -1);
    }

    public void OnClicked()
    {
        if (_onClickCallback != null)
            _onClickCallback(this);
    }

    public void SetSelected(bool value)
	{
        _selectedImage.enabled = value;
    }
}
