// Stand-in for Oculus' OVRInput (with the game's additions): no headset or controller, so buttons are up, axes and velocities zero.
using UnityEngine;

public static class OVRInput
{
    [System.Flags]
    public enum Button
    {
        None = 0,
        One = 1 << 0,
        Two = 1 << 1,
        Start = 1 << 2,
        PrimaryIndexTrigger = 1 << 3,
        PrimaryHandTrigger = 1 << 4,
        PrimaryThumbstick = 1 << 5,
        SecondaryIndexTrigger = 1 << 6,
        SecondaryHandTrigger = 1 << 7,
        SecondaryThumbstick = 1 << 8,
        SecondaryThumbstickLeft = 1 << 9,
        SecondaryThumbstickRight = 1 << 10,
        Up = 1 << 11,
        Down = 1 << 12,
        Left = 1 << 13,
        Right = 1 << 14
    }

    [System.Flags]
    public enum RawButton
    {
        None = 0
    }

    public enum Axis1D
    {
        None = 0,
        PrimaryIndexTrigger = 1
    }

    [System.Flags]
    public enum Controller
    {
        None = 0,
        LTouch = 1 << 0,
        RTouch = 1 << 1,
        Touch = LTouch | RTouch,
        Gamepad = 1 << 2,
        Active = 1 << 30
    }

    public enum OpenVRController
    {
        Unknown = 0,
        OculusTouch,
        WindowsMRController
    }

    public static bool canChangeGamepad;

    public static bool Get(Button button, Controller controller = Controller.Active) { return false; }
    public static float Get(Axis1D axis, Controller controller = Controller.Active) { return 0.0f; }
    public static bool GetDown(Button button, Controller controller = Controller.Active) { return false; }
    public static bool GetUp(Button button, Controller controller = Controller.Active) { return false; }
    public static Vector3 GetLocalControllerVelocity(Controller controller) { return Vector3.zero; }
    public static Vector3 GetLocalControllerAngularVelocity(Controller controller) { return Vector3.zero; }
    /// <summary>
    /// This does nothing here; the real OVRInput passes the frequency and amplitude on to the
    /// controller's haptics.
    /// </summary>
    public static void SetControllerVibration(float frequency, float amplitude, Controller controller = Controller.Active) { }
    public static RawButton ResolveToRawMask(Button button) { return RawButton.None; }
    public static void UpdateXRControllerNodeIds(bool force) { }
}
