/*
 * One tutorial popup. Showing it activates the object, plays sounds, can freeze time and block GUI
 * input, and registers the panel as TutorialManager's current tutorial; hiding it reverses these
 * steps or hands over to nextTutorial. Update counts skipDelay down in unscaled time, so the
 * countdown runs while time is frozen, then allows skipping and pulses the skip text. In a chain,
 * only the first panel (prevTutorial NONE) stores and freezes the time scale, and only the last
 * panel (nextTutorial NONE) restores it, removes the input block and saves.
 */
using BitStrap;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour
{
    public TutorialManager.TutorialsId tutorialId;
    public TutorialManager.TutorialsId nextTutorial;
    public TutorialManager.TutorialsId prevTutorial;
    [ReadOnly]
    public bool canBeSkipped;
    [ReadOnly]
    public float showTimer;
    [HideInInspector]
    public Text skipText;
    [HideInInspector]
    public Color skipTextColor = Color.white;
    public GameObject skipInfo;
    public BTN_TutorialSkip skipButton;
    public bool blockGuiInput = true;
    public bool freezeTime = true;
    public bool isMenuTutorial;
    public bool wasShown;
    public string voiceOver = string.Empty;
    [HideInInspector]
    public AudioObject voAudioObject;

    void Start()
    {
        skipText = skipInfo.GetComponentInChildren<Text>();
        // The skip text starts fully transparent until the skip delay has passed.
        skipText.color = new Color(skipText.color.r, skipText.color.g, skipText.color.b, 0f);
    }
    // Update is called once per frame
    void Update()
    {
        if (gameObject.activeSelf && wasShown)
        {
            showTimer -= Time.unscaledDeltaTime;
            if (showTimer < 0f && !canBeSkipped)
            {
                canBeSkipped = true;

                skipText.color = new Color(skipText.color.r, skipText.color.g, skipText.color.b, 0.1f);
                // Pulses the alpha between 0.1 and 1 without end, ignoring time scale so the text
                // still animates while the game is paused.
                LeanTween.textAlpha(skipText.rectTransform, 1f, 1f).setEaseInOutQuad().setLoopPingPong().setRepeat(-1).setIgnoreTimeScale(true);
            }
        }
    }

    public void ShowTutorial()
    {
        // At most one tutorial is shown at a time. A chained next tutorial can still open because
        // HideTutorial clears currentTutorial first.
        if (TutorialManager.Instance.currentTutorial)
            return;

        if (wasShown == false || 
            TutorialManager.Instance.showAlways ||
            prevTutorial != TutorialManager.TutorialsId.NONE)
        {
            // The skip button appears only if its Button is interactable.
            skipButton.gameObject.SetActive(skipButton.GetComponent<UnityEngine.UI.Button>().interactable);
            gameObject.SetActive(true);
            wasShown = true;

            canBeSkipped = false;
       
            AudioController.Play("tutorial_show_01");
            voAudioObject = AudioController.Play(voiceOver);
            
            //freez game
            if (freezeTime && prevTutorial == TutorialManager.TutorialsId.NONE)
            {
                // Example: a game running at timeScale 1 stores 1 and is set to 0, and the value 1
                // is restored when the chain ends.
                TutorialManager.Instance.prevTimeScale = Time.timeScale;
                Time.timeScale = 0f;
            }

            if (blockGuiInput)
            {
                // In VR, only menu tutorials raise the input block.
                if (!VRManager.IsVROn() || isMenuTutorial)
                    TutorialManager.Instance.inputBlock.SetActive(true);
            }

            showTimer = TutorialManager.Instance.skipDelay;

            TutorialManager.Instance.UpdateHelpParams(tutorialId, true);
            TutorialManager.Instance.currentTutorial = this;
            VRManager.Instance.FixTutorialPosition();
        }
    }

    public void HideTutorial()
    {
        // Closing this tutorial quits the application in place of hiding it.
        if (tutorialId == TutorialManager.TutorialsId.VR_NOT_INITIALIZED)
        {
            wasShown = false;
            Debug.LogError("VR_NOT_INITIALIZED");
            Application.Quit();
            return;
        }

        gameObject.SetActive(false);

        // Cleared before nextTutorial is shown, because ShowTutorial would refuse to open it while
        // this panel is still current.
        TutorialManager.Instance.currentTutorial = null;
        VRManager.Instance.FixTutorialPosition();

        AudioController.Play("tutorial_hide_01");
        if (voAudioObject != null)
            voAudioObject.Stop();

        if (nextTutorial != TutorialManager.TutorialsId.NONE)
            TutorialManager.Instance.ShowTutorial(nextTutorial);
        else
        {
            //freez game
            if (freezeTime)
            {
                // While the pause HUD is open, time stays frozen and is not restored.
                if (!HUDManager.Instance || HUDManager.Instance.currentHudState != HUDManager.HUDState.PAUSE)
                    Time.timeScale = TutorialManager.Instance.prevTimeScale;
            }

            TutorialManager.Instance.inputBlock.SetActive(false);

            TutorialManager.Instance.Save();
        }
    }

    public void HideTutorialForce()
    {
        gameObject.SetActive(false);
    }

    public bool IsVisible()
    {
        return gameObject.activeSelf;
    }

    public void ResetTutorial()
    {
        wasShown = false;
    }

    public void SkipTutorials()
    {
        TutorialManager.Instance.SetIsActive(false);
        HideTutorial();
    }

    void OnClick()
    {
        HideTutorial();
    }
}
