using UnityEngine;

// The display mode: read it, change it, and put back at quit the mode the game started with. Here
// through Unity's Screen only.
public static class WindowMod
{
    // The two fields of a display mode the game reads.
    public struct DisplayMode
    {
        public int dmPelsWidth;
        public int dmPelsHeight;
    }

    static DisplayMode startMode;
    static bool startModeSaved = false;

    public static DisplayMode GetCurrentSettings()
    {
        Resolution current = Screen.currentResolution;

        DisplayMode mode = new DisplayMode();
        mode.dmPelsWidth = current.width;
        mode.dmPelsHeight = current.height;
        return mode;
    }

    public static void ChangeDisplaySettings(int width, int height)
    {
        Screen.SetResolution(width, height, Screen.fullScreen);
    }

    public static void SaveStartMode()
    {
        startMode = GetCurrentSettings();
        startModeSaved = true;
    }

    public static void LoadStartMode()
    {
        if (!startModeSaved)
            return;

        DisplayMode current = GetCurrentSettings();
        if (current.dmPelsWidth != startMode.dmPelsWidth || current.dmPelsHeight != startMode.dmPelsHeight)
        {
            ChangeDisplaySettings(startMode.dmPelsWidth, startMode.dmPelsHeight);
        }
    }
}
