/*
 * Sets up and runs the trophy room scene. On Awake it picks the desktop or VR player and disables
 * the other, locks the cursor, pauses music and stops the radio. Start gathers every tagged fish
 * holder, refreshes them, sets the scene's shadow cascades and opens the aquarium doors and room
 * depending on DLC or cheats. Each frame the pause button first tries to close the GUI and only
 * leaves for the main menu when nothing was closed. With cheats on, function keys show all fish,
 * resize holders or cycle through jump points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using BitStrap;

public class TrophyRoomManager : MonoBehaviour
{
    public static bool isInTrophyRoom = false;

    /// <summary>
    /// The first instance to wake becomes the singleton; later instances do not replace it and are
    /// not destroyed.
    /// </summary>
    private static TrophyRoomManager instance = null;
    public static TrophyRoomManager Instance { get { return instance; } }
    private TrophyRoomManager() { } // Stop class being made other places

    public bool showAll = false;
    [ReadOnly]
    public List<TrophyFishHolder> trophyFishHolders = new List<TrophyFishHolder>();

    public GameObject everythingParent;
    public TrophyRoomPlayer trophyPlayer;
    public TrophyRoomPlayer trophyPlayerVR;
    public Texture2D aquariumImage;
    public Texture2D aquariumVRImage;
    public Material aquariumSignMaterial;
    public TrophyRoomGUI trophyRoomGUI;
    public Material[] _aquariumMaterials;
    [HideInInspector]
    public GlobalSettings globalSettings;

    /// <summary>
    /// Index of the next jump point; QuickJump advances it and wraps it back to zero.
    /// </summary>
    private int currentQuickJump = 0;
    public List<GameObject> quickJumpPoints = new List<GameObject>();

    public List<Transform> doors = new List<Transform>();
    public List<Transform> aquariumDoors = new List<Transform>();

    [Space(10f)]
    public GameObject aquariumParent;
    public GameObject exitInteract;

    public GameObject fishDLCParent;
    public GameObject aquariumRoom;

    public FishingWaterSystem.WaterSystemType waterType;
    public FishingWaterSystem.WaterSystemType vrWaterType;

    public GameObject crestWater;
    public float refractionAmount = 0.02f;

    void Awake()
    {
        if (instance == null)
            instance = this;

        if(VRManager.IsVROn())
        {
            trophyPlayer.gameObject.SetActive(false);
            // From here on trophyPlayer refers to the VR rig, so Update and QuickJump act on
            // whichever player is live.
            trophyPlayer = trophyPlayerVR;
            VRManager.Instance.TurnOnUIController(false);
            VRControllersManager.Instance.ShowHandsQuick(VRControllersManager.Instance.handsVisible);
        }
        else
            trophyPlayerVR.gameObject.SetActive(false);
        
        Cursor.lockState = CursorLockMode.Locked; //Hide + Lock cursor
        Cursor.visible = false; //Make cursor invisible

        showAll = false;

        AudioController.PauseMusic(1.0f);
        if(RadioManager.Instance)
        {
            RadioManager.Instance.Stop();
        }

        InitializeWater();
    }

    // Use this for initialization
    void Start()
    {
        if (GlobalSettings.Instance)
        {
            globalSettings = GlobalSettings.Instance;
        }

        GameObject[] fishHolders = MultiTags.FindGameObjectsWithMultiTag("TROPHY_FISH_HOLDER");
        foreach (GameObject go in fishHolders)
        {
            trophyFishHolders.Add(go.GetComponent<TrophyFishHolder>());
        }
        // Runs after the list is built so that every collected holder gets its first Refresh.
        RefreshAllFishHolders();

        QualitySettings.shadowDistance = 30;
        // Cascade splits are fractions of the 30 unit shadow distance, e.g. the first four-cascade
        // split at 0.1 falls at 3 units.
        QualitySettings.shadowCascade2Split = 0.35f;
        Vector3 shadowCascadeSplit = Vector3.zero;
        shadowCascadeSplit.x = 0.1f;
        shadowCascadeSplit.y = 0.25f;
        shadowCascadeSplit.z = 0.467f;
        QualitySettings.shadowCascade4Split = shadowCascadeSplit;

        InitializeAquarium();

        if (DLCManager.Instance && !DLCManager.Instance.IsDLCInstalled(DLCManager.DLC_ID.FISH_01))
        {
            fishDLCParent.SetActive(false);
        }
    }

    void Update()
    {
        // While the bug reporter is showing, all pause and cheat input is ignored.
        if (BugReporter.Instance && BugReporter.Instance.isVisible)
            return;

        if (UtilitiesInput.GetButtonDown("PAUSE") == true)
        {
            bool closedMenu = trophyRoomGUI.TryClose();
            if (!closedMenu)
            {
                // Pause leaves the room only when the GUI had nothing open; otherwise the press is
                // spent closing the menu.
                EnterTrophyRoom(false);
                return;
            }
        }
        // Cheats
        if (GlobalSettings.Instance == null || (GlobalSettings.Instance && GlobalSettings.Instance.turnOnCheats))
        {
            if (Input.GetKeyDown(KeyCode.Tab)) //Press the tab key to un-lock and un-hide the cursor
            {
                // Reads the old visibility before flipping it: a visible cursor becomes locked and
                // hidden, a hidden one becomes free and shown.
                Cursor.lockState = Cursor.visible ? CursorLockMode.Locked : CursorLockMode.None;
                Cursor.visible = !Cursor.visible;

                // Player look and move input is paused while the cursor is shown, so clicks do not
                // turn the camera.
                trophyPlayer.ufpsInput.AllowGameplayInput = !Cursor.visible;
                trophyPlayer.ufpsCamera.freezeInput = Cursor.visible;
            }

            if (Input.GetKeyDown(KeyCode.F9))
            {
                showAll = !showAll;
                RefreshAllFishHolders();
            }

            if (Input.GetKeyDown(KeyCode.F11))
            {
                ResizeAllFishHolders(true);
            }

            if (Input.GetKeyDown(KeyCode.F12))
            {
                ResizeAllFishHolders(false);
            }

            if (Input.GetKeyDown(KeyCode.F10))
            {
                QuickJump();
            }
        }
    }

    private void InitializeWater()
    {
        FishingWaterSystem.WaterSystemType type = VRManager.IsVROn() ? vrWaterType : waterType;
    }

    private void InitializeAquarium()
    {
        bool aquariumDLCInstalled = true;
        aquariumSignMaterial.mainTexture = VRManager.IsVROn() ? aquariumVRImage : aquariumImage;
        aquariumParent.SetActive(aquariumDLCInstalled);
        if (aquariumDLCInstalled)
        {
            exitInteract.SetActive(false);
            // Needs at least two entries in doors; they are swung to -80 and 80 degrees around Y
            // to stand open.
            doors[0].localEulerAngles = new Vector3(doors[0].localEulerAngles.x, -80, doors[0].localEulerAngles.z);
            doors[1].localEulerAngles = new Vector3(doors[1].localEulerAngles.x, 80, doors[1].localEulerAngles.z);

            bool aqDLC = (DLCManager.Instance != null && DLCManager.Instance.IsDLCInstalled(DLCManager.DLC_ID.AQUARIUM));
            // Cheats unlock the aquarium room even when its DLC is not installed.
            aqDLC |= (GlobalSettings.Instance != null && GlobalSettings.Instance.turnOnCheats);
            aquariumRoom.SetActive(aqDLC);
            if (aqDLC)
            {
                aquariumDoors[0].localEulerAngles = new Vector3(doors[0].localEulerAngles.x, -80, doors[0].localEulerAngles.z);
                aquariumDoors[1].localEulerAngles = new Vector3(doors[1].localEulerAngles.x, 80, doors[1].localEulerAngles.z);

                foreach (var mat in _aquariumMaterials)
                {
                    // Refraction is zero in VR and refractionAmount otherwise, applied to every
                    // listed material.
                    mat.SetFloat("_Refraction", VRManager.IsVROn() ? 0f : refractionAmount);
                }
            }
        }
    }

    public void EnterTrophyRoom(bool enter)
    {
        // Calling with true does nothing; only leaving is handled here.
        if (!enter)
        {
            if (VRManager.IsVROn())
            {
                // Restores the VR resolution, UI controller and menu environment that the main
                // menu expects before the scene switches.
                VRManager.Instance.RefreshEyeTextureResolutionScale(true);
                VRManager.Instance.TurnOnUIController(true);
                VRManager.Instance.ShowMenuEnviro(true);
            }
            LoadingManager.LoadScene("MainMenu");
        }
    }

    public void RefreshAllFishHolders()
    {
        for (int i = 0; i < trophyFishHolders.Count; i++)
        {
            trophyFishHolders[i].Refresh();
        }
    }

    public void ResizeAllFishHolders(bool maxLength)
    {
        for (int i = 0; i < trophyFishHolders.Count; i++)
        {
            trophyFishHolders[i].Resize(maxLength);
        }
    }

    /// <summary>
    /// Requires at least one jump point. With three points, successive calls move the player to 0,
    /// 1, 2 and then 0 again.
    /// </summary>
    public void QuickJump()
    {
        trophyPlayer.GetComponent<vp_FPController>().SetPosition(quickJumpPoints[currentQuickJump].transform.position);
        currentQuickJump++;
        if(currentQuickJump >= quickJumpPoints.Count)
        {
            currentQuickJump = 0;
        }
    }
}
