/*
 * A toggle that shows and sets Screen.fullScreen; after each change it re-renders all probes and
 * refreshes the water settings.
 */
using UnityEngine;

public class BTN_OptionsFullscreen : MonoBehaviour
{
    [HideInInspector]
    public UnityEngine.UI.Toggle toggle;

    void OnEnable()
    {
        if (toggle == null)
        {
            toggle = GetComponent<UnityEngine.UI.Toggle>();
        }
        
        // Read from the screen on each enable, so a mode changed elsewhere is shown correctly.
        toggle.isOn = Screen.fullScreen;
    }

    public void ValueChanged()
    {
        Screen.fullScreen = toggle.isOn;

        if (GameController.Instance)
        {
            GameController.Instance.RenderAllProbes();
        }

        // setIgnoreTimeScale lets the delayed water refresh fire even while Time.timeScale is 0.
        LeanTween.delayedCall(0.01f, GlobalSettings.Instance.renderSettings.RefreshWaterSettings).setIgnoreTimeScale(true);
    }
}
