using UnityEngine;
using UnityEngine.UI;

/// <summary>The first scene: the logo splash, which goes on to "MainMenu".</summary>
public static partial class Scenes
{
    /// <summary>
    /// Builds the splash: a camera with the water-drop filter, and a canvas whose LogoManager shows
    /// Logo1 then Logo2, with the fader, then changes scene.
    /// </summary>
    static void BuildLogo()
    {
        GameObject cameraObject = Root("SplashCamera");
        Camera splashCamera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraFilterPack_Distortion_Water_Drop>();

        GameObject canvas = Root("LogoCanvas");
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();
        LogoManager logoManager = canvas.AddComponent<LogoManager>();
        logoManager.splashCamera = splashCamera;
        logoManager.logoList.Add(Picture(canvas, "Logo1").gameObject);
        logoManager.logoList.Add(Picture(canvas, "Logo2").gameObject);
        logoManager.fader = Picture(canvas, "Fader");
        logoManager.changeScene = true;
    }
}
