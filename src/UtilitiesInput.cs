/*
 * Collects each frame's player input into static fields that other scripts read, and sends every
 * axis, button and vibration query either to VRInputManager or to the first Rewired player,
 * depending on whether VR controller input is active. Awake caches that player, its keyboard and
 * mouse controllers and their "Default" maps; the key-name lookups read those cached maps, and
 * ResetRewiredPrefs refreshes them. Update clears and refills the reel flags, the look and move
 * axes and the thumbstick "button" edges, keeping the previous frame's axes to compare against. It
 * also shows or hides GAMEPAD_UI-tagged menu and HUD objects as joysticks come and go.
 */
using UnityEngine;
using Rewired;
using Rewired.Data;

/// <summary>
/// Every static wrapper that falls through to rewiredPlayer needs Awake to have run first, because
/// that field starts as null.
/// </summary>
public class UtilitiesInput : MonoBehaviour
{
    // VARIABLES
    static public InputManager rewiredInputManager = null;
    static public Player rewiredPlayer = null;

    /// <summary>
    /// Returned by GetVibration while VR controller input is active, so callers read full strength
    /// there.
    /// </summary>
    public const float sticksBugValue = 1f;
    /// <summary>
    /// Both reel flags are reset to false at the start of each Update and only set by the branch
    /// matching the current input mode.
    /// </summary>
    public static bool isReelingIn = false;
    public static bool isReelingOut = false;

    /// <summary>
    /// Rebuilt from zero every frame; a branch that doesn't read an axis leaves it at zero for that
    /// frame.
    /// </summary>
    public static Vector2 lookAxis = Vector2.zero;
    public static Vector2 moveAxis = Vector2.zero;
    /// <summary>
    /// Hold the final values of the previous frame. Update puts them back when both components
    /// reach ±1 at once, and the right-thumbstick edges compare against prevLookAxis.
    /// </summary>
    public static Vector2 prevLookAxis = Vector2.zero; // sticks bug
    public static Vector2 prevMoveAxis = Vector2.zero; // sticks bug

    /// <summary>
    /// Read straight from the move axes instead of moveAxis, which the branches in Update may leave
    /// at zero while VR is on. The previous value is only updated inside the VR edge block, so it
    /// holds the last sample taken there.
    /// </summary>
    private static Vector2 tempVRMoveAxis = Vector2.zero; // sticks bug
    private static Vector2 tempPrevVRMoveAxis = Vector2.zero; // sticks bug

    /// <summary>
    /// Tracks the current state so ShowGamepadUI only walks the menu and HUD hierarchies when the
    /// value actually changes.
    /// </summary>
    public static bool showGamepadUI = false;

    public static UserDataStore_PlayerPrefs userDataStore_PlayerPrefs = null;
    public static Controller controllerKeyboard;
    public static Controller controllerMouse;

    public static ControllerMap controllerMapKeyboard;
    public static ControllerMap controllerMapMouse;

    public static bool blockInput = false; // If true, blocks inputs for axis, buttons, etc.

    static float axisAsButtonThreshold = 0.5f; // Threshold for moving sticks
    static float axisAsButtonThreshold_Inverted = 0.7f; // Threshold for not moving sticks at the same time

    // Fake buttons created from axis movement.
    public static bool isLThumbstickUp = false;
    public static bool isLThumbstickDown = false;
    public static bool isLThumbstickLeft = false;
    public static bool isLThumbstickRight = false;
    public static bool isRThumbstickUp = false;
    public static bool isRThumbstickDown = false;
    public static bool isRThumbstickLeft = false;
    public static bool isRThumbstickRight = false;

