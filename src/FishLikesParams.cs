/*
 * Holds a per-species interest table for a bait, which the game reads through GetFishInterest,
 * with a default for species not listed. The other public methods are editor buttons that rewrite
 * the list in place. ResetBaitParams flattens every value. UpdateFishSpecies renumbers and prunes
 * the tail of the list. ParseText fills a fixed block of entries from pasted text. Each button
 * assumes the list is already long enough for the indices it touches.
 */
using System;
using System.Collections.Generic;
using BitStrap;
using UnityEngine;
using UnityEngine.Serialization;


public class FishLikesParams : MonoBehaviour
{

    /// <summary>
    /// One row of the table; the parameterless constructor gives the same COUNT species and zero
    /// interest as the field initializers.
    /// </summary>
    [Serializable]
    public class FishInterest
    {
        /// <summary>
        /// COUNT is also what GetParseFishSpecies returns for ids outside 1 to 91.
        /// </summary>
        public Fish.Species species = Fish.Species.COUNT;
        public float interest = 0;

        public FishInterest()
        {
            species = Fish.Species.COUNT;
            interest = 0;
        }

        public FishInterest(Fish.Species species_, float interest_)
        {
            species = species_;
            interest = interest_;
        }
    }

    /// <summary>
    /// Returned for any species without a row, and written into every row by ResetBaitParams.
    /// </summary>
    public float defaultValue = 0f;

    /// <summary>
    /// 144 is only the initial capacity; the list starts empty unless filled in the inspector.
    /// </summary>
    public List<FishInterest> fishInterests = new List<FishInterest>(144);

    public string paramsParseText = string.Empty;

    /// <summary>
    /// Replaced by each ParseText call and kept afterwards.
    /// </summary>
    private string[] split = new string[1];


    /// <summary>
    /// Linear scan in list order, so with duplicate species the first row wins; an empty list
    /// always yields defaultValue.
    /// </summary>
    public float GetFishInterest(Fish.Species species)
    {
        for (int i = 0; i < fishInterests.Count; i++)
        {
            if (fishInterests[i].species == species)
                return fishInterests[i].interest;
        }
        return defaultValue;
    }

    /// <summary>
    /// Keeps each row's species but sets its interest to defaultValue, so listed species then score
    /// the same as unlisted ones.
    /// </summary>
    [Button]
    public void ResetBaitParams()
    {
        foreach (var fishInterest in fishInterests)
        {
            fishInterest.interest = defaultValue;
        }
    }

    [Button]
    public void UpdateFishSpecies()
    {
        //region species updates
        for (int i = 75; i < fishInterests.Count; i++)
        {
            // Index i gets enum value 77 plus its offset from 75; for example, index 80 becomes
            // species value 82. Its interest is cleared as well.
            fishInterests[i].species = (Fish.Species)(77 + (i - 75));
            fishInterests[i].interest = 0f;
        }

        // Runs after the renumbering, so it tests the new species values.
        for (int i = 75; i < fishInterests.Count; i++)
        {
            if (fishInterests[i].species == Fish.Species.AMAZON_WOLFFISH
                || fishInterests[i].species == Fish.Species.BARBA_CHATA_CATFISH
                || fishInterests[i].species == Fish.Species.JAU_CATFISH
                || fishInterests[i].species == Fish.Species.JUNDIRA_CATFISH
                || fishInterests[i].species == Fish.Species.VAMPIRE_FISH
               )
            {
                fishInterests.RemoveAt(i);
                // RemoveAt shifts the next row into slot i, so stepping back keeps that row from
                // being skipped.
                i--;
            }
        }

        //endregion
    }

    [Button]
    public void ParseText()
    {
        // Whitespace-only text counts as empty and leaves the list untouched.
        var arrayText = paramsParseText.Trim();
        if (arrayText.Length == 0)
        {
            Debug.Log("paramsParseText empty");
            return;
        }

        // Strips angle brackets and asterisks so only space-separated numbers remain.
        arrayText = arrayText.Replace("<", string.Empty);
        arrayText = arrayText.Replace(">", string.Empty);
        arrayText = arrayText.Replace("*", string.Empty);
        // Splits on single spaces only. The loop below needs at least 12 tokens here, each
        // parseable as an int.
        split = arrayText.Split(' ');
        Debug.Log(arrayText);
        Debug.Log(split.Length);
        Debug.Log(split.ToStringFull());

        // Writes list rows 91 to 102, so the list must already hold at least 103 rows; for
        // example, a token "7" stores 0.7.
        for (int i = 0; i < 12; i++)
        {
            fishInterests[91 + i].interest = int.Parse(split[i]) * 0.1f;
        }

    }


