/*
 * Fills the DLC detail window for one DLC id, taking the name, banner and installed state from
 * DLCManager settings. The description is a fixed translated text for EQUIPMENT_01 and
 * MORAINE_LAKE. For any other id, it lists the available fisheries and fish species whose fromDLC
 * includes that id. BuyDLC and BackButton delegate to DLCManager and MenuManager.
 */
using UnityEngine;
using UnityEngine.UI;
using KGFUtils;



public class DLCWindow : MonoBehaviour
{
    public Text dlcHeader;
    public Text dlcName;
    public Text dlcDescription;
    public Text dlcDescriptionFisheries;
    public Text dlcDescriptionSpecies;
    public Text dlcDescriptionBoat;
    public Image dlcIcon;
    public Button buyButton;

    public DLCManager.DLC_ID currentDlcId = DLCManager.DLC_ID.MORAINE_LAKE;
    

    void Start ()
    {
    }

    public void Refresh (DLCManager.DLC_ID dlcId)
    {
        // Stored so that BuyDLC later buys the DLC this window shows.
        currentDlcId = dlcId;

        DLCManager.DLCSettings template = DLCManager.Instance.FindDLCSettings(dlcId);

        if (template.isInstalled)
        {
            buyButton.gameObject.SetActive(false);
        }

        dlcHeader.text = template.dlcName;
        dlcName.text = template.dlcName;
        dlcIcon.sprite = template.banner;

        if (dlcId == DLCManager.DLC_ID.EQUIPMENT_01)
        {
            dlcDescription.text = Utilities.GetTranslation("GUI/DLC/SAKURA_INFO");
        }
        else if (dlcId == DLCManager.DLC_ID.MORAINE_LAKE)
        {
            dlcDescription.text = Utilities.GetTranslation("GUI/DLC/BUNDLE_INFO");
        }
        else
        {
            // The header is wrapped in an orange rich-text color tag, and each matching fishery
            // name is appended with a trailing comma and space.
            dlcDescriptionFisheries.text = "<color=#ffa500ff>" + Utilities.GetTranslation("TUTORIALS/FISHERY_01_HEADER") + ": </color> ";
            for (int j = 0; j < GlobalSettings.Instance.levelsManager.fisheryDefinitions.Count; j++)
            {
                LevelsManager.FisheryDefinition fishery = GlobalSettings.Instance.levelsManager.fisheryDefinitions[j];

                if (fishery == null)
                    continue;

                if (!fishery.isAvailable)
                    continue;

                if (fishery.fromDLC.Count == 0)
                    continue;

                for (int k = 0; k < fishery.fromDLC.Count; k++)
                {
                    if (fishery.fromDLC[k] == currentDlcId)
                    {
                        dlcDescriptionFisheries.text += Utilities.GetTranslation(fishery.name);
                        dlcDescriptionFisheries.text += ", ";
                    }
                }
            }

            // Drops the last two characters, which are the ", " after the final name when at least
            // one fishery matched.
            dlcDescriptionFisheries.text = dlcDescriptionFisheries.text.Substring(0, dlcDescriptionFisheries.text.Length - 2);



			dlcDescriptionSpecies.text = "<color=#ffa500ff>" + Utilities.GetTranslation("LEVELS/FISH_SPECIES") + ": </color> ";
            for (int j = 0; j < GlobalSettings.Instance.fishManager.fishDefinitions.Count; j++)
            {
                FishManager.FishDefinition fs = GlobalSettings.Instance.fishManager.fishDefinitions[j];

                if (fs == null)
                    continue;

                if (!fs.isAvailable)
                    continue;

                if (fs.fromDLC.Count == 0)
                    continue;

                // Species are matched the same way, but each is named by its prefab's fishName
                // translation key.
                for (int k = 0; k < fs.fromDLC.Count; k++)
                {
                    if (fs.fromDLC[k] == currentDlcId)
                    {
                        dlcDescriptionSpecies.text += Utilities.GetTranslation(fs.fishPrefab.fishName);
                        dlcDescriptionSpecies.text += ", ";
                    }
                }
            }

			dlcDescriptionSpecies.text = dlcDescriptionSpecies.text.Substring(0, dlcDescriptionSpecies.text.Length - 2);



			// The two lists go into the main description separated by a blank line, while the
			// fisheries and species fields keep their own copies.
			dlcDescription.text = dlcDescriptionFisheries.text + "\n\n" + dlcDescriptionSpecies.text;
        }
    }

    /// <summary>
    /// This overload casts the integer to DLC_ID, so an int parameter can select the DLC.
    /// </summary>
    public void Refresh (int dlcId)
    {
        Refresh((DLCManager.DLC_ID)dlcId);
    }

    public void BuyDLC ()
    {
        DLCManager.Instance.BuyDLC(currentDlcId);
    }

    public void BackButton ()
    {
        MenuManager.Instance.SetPrevState();
    }
}
