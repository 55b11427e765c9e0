using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton holding both hand controllers and the hand settings. Which physical hand counts as
/// primary follows leftHanded.
/// </summary>
public class VRControllersManager : MonoBehaviour
{
    #region Static

    static VRControllersManager instance = null;

    public static VRControllersManager Instance
    {
        get { return instance; }
    }

    #endregion

    #region Fields

    [Header("Controllers")]
    public VRController leftController;
    public VRController rightController;

    [Header("Hands")]
    public bool leftHanded = false;
    public bool handsVisible = true;

    [Header("Hand reeling")]
    public Vector2 handReelSpeedMinMax = new Vector2(0.5f, 2f);
    public float handReelSpeedMultiplier = 1f;
    public Vector2 handReelNoFishSpeedMinMax = new Vector2(0.5f, 2f);
    public float handReelNoFishSpeedMultiplier = 1f;
    // The hand takes the reel handle closer than the catch distance and lets go beyond the release
    // distance.
    public float handToReelDistanceCatch = 0.1f;
    public float handToReelDistanceRelease = 0.2f;

    [Header("Button info")]
    public int textSize = 30;
    public bool textOutline = true;
    public bool textFacingCamera = true;
    public float lineScale = 1f;

    #endregion

    #region Methods

    //-------------------------------------------------------
    void Awake()
    {
        // The first instance wins, and a later copy is destroyed at once so Instance never
        // changes. Only a root object is kept across scene loads, because DontDestroyOnLoad
        // applies to root objects only.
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
        // Only the registered instance clears the static, so destroying a duplicate leaves
        // Instance intact.
        if (instance == this)
        {
            instance = null;
        }
    }

    //-------------------------------------------------------
    // The rod hand. Without a headset there is no controller.
    public OVRInput.Controller GetPrimaryController()
    {
        if (!VRManager.IsVROn())
        {
            return OVRInput.Controller.None;
        }
        // With leftHanded true the rod is on LTouch and reeling is on RTouch, otherwise the
        // reverse. While VR is on, the two hands always differ.
        return leftHanded ? OVRInput.Controller.LTouch : OVRInput.Controller.RTouch;
    }

    //-------------------------------------------------------
    // The reeling hand.
    public OVRInput.Controller GetSecondaryController()
    {
        if (!VRManager.IsVROn())
        {
            return OVRInput.Controller.None;
        }
        return leftHanded ? OVRInput.Controller.RTouch : OVRInput.Controller.LTouch;
    }

    //-------------------------------------------------------
    public VRController GetVRController(OVRInput.Controller controller)
    {
        if (controller == OVRInput.Controller.LTouch)
        {
            return leftController;
        }
        if (controller == OVRInput.Controller.RTouch)
        {
            return rightController;
        }
        // Any other value, None included, gives null, so with VR off callers get no controller.
        return null;
    }

    //-------------------------------------------------------
    public bool IsLeftHanded()
    {
        return leftHanded;
    }

    //-------------------------------------------------------
    public void SetLeftHanded(bool left)
    {
        leftHanded = left;
    }

    //-------------------------------------------------------
    public void ShowHands(bool show)
    {
        handsVisible = show;
        ShowHandsQuick(show);
    }

    //-------------------------------------------------------
    // Shows or hides the controller models without changing the setting.
    public void ShowHandsQuick(bool show)
    {
        // The setting is kept while VR is off, but the models stay hidden then.
        bool visible = show && VRManager.IsVROn();
        if (leftController && leftController.modelParent)
        {
            leftController.modelParent.SetActive(visible);
        }
        if (rightController && rightController.modelParent)
        {
            rightController.modelParent.SetActive(visible);
        }
    }

    //-------------------------------------------------------
    // Writes the label next to every controller button bound to the action; an empty label hides it.
    public void UpdateButtonInfo(VRInputManager.ActionDefinition action, string label)
    {
        List<VRInputManager.ButtonDefinition> buttons = VRInputManager.GetCurrentButtonDefinitions(action);
        for (int i = 0; i < buttons.Count; i++)
        {
            // Hands are resolved on each call, so after a handedness change the labels move only
            // when this runs again. With VR off no controller is found and nothing is written.
            VRController controller = GetVRController(buttons[i].primaryHand ? GetPrimaryController() : GetSecondaryController());
            if (controller)
            {
                controller.UpdateInfo(buttons[i].button, label);
            }
        }
    }

    #endregion
}