    // FUNCTIONS
    void Awake()
    {
        // Player 0 and controller id 0 for keyboard and mouse; the map lookups use category
        // "Default" and layout "Default".
        rewiredPlayer = ReInput.players.GetPlayer(0);
        controllerKeyboard = rewiredPlayer.controllers.GetController(ControllerType.Keyboard, 0);
        controllerMouse = rewiredPlayer.controllers.GetController(ControllerType.Mouse, 0);
        controllerMapKeyboard = rewiredPlayer.controllers.maps.GetMap(controllerKeyboard.type, controllerKeyboard.id, "Default", "Default");
        controllerMapMouse = rewiredPlayer.controllers.maps.GetMap(controllerMouse.type, controllerMouse.id, "Default", "Default");
        userDataStore_PlayerPrefs = FindObjectOfType<UserDataStore_PlayerPrefs>();

        // ShowGamepadUI returns early when the value is unchanged, so forcing the flag to true
        // first makes the false call really hide the tagged objects at startup.
        showGamepadUI = true;
        ShowGamepadUI(false);

        // Logs every joystick assigned to the player, with its hardware identifier, hardware name,
        // name and type.
        for (int i = 0; i < rewiredPlayer.controllers.joystickCount; i++)
        {
            Debug.Log("UtilitiesInput Controller " + i + ": " + rewiredPlayer.controllers.Joysticks[i].hardwareIdentifier + "; " + rewiredPlayer.controllers.Joysticks[i].hardwareName + "; " + rewiredPlayer.controllers.Joysticks[i].name + "; " + rewiredPlayer.controllers.Joysticks[i].type);
        }
    }

