/*
 * Manages the fast-travel map: picks the normal or ice map root, links every MapButton under it to
 * itself, and shows or hides it. On showing, it decides from the player's state whether travel is
 * allowed, then either enables the buttons or shows the info texts. Initialize has to run first,
 * since mapParent stays null until then unless set in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MapController : MonoBehaviour
{
    public GameObject mapParent;

    public GameObject mapParentNormal;

    public GameObject mapParentIce;

    [HideInInspector]
    public bool initialized;

    public List<Text> infoTexts = new List<Text>();

    public List<MapButton> mapButtons = new List<MapButton>();

    private MapController()
    {
    }

    public static MapController Instance
    {
        get { return instance; }
    }

    void Awake()
    {

        // The first instance to run Awake becomes Instance; later ones leave it unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void Initialize()
    {
        // Only when no root is assigned: choose by iceLevel and deactivate the other root.
        if (mapParent == null)
        {
            mapParent = GameController.Instance.iceLevel ? mapParentIce : mapParentNormal;
            mapParentNormal.SetActive(!GameController.Instance.iceLevel);
            mapParentIce.SetActive(GameController.Instance.iceLevel);
        }

        // Inactive children are included, so buttons under hidden objects are linked too.
        mapButtons = KGFUtility.ToDynList(mapParent.transform.GetComponentsInChildren<MapButton>(true));

        for (int a = 0; a < mapButtons.Count; a++)
        {
            mapButtons[a].mapController = this;
            mapButtons[a].button = mapButtons[a].GetComponent<Button>();
        }

        // The map starts hidden.
        ShowMap(false, false);
        initialized = true;
    }

    void Update()
    {
        // The M key toggle works only while no GlobalSettings instance exists.
        if (!GlobalSettings.Instance)
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                ShowMap(!mapParent.activeSelf, false);
            }
        }
    }

    public void ShowMapFromButton(bool show)
    {
        ShowMap(show, true);
    }

    public void ShowMap(bool show, bool invokeMenuMethod = false)
    {
        // Nothing happens without a root or when already in the requested state, so the menu call
        // and button refresh run only on a real change.
        if (mapParent == null || mapParent.activeSelf == show)
            return;

        mapParent.SetActive(show);

        // The menu is told only when hiding through the button path.
        if(MenuManager.Instance && !show && invokeMenuMethod)
            MenuManager.Instance.ShowMap(false);

        if (show)
        {
            FishingPlayer player = GameController.Instance.fishingPlayer;

            // Travel is allowed when idle or fishing, with no bait thrown (ignored on ice levels)
            // and no boat. Example: fishing with bait out on a normal level gives false, so
            // buttons are disabled and info texts show.
            bool active = (player.currentState == FishingPlayer.PlayerState.NONE ||
                                         player.currentState == FishingPlayer.PlayerState.FISHING) &&
                                        (!player.currentHands.baitWasThrown || GameController.Instance.iceLevel) &&
                                        !player.boatSimulator;

            for (int a = 0; a < infoTexts.Count; a++)
            {
                infoTexts[a].gameObject.SetActive(!active);
            }

            // fast travel stuff
            for (int a = 0; a < mapButtons.Count; a++)
            {
                mapButtons[a].button.interactable = active;
            }
        }
    }

    public void Travel(Transform travelPosition)
    {
        // The jump runs as a coroutine; the map closes and the HUD resumes at once, without
        // waiting for it.
        StartCoroutine(GameController.Instance.QuickJumpMap(travelPosition));
        ShowMap(false, false);
        HUDManager.Instance.Resume();
    }

    private static MapController instance = null;
}
