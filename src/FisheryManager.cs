/*
 * Drives the fishery (mission) selection screen, showing one entry of the levels manager's fishery
 * list at a time. Start caches the levels manager and the thumbnail's starting sprite, then
 * RefreshInfo fills every text, button and image from the current fishery. ChangeMission steps the
 * shared currentFishery index with wraparound and skips entries the current cheat, beta and DLC
 * flags hide. The licence and DLC buttons call BuyEntry, BuyDLC and RateDLC, which act on the same
 * current fishery.
 */
using UnityEngine;
using UnityEngine.UI;

public class FisheryManager : MonoBehaviour
{
    private LevelsManager levelsManager;
    
    public Text fisheryNrText;
    public Text fisheryNameText;
    public Text fisheryDescriptionText;
    public Text fisherySoonText;
    public Text fisheryFishSpeciesText;        
    public Text fisheryLocationText;
    public Text fisheryHasRequirementsText;
    public Text fisheryLockedText;
    public Text fisheryEntryLicencesText;
    public Text fisheryLevelText;
    
	public GameObject dlcInfoParent;
    public Image dlcBanner;
    public Button btnRateDLC;
	
    public Button btnMissionPlay;    
    public Button btnBuyLicence;
    public Dropdown gameTypeDropdown;
    
        
    [Space(10)]
    public Image thumbnail;
    public Sprite thumbnailDefaultSprite;
    
    void Awake()
    {        
    }

    void Start()
    {
        levelsManager = GlobalSettings.Instance.levelsManager;
        // Cached before the first refresh so RefreshInfo can restore this sprite for locked
        // fisheries or fisheries without a thumbnail.
        thumbnailDefaultSprite = thumbnail.sprite;

        RefreshInfo();
    }

    void OnEnable()
    {
        // Inside a running game this screen does no refresh and leaves the tournament flag alone.
        if (GameController.Instance)
        {
            return;
        }
        
        // On first activation OnEnable runs before Start, so levelsManager is still unset and the
        // first refresh is left to Start.
        if (levelsManager)
        {
            RefreshInfo();
        }
        GlobalSettings.Instance.levelsManager.isTournament = false;
    }
	
    void Update()
    {

    }

    /// <summary>
    /// The index wraps at both ends: with 5 fisheries, going next from 4 gives 5, which becomes 0,
    /// and going back from 0 gives -1, which becomes 4.
    /// </summary>
    public void ChangeMission(bool next)
    {
        levelsManager.currentFishery += next ? 1 : -1;
        if (levelsManager.currentFishery < 0)
        {
            levelsManager.currentFishery = levelsManager.fisheryDefinitions.Count - 1;
        }
        else if (levelsManager.currentFishery >= levelsManager.fisheryDefinitions.Count)
        {
            levelsManager.currentFishery = 0;
        }

        RefreshInfo();

        var fisheryDefinition = levelsManager.GetCurrentFishery();

        // A fishery that is cheat-only, beta-only or unavailable under the current flags is
        // skipped by stepping again in the same direction, so RefreshInfo also runs for each
        // skipped entry.
        if ((fisheryDefinition.onlyCheat && !GlobalSettings.Instance.turnOnCheats)
			|| (fisheryDefinition.onlyInBeta && !GlobalSettings.Instance.isBeta && !GlobalSettings.Instance.turnOnCheats)
			|| ((!fisheryDefinition.isAvailable && !fisheryDefinition.isAvailableFromDLCs && !GlobalSettings.Instance.turnOnMyCheats)))
        {
            ChangeMission(next);
        }
    }