    void Update()
    {
        // Clearing every output first means nothing from the previous frame carries over when a
        // branch below skips an assignment.
        lookAxis = moveAxis = Vector2.zero;

        isReelingIn = isReelingOut = false;
        isLThumbstickUp = isLThumbstickDown = isLThumbstickLeft = isLThumbstickRight = false;
        isRThumbstickUp = isRThumbstickDown = isRThumbstickLeft = isRThumbstickRight = false;

        // move axis + (buttons) update
        if (GameController.Instance && GameController.Instance.fishingPlayer)
        {
            if (VRManager.Instance.IsControllersInput())
            {
                // Physical reeling: a fly rig with no fish on takes the rope's reeling flag;
                // otherwise the reel handle's angle change decides. Example: -0.05 reels in, 0.05
                // reels out, and anything from -0.03 to 0.03 does neither.
                if (VRManager.Instance.vrReeling && GameController.Instance.fishingPlayer.currentHands)
                {
                    if (GameController.Instance.fishingPlayer.currentHands.isFlyRig && !GameController.Instance.fishingPlayer.currentHands.fishingPlayer.fish)
                    {
                        isReelingIn = GameController.Instance.fishingPlayer.currentHands.vrRopeIsReelingIn;
                    }
                    else if (GameController.Instance.fishingPlayer.currentHands.reel)
                    {
                        isReelingIn = GameController.Instance.fishingPlayer.currentHands.reel.vrHandle_DiffAngle < -0.03f;
                        isReelingOut = GameController.Instance.fishingPlayer.currentHands.reel.vrHandle_DiffAngle > 0.03f;
                    }
                }
                else
                {
                    // Without physical reeling, the secondary controller's index trigger past 0.05
                    // reels in. Reeling out exists only on ice levels, through the primary
                    // controller's trigger.
                    isReelingIn = OVRInput.Get(OVRInput.Axis1D.PrimaryIndexTrigger, VRControllersManager.Instance.GetSecondaryController()) > 0.05f;

                    if (GameController.Instance.iceLevel)
                    {
                        isReelingOut = OVRInput.Get(OVRInput.Axis1D.PrimaryIndexTrigger, VRControllersManager.Instance.GetPrimaryController()) > 0.05f;
                    }
                    else
                    {
                        isReelingOut = false;
                    }
                }
            }
            else
            {
                // Non-VR input reads the REEL_IN and REEL_OUT actions through the wrapper, which
                // goes to Rewired here.
                isReelingIn = GetButton("REEL_IN");
                isReelingOut = GetButton("REEL_OUT");
            }

            // Rotation only for keyboard, track, sticksVertical and sticksHorizontalVertical
            if (!VRManager.Instance.IsControllersInput() || VRManager.Instance.playerRotateStyle == VRManager.PlayerRotateStyle.VRCONTROLLERS || GameController.Instance.fishingPlayer.currentState == FishingPlayer.PlayerState.DRIVING_BOAT || GameController.Instance.fishingPlayer.currentState == FishingPlayer.PlayerState.WATCH_FISH)
            {
                // Look uses raw axis values while move uses GetAxis, so the two can differ for the
                // same stick movement.
                lookAxis.x = GetAxisRaw("LOOK_HORIZONTAL");
                lookAxis.y = GetAxisRaw("LOOK_VERTICAL");
            }
            
            // Move only for keyboard, sticksVertical and sticksHorizontalVertical
            if (!VRManager.IsVROn() || VRManager.Instance.playerWalkStyle == VRManager.PlayerWalkStyle.VRCONTROLLERS || GameController.Instance.fishingPlayer.currentState == FishingPlayer.PlayerState.DRIVING_BOAT || GameController.Instance.fishingPlayer.currentState == FishingPlayer.PlayerState.ICE_FISHING || GameController.Instance.fishingPlayer.currentState == FishingPlayer.PlayerState.WATCH_FISH)
            {
                moveAxis.x = GetAxis("MOVE_HORIZONTAL");
                moveAxis.y = GetAxis("MOVE_VERTICAL");
            }
        }
        else if (TrophyRoomManager.Instance)
        {
            lookAxis.x = GetAxisRaw("LOOK_HORIZONTAL");
            lookAxis.y = GetAxisRaw("LOOK_VERTICAL");

            if (!VRManager.IsVROn() || VRManager.Instance.playerWalkStyle == VRManager.PlayerWalkStyle.VRCONTROLLERS)
            {
                moveAxis.x = GetAxis("MOVE_HORIZONTAL");
                moveAxis.y = GetAxis("MOVE_VERTICAL");
            }
        }
        else
        {
            // With neither a fishing player nor a trophy room, all four axes are read without
            // conditions.
            lookAxis.x = GetAxisRaw("LOOK_HORIZONTAL");
            lookAxis.y = GetAxisRaw("LOOK_VERTICAL");
            moveAxis.x = GetAxis("MOVE_HORIZONTAL");
            moveAxis.y = GetAxis("MOVE_VERTICAL");
        }

        // Fix Sony stick, only get one axis (treat the other axis as treated)
        if (lookAxis.x == -1 || lookAxis.x == 1)
        {
            // Only when both components are exactly ±1 together is the whole vector swapped for
            // last frame's. Example: (1, 1) after (0, 1) becomes (0, 1). The restored value is
            // then stored as previous, so a held (1, 1) keeps repeating it.
            if (lookAxis.y == -1 || lookAxis.y == 1)
            {
                lookAxis = prevLookAxis;
            }
        }

        // Fix Sony stick, only get one axis (treat the other axis as treated)
        if (moveAxis.x == -1 || moveAxis.x == 1)
        {
            // Same rule for the move axes: a frame with both components at exactly ±1 takes the
            // previous frame's moveAxis.
            if (moveAxis.y == -1 || moveAxis.y == 1)
            {
                moveAxis = prevMoveAxis;
            }
        }

        // VR buttons from axis movement, when not using the Oculus SDK controllers
        if (VRManager.IsVROn() && !VRManager.Instance.useOculusSDKPublic && !VRManager.Instance.IsControllersInput())
        {
            tempVRMoveAxis.x = GetAxis("MOVE_HORIZONTAL");
            tempVRMoveAxis.y = GetAxis("MOVE_VERTICAL");

            // Left thumbstick
            isLThumbstickUp = (tempPrevVRMoveAxis.y < axisAsButtonThreshold && tempVRMoveAxis.y >= axisAsButtonThreshold && Mathf.Abs(tempVRMoveAxis.x) < axisAsButtonThreshold_Inverted);
            isLThumbstickDown = (tempPrevVRMoveAxis.y > -axisAsButtonThreshold && tempVRMoveAxis.y <= -axisAsButtonThreshold && Mathf.Abs(tempVRMoveAxis.x) < axisAsButtonThreshold_Inverted);
            isLThumbstickLeft = (tempPrevVRMoveAxis.x > -axisAsButtonThreshold && tempVRMoveAxis.x <= -axisAsButtonThreshold && Mathf.Abs(tempVRMoveAxis.y) < axisAsButtonThreshold_Inverted);
            isLThumbstickRight = (tempPrevVRMoveAxis.x < axisAsButtonThreshold && tempVRMoveAxis.x >= axisAsButtonThreshold && Mathf.Abs(tempVRMoveAxis.y) < axisAsButtonThreshold_Inverted);

            // Right thumbstick
            isRThumbstickUp = (prevLookAxis.y < axisAsButtonThreshold && lookAxis.y >= axisAsButtonThreshold && Mathf.Abs(lookAxis.x) < axisAsButtonThreshold_Inverted);
            isRThumbstickDown = (prevLookAxis.y > -axisAsButtonThreshold && lookAxis.y <= -axisAsButtonThreshold && Mathf.Abs(lookAxis.x) < axisAsButtonThreshold_Inverted);
            isRThumbstickLeft = (prevLookAxis.x > -axisAsButtonThreshold && lookAxis.x <= -axisAsButtonThreshold && Mathf.Abs(lookAxis.y) < axisAsButtonThreshold_Inverted);
            isRThumbstickRight = (prevLookAxis.x < axisAsButtonThreshold && lookAxis.x >= axisAsButtonThreshold && Mathf.Abs(lookAxis.y) < axisAsButtonThreshold_Inverted);

            tempPrevVRMoveAxis = tempVRMoveAxis;
        }

        // Stored after the edge detection so next frame's comparisons see this frame's final
        // values.
        prevLookAxis = lookAxis; // sticks bug (not needed bug axis x = 0 and axis y = 1 when the stick is up)
        prevMoveAxis = moveAxis; // sticks bug (not needed bug axis x = 0 and axis y = 1 when the stick is up)

        // Gamepad UI shows whenever at least one joystick is assigned; repeated calls with the
        // same value do nothing.
        ShowGamepadUI(rewiredPlayer.controllers.joystickCount > 0);
    }