    /// <summary>
    /// Maps ids 1 to 91 onto fixed species; any other id returns COUNT.
    /// </summary>
    private Fish.Species GetParseFishSpecies(int id)
    {
        switch (id)
        {
            case 01: return Fish.Species.RAINBOW_TROUT;
            case 02: return Fish.Species.BROWN_TROUT;
            case 03: return Fish.Species.BROOK_TROUT;
            case 04: return Fish.Species.BULL_TROUT;
            case 05: return Fish.Species.CUTTHROAT_TROUT;
            case 06: return Fish.Species.LARGEMOUTH_BASS;
            case 07: return Fish.Species.SMALLMOUTH_BASS;
            case 08: return Fish.Species.STRIPPED_BASS;
            case 09: return Fish.Species.SPOTTED_BASS;
            case 10: return Fish.Species.BLUEGILL;
            case 11: return Fish.Species.CHANNEL_CATFISH;
            case 12: return Fish.Species.BLACK_CRAPPIE;
            case 13: return Fish.Species.DORADO;
            case 14: return Fish.Species.AMBERJACK;
            case 15: return Fish.Species.RAINBOW_RUNNER;
            case 16: return Fish.Species.YELLOWFIN_TUNA;
            case 17: return Fish.Species.ROOSTERFISH;
            case 18: return Fish.Species.old_GIANT_TREVALLY;
            case 19: return Fish.Species.PIKE;
            case 20: return Fish.Species.PERCH;
            case 21: return Fish.Species.STURGEON;
            case 22: return Fish.Species.BAIKAL_OMUL;
            case 23: return Fish.Species.LAKE_WHITEFISH;
            case 24: return Fish.Species.BREAM;
            case 25: return Fish.Species.CHUB;
            case 26: return Fish.Species.GRASS_CARP;
            case 27: return Fish.Species.MIRROR_CARP;
            case 28: return Fish.Species.CRUCIAN_CARP;
            case 29: return Fish.Species.ZANDER;
            case 30: return Fish.Species.BARBEL;
            case 31: return Fish.Species.HUCHEN;
            case 32: return Fish.Species.NASE;
            case 33: return Fish.Species.BLACK_MARLIN;
            case 34: return Fish.Species.BLUE_MARLIN;
            case 35: return Fish.Species.STRIPED_MARLIN;
            case 36: return Fish.Species.WHITE_MARLIN;
            case 37: return Fish.Species.WALLEYE;
            case 38: return Fish.Species.SAUGER;
            case 39: return Fish.Species.YELLOW_PERCH;
            case 40: return Fish.Species.GOLDEN_TROUT;
            case 41: return Fish.Species.TIGER_TROUT;
            case 42: return Fish.Species.AFRICAN_TIGERFISH;
            case 43: return Fish.Species.ELECTRIC_CATFISH;
            case 44: return Fish.Species.VUNDU_CATFISH;
            case 45: return Fish.Species.AFRICAN_CATFISH;
            case 46: return Fish.Species.REDBREASTED_TILAPIA;
            case 47: return Fish.Species.KARIBA_TILAPIA;
            case 48: return Fish.Species.THREESPOT_TILAPIA;
            case 49: return Fish.Species.GREEN_BREAM;
            case 50: return Fish.Species.PINK_BREAM;
            case 51: return Fish.Species.RAINBOW_BREAM;
            case 52: return Fish.Species.ZAMBEZI_BREAM;
            case 53: return Fish.Species.AFRICAN_BARB;
            case 54: return Fish.Species.PURPLE_LABEO;
            case 55: return Fish.Species.LARGESCALED_YELLOWFISH;
            case 56: return Fish.Species.KAFUE_KILLIFISH;
            case 57: return Fish.Species.CAPRIVI_KILLIFISH;
            case 58: return Fish.Species.ATLANTIC_SALMON;
            case 59: return Fish.Species.ATLANTIC_COD;
            case 60: return Fish.Species.GREENLAND_COD;
            case 61: return Fish.Species.ATLANTIC_HALIBUT;
            case 62: return Fish.Species.GREENLAND_HALIBUT;
            case 63: return Fish.Species.FOURHORNED_SCULPIN;
            case 64: return Fish.Species.CAPELIN;
            case 65: return Fish.Species.ATLANTIC_WOLFFISH;
            case 66: return Fish.Species.GREENLAND_SHARK;
            case 67: return Fish.Species.GOBLIN_SHARK;
            case 68: return Fish.Species.LUMPFISH;
            case 69: return Fish.Species.DEEPWATER_REDFISH;
            case 70: return Fish.Species.ALIGATOR_GAR;
            case 71: return Fish.Species.APAPA;
            case 72: return Fish.Species.ARAPAIMA;
            case 73: return Fish.Species.AROWANA;
            case 74: return Fish.Species.ELECTRIC_EEL;
            case 75: return Fish.Species.OSCAR;
            case 76: return Fish.Species.PAYARA;
            case 77: return Fish.Species.PEACOCK_BASS;
            case 78: return Fish.Species.PIRAIBA_CATFISH;
            case 79: return Fish.Species.PIRANHA;
            case 80: return Fish.Species.REDTAIL_CATFISH;
            case 81: return Fish.Species.SURUBIM;
            case 82: return Fish.Species.TAMBAQUI;
            case 83: return Fish.Species.CARP_KOI;
            case 84: return Fish.Species.GIANT_BARB;
            case 85: return Fish.Species.JAPANESE_EEL;
            case 86: return Fish.Species.SNAKEHEAD;
            case 87: return Fish.Species.SOCKEYE_SALMON;
            case 88: return Fish.Species.SPOTTED_SEATROUT;
            case 89: return Fish.Species.TENCH;
            case 90: return Fish.Species.WAKASAGI;
            case 91: return Fish.Species.WELS_CATFISH;
        }
        return Fish.Species.COUNT;
    }


}
