/*
 * Turns controller grabs into a steering value for a VR boat wheel. Each call to MakeUpdate checks
 * both Touch controllers against the hold point: a hand grabs within holdDistanceStart while its
 * grip is held and keeps hold until it moves beyond holdDistanceStop or lets go. While held, the
 * hand's position is taken in the wheel's plane, its angle compared with the angle at the moment
 * of grabbing, and the difference rotates the wheel model and is returned divided by
 * maxWheelRotation.
 */
using UnityEngine;
using BitStrap;

public class VRBoatWheel : MonoBehaviour
{
    public Transform holdTransform;
    public Transform rotateParent;
    public Renderer wheelModel;

    public float holdDistanceStart = 0.5f;
    /// <summary>
    /// Larger than the start distance so a hand near the edge does not grab and release on
    /// alternate frames.
    /// </summary>
    public float holdDistanceStop = 0.8f;
    [ReadOnly]
    public float currentWheelRotation;
    [ReadOnly]
    public float prevWheelRotation;
    public float maxWheelRotation = 90;
    public bool isHolding = false;
    public OVRInput.Controller holdingController = OVRInput.Controller.None;

    public Transform tempRotationPosition;
    public float tempRotationAngle;
    [ReadOnly]
    public float startRotationAngle;

    void Start()
    {
    }

    public float MakeUpdate()
    {
        // Returns 0 and keeps its hold state when VR boat driving is off.
        if (VRManager.Instance.IsVRDriveBoat() == false)
            return 0;

        float dLeft = Vector3.Distance(holdTransform.position, VRControllersManager.Instance.GetVRController(OVRInput.Controller.LTouch).boatWheelTransform.position);
        float dRight = Vector3.Distance(holdTransform.position, VRControllersManager.Instance.GetVRController(OVRInput.Controller.RTouch).boatWheelTransform.position);

        bool startHolding = false;

        if (isHolding)
        {
            if (holdingController == OVRInput.Controller.LTouch && dLeft < holdDistanceStop && OVRInput.Get(OVRInput.Button.PrimaryHandTrigger, OVRInput.Controller.LTouch))
            {
            }
            else if (holdingController == OVRInput.Controller.RTouch && dRight < holdDistanceStop && OVRInput.Get(OVRInput.Button.PrimaryHandTrigger, OVRInput.Controller.RTouch))
            {
            }
            else
            {
                // Letting go resets the wheel model to zero roll and clears the stored angles, so
                // the next grab starts fresh.
                UtilitiesInput.SetVibration(0, holdingController == VRControllersManager.Instance.GetPrimaryController(), 0.2f, 0.15f);

                holdingController = OVRInput.Controller.None;
                isHolding = false;
                rotateParent.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
                startRotationAngle = 0;
                tempRotationAngle = 0;
                prevWheelRotation = 0;
            }
        }
        else
        {
            // Left is tested first, so when both hands qualify in the same frame the left one
            // takes the wheel.
            if (dLeft < holdDistanceStart && OVRInput.Get(OVRInput.Button.PrimaryHandTrigger, OVRInput.Controller.LTouch))
            {
                holdingController = OVRInput.Controller.LTouch;
                isHolding = true;

                startHolding = true;

                UtilitiesInput.SetVibration(0, VRControllersManager.Instance.IsLeftHanded(), 0.3f, 0.2f);
            }
            else if (dRight < holdDistanceStart && OVRInput.Get(OVRInput.Button.PrimaryHandTrigger, OVRInput.Controller.RTouch))
            {
                holdingController = OVRInput.Controller.RTouch;
                isHolding = true;

                startHolding = true;

                UtilitiesInput.SetVibration(0, !VRControllersManager.Instance.IsLeftHanded(), 0.3f, 0.2f);
            }
        }

        if (wheelModel)
        {
            // Tints the second material when there is more than one, otherwise the only one:
            // yellow while held, white when free.
            wheelModel.materials[wheelModel.materials.Length > 1 ? 1 : 0].color = isHolding ? Color.yellow : Color.white;
        }

        if (isHolding)
        {
            Transform contrT = VRControllersManager.Instance.GetVRController(holdingController).boatWheelTransform;
            // Parenting to the hold point briefly gives the hand's position in wheel space; it is
            // then put back under its controller's gameplay parent.
            contrT.parent = holdTransform;
            Vector3 localPos = contrT.localPosition;
            contrT.parent = VRControllersManager.Instance.GetVRController(holdingController).gameplayTransformsParent.transform;
            // Dropping z projects the hand onto the wheel's plane before its angle is taken.
            localPos.z = 0;

            if (tempRotationPosition)
                tempRotationPosition.localPosition = localPos;

            tempRotationAngle = Utilities.GetVectorAngle(localPos);
        }

        if (startHolding)
        {
            // Set only on the grabbing frame, so rotation is measured from where the hand first
            // took hold.
            startRotationAngle = tempRotationAngle;
        }

        if (isHolding)
        {
            currentWheelRotation = startRotationAngle - tempRotationAngle;
            // Wraps into -180..180: start 170 and current -170 gives 340, which becomes -20.
            if (currentWheelRotation > 180)
                currentWheelRotation -= 360;
            else if (currentWheelRotation < -180)
                currentWheelRotation += 360;

            rotateParent.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, currentWheelRotation);

            // A jump from beyond 90 to beyond -90 in one frame keeps the previous value, so the
            // wheel does not flip across the wrap.
            if ((currentWheelRotation > 90 && prevWheelRotation < -90) || (currentWheelRotation < -90 && prevWheelRotation > 90))
                currentWheelRotation = prevWheelRotation;
            else
                prevWheelRotation = currentWheelRotation;

            // Not clamped: with maxWheelRotation 90, a 45 degree turn returns 0.5 and 135 returns
            // 1.5.
            return currentWheelRotation / maxWheelRotation;
        }

        return 0;
    }
}