    // WRAPPERS ----------------------------------------

    // IF MENU OR INPUT ACCESSORY, RETURNS GAMEPAD SO WE CAN USE THE SAME VALUES FOR ROTATION, MOVE, ETC
    static public float GetAxis(string axisName)
    {
        // Each wrapper checks the input mode on every call, so a switch between VR controllers and
        // Rewired takes effect at once; this needs VRManager.Instance to exist.
        if (VRManager.Instance.IsControllersInput())
        {
            return VRInputManager.GetAxis(axisName);
        }
        return rewiredPlayer.GetAxis(axisName);
    }

    static public float GetAxisRaw(string axisName)
    {
        if (VRManager.Instance.IsControllersInput())
        {
            return VRInputManager.GetAxisRaw(axisName);
        }
        return rewiredPlayer.GetAxisRaw(axisName);
    }

    static public bool GetButton(string buttonName)
    {
        if (VRManager.Instance.IsControllersInput())
        {
            return VRInputManager.GetButton(buttonName);
        }
        return rewiredPlayer.GetButton(buttonName);
    }

    static public bool GetButtonDown(string buttonName)
    {
        if (VRManager.Instance.IsControllersInput())
        {
            return VRInputManager.GetButtonDown(buttonName);
        }
        return rewiredPlayer.GetButtonDown(buttonName);
    }

    static public bool GetButtonUp(string buttonName)
    {
        if (VRManager.Instance.IsControllersInput())
        {
            return VRInputManager.GetButtonUp(buttonName);
        }
        return rewiredPlayer.GetButtonUp(buttonName);
    }