    public void RefreshInfo()
    {
        LevelsManager.FisheryDefinition fisheryDefinition = levelsManager.GetCurrentFishery();        
        // True when the fishery may be shown as playable: it is available, or a cheat or beta flag
        // admits it.
        bool showDLCBlockerInfo = fisheryDefinition.isAvailable ||
                                  GlobalSettings.Instance.turnOnMyCheats ||
                                  (fisheryDefinition.onlyCheat && GlobalSettings.Instance.turnOnCheats) ||
                                  (fisheryDefinition.onlyInBeta && (GlobalSettings.Instance.isBeta || GlobalSettings.Instance.turnOnCheats));

		// A fishery not available from its DLCs stays blocked unless turnOnMyCheats is set,
		// whatever the flags above gave.
		if (!fisheryDefinition.isAvailableFromDLCs && !GlobalSettings.Instance.turnOnMyCheats)
        {
            showDLCBlockerInfo = false;
        }
        
        fisheryNrText.text = Utilities.GetTranslation("MENU_MISSION") + " " + (levelsManager.currentFishery + 1);
        fisheryNameText.text = Utilities.GetTranslation(fisheryDefinition.name);
        fisheryDescriptionText.text = Utilities.GetTranslation(fisheryDefinition.description, true).Trim();
        fisheryDescriptionText.GetComponent<FixLineBreaks>().Fix();
        fisheryLocationText.text = Utilities.GetTranslation(fisheryDefinition.location);
        
        // Requirements are checked by index against currentFishery, so this must match the
        // definition fetched above.
        bool meetsRequirements = levelsManager.CheckMissionRequirements(levelsManager.currentFishery);
        
        fisheryLockedText.gameObject.SetActive(!levelsManager.GetCurrentFishery().isUnlocked);
        fisheryHasRequirementsText.gameObject.SetActive(false);

        // SET THUMBNAIL
        if (fisheryDefinition.thumbnail != null && fisheryDefinition.isUnlocked)
        {
            thumbnail.sprite = fisheryDefinition.thumbnail;
        }
        else
        {
            thumbnail.sprite = thumbnailDefaultSprite;
        }

        fisheryNameText.gameObject.SetActive(fisheryDefinition.isUnlocked);
        fisheryDescriptionText.gameObject.SetActive(fisheryDefinition.isUnlocked);
        
        fisheryEntryLicencesText.text = Utilities.GetTranslation("LEVELS/ENTRY_LICENCE") + ": " + fisheryDefinition.availableEntries;
        fisheryEntryLicencesText.gameObject.SetActive(false);
        
        // The buy button only appears once the entries are used up and the requirements are met;
        // with a price of 50 and 40 money it is shown but not clickable.
        btnBuyLicence.gameObject.SetActive(fisheryDefinition.availableEntries == 0 && meetsRequirements);
        btnBuyLicence.GetComponentInChildren<Text>(true).text = Utilities.GetTranslation("LEVELS/BUY_LICENCE") + " " + fisheryDefinition.entryPriceSmall + "$";
		btnBuyLicence.interactable = fisheryDefinition.entryPriceSmall <= GlobalSettings.Instance.playerSettings.playersMoney; // economy
            
        fisheryLevelText.text = Utilities.GetTranslation("GUI/SHOP_REQUIRED_LEVEL") + " " + fisheryDefinition.requiredLevel;
        fisheryLevelText.gameObject.SetActive(GlobalSettings.Instance.playerSettings.playersLevel < fisheryDefinition.requiredLevel);

        // The game type dropdown is shown exactly when the play button is.
        btnMissionPlay.gameObject.SetActive(showDLCBlockerInfo && meetsRequirements && fisheryDefinition.availableEntries != 0);
		gameTypeDropdown.gameObject.SetActive(btnMissionPlay.gameObject.activeSelf);

		// The two PinasBay scenes share entries: if either one still has entries, the other is
		// made playable, its buy button is hidden and availableEntries is set to 1 on the
		// definition fetched here.
		if (((fisheryDefinition.unitySceneName == "PinasBayOcean") && (levelsManager.GetFisheryByName("PinasBay").availableEntries != 0)) || ((fisheryDefinition.unitySceneName == "PinasBay") && (levelsManager.GetFisheryByName("PinasBayOcean").availableEntries != 0)))
		{
			btnMissionPlay.gameObject.SetActive(true);
			gameTypeDropdown.gameObject.SetActive(true);
			btnBuyLicence.gameObject.SetActive(false);
			fisheryDefinition.availableEntries = 1;
		}

        // Fisheries not available from their DLCs get a grey tint of 0.8 on the thumbnail.
        var alpha = fisheryDefinition.isAvailableFromDLCs ? 1.0f : 0.8f;
        thumbnail.color = new Color(alpha, alpha, alpha);

        dlcInfoParent.SetActive(!fisheryDefinition.isAvailableFromDLCs);
        // The banner comes from the first DLC in the list; with an empty list the previous banner
        // stays.
        if (fisheryDefinition.fromDLC.Count > 0) {
            dlcBanner.sprite = DLCManager.Instance.FindDLCSettings(fisheryDefinition.fromDLC[0]).banner;
        }
        // Uses the play button's state before the blocker step below can hide it.
        btnRateDLC.gameObject.SetActive(fisheryDefinition.fromDLC.Count > 0 && fisheryDefinition.isAvailableFromDLCs && btnMissionPlay.gameObject.activeSelf);
        
        // A blocked fishery hides the licence text, buy and play buttons and the level
        // requirement, overriding the choices made above.
        if (!showDLCBlockerInfo)
        {
            fisheryEntryLicencesText.gameObject.SetActive(false);
            btnBuyLicence.gameObject.SetActive(false);
            btnMissionPlay.gameObject.SetActive(false);
            fisheryLevelText.gameObject.SetActive(false);
        }

        // Builds a bulleted species list, one translated name per line, with a newline after every
        // entry except the last index.
        fisheryFishSpeciesText.text = string.Empty;
        for (int i = 0; i < fisheryDefinition.fishSpecies.Count; i++)
        {
            var fish = GlobalSettings.Instance.fishManager.GetFishDefinition(fisheryDefinition.fishSpecies[i]);
            // Species with no definition in the fish manager are left out.
            if (fish == null)
            {
                continue;
            }

			// Fish from the FISH_01 pack that the player does not own are left out of the list.
			bool isFromFishDLC = fish.fromDLC.Count > 0 && fish.fromDLC[0] == DLCManager.DLC_ID.FISH_01 && !fish.isAvailableFromDLCs;
			if (isFromFishDLC)
			{
				continue;
			}

			// A fish is listed if it is available, cheats are on, or it is beta-only and this is a
			// beta build.
			if (fish.isAvailable || GlobalSettings.Instance.turnOnCheats 
				|| (fish.onlyInBeta && GlobalSettings.Instance.isBeta))
            {
                if (isFromFishDLC)
                {
                    fisheryFishSpeciesText.text += "<color=lightblue>";
                }
                fisheryFishSpeciesText.text += "*  " + Utilities.GetTranslation(fish.fishPrefab.fishName);
                if (isFromFishDLC)
                {
                    fisheryFishSpeciesText.text += " (Fish Pack DLC) </color>";
                }
                if (i < fisheryDefinition.fishSpecies.Count - 1)
                {
                    fisheryFishSpeciesText.text += "\n";
                }
            }
        }
    }
    
    /// <summary>
    /// With small true this adds 1 licence and charges entryPriceSmall; with small false it adds 10
    /// licences and passes 0 to AddMoney. Settings are saved before the screen refreshes.
    /// </summary>
    public void BuyEntry(bool small)
    {
        LevelsManager.FisheryDefinition fisheryDefinition = levelsManager.GetCurrentFishery();
        
        levelsManager.AddLicences(levelsManager.currentFishery, small ? 1 : 10);
		GlobalSettings.Instance.playerSettings.AddMoney(small ? -fisheryDefinition.entryPriceSmall : 0); // economy
        GlobalSettings.Instance.playerSettings.Save();
        
        RefreshInfo();
    }

    /// <summary>
    /// Expects the current fishery to list at least one DLC and buys the first.
    /// </summary>
    public void BuyDLC()
    {
        DLCManager.Instance.BuyDLC(levelsManager.GetCurrentFishery().fromDLC[0]);
    }

    public void RateDLC()
    {
        // Opens the review page of the first DLC listed for the current fishery.
        var settings = DLCManager.Instance.FindDLCSettings(levelsManager.GetCurrentFishery().fromDLC[0]);
        Utilities.OpenURL(settings.GetDLCReviewUrl());
    }
}
