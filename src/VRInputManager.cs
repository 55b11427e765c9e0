using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps named actions to Touch buttons and answers axis and button queries by action name.
/// </summary>
public class VRInputManager : MonoBehaviour
{
    // One controller button bound to an action, on the rod (primary) or the other (secondary) hand.
    // As an axis, a held button gives axisValue.
    [System.Serializable]
    public class ButtonDefinition
    {
        public OVRInput.Button button = OVRInput.Button.None;
        public bool primaryHand = true;
        /// <summary>
        /// A negative value gives a negative axis, so two buttons can drive one axis in opposite
        /// directions.
        /// </summary>
        public float axisValue = 1f;
    }

    // A named input action (the same names as the Rewired actions) and the buttons bound to it.
    [System.Serializable]
    public class ActionDefinition
    {
        public string name = string.Empty;
        public List<ButtonDefinition> buttons = new List<ButtonDefinition>();
    }

    #region Static

    static VRInputManager instance = null;

    public static VRInputManager Instance
    {
        get { return instance; }
    }

    #endregion

    public List<ActionDefinition> actions = new List<ActionDefinition>();

    /// <summary>
    /// Shared empty result for every miss. Callers must not add to it, or those buttons would show
    /// up for every unknown action.
    /// </summary>
    private static readonly List<ButtonDefinition> noButtons = new List<ButtonDefinition>();

    #region Methods

    //-------------------------------------------------------
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            if (transform.parent == null)
            {
                DontDestroyOnLoad(gameObject);
            }
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    //-------------------------------------------------------
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    //-------------------------------------------------------
    public ActionDefinition FindAction(string actionName)
    {
        // The first action with the name wins, and later ones with the same name are never read.
        // An unknown name logs an error and returns null.
        for (int i = 0; i < actions.Count; i++)
        {
            if (actions[i].name == actionName)
            {
                return actions[i];
            }
        }

        Debug.LogError("VRInputManager action not found: " + actionName);
        return null;
    }

    //-------------------------------------------------------
    public static List<ButtonDefinition> GetCurrentButtonDefinitions(ActionDefinition action)
    {
        // A null action gives a new empty list so callers can loop without a check. Otherwise the
        // action's own list is returned, and changing it changes the binding.
        if (action == null)
        {
            return new List<ButtonDefinition>();
        }
        return action.buttons;
    }

    //-------------------------------------------------------
    public static float GetAxis(string actionName)
    {
        float value = 0f;
        List<ButtonDefinition> buttons = GetActiveButtons(actionName);
        for (int i = 0; i < buttons.Count; i++)
        {
            if (OVRInput.Get(buttons[i].button, GetHandController(buttons[i])))
            {
                // Held buttons add their values and the sum is clamped, so 1 and 1 give 1, and 1
                // and -1 give 0.
                value += buttons[i].axisValue;
            }
        }
        return Mathf.Clamp(value, -1f, 1f);
    }

    //-------------------------------------------------------
    // Buttons have no analogue travel, so the raw axis equals the axis.
    public static float GetAxisRaw(string actionName)
    {
        return GetAxis(actionName);
    }

    //-------------------------------------------------------
    public static bool GetButton(string actionName)
    {
        List<ButtonDefinition> buttons = GetActiveButtons(actionName);
        for (int i = 0; i < buttons.Count; i++)
        {
            // Any one held button is enough.
            if (OVRInput.Get(buttons[i].button, GetHandController(buttons[i])))
            {
                return true;
            }
        }
        return false;
    }

    //-------------------------------------------------------
    public static bool GetButtonDown(string actionName)
    {
        List<ButtonDefinition> buttons = GetActiveButtons(actionName);
        for (int i = 0; i < buttons.Count; i++)
        {
            if (OVRInput.GetDown(buttons[i].button, GetHandController(buttons[i])))
            {
                return true;
            }
        }
        return false;
    }

    //-------------------------------------------------------
    public static bool GetButtonUp(string actionName)
    {
        List<ButtonDefinition> buttons = GetActiveButtons(actionName);
        for (int i = 0; i < buttons.Count; i++)
        {
            if (OVRInput.GetUp(buttons[i].button, GetHandController(buttons[i])))
            {
                return true;
            }
        }
        return false;
    }

    //-------------------------------------------------------
    // Without a headset no controller answers, so no action has buttons to read.
    private static List<ButtonDefinition> GetActiveButtons(string actionName)
    {
        if (instance == null || !VRManager.IsVROn())
        {
            return noButtons;
        }

        // Unlike FindAction, an unknown name logs nothing here and reads as no buttons, the same
        // as VR being off.
        for (int i = 0; i < instance.actions.Count; i++)
        {
            if (instance.actions[i].name == actionName)
            {
                return instance.actions[i].buttons;
            }
        }
        return noButtons;
    }

    //-------------------------------------------------------
    private static OVRInput.Controller GetHandController(ButtonDefinition definition)
    {
        if (VRControllersManager.Instance == null)
        {
            return OVRInput.Controller.None;
        }
        return definition.primaryHand ? VRControllersManager.Instance.GetPrimaryController() : VRControllersManager.Instance.GetSecondaryController();
    }

    #endregion
}
