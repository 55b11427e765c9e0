using System.Collections.Generic;
using BitStrap;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fish guide window: builds one widget per listed species and fills the detail panel for the
/// selected one.
/// </summary>
public class EncyclopediaGUI : MonoBehaviour
{
    public EncyclopediaWidget encyclopediaWidgetPrefab = null;
    public Transform widgetsParent = null;
    public ScrollRect scrollRectWindow = null;
    /// <summary>
    /// Vertical step between widgets; also sets content height, so both stay consistent when this
    /// changes.
    /// </summary>
    public float scrollWidgetsOffset = 100f; // hard coded value for widget position
    private Vector2 scrollParentStartPos = Vector2.zero;
    [HideInInspector] public List<EncyclopediaWidget> widgetsList = new List<EncyclopediaWidget>();
    public bool sortList = false;
    [HideInInspector] public FishManager fishManager = null;
    [HideInInspector] public FishManager.FishDefinition fishDefinition = null;
    public List<Fish.Species> fishSpeciesOrder = new List<Fish.Species>();

    public ModelViewerManager modelViewerManager = null;

    [ReadOnly] public List<FishManager.FishDefinition> fishDefinitions = null;

    [Space(10)]
    public Text fishNameText = null;
    public Text fishDescriptionText = null;
    public Text bestMethodsText = null;
    public Text bestWeatherText = null;
    public Text caughtCountText = null;
    public Slider speciesLevelSlider = null;

    public Text biggestWeightText = null;
    public Text biggestLengthText = null;
    public Text biggestFisheryText = null;

    void Start()
    {
        Initialize(FishScopeDropdown.FishScope.ALL);
        // Throws if the filter leaves no widgets, since index 0 is read unconditionally.
        RefreshWidget(widgetsList[0].fishDefinition);
    }

    void OnEnable()
    {
        Refresh();

        // fishManager is only set by Initialize, so this skips the first OnEnable, which runs
        // before Start.
        if (fishManager) // this is for first activation
        {
            RefreshWidget(widgetsList[0].fishDefinition);
        }
    }

