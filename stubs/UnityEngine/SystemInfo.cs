// Stand-in for Unity's UnityEngine.SystemInfo: the host's name, OS and CPU count, and a fixed 4 GB graphics card (none exists headless).
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static int graphicsMemorySize { get { return 4096; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }
}
