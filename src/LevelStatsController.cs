using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the info panel in the world map (br: mapa)
/// </summary>
public class LevelStatsController : MonoBehaviour
{
    /// <summary>
    /// Name.
    /// </summary>
    public Text nameText;

    /// <summary>
    /// The description text.
    /// </summary>
    public Text descriptionText;

    /// <summary>
    /// The test time.
    /// </summary>
    public float testTime;

    /// <summary>
    /// The hour text.
    /// </summary>
    public Text hourText;

    /// <summary>
    /// The hour incr.
    /// </summary>
    public Button hourInc;

    /// <summary>
    /// The hour dec.
    /// </summary>
    public Button hourDec;

    /// <summary>
    /// The levels manager.
    /// </summary>
    private LevelsManager levelsManager;

    /// <summary>
    /// The current fishery.
    /// </summary>
    private LevelsManager.FisheryDefinition currentFishery;

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable()
    {
        // Without GlobalSettings there is no stats source; the panel keeps its previous text.
        if (!GlobalSettings.Instance)
            return;

        // The fishery is read only on the first enable, so later enables show the same fishery's
        // refreshed stats.
        if (levelsManager == null)
        {
            levelsManager = GlobalSettings.Instance.levelsManager;
            currentFishery = levelsManager.GetCurrentFishery();
        }

        Refresh();
    }

    /// <summary>
    /// Closes the map.
    /// </summary>
    public void CloseMap()
    {
        GetComponentInParent<MapController>().ShowMapFromButton(false);
    }

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    public void Refresh()
    {
        // Guards calls from buttons made before OnEnable found a LevelsManager.
        if (levelsManager == null)
            return;

        nameText.text = Utilities.GetTranslation(currentFishery.name);
        descriptionText.text = string.Empty;

        descriptionText.text += FormatHeader(Utilities.GetTranslation("ENCYCLOPEDIA/TIME_SPENT")) + "\n";
        descriptionText.text += FormatTime((float)currentFishery.fisheryStats.timeSpent) + "\n\n";

        descriptionText.text += FormatHeader(Utilities.GetTranslation("ENCYCLOPEDIA/CAUGHT")) + "\n";
        descriptionText.text += currentFishery.fisheryStats.fishCaught + " ("
        + UtilitiesUnits.GetWeightString((float)currentFishery.fisheryStats.weightSum) + ")\n\n";

        descriptionText.text += FormatHeader(Utilities.GetTranslation("ENCYCLOPEDIA/FIGHTS")) + "\n";

        // Win rate is caught over bites, e.g. 3 caught from 4 bites shows "4 (75% won)"; zero
        // bites skips the division.
        if (currentFishery.fisheryStats.bitesAmount > 0)
        {
            descriptionText.text += currentFishery.fisheryStats.bitesAmount + " ("
            + Mathf.RoundToInt((float)currentFishery.fisheryStats.fishCaught /
                               (float)currentFishery.fisheryStats.bitesAmount * 100f) + "% "
            + Utilities.GetTranslation("ENCYCLOPEDIA/WON") + ")\n\n";
        }
        else
        {
            descriptionText.text += "0 (0% " + Utilities.GetTranslation("ENCYCLOPEDIA/WON") + ")\n\n";
        }

        descriptionText.text += FormatHeader(Utilities.GetTranslation("ENCYCLOPEDIA/BIGGEST_CAUGHT")) + "\n";

        // A zero weight means nothing caught yet and shows "-". If the fish definition is missing,
        // the section is left empty.
        if (currentFishery.fisheryStats.biggestWeight > 0f)
        {
            FishManager.FishDefinition fish =
                GlobalSettings.Instance.fishManager.GetFishDefinition(currentFishery.fisheryStats.biggestFish);

            if (fish != null)
            {
                descriptionText.text += Utilities.GetTranslation(fish.fishPrefab.fishName) + "\n";
                descriptionText.text += UtilitiesUnits.GetWeightString((float)currentFishery.fisheryStats.biggestWeight) + "\n";
                descriptionText.text += UtilitiesUnits.GetLengthString((float)currentFishery.fisheryStats.biggestLength) + "\n\n";
            }
        }
        else
        {
            descriptionText.text += "-\n\n";
        }

        descriptionText.text += FormatHeader(Utilities.GetTranslation("LEVELS/FISH_SPECIES"))+"\n";

        for (int a = 0; a < currentFishery.fishSpecies.Count; a++)
        {
            FishManager.FishDefinition fish = GlobalSettings.Instance.fishManager.GetFishDefinition(currentFishery.fishSpecies[a]);

            if (fish == null)
                continue;

            // Species show if available, or when cheats are on, or if beta-only in a beta build;
            // others are silently omitted.
            if (fish.isAvailable || GlobalSettings.Instance.turnOnCheats || (fish.onlyInBeta && GlobalSettings.Instance.isBeta))
            {
                descriptionText.text += Utilities.GetTranslation(fish.fishPrefab.fishName);

                // The newline is skipped only after the last list entry, so a hidden last species
                // can leave a trailing newline.
                if (a < currentFishery.fishSpecies.Count - 1)
                    descriptionText.text += "\n";
            }
        }

        RefreshHour();
    }

    /// <summary>
    /// Changes the hour.
    /// </summary>
    /// <param name="inc">If set to <c>true</c> inc.</param>
    public void ChangeHour(bool inc)
    {
        GameController.Instance.ChangeHour(inc);
        RefreshHour();
    }

    /// <summary>
    /// Refreshes the hour.
    /// </summary>
    public void RefreshHour()
    {
        if (hourText)
            hourText.text = GameController.Instance.weatherLevelManager.GetHour() + ":" +
                            GameController.Instance.weatherLevelManager.GetMinutes().ToString("00");
    }

    /// <summary>
    /// Formats the header.
    /// </summary>
    /// <returns>The header.</returns>
    /// <param name="header">Header.</param>
    public static string FormatHeader(string header)
    {
        return "<i>" + header + "</i>";
    }

    /// <summary>
    /// Formats the header.
    /// </summary>
    /// <returns>The header.</returns>
    /// <param name="header">Header.</param>
    public static string FormatHeaderGlobal(string header)
    {
        return header;
    }

    /// <summary>
    /// Formats the time test.
    /// </summary>
    [BitStrap.Button]
    public void FormatTimeTest()
    {
        Debug.Log(FormatTime(testTime));
    }

    /// <summary>
    /// Formats the time.
    /// </summary>
    /// <returns>The time.</returns>
    /// <param name="time">Time.</param>
    public static string FormatTime(float time)
    {
        string timeText = string.Empty;
        int hours = 0;
        int minutes = 0;

        // convert to minutes
        time = time / 60f; 

        // Time comes in seconds. Example: 5430 s is 90.5 min, so minutes = round(30.5) = 30 (Mathf
        // rounds half to even), leaving 60.5, and hours = round(1.008) = 1, giving "1:30".
        minutes = Mathf.RoundToInt(time%60);
        time -= minutes;

        hours = Mathf.RoundToInt(time/60);

        timeText += hours.ToString();
        timeText += ":";

        // Pads minutes to two digits, but hours are never padded.
        if (minutes < 10)
        {
            timeText += "0";
        }

        timeText += minutes.ToString();

        return timeText;
    }
}
