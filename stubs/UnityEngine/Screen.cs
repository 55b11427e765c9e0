// Stand-in for Unity's UnityEngine.Screen and Resolution: a 1920x1080 monitor; the window opens at the size and mode kept in the player's PlayerPrefs keys (else the monitor's, fullscreen) and keeps them there.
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
        private static bool s_fullScreen = true;
        public static bool fullScreen { get { return s_fullScreen; } set { s_fullScreen = value; KeepSize(); } }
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
            KeepSize();
        }

        // As the player starts, before its first scene.
        internal static void OpenWindow()
        {
            width = PlayerPrefs.GetInt(WidthKey, currentResolution.width);
            height = PlayerPrefs.GetInt(HeightKey, currentResolution.height);
            s_fullScreen = PlayerPrefs.GetInt(FullscreenKey, 1) == 1;
            KeepSize();
        }

        private const string WidthKey = "Screenmanager Resolution Width";
        private const string HeightKey = "Screenmanager Resolution Height";
        private const string FullscreenKey = "Screenmanager Is Fullscreen mode";

        // The player keeps the window size and mode in these PlayerPrefs keys, as Unity's does.
        private static void KeepSize()
        {
            PlayerPrefs.SetInt(WidthKey, width);
            PlayerPrefs.SetInt(HeightKey, height);
            PlayerPrefs.SetInt(FullscreenKey, fullScreen ? 1 : 0);
        }

        private static Resolution Make(int w, int h)
        {
            return new Resolution { width = w, height = h, refreshRate = 60 };
        }
    }
}