    /// <summary>
    /// Rebuilds the whole widget list for a scope; every old widget is destroyed first, so
    /// selections and positions reset.
    /// </summary>
    public void Initialize(FishScopeDropdown.FishScope fishScope)
    {
        fishManager = GlobalSettings.Instance.fishManager;

        foreach (EncyclopediaWidget widget in widgetsList)
        {
            Destroy(widget.gameObject);
        }
        widgetsList.Clear();

        speciesLevelSlider.maxValue = FishManager.maxSpeciesLevel;

        scrollParentStartPos = scrollRectWindow.content.localPosition;
        scrollRectWindow.content.localPosition = scrollParentStartPos;
        // Layout is forced before and after moving the scrollbar so the new value applies to
        // current content size.
        Canvas.ForceUpdateCanvases();
        scrollRectWindow.verticalScrollbar.value = 1f;
        Canvas.ForceUpdateCanvases();

        // With sortList, order comes from fishSpeciesOrder and the scope filter applies; otherwise
        // every definition is listed unfiltered.
        if (sortList)
        {
            fishDefinitions = new List<FishManager.FishDefinition>();
            for (int i = 0; i < fishSpeciesOrder.Count; i++)
            {
                FishManager.FishDefinition fishDef = fishManager.GetFishDefinition(fishSpeciesOrder[i]);

                // Only the first DLC entry decides scope; a species in several DLCs shows under
                // its first one only.
                if (fishDef.fromDLC.Count > 0)
                {
                    // Base-game scope drops all DLC fish; ALL keeps every fish, since no check
                    // below matches it.
                    if (fishScope == FishScopeDropdown.FishScope.UFS) continue;
                    if (fishScope == FishScopeDropdown.FishScope.MORAINE_LAKE && fishDef.fromDLC[0] != DLCManager.DLC_ID.MORAINE_LAKE) continue;
                    if (fishScope == FishScopeDropdown.FishScope.KARIBA_DAM && fishDef.fromDLC[0] != DLCManager.DLC_ID.KARIBA_DAM) continue;
                    if (fishScope == FishScopeDropdown.FishScope.GREENLAND && fishDef.fromDLC[0] != DLCManager.DLC_ID.GREENLAND) continue;
                    if (fishScope == FishScopeDropdown.FishScope.AMAZON_RIVER && fishDef.fromDLC[0] != DLCManager.DLC_ID.AMAZON_RIVER) continue;
                    if (fishScope == FishScopeDropdown.FishScope.JAPAN && fishDef.fromDLC[0] != DLCManager.DLC_ID.JAPAN) continue;
                    if (fishScope == FishScopeDropdown.FishScope.THAILAND && fishDef.fromDLC[0] != DLCManager.DLC_ID.THAILAND) continue;
                    if (fishScope == FishScopeDropdown.FishScope.TANGARIRO && fishDef.fromDLC[0] != DLCManager.DLC_ID.TANGARIRO) continue;
                    if (fishScope == FishScopeDropdown.FishScope.FISH_DLC_01 && fishDef.fromDLC[0] != DLCManager.DLC_ID.FISH_01) continue;
                }
                else
                {
                    // Base-game fish appear only under ALL or UFS, never under a DLC scope.
                    if (fishScope == FishScopeDropdown.FishScope.ALL || fishScope == FishScopeDropdown.FishScope.UFS) { }
                    else continue;
                }

                fishDefinitions.Add(fishDef);
            }
        }
        else
        {
            fishDefinitions = new List<FishManager.FishDefinition>(fishManager.fishDefinitions);
        }

        int index = 0;
        for (int i = 0; i < fishDefinitions.Count; i++)
        {
            // Filters run in order: demo, beta, availability with cheats, then availability
            // through DLCs.
            if (GlobalSettings.Instance.isDemo && fishDefinitions[i].isInDemo == false) continue;

            //beta build check
            if (GlobalSettings.Instance.isBeta == false && fishDefinitions[i].onlyInBeta == true) continue;

            // Unavailable fish are hidden unless cheats are on or the fish is beta-only.
            if (fishDefinitions[i].isAvailable == false && GlobalSettings.Instance.turnOnCheats == false && fishDefinitions[i].onlyInBeta == false) continue;
            // Still hidden if not owned through a DLC, unless the second cheat flag is set; locked
            // DLC fish survive so they can offer a purchase.
            if (fishDefinitions[i].isAvailable == false && fishDefinitions[i].isAvailableFromDLCs == false && GlobalSettings.Instance.turnOnMyCheats == false) continue;

            EncyclopediaWidget encyclopediaWidget = Instantiate(encyclopediaWidgetPrefab);
            encyclopediaWidget.transform.SetParent(widgetsParent);
            RectTransform rt = encyclopediaWidget.GetComponent<RectTransform>();
            // Widgets are stacked downward by hand, e.g. the third one (index 2) with offset 100
            // sits at y = -200.
            rt.localPosition = Vector3.zero + (new Vector3(0f, index * -scrollWidgetsOffset, 0f));
            rt.localRotation = Quaternion.identity;
            rt.localScale = Vector3.one;

            encyclopediaWidget.encyclopediaGUI = this;
            // The definition is fetched again by species so the widget holds the manager's entry
            // rather than the list copy.
            encyclopediaWidget.SetFish(fishManager.GetFishDefinition(fishDefinitions[i].species));

            index++;
            widgetsList.Add(encyclopediaWidget);
        }

        // The filtered list is only scratch; it is emptied once widgets hold their definitions.
        fishDefinitions?.Clear();

        // Height is rows plus a quarter row of padding, e.g. 12 rows at 100 gives 1225.
        scrollRectWindow.content.sizeDelta = new Vector2(scrollRectWindow.content.sizeDelta.x, (scrollWidgetsOffset * index) + (scrollWidgetsOffset * 0.25f));

        Refresh();

        scrollRectWindow.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Fills the detail panel; null hides it.
    /// </summary>
    public void RefreshWidget(FishManager.FishDefinition fishDef)
    {
        fishDefinition = fishDef;
        fishNameText.transform.parent.gameObject.SetActive(fishDefinition != null);

        if (fishDefinition != null)
        {
            fishNameText.text = Utilities.GetTranslation(fishDefinition.fishPrefab.fishName);
            fishDescriptionText.text = Utilities.GetTranslation(fishDefinition.fishPrefab.fishDescription, true);
            fishDescriptionText.GetComponent<FixLineBreaks>().Fix();

            // True once any method has been written, so later ones get a comma separator.
            bool first = false;
            bestMethodsText.text = Utilities.GetTranslation("GUI/BEST_LURING_METHOD") + ": ";
            for (int i = 0; i < fishDefinition.fishPrefab.spinningMethodFactor.Count; i++)
            {
                // A luring method counts as best when its factor is at least 0.5; list index
                // equals the SpinningMethod enum value.
                if (fishDefinition.fishPrefab.spinningMethodFactor[i] >= 0.5f)
                {
                    if (first)
                        bestMethodsText.text += ", ";

                    bestMethodsText.text += string.Empty + SpinningMethodController.GetSpinningMethodName((SpinningMethodController.SpinningMethod)i);

                    first = true;
                }
            }

            if (!first) bestMethodsText.text += Utilities.GetTranslation("GUI/NONE");

            bestWeatherText.text = Utilities.GetTranslation("GUI/WEATHER/BEST_CONDITIONS") + ": ";
            // Time curve is sampled at hours 5, 12, 19 and 0; each part of day is listed when
            // activity there reaches 0.8.
            float thresholdHigh = 0.8f;
            if (fishDefinition.fishPrefab.timeCurve.Evaluate(5f) >= thresholdHigh)
            {
                bestWeatherText.text += Utilities.GetTranslation("GUI/WEATHER/MORNING") + ", ";
            }
            if (fishDefinition.fishPrefab.timeCurve.Evaluate(12f) >= thresholdHigh)
            {
                bestWeatherText.text += Utilities.GetTranslation("GUI/WEATHER/NOON") + ", ";
            }
            if (fishDefinition.fishPrefab.timeCurve.Evaluate(19f) >= thresholdHigh)
            {
                bestWeatherText.text += Utilities.GetTranslation("GUI/WEATHER/EVENING") + ", ";
            }
            if (fishDefinition.fishPrefab.timeCurve.Evaluate(0f) >= thresholdHigh)
            {
                bestWeatherText.text += Utilities.GetTranslation("GUI/WEATHER/NIGHT") + ", ";
            }

            float windMin = fishDefinition.fishPrefab.windCurve.Evaluate(0f);
            float windMax = fishDefinition.fishPrefab.windCurve.Evaluate(1f);
            // Weather curves are read at both ends; a drop of more than 0.3 from 0 to 1 means the
            // low end is preferred, a rise means the high end, otherwise nothing is listed.
            if (windMin - windMax > 0.30f)
            {
                bestWeatherText.text += Utilities.GetTranslation("GUI/WEATHER/LIGHT_WIND") + ", ";
            }
            else if (windMax - windMin > 0.30f)
            {
                bestWeatherText.text += Utilities.GetTranslation("GUI/WEATHER/STRONG_WIND") + ", ";
            }

            float cloudinessMin = fishDefinition.fishPrefab.cloudinessCurve.Evaluate(0f);
            float cloudinessMax = fishDefinition.fishPrefab.cloudinessCurve.Evaluate(1f);
            if (cloudinessMin - cloudinessMax > 0.30f)
            {
                bestWeatherText.text += Utilities.GetTranslation("GUI/WEATHER/CLEAR_SKY") + ", ";
            }
            else if (cloudinessMax - cloudinessMin > 0.30f)
            {
                bestWeatherText.text += Utilities.GetTranslation("GUI/WEATHER/CLOUDED_SKY") + ", ";
            }

            float rainMin = fishDefinition.fishPrefab.rainCurve.Evaluate(0f);
            float rainMax = fishDefinition.fishPrefab.rainCurve.Evaluate(1f);
            if (rainMin - rainMax > 0.30f)
            {
                bestWeatherText.text += Utilities.GetTranslation("GUI/WEATHER/NO_RAIN") + ", ";
            }
            else if (rainMax - rainMin > 0.30f)
            {
                bestWeatherText.text += Utilities.GetTranslation("GUI/WEATHER/RAIN") + ", ";
            }

            // Every entry ends with ", ", so the trailing pair is cut; the check keeps short text
            // intact.
            if (bestWeatherText.text.Length > 2) // if something has been written remove the last 2 chars ",_"
                bestWeatherText.text = bestWeatherText.text.Remove(bestWeatherText.text.Length-2, 2);
            bestWeatherText.text += "\n";
            bestWeatherText.text += bestMethodsText.text;

            // The description ends up holding weather and methods below it, after a blank line.
            fishDescriptionText.text += "\n\n";
            fishDescriptionText.text += bestWeatherText.text;

            caughtCountText.text = string.Empty + fishDefinition.caughtCount;
            speciesLevelSlider.value = fishDefinition.caughtCount;
            speciesLevelSlider.fillRect.gameObject.SetActive(fishDefinition.caughtCount > 0);

            // A length of zero means no catch recorded, so all three record fields show a dash.
            biggestWeightText.text = string.Empty + (fishDefinition.length == 0 ? " -" : UtilitiesUnits.GetWeightString(fishDefinition.weight));
            biggestLengthText.text = string.Empty + (fishDefinition.length == 0 ? " -" : UtilitiesUnits.GetLengthString(fishDefinition.length));
            biggestFisheryText.text = string.Empty + (fishDefinition.length == 0 ? " -" : Utilities.GetTranslation(fishDefinition.fishery));

            modelViewerManager.InstantiateObject(fishDefinition.fishPrefab.GetComponent<ModelViewerObject>(), fishDefinition.fishPrefab.fishName);
        }
    }

    public void Refresh()
    {
        if (fishManager == null)
        {
            return;
        }

        for (int i = 0; i < widgetsList.Count; i++)
        {
            widgetsList[i].RefreshWidget();
        }
    }

    public void ShowFish()
    {
        MenuManager.Instance.ChangeState(MenuManager.MenuState.MODEL_VIEWER);
    }
}
