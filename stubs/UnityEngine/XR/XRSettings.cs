// Stand-in for Unity's UnityEngine.XR.XRSettings: no VR device is loaded headless.
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static string loadedDeviceName { get { return ""; } }
    }
}
