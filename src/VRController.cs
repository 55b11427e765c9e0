/*
 * Holds the parts of one VR controller model: the on-controller hint labels for each button and
 * the named transforms that gameplay code uses to place pointers, rods, nets, the boat wheel and
 * other held items. UpdateInfo maps an OVRInput button to its hint label through FindButton and
 * either hides the label for empty text or shows the text, prefixing Touch direction buttons with
 * a translated direction word. HideAllInfo hides every assigned label at once.
 */
using UnityEngine;

public class VRController : MonoBehaviour
{
    public GameObject modelParent;
    public GameObject infoParent;
    public GameObject gameplayTransformsParent;

    [Header("Buttons")]
    public VRControllerButton startButton;
    public VRControllerButton oneButton;
    public VRControllerButton twoButton;
    public VRControllerButton thumbstickButton;
    public VRControllerButton indexTrigger;
    public VRControllerButton handTrigger;
    public VRControllerButton upButton;
    public VRControllerButton downButton;
    public VRControllerButton leftButton;
    public VRControllerButton rightButton;
    public bool isTouchController = false;

    [Header("Gameplay transforms")]
    public Transform pointerTeleportTransform;
    public Transform pointerUITransform;
    public Transform throwObjectTransform;
    public Transform reelCatchTransform;
    public Transform flyHandTransform;
    public Transform rodHoldTransform;
    public Transform fishingNetHoldTransform;
    /// <summary>
    /// VRBoatWheel measures the hand's position on the wheel from this transform.
    /// </summary>
    public Transform boatWheelTransform;
    public Transform drillerHoldTransform;
    public Transform drillerRotateTransform;

    void Start()
    {

    }

    public void UpdateInfo(OVRInput.Button button, string infoText)
    {
        VRControllerButton curBtn = FindButton(button);

        // Buttons with no mapping in FindButton, or an unassigned label, are logged and otherwise
        // ignored.
        if (curBtn == null)
        {
            Debug.LogError("VRController button not found: " + button);
            return;
        }

        // Only an exactly empty string hides the label; whitespace is shown as text.
        if (infoText == string.Empty)
        {
            curBtn.gameObject.SetActive(false);
        }
        else
        {
            if (isTouchController && button == OVRInput.Button.Up)
            {
                // On a Touch controller, Up with text "Reel" becomes "(" plus the translated up
                // word plus ") Reel".
                infoText = "(" + Utilities.GetTranslation("HUD_CONTROLS/UP") + ") " + infoText;
            }
            else if (isTouchController && button == OVRInput.Button.Down)
            {
                infoText = "(" + Utilities.GetTranslation("HUD_CONTROLS/DOWN") + ") " + infoText;
            }
            else if (isTouchController && button == OVRInput.Button.Left)
            {
                infoText = "(" + Utilities.GetTranslation("HUD_CONTROLS/LEFT") + ") " + infoText;
            }
            else if (isTouchController && button == OVRInput.Button.Right)
            {
                infoText = "(" + Utilities.GetTranslation("HUD_CONTROLS/RIGHT") + ") " + infoText;
            }

            curBtn.UpdateInfoText(infoText);
        }
    }

    public VRControllerButton FindButton(OVRInput.Button button)
    {
        switch(button)
        {
            // Primary and secondary trigger, grip and thumbstick map to the same fields, since one
            // model shows one of each.
            case OVRInput.Button.One:
                return oneButton;
            case OVRInput.Button.Two:
                return twoButton;
            case OVRInput.Button.Start:
                return startButton;
            case OVRInput.Button.PrimaryIndexTrigger:
                return indexTrigger;
            case OVRInput.Button.PrimaryHandTrigger:
                return handTrigger;
            case OVRInput.Button.PrimaryThumbstick:
                return thumbstickButton;
            case OVRInput.Button.SecondaryIndexTrigger:
                return indexTrigger;
            case OVRInput.Button.SecondaryHandTrigger:
                return handTrigger;
            case OVRInput.Button.SecondaryThumbstick:
                return thumbstickButton;
            case OVRInput.Button.Up:
                return upButton;
            case OVRInput.Button.Down:
                return downButton;
            case OVRInput.Button.Left:
                return leftButton;
            case OVRInput.Button.Right:
                return rightButton;
        }

        return null;
    }

    public void HideAllInfo()
    {
        // Each label is checked first so controllers missing some buttons can still be cleared.
        if (startButton)
            startButton.gameObject.SetActive(false);
        if (oneButton)
            oneButton.gameObject.SetActive(false);
        if (twoButton)
            twoButton.gameObject.SetActive(false);
        if (thumbstickButton)
            thumbstickButton.gameObject.SetActive(false);
        if (indexTrigger)
            indexTrigger.gameObject.SetActive(false);
        if (handTrigger)
            handTrigger.gameObject.SetActive(false);
        if (upButton)
            upButton.gameObject.SetActive(false);
        if (downButton)
            downButton.gameObject.SetActive(false);
        if (leftButton)
            leftButton.gameObject.SetActive(false);
        if (rightButton)
            rightButton.gameObject.SetActive(false);
    }
}
