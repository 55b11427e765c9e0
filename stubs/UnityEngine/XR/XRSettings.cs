// Stand-in for Unity's UnityEngine.XR.XRSettings: no VR device is loaded headless.
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static string loadedDeviceName { get { return ""; } }
        public static bool enabled { get; set; }
        public static float eyeTextureResolutionScale { get; set; } = 1f;
        public static void LoadDeviceByName(string deviceName) { }
    }
}
