// Stand-in for Unity's UnityEngine.Screen and Resolution: a 1920x1080 monitor; SetResolution stores the window size, also in the PlayerPrefs keys the player keeps it under.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static class Screen
    {
        private static readonly Resolution[] s_resolutions =
        {
            Make(800, 600), Make(1024, 768), Make(1280, 720), Make(1366, 768), Make(1600, 900), Make(1920, 1080)
        };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution { get { return Make(1920, 1080); } }
        public static Resolution[] resolutions { get { return (Resolution[])s_resolutions.Clone(); } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            SetResolution(width, height, fullscreen, 0);
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
            // The player keeps the chosen window size in these PlayerPrefs keys, as Unity's does.
            PlayerPrefs.SetInt("Screenmanager Resolution Width", width);
            PlayerPrefs.SetInt("Screenmanager Resolution Height", height);
        }

        private static Resolution Make(int w, int h)
        {
            return new Resolution { width = w, height = h, refreshRate = 60 };
        }
    }
}
