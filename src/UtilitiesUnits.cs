/*
 * Turns the game's metric values (kilograms, grams, meters, centimeters, millimeters, Celsius,
 * meters per second for wind) into display numbers, unit names and formatted strings. Each method
 * switches to imperial only when GlobalSettings exists and the player's imperialUnits setting is
 * on, reading it at call time, so a change applies on the next call. Unit names come from
 * Utilities.GetTranslation under UNITS keys. It also turns hook size indexes into hook labels.
 */
using UnityEngine;

public class UtilitiesUnits : MonoBehaviour
{
    public static int FahrenheitToCelsius(int fahrenheit)
    {
        // Integer result rounded to nearest: 100°F gives 68 / 1.8 = 37.78, which becomes 38.
        return Mathf.RoundToInt((fahrenheit - 32) / 1.8f);
    }

    public static int CelsiusToFahrenheit(int celsius)
    {
        // 38°C gives 100.4, rounded to 100; both directions round, so a round trip can drift by a
        // degree.
        return Mathf.RoundToInt(celsius * 1.8f + 32);
    }

    /// <summary>
    /// Pounds use the 2.205 factor: 1.5 kg becomes 3.3075, shown as "3.31" with the default F2
    /// format and then the translated unit.
    /// </summary>
    public static string GetWeightString(float weightKg, string format = "F2")
    {
        string result = string.Empty;
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            result = string.Empty + (weightKg * 2.205f).ToString(format) + " " + Utilities.GetTranslation("UNITS/POUNDS", false); //Using ToString("F2") so all numbers have two floating points
        }
        else
        {
            result = string.Empty + weightKg.ToString(format) + " " + Utilities.GetTranslation("UNITS/KILOGRAMS", false);
        }

