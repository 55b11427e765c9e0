// Stand-in for the Steamworks.NET sample helper SteamUtilsTest: no Steam, so no avatar image.
using UnityEngine;

public static class SteamUtilsTest
{
    public static Texture2D GetSteamImageAsTexture2D(int imageHandle) { return null; }
}
