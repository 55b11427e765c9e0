/*
 * Drives one aquarium in the trophy room. It loads the aquarium's saved name, water type and
 * environment preset by id, has AquariumRender build the scene, and fills the school with every
 * kept fish whose aquarium field matches that id. Two Rewired button events either open the
 * management UI or go straight into fish inspection, but only while the player looks at the
 * aquarium, no desktop UI is open and VR is off. UIAquarium calls back here to move, sell and
 * inspect fish, and the fader callbacks swap the player camera for the aquarium camera while the
 * screen is dark. After each change, UpdateFishCount recounts the fish from the global kept list.
 */
using System.Collections.Generic;
using Rewired;
using UltimateWater;
using UnityEngine;

public class AquariumController : vp_Interactable
{
    [SerializeField]
    [Header("AQUARIUM")]
    private AquariumCameraController _aquariumCameraNormal;
    [SerializeField]
    private AquariumCameraControllerVR _aquariumCameraVR;
    [SerializeField]
    private SchoolController _schoolController;
    [SerializeField]
    private AquariumSettings _settings;
    [SerializeField]
    private AquariumRender _render;
    // UI
    [SerializeField]
    private UIAquarium _guiVr;
    // references
    [SerializeField]
    private Water _aquariumWater;
    private vp_FPController _playerController;
    private vp_FPCamera _cameraController;
    private UIAquarium _uiAquarium;
    /// <summary>
    /// True while the desktop management or inspection UI owns the screen. It is set when the UI
    /// opens and cleared only at the end of the HideFaded callback, so button presses stay ignored
    /// until the fade back has finished.
    /// </summary>
    private bool _isShown;
    /// <summary>
    /// Anchor for InspectNeighbourFish, and null whenever no fish is being inspected.
    /// </summary>
    private FishManager.FishKept _lastInspectedFish;

    public AquariumSettings Settings { get { return _settings; } }
    /// <summary>
    /// Resolved on every access from the current VR state, so code that switches cameras always
    /// acts on the camera of the active mode.
    /// </summary>
    private IAquariumCamera _aquariumCamera
    {
        get
        {
            if (VRManager.IsVROn())
                return _aquariumCameraVR;
            else
                return _aquariumCameraNormal;
        }
    }