        return result;
    }

    /// <summary>
    /// Ounces use the 0.035 factor: 100 g becomes "3.50" plus the translated unit.
    /// </summary>
    public static string GetWeightGramString(float weightG, string format = "F2")
    {
        string result = string.Empty;
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            result = string.Empty + (weightG * 0.035f).ToString(format) + " " + Utilities.GetTranslation("UNITS/OUNCES", false); //Using ToString("F2") so all numbers have two floating points
        }
        else
        {
            result = string.Empty + weightG.ToString(format) + " " + Utilities.GetTranslation("UNITS/GRAMS", false);
        }

        return result;
    }

    /// <summary>
    /// Same number as GetLengthString, with no unit name; feet use the 3.281 factor.
    /// </summary>
    public static string GetLengthSimpleString(float lengthM, string format = "F2")
    {
        string result = string.Empty;
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            result = string.Empty + (lengthM * 3.281f).ToString(format);
        }
        else
        {
            result = string.Empty + lengthM.ToString(format);
        }

        return result;
    }

    /// <summary>
    /// withSpace only decides whether a space goes between number and unit name.
    /// </summary>
    public static string GetLengthString(float lengthM, string format = "F2", bool withSpace = true)
    {
        string result = string.Empty;
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            result = string.Empty + (lengthM * 3.281f).ToString(format) + (withSpace?" ":string.Empty) + Utilities.GetTranslation("UNITS/FEET", false);
        }
        else
        {
            result = string.Empty + lengthM.ToString(format) + (withSpace ? " " : string.Empty) + Utilities.GetTranslation("UNITS/METERS", false);
        }

        return result;
    }

    /// <summary>
    /// digits is only tested against 2: at 2, inches use F3 and millimeters F2; any other value
    /// gives F2 and F1. Example: 12.5 mm in imperial is 0.4925, shown as "0.493".
    /// </summary>
    public static string GetLengthMMString(float lengthMM, int digits = 2, bool withSpace = true)
    {
        string result = string.Empty;
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            result = string.Empty + (lengthMM * 0.0394f).ToString(digits == 2 ? "F3" : "F2") + (withSpace ? " " : string.Empty) + Utilities.GetTranslation("UNITS/INCHES", false);
        }
        else
        {
            result = string.Empty + lengthMM.ToString(digits == 2 ? "F2" : "F1") + (withSpace ? " " : string.Empty) + Utilities.GetTranslation("UNITS/MILIMETERS", false); //Using ToString("F2") so all numbers have the same floating points
        }

        return result;
    }

    /// <summary>
    /// Inches use the 0.394 factor with one decimal by default: 30 cm gives "11.8".
    /// </summary>
    public static string GetLengthCmString(float lengthCM, string format = "F1", bool withSpace = true) // From cm to inches
    {
        string result = string.Empty;
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            result = string.Empty + (lengthCM * 0.394f).ToString(format) + (withSpace ? " " : string.Empty) + Utilities.GetTranslation("UNITS/INCHES", false);
        }
        else
        {
            result = string.Empty + lengthCM.ToString(format) + (withSpace ? " " : string.Empty) + Utilities.GetTranslation("UNITS/CENTIMETERS", false);
        }

        return result;
    }

    /// <summary>
    /// 22°C shows as 72 via CelsiusToFahrenheit (71.6 rounded).
    /// </summary>
    public static string GetTemperatureString(int tempC)
    {
        string result = string.Empty;
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            result = string.Empty + CelsiusToFahrenheit(tempC) + " " + Utilities.GetTranslation("UNITS/FAHRENHEIT", false);
        }
        else
        {
            result = string.Empty + tempC + " " + Utilities.GetTranslation("UNITS/CELSIUS", false);
        }

        return result;
    }

    public static int GetUnitsCelsius(int tempCel)
    {
        // These numeric getters apply the same factors as the string methods without formatting;
        // callers pair them with the matching GetUnitName method.
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            return CelsiusToFahrenheit(tempCel);
        }

        return tempCel;
    }

    public static float GetUnitsKg(float weightKg)
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            return weightKg * 2.205f;
        }

        return weightKg;
    }

    public static float GetUnitsGram(float weightGram)
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            return weightGram * 0.035f;
        }
        return weightGram;
    }

    public static float GetUnitsMeter(float lengthMeter)
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            return lengthMeter * 3.281f;
        }

        return lengthMeter;
    }
    public static float GetUnitsWind(float lengthMeter)
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            // The 2.237 factor turns meters per second into miles per hour, matching the unit
            // names in GetUnitNameWind.
            return lengthMeter * 2.237f;
        }

        return lengthMeter;
    }

    public static float GetUnitsCm(float lengthCm) // From cimentimeters to inches
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            return lengthCm * 0.394f;
        }

        return lengthCm;
    }

    public static string GetUnitNameCelsius()
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            return Utilities.GetTranslation("UNITS/FAHRENHEIT", false);
        }

        return Utilities.GetTranslation("UNITS/CELSIUS", false);
    }

    public static string GetUnitNameKg()
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            return Utilities.GetTranslation("UNITS/POUNDS", false);
        }

        return Utilities.GetTranslation("UNITS/KILOGRAMS", false);
    }

    public static string GetUnitNameGram()
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            return Utilities.GetTranslation("UNITS/OUNCES", false);
        }

        return Utilities.GetTranslation("UNITS/GRAMS", false);
    }

    public static string GetUnitNameMeter()
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            return Utilities.GetTranslation("UNITS/FEET", false);
        }

        return Utilities.GetTranslation("UNITS/METERS", false);
    }

    public static string GetUnitNameWind()
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            return Utilities.GetTranslation("UNITS/MILES_PER_HOUR", false);
        }

        return Utilities.GetTranslation("UNITS/METERS_PER_SECOND", false);
    }

    public static string GetUnitNameCm()
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            return Utilities.GetTranslation("UNITS/INCHES", false);
        }

        return Utilities.GetTranslation("UNITS/CENTIMETERS", false);
    }

    public static string GetUnitNameMm()
    {
        // Millimeters map to inches in imperial, the same unit name GetUnitNameCm uses.
        if (GlobalSettings.Instance && GlobalSettings.Instance.playerSettings.imperialUnits)
        {
            return Utilities.GetTranslation("UNITS/INCHES", false);
        }

        return Utilities.GetTranslation("UNITS/MILIMETERS", false);
    }

    public static string GetHookSizeString(int hookSize)
    {
        string result = "#";
        // Indexes 0 to 5 map to #12, #8, #6, #4, #2 and #1; a negative index matches none of them
        // and returns just "#".
        if (hookSize <= 5)
        {
            if (hookSize == 0) result += 12.ToString();
            if (hookSize == 1) result += 8.ToString();
            if (hookSize == 2) result += 6.ToString();
            if (hookSize == 3) result += 4.ToString();
            if (hookSize == 4) result += 2.ToString();
            if (hookSize == 5) result += 1.ToString();
            return result;
        }
        else
        {
            // Above 5 the index counts aught sizes: 6 gives "#1/0", 7 gives "#2/0".
            result += (hookSize - 5).ToString();
            result += "/0";
            return result;
        }
    }
}
