/*
 * Shows each logo in turn behind a black fader, then loads the main menu. Start readies the canvas
 * for VR, makes the fader opaque, hides every logo and starts ChangeLogo, which handles one logo
 * per run and then restarts itself for the next index. Update lets a key or controller button skip
 * straight to LoadScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LogoManager : MonoBehaviour
{


    /// <summary>
    /// Full-screen image; its alpha is tweened to 1 to cover the logos and to 0 to reveal them.
    /// </summary>
    public UnityEngine.UI.Image fader;

    /// <summary>
    /// Index of the logo ChangeLogo shows next; above zero, it first hides the entry before it.
    /// </summary>
    public int currentLogo;
    public List<GameObject> logoList = new List<GameObject>();
    /// <summary>
    /// Seconds a logo stays fully visible after its fade-in wait ends.
    /// </summary>
    public float logoTime = 3f;
    public Camera splashCamera;

    public float scaleTarget = 1.1f;

    public bool changeScene = true;

    void Start()
    {
        if (VRManager.IsVROn())
        {
            // Disable Effect
            GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            RectTransform rect = GetComponent<RectTransform>();
            rect.localScale *= VRManager.GetUIResolutionFactor();
            splashCamera.GetComponent<CameraFilterPack_Distortion_Water_Drop>().enabled = false;
            // The water-drop filter is disabled and then removed from the splash camera in VR.
            DestroyImmediate(splashCamera.GetComponent<CameraFilterPack_Distortion_Water_Drop>());
        }

        fader.color = new Color(0, 0, 0, 1f);

        foreach(GameObject go in logoList)
        {
            go.SetActive(false);
        }

        StartCoroutine(ChangeLogo());
    }

    void Update()
    {
        if (VRManager.IsVROn())
        {
            if (OVRInput.GetUp(OVRInput.Button.PrimaryIndexTrigger) ||
               OVRInput.GetUp(OVRInput.Button.SecondaryIndexTrigger) ||
               OVRInput.GetUp(OVRInput.Button.PrimaryHandTrigger) ||
               OVRInput.GetUp(OVRInput.Button.SecondaryHandTrigger))
            {
                LoadScene();
            }
        }
        else
        {
            if (Input.anyKeyDown)
            {
                LoadScene();
            }
        }
    }

    public IEnumerator ChangeLogo()
    {
        float fadeTime = 3f;

        // Past the last logo, or with an empty list: fade to black over 2.9 s, wait 4 s in all,
        // then load.
        if (currentLogo >= logoList.Count)
        {
            LeanTween.color(fader.rectTransform, new Color(0, 0, 0, 1f), fadeTime - 0.1f).setEaseInOutQuad();
            Debug.Log("ChangeLogo 1");
            yield return new WaitForSeconds(fadeTime);
            yield return new WaitForSeconds(1f);
            LoadScene();
            yield break;
        }

        // Every logo after the first is faded out first, taking 4 s, so with defaults each later
        // logo costs 3+1+3+3 = 10 s.
        if (currentLogo > 0)
        {
            LeanTween.color(fader.rectTransform, new Color(0, 0, 0, 1f), fadeTime - 0.1f).setEaseInOutQuad();
            Debug.Log("ChangeLogo 2");
            yield return new WaitForSeconds(fadeTime);
            yield return new WaitForSeconds(1f);
            logoList[currentLogo - 1].SetActive(false);
        }
        
        logoList[currentLogo].SetActive(true);

        LeanTween.color(fader.rectTransform, new Color(0, 0, 0, 0f), fadeTime - 0.1f).setEaseInOutQuad();
        // The 7 s scale outlasts the default 6 s visible span, so the logo is still growing as it
        // fades out.
        LeanTween.scale(logoList[currentLogo], Vector3.one * scaleTarget, 7f);
        Debug.Log("ChangeLogo 3");
        yield return new WaitForSeconds(fadeTime);

        yield return new WaitForSeconds(logoTime);

        currentLogo++;

        // The next logo runs in a fresh coroutine instead of a loop.
        StartCoroutine(ChangeLogo());
    }

    public void LoadScene()
    {
        if (changeScene)
            LoadingManager.LoadScene("MainMenu");
    }
}
