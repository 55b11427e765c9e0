// Stand-in for Oculus' OVRScreenFade: no headset display; the fade target is held as a value.
using UnityEngine;

public class OVRScreenFade : MonoBehaviour
{
    public static OVRScreenFade instance;

    public float fadeTime = 2.0f;
    public float currentAlpha;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void FadeIn()
    {
        currentAlpha = 0.0f;
    }

    public void FadeOut()
    {
        currentAlpha = 1.0f;
    }
}
