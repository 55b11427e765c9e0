using UnityEngine;
using UnityEngine.UI;

public class FishScopeDropdown : MonoBehaviour
{
    /// <summary>
    /// Values must match the option order added in InitList, because the selected index is cast
    /// straight to this enum.
    /// </summary>
    public enum FishScope
    {
        ALL = 0x00,
        UFS = 0x01,
        MORAINE_LAKE = 0x02,
        KARIBA_DAM = 0x03,
        GREENLAND = 0x04,
        AMAZON_RIVER = 0x05,
        JAPAN = 0x06,
        THAILAND = 0x07,
        TANGARIRO = 0x08,
        FISH_DLC_01 = 0x09
    }

    private Dropdown dropdown = null;

    public EncyclopediaGUI encyclopediaGUI = null;

    void Start()
    {
        InitList();
    }

    void OnEnable()
    {
    }

    void InitList()
    {
        // Without settings the options are never built and dropdown stays null, so ValueChanged
        // would then throw.
        if (GlobalSettings.Instance == null || GlobalSettings.Instance.renderSettings == null) return;

        dropdown = gameObject.GetComponent<Dropdown>();
        dropdown.options.Clear();
        dropdown.options.Capacity = 0;

        dropdown.options.Add(new Dropdown.OptionData(Utilities.GetTranslation("GUI/ALL")));
        // This option is not translated, unlike the others.
        dropdown.options.Add(new Dropdown.OptionData("Ultimate Fishing Simulator"));
        dropdown.options.Add(new Dropdown.OptionData(DLCManager.Instance.FindDLCSettings(DLCManager.DLC_ID.MORAINE_LAKE).dlcName));
        dropdown.options.Add(new Dropdown.OptionData(DLCManager.Instance.FindDLCSettings(DLCManager.DLC_ID.KARIBA_DAM).dlcName));
        dropdown.options.Add(new Dropdown.OptionData(DLCManager.Instance.FindDLCSettings(DLCManager.DLC_ID.GREENLAND).dlcName));
        dropdown.options.Add(new Dropdown.OptionData(DLCManager.Instance.FindDLCSettings(DLCManager.DLC_ID.AMAZON_RIVER).dlcName));
        dropdown.options.Add(new Dropdown.OptionData(DLCManager.Instance.FindDLCSettings(DLCManager.DLC_ID.JAPAN).dlcName));
        dropdown.options.Add(new Dropdown.OptionData(DLCManager.Instance.FindDLCSettings(DLCManager.DLC_ID.THAILAND).dlcName));
        dropdown.options.Add(new Dropdown.OptionData(DLCManager.Instance.FindDLCSettings(DLCManager.DLC_ID.TANGARIRO).dlcName));
        dropdown.options.Add(new Dropdown.OptionData(DLCManager.Instance.FindDLCSettings(DLCManager.DLC_ID.FISH_01).dlcName));

        dropdown.value = 0;
        dropdown.RefreshShownValue();
    }

    public void ValueChanged()
    {
        // Each change rebuilds the whole guide for the chosen scope.
        encyclopediaGUI.Initialize((FishScope)dropdown.value);
    }
}