    protected override void Start()
    {
        base.Start();

        _guiVr.gameObject.SetActive(VRManager.IsVROn());

        _playerController = TrophyRoomManager.Instance.trophyPlayer.GetComponent<vp_FPController>();
        _cameraController = _playerController.GetComponentInChildren<vp_FPCamera>(true);

        if (VRManager.IsVROn())
            _uiAquarium = _guiVr;
        else
            _uiAquarium = TrophyRoomManager.Instance.trophyRoomGUI.uiAquarium;

        // UpdateSeeing ignores VR, so in VR the info panel is shown here once and stays up.
        if (VRManager.IsVROn())
        {
            _uiAquarium.ShowInfo(this);
            _render.SetCaustics(transform);
        }
        FishingWaterSystem.WaterSystemType water = VRManager.IsVROn() ? TrophyRoomManager.Instance.vrWaterType : TrophyRoomManager.Instance.waterType;
        _render.SetWaterSystem(water);
        // LoadData must run before SetAquarium so the render uses the saved water type and preset
        // instead of the values set in the inspector.
        LoadData();
        _render.SetAquarium(_settings);
        // The scene starts with above-water rendering; the underwater profile is applied only when
        // the aquarium camera takes over.
        OnCameraChanged(false);
        // The count comes from the global kept list filtered by id, not from the school, so it can
        // run before the fish are added.
        UpdateFishCount();
        // Every kept fish is offered, and AddToAquarium drops those that belong to other
        // aquariums.
        foreach (var fish in GlobalSettings.Instance.fishManager.fishKeep)
        {
            AddToAquarium(fish);
        }

        // set screen space underwater blur
        if (GlobalSettings.Instance)
        {
            float blurValue = GlobalSettings.Instance.renderSettings.underwaterBlur;
            // The blur scale is copied only when the normal aquarium camera carries an
            // UnderwaterIME component; otherwise the setting is left alone.
            var underwaterIME = _aquariumCameraNormal.Camera.GetComponent<UnderwaterIME>();
            if (underwaterIME)
            {
                underwaterIME._CameraBlurScale = blurValue;
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribed here and removed in OnDisable, so a disabled aquarium never reacts. The
        // THROW_NEAR action opens management and BOAT_ENTER starts inspection.
        ReInput.players.GetPlayer(0).AddInputEventDelegate(OnInteractPressed, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "THROW_NEAR");
        ReInput.players.GetPlayer(0).AddInputEventDelegate(OnInspectPressed, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "BOAT_ENTER");
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Removal is skipped when Rewired is no longer ready, for example when it shuts down
        // before this component is disabled.
        if (ReInput.isReady)
        {
            ReInput.players.GetPlayer(0).RemoveInputEventDelegate(OnInteractPressed, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "THROW_NEAR");
            ReInput.players.GetPlayer(0).RemoveInputEventDelegate(OnInspectPressed, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "BOAT_ENTER");
        }
    }

    private void LoadData()
    {
        // The first saved entry with a matching id wins. If no entry matches, _settings keeps its
        // inspector values, and the stored int water type is cast back to the enum.
        foreach (var aquariumData in GlobalSettings.Instance.fishManager.aquariums)
        {
            if (aquariumData.id == _settings.id)
            {
                _settings.name = aquariumData.name;
                _settings.waterType = (AquariumWaterType)aquariumData.waterType;
                _settings.enviroPreset = aquariumData.enviroPreset;
                return;
            }
        }
    }

    private void AddToAquarium(FishManager.FishKept fish)
    {
        // Each controller receives the full kept list, so this id filter is what keeps fish out of
        // other aquariums.
        if (fish.aquarium == _settings.id)
        {
            _schoolController.AddFish(fish);
        }
    }

    private void RemoveFromAquarium(FishManager.FishKept fish)
    {
        if (fish.aquarium == _settings.id)
        {
            _schoolController.RemoveFish(fish);
        }
    }

    public override void UpdateSeeing(bool isSeeing)
    {
        // Returns early when nothing changed, which avoids repeated show and hide calls every
        // frame the player keeps looking. It also returns in VR, where the info panel is always
        // visible.
        if (isSeeingMe == isSeeing || VRManager.IsVROn()) return;
        if (isSeeing)
        {
            _uiAquarium.ShowInfo(this);
        }
        else
        {
            _uiAquarium.HideInfo();
        }
        isSeeingMe = isSeeing;
    }

    private void OnInteractPressed(InputActionEventData data)
    {
        if (!isSeeingMe || _isShown || VRManager.IsVROn())
        {
            return;
        }
        ShowAquariumGUI();
    }

    private void OnInspectPressed(InputActionEventData data)
    {
        Debug.LogError(_settings.name + "seing: " + isSeeingMe + " shown:" + _isShown + " fish " + GetFishNumber());
        // Inspection needs at least one fish in the school. GetFishNumber counts the school
        // itself, not currentFishCount.
        if (!isSeeingMe || _isShown || VRManager.IsVROn() || GetFishNumber() <= 0)
        {
            return;
        }
        // Order matters: mark the UI as shown, freeze the player, bind the manage panel to this
        // aquarium without showing it, swap the cameras, switch to underwater rendering, and only
        // then inspect the first fish.
        _isShown = true;
        EnablePlayerControls(false);
        _uiAquarium.SetAquarium(this);
        EnableCursor(true);
        _uiAquarium.HideInfo();
        _cameraController.gameObject.SetActive(false);
        _aquariumCamera.gameObject.SetActive(true);
        OnCameraChanged(true);
        OnInspectFish(_schoolController.GetFirstFish().FishKept);
    }

    #region UI CALLBACKS
    public void OnWaterChanged(AquariumWaterType value)
    {
        _render.SetWater(value);
    }

    public void OnEnviroChanged(int value, AquariumWaterType water)
    {
        _render.SetEnviro(value, water);
        if (!VRManager.IsVROn())
            SetWaterProfile(value, water);
    }

    public void SetWaterProfile(int value, AquariumWaterType water)
    {
        _aquariumWater.ProfilesManager.SetProfiles(new [] { new Water.WeightedProfile(_render.GetWaterProfile(value, water), 1f) });
    }

    public void SetWaterProfile()
    {
        _aquariumWater.ProfilesManager.SetProfiles(new Water.WeightedProfile[] { new Water.WeightedProfile(_render.GetWaterProfile(_settings.enviroPreset, _settings.waterType), 1f) });
    }

    public void OnNameChanged(string value)
    {
        
    }

    public void RemoveAllFish()
    {
        _schoolController.RemoveAllFish();
        UpdateFishCount();
    }

    public void OnSellFish(FishManager.FishKept fish)
    {
        if (GlobalSettings.Instance)
        {
            int moneyAmount = Mathf.RoundToInt(fish.weight);
            if (GlobalSettings.Instance)
            {
                moneyAmount = GlobalSettings.Instance.playerSettings.GetFishToMoney(fish.weight, fish.GetFishDefinition().fishPrefab.moneyFactor);
            }

            GlobalSettings.Instance.playerSettings.AddMoney(moneyAmount);
        }
        RemoveFromAquarium(fish);
        GlobalSettings.Instance.fishManager.fishKeep.Remove(fish);
        GlobalSettings.Instance.fishManager.SaveFishKeep();
        GlobalSettings.Instance.playerSettings.Save();
        UpdateFishCount();
    }

    public void OnRemoveFromAquarium(FishManager.FishKept fish)
    {
        RemoveFromAquarium(fish);
        // Taken out of the school while it still carries this aquarium id, then kept in no
        // aquarium (-1) and saved.
        fish.aquarium = -1;
        UpdateFishCount();
        GlobalSettings.Instance.fishManager.SaveFishKeep();
    }

    public void OnInspectFish(FishManager.FishKept fish)
    {
        if (VRManager.IsVROn())
        {
            // In VR the fade is handled by trophyPlayerVR.Enable. One callback activates the
            // aquarium camera, turns on underwater rendering and attaches the camera to the fish's
            // school object; the other opens the inspect panel.
            TrophyRoomManager.Instance.trophyPlayerVR.Enable(
                this,
                false,
                () =>
                {
                    _aquariumCamera.gameObject.SetActive(true);
                    OnCameraChanged(true);
                    _aquariumCamera.AttachToFish(_schoolController.GetFish(fish));
                }, () =>
                {
                    _uiAquarium.InspectFish(fish);
                });
        }
        else
        {
            // On desktop the camera attaches to the fish while the screen is faded out, so the
            // jump is not seen.
            _uiAquarium.InspectFishFaded(fish, () =>
            {
                // show specified fish
                _aquariumCamera.AttachToFish(_schoolController.GetFish(fish));
            });
        }        
        // Recorded at once, before any fade finishes, so the next and previous buttons step from
        // this fish.
        _lastInspectedFish = fish;
    }

    public void InspectNeighbourFish(bool next)
    {
        if (_lastInspectedFish == null)
        {
            Debug.LogError("Last inspectred fish is null", this);
            return;
        }
        // Inspection moves to the fish before or after the last one inside the school, and the
        // result is inspected through the normal path.
        if (next)
            OnInspectFish(_schoolController.GetNextFish(_lastInspectedFish).FishKept);
        else
            OnInspectFish(_schoolController.GetPreviousFish(_lastInspectedFish).FishKept);
    }

    public void OnCloseInspectFish()
    {
        if (VRManager.IsVROn())
        {
            // In VR the panel closes at once. The camera is detached, hidden and returned to
            // above-water rendering inside the VR transition callback.
            _uiAquarium.CloseInspectFish();
            TrophyRoomManager.Instance.trophyPlayerVR.Enable(
                this,
                true,
                () =>
                {
                    _aquariumCamera.DetachFromFish();
                    _aquariumCamera.gameObject.SetActive(false);
                    OnCameraChanged(false);
                });
        }
        else
        {
            _uiAquarium.CloseInspectFishFaded(() =>
            {
                // hide fish
                _aquariumCamera.DetachFromFish();
            });
        }
        // Clearing this makes InspectNeighbourFish a logged no-op until another fish is inspected.
        _lastInspectedFish = null;
    }

    public void OnPutInTheAquarium(FishManager.FishKept fish)
    {
        // The id is set first because both UpdateFishCount and AddToAquarium filter on it. Without
        // that, the new fish would be neither counted nor spawned.
        fish.aquarium = _settings.id;
        UpdateFishCount();
        AddToAquarium(fish);
        GlobalSettings.Instance.fishManager.SaveFishKeep();
    }

    public void OnCreateAquarium(AquariumSettings settings)
    {
        // Only name, water type and preset are taken from the UI's settings. The id and limits
        // stay this aquarium's own before it is saved.
        _settings.name = settings.name;
        _settings.waterType = settings.waterType;
        _settings.enviroPreset = settings.enviroPreset;
        GlobalSettings.Instance.fishManager.SaveAquarium(_settings);
        _uiAquarium.OnCreateAquarium();
    }

    public void OnCancelCreateAquarium()
    {
        // Reapplies the water and environment held in _settings to the render before the UI
        // closes.
        _render.SetAquarium(_settings);
        HideAquariumGUI();
    }

    public void OnCloaseManageAquarium()
    {
        HideAquariumGUI();
    }

    public void OnRemakeAquarium()
    {
        _uiAquarium.OnRemakeAquarium();
    }
    #endregion

    public void ShowAquariumGUI()
    {
        // VR opens the panel with no fade, no camera swap and no change to _isShown.
        if(VRManager.IsVROn())
        {
            _uiAquarium.Show(this);
            return;
        }
        // Set before the fade starts, so further presses during the fade are ignored.
        _isShown = true;
        EnablePlayerControls(false);
        _uiAquarium.ShowFaded(this, () =>
        {
            EnableCursor(true);
            _uiAquarium.HideInfo();
            _cameraController.gameObject.SetActive(false);
            _aquariumCamera.gameObject.SetActive(true);
            OnCameraChanged(true);
        });        
    }

    private void HideAquariumGUI()
    {
        if (VRManager.IsVROn())
        {
            _uiAquarium.Hide();
            _uiAquarium.ShowInfo(this);
            return;
        }
        // The cursor is locked again at once. The camera swap, player controls and _isShown wait
        // for the fade callback.
        EnableCursor(false);
        _uiAquarium.HideFaded(() =>
        {
            _aquariumCamera.gameObject.SetActive(false);
            _cameraController.gameObject.SetActive(true);
            OnCameraChanged(false);
            EnablePlayerControls(true);
            _uiAquarium.ShowInfo(this);
            _isShown = false;
        });
    }

    private void EnablePlayerControls(bool enable)
    {
        if (!enable)
        {
            // The controller is halted only when disabling, before move input is switched off.
            _playerController.Stop();
        }
        _playerController.AllowMoveInput = enable;
        _cameraController.enabled = enable;
    }

    private void EnableCursor(bool enable)
    {
        Cursor.lockState = (enable ? CursorLockMode.None : CursorLockMode.Locked);
        Cursor.visible = enable;
    }

    private void UpdateFishCount()
    {
        // Recounts from scratch. For example, with five kept fish of which two carry id 3,
        // aquarium 3 ends at 2.
        _settings.currentFishCount = 0;
        foreach (var fish in GlobalSettings.Instance.fishManager.fishKeep)
        {
            if (fish.aquarium == _settings.id)
            {
                _settings.currentFishCount++;
            }
        }
    }

    public string GetDefaultName()
    {
        // The translated label is followed by the id, for example the label then " 2" for aquarium
        // 2.
        return Utilities.GetTranslation("GUI/AQUARIUM/AQUARIUM") + " " + _settings.id;
    }

    public List<string> GetEnviroOptions(AquariumWaterType waterType)
    {
        return _render.GetEnvironments(waterType);
    }

    public static List<string> GetWaterOptions()
    {
        return (new List<string>()
        {
            Utilities.GetTranslation("GUI/AQUARIUM/FRESHWATER"),
            Utilities.GetTranslation("GUI/AQUARIUM/SALTWATER")
        });
    }

    public int GetFishNumber()
    {
        // Counts live fish in the school, which can differ from currentFishCount when the school
        // has not been updated.
        return _schoolController.GetSchoolSize();
    }

    /// <summary>
    /// Entering underwater also applies the water profile chosen by the stored preset and water
    /// type.
    /// </summary>
    private void OnCameraChanged(bool isUnderwater)
    {
        _render.OnCameraChanged(isUnderwater);
        if (isUnderwater)
        { 
            SetWaterProfile();
        }
    }
}