    static public void SetVibration(int motorId, bool primaryController, float strength, float duration = -1f)
    {
        // Vibration is skipped only when GlobalSettings exists and has gamepad vibration off;
        // without GlobalSettings it goes ahead.
        if (GlobalSettings.Instance && !GlobalSettings.Instance.playerSettings.gamepadVibration)
        {
            return;
        }

        if (VRManager.Instance.IsControllersInput())
        {
            // On VR controllers motorId is ignored, and strength is passed to OVRInput as both
            // frequency and amplitude.
            OVRInput.SetControllerVibration(strength, strength, primaryController ? VRControllersManager.Instance.GetPrimaryController() : VRControllersManager.Instance.GetSecondaryController());

            // A positive duration schedules StopVibration for the same controller through
            // LeanTween; zero or negative keeps it running until something stops it.
            if (duration > 0)
            {
                LeanTween.delayedCall(duration, () =>
                {
                    StopVibration(primaryController);
                });
            }
        }
        else
        {
            // On Rewired a duration of 0 still uses the timed overload, while the default -1 uses
            // the overload with no duration.
            if (duration >= 0)
            {
                rewiredPlayer.SetVibration(motorId, strength, duration);
            }
            else
            {
                rewiredPlayer.SetVibration(motorId, strength);
            }
        }
    }

    static public void StopVibration(bool primaryController)
    {
        // Unlike the other wrappers this checks VRManager.Instance for null first and falls back
        // to Rewired. The Rewired path stops every motor whichever controller is named.
        if (VRManager.Instance && VRManager.Instance.IsControllersInput())
        {
            OVRInput.SetControllerVibration(0f, 0f, primaryController ? VRControllersManager.Instance.GetPrimaryController() : VRControllersManager.Instance.GetSecondaryController());
        }
        else
        {
            rewiredPlayer.StopVibration();
        }
    }

    static public void StopVibration()
    {
        // Stops both VR controllers; on Rewired this stops all motors twice.
        StopVibration(true);
        StopVibration(false);
    }

    static public float GetVibration(int motorId)
    {
        if (VRManager.Instance.IsControllersInput())
        {
            return sticksBugValue; // there is no way to get/track vibration value on oculus.
        }
        return rewiredPlayer.GetVibration(motorId);
    }

    static public void ResetRewiredPrefs()
    {
        // After loading the keyboard and mouse defaults, the controllers and maps are fetched
        // again so the cached fields refer to the maps those calls loaded, which GetActionKeyName
        // and GetActionElementMapId read.
        rewiredPlayer.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
        rewiredPlayer.controllers.maps.LoadDefaultMaps(ControllerType.Mouse);

        controllerKeyboard = rewiredPlayer.controllers.GetController(ControllerType.Keyboard, 0);
        controllerMouse = rewiredPlayer.controllers.GetController(ControllerType.Mouse, 0);

        controllerMapKeyboard = rewiredPlayer.controllers.maps.GetMap(controllerKeyboard.type, controllerKeyboard.id, "Default", "Default");
        controllerMapMouse = rewiredPlayer.controllers.maps.GetMap(controllerMouse.type, controllerMouse.id, "Default", "Default");
    }

    static public InputAction FindInputAction(string actionName)
    {
        // Linear search by exact, case-sensitive name over every action in Rewired's mapping; logs
        // an error and returns null when none matches.
        for (int i = 0; i < ReInput.mapping.Actions.Count; i++)
        {
            if (ReInput.mapping.Actions[i].name == actionName)
            {
                return ReInput.mapping.Actions[i];
            }
        }

        Debug.LogError("FindInputAction not found: " + actionName);
        return null;
    }

    static public string GetActionKeyName(string actionName, bool positive = true)
    {
        var action = FindInputAction(actionName);

        return GetActionKeyName(action.id, positive);
    }

    static public string GetActionKeyName(int actionId, bool positive = true)
    {
        Pole pole = (positive ? Pole.Positive : Pole.Negative);

        string elementIdentifierName = string.Empty;
        bool foundActionKey = false;
        // Keyboard maps are scanned first, then mouse, and each match with the requested pole
        // overwrites the name. The last match wins, so a mouse binding beats a keyboard one: an
        // action on Space and Left Mouse Button returns the translated left-mouse text.
        foreach (ActionElementMap item in controllerMapKeyboard.ElementMapsWithAction(actionId))
        {
            if (item.axisContribution == pole)
            {
                foundActionKey = true;
                elementIdentifierName = item.elementIdentifierName;
            }
        }

        foreach (ActionElementMap item in controllerMapMouse.ElementMapsWithAction(actionId))
        {
            if (item.axisContribution == pole)
            {
                foundActionKey = true;
                elementIdentifierName = item.elementIdentifierName;
            }
        }

        // No binding logs an error and returns an empty string; "None" also becomes empty, the
        // five listed names are swapped for translations, and any other element name is returned
        // as Rewired gives it.
        if (!foundActionKey)
        {
            Debug.LogError("GetActionKeyName not found: " + actionId);
        }
        else if (elementIdentifierName == "None")
        {
            elementIdentifierName = string.Empty;
        }
        else if (elementIdentifierName == "Left Mouse Button")
        {
            elementIdentifierName = Utilities.GetTranslation("HUD_CONTROLS/MOUSE_LEFT", false);
        }
        else if (elementIdentifierName == "Right Mouse Button")
        {
            elementIdentifierName = Utilities.GetTranslation("HUD_CONTROLS/MOUSE_RIGHT", false);
        }
        else if (elementIdentifierName == "Mouse Button 3")
        {
            elementIdentifierName = Utilities.GetTranslation("HUD_CONTROLS/MOUSE_MIDDLE", false);
        }
        else if (elementIdentifierName == "Mouse Wheel")
        {
            elementIdentifierName = Utilities.GetTranslation("HUD_CONTROLS/MOUSE_WHEEL", false);
        }
        else if (elementIdentifierName == "Space")
        {
            elementIdentifierName = Utilities.GetTranslation("HUD_CONTROLS/SPACE", false);
        }

        return elementIdentifierName;
    }

    static public int GetActionElementMapId(int actionId, bool positive = true)
    {
        Pole pole = (positive ? Pole.Positive : Pole.Negative);

        // Returns the first match, keyboard before mouse, which is the opposite priority to
        // GetActionKeyName; -1 when neither map has a binding with that pole.
        foreach (ActionElementMap item in controllerMapKeyboard.ElementMapsWithAction(actionId))
        {
            if (item.axisContribution == pole)
            {
                return item.id;
            }
        }

        foreach (ActionElementMap item in controllerMapMouse.ElementMapsWithAction(actionId))
        {
            if (item.axisContribution == pole)
            {
                return item.id;
            }
        }

        return -1;
    }

    static public string GetMoveControls()
    {
        // Order is vertical positive, vertical negative, horizontal negative, horizontal positive;
        // for example, keys bound as W, S, A and D give "W/S/A/D".
        string result = GetActionKeyName("MOVE_VERTICAL", true) + "/" +
            GetActionKeyName("MOVE_VERTICAL", false) + "/" +
            GetActionKeyName("MOVE_HORIZONTAL", false) + "/" +
            GetActionKeyName("MOVE_HORIZONTAL", true);

        return result;
    }

    static public void ShowGamepadUI(bool show)
    {
        // Without MenuManager nothing changes, including the flag, so Update's next call tries
        // again.
        if (showGamepadUI == show || !MenuManager.Instance)
        {
            return;
        }

        Debug.Log("ShowGamepadUI: " + show);

        showGamepadUI = show;

        if (MenuManager.Instance) ShowGamepadUIParent(show, MenuManager.Instance.gameObject);
        if (HUDManager.Instance) ShowGamepadUIParent(show, HUDManager.Instance.gameObject);
    }

    public static void ShowGamepadUIParent(bool show, GameObject parent)
    {
        // Inactive children are included, so hidden gamepad objects can be turned back on; every
        // MultiTags object carrying GAMEPAD_UI under the parent is set to the same state.
        MultiTags[] gamepadTags = parent.GetComponentsInChildren<MultiTags>(true);
        if (gamepadTags != null)
        {
            for (int i = 0; i < gamepadTags.Length; i++)
            {
                if (MultiTagsHelperMethods.HasTag(gamepadTags[i].gameObject, "GAMEPAD_UI"))
                {
                    gamepadTags[i].gameObject.SetActive(show);
                }
            }
        }
    }
}
