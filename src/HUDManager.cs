using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The in-level HUD. GameController instantiates it from its prefab in every fishery scene. It
// holds the fishing, bait, multiplayer and tournament HUDs, the timed messages, the interaction
// cursors, the screen fade, the fish-caught window and the pause (which opens the menu's
// INVENTORY panel through MenuManager.ShowDuringGame) and the ways out of the level.
public class HUDManager : MonoBehaviour
{
    public enum HUDState
    {
        NONE,
        PAUSE,
        TOURNAMENT_FINISH
    }

    #region Variables

    private static HUDManager instance = null;

    public static HUDManager Instance
    {
        get { return instance; }
    }

    [HideInInspector]
    public HUDState currentHudState = HUDState.NONE;
    [HideInInspector]
    public GameController gameController;
    [HideInInspector]
    public FishingPlayer fishingPlayer;

    [Header("HUDs")]
    public HUDFishing hudFishing;
    public HUDBaits hudBaits;
    public HUDMultiplayer hudMultiplayer;
    public HUDTournament hudTournament;

    [Header("Messages")]
    public Text fishingMessageText;
    public GameObject messageWindow;
    public Text messageWindowText;
    public Text controlsText;

    [Header("Cursors")]
    public Image cursorEnterBoat;
    public Image cursorRodStand;
    public Image cursorNetFish;
    public Image cursorPullFish;

    [Header("Fade")]
    public Image fadeDark;

    [Header("Fishery exit")]
    public GameObject infoFisheryExit;
    public Text infoFisheryExitTimer;

    [Header("Map")]
    public GameObject radar;
    public KGFMapSystem kgfMapSystem;
    public KGFMapIcon fishMapIconPrefab;

    [Header("Tournament")]
    public GameObject tournamentFinishScreen;

    [Header("VR")]
    public Canvas vrQuickMenuCanvas;
    public float vrHUDDistance = 1.5f;

    // Bait adds +1 for each fish too big for the hook and -1 for each one too small; the hint
    // shows when the counter reaches the limit either way.
    [HideInInspector]
    public int hookSizeInfoCounter = 0;
    public int hookSizeInfoLimit = 10;

    private float messageTimer = 0f;
    private bool isEndlessMessage = false;
    private float prevTimeScale = 1f;
    private bool prevAllowGameplayInput = true;
    private bool prevFreezeInput = false;
    private Coroutine fadeCoroutine = null;

    #endregion

    #region Unity functions

    //-------------------------------------------------------
    void Awake()
    {
        // The newest HUD always takes instance; OnDestroy clears it only while it still points
        // here.
        instance = this;
        gameController = GameController.Instance;

        HideAll();
    }

    //-------------------------------------------------------
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    //-------------------------------------------------------
    void Update()
    {
        // Messages and the hook counter run before the early returns, so they keep working while
        // the level initializes, the bug reporter is open or chat is typed.
        UpdateMessage();
        UpdateHookSizeInfo();

        if (gameController == null || !gameController.isInitialized)
        {
            return;
        }

        if (BugReporter.Instance && BugReporter.Instance.isVisible)
        {
            return;
        }

        // Typing in the chat keeps the key for the text.
        if (hudMultiplayer && hudMultiplayer.isInInputMode)
        {
            return;
        }

        // In TOURNAMENT_FINISH the PAUSE key does nothing.
        if (UtilitiesInput.GetButtonDown("PAUSE"))
        {
            // PAUSE closes the pause menu; the tournament results stay until the player leaves
            // through their button.
            if (currentHudState == HUDState.PAUSE)
            {
                PauseGame(false);
            }
            else if (currentHudState == HUDState.NONE)
            {
                PauseGame(true);
            }
        }
    }

    #endregion

    #region HUD

    //-------------------------------------------------------
    // Puts the HUD in its start state for the level; GameController calls it once the player is
    // chosen.
    public void ResetHUD()
    {
        if (gameController == null)
        {
            gameController = GameController.Instance;
        }

        HideAll();

        currentHudState = HUDState.NONE;
        // The hook-size counter starts again for each level.
        hookSizeInfoCounter = 0;

        if (hudMultiplayer)
        {
            hudMultiplayer.gameObject.SetActive(gameController && gameController.isMultiplayer);
        }
        if (hudTournament)
        {
            hudTournament.gameObject.SetActive(gameController && gameController.isTournament);
        }
        if (fishingPlayer && fishingPlayer.currentHands && hudBaits)
        {
            hudBaits.Refresh(fishingPlayer.currentHands);
        }

        UpdateControls();
    }

    //-------------------------------------------------------
    void HideAll()
    {
        isEndlessMessage = false;
        messageTimer = 0f;
        if (fishingMessageText) fishingMessageText.gameObject.SetActive(false);
        if (messageWindow) messageWindow.SetActive(false);
        if (tournamentFinishScreen) tournamentFinishScreen.SetActive(false);
        if (infoFisheryExit) infoFisheryExit.SetActive(false);
        if (vrQuickMenuCanvas) vrQuickMenuCanvas.gameObject.SetActive(false);
        if (hudFishing) hudFishing.gameObject.SetActive(false);

        ShowEnterBoatCursor(false);
        ShowRodStandCursor(false);
        ShowNetFishCursor(false);
        ShowPullFishCursor(false);

        if (fadeDark)
        {
            Color c = fadeDark.color;
            c.a = 0f;
            fadeDark.color = c;
            fadeDark.gameObject.SetActive(false);
        }
    }

    //-------------------------------------------------------
    public void ShowHudFishing(bool show)
    {
        if (hudFishing)
        {
            hudFishing.gameObject.SetActive(show);
        }
    }

    //-------------------------------------------------------
    public void ShowRadar(bool show)
    {
        if (radar)
        {
            radar.SetActive(show);
        }
    }

    //-------------------------------------------------------
    // The hints list the keys of what the player can do in the current state; they follow the
    // "show in-game controls" option.
    public void UpdateControls()
    {
        if (controlsText == null)
        {
            return;
        }

        // Without GlobalSettings the hints are shown.
        bool show = !GlobalSettings.Instance || GlobalSettings.Instance.playerSettings.showIngameControls;
        controlsText.gameObject.SetActive(show);
        if (!show || fishingPlayer == null)
        {
            controlsText.text = string.Empty;
            return;
        }

        List<string> actions = new List<string>();
        FishingHands hands = fishingPlayer.currentHands;
        // The order decides the list: watching a fish comes first, then any hooked fish, ahead of
        // the boat, ice fishing and a thrown bait.
        if (fishingPlayer.currentState == FishingPlayer.PlayerState.WATCH_FISH && fishingPlayer.fish)
        {
            actions.AddRange(new string[] { "KEEP_FISH", "FILLET_FISH", "RESET_THROW" });
        }
        else if (fishingPlayer.fish)
        {
            actions.AddRange(new string[] { "REEL_IN", "REEL_OUT", "PUMP", "DRAG_INC", "DRAG_DEC" });
            if (cursorNetFish && cursorNetFish.gameObject.activeSelf)
            {
                actions.Add("NET_START");
            }
        }
        else if (fishingPlayer.currentState == FishingPlayer.PlayerState.DRIVING_BOAT)
        {
            actions.AddRange(new string[] { "BOAT_DRIVE", "BOAT_ENTER" });
        }
        else if (fishingPlayer.currentState == FishingPlayer.PlayerState.ICE_FISHING)
        {
            actions.AddRange(new string[] { "REEL_IN", "REEL_OUT", "PUMP", "STOP_FISHING" });
        }
        else if (hands && hands.baitWasThrown)
        {
            actions.AddRange(new string[] { "REEL_IN", "REEL_OUT", "PUMP", "RESET_THROW" });
        }
        else
        {
            actions.AddRange(new string[] { "THROW_NEAR", "THROW_FAR" });
        }
        // PAUSE is always the last line.
        actions.Add("PAUSE");

        // Key names need the input maps; an action the maps lack is left out.
        string text = string.Empty;
        if (UtilitiesInput.controllerMapKeyboard != null && UtilitiesInput.controllerMapMouse != null)
        {
            for (int i = 0; i < actions.Count; i++)
            {
                Rewired.InputAction action = UtilitiesInput.FindInputAction(actions[i]);
                if (action == null)
                {
                    continue;
                }
                // Lines are joined by newlines, with none at the end.
                if (text != string.Empty)
                {
                    text += "\n";
                }
                text += UtilitiesInput.GetActionKeyName(action.id) + " - " + Utilities.GetTranslation("HUD_CONTROLS/" + actions[i]);
            }
        }
        controlsText.text = text;
    }

    //-------------------------------------------------------
    public void UpdateControlsVR()
    {
        if (VRManager.IsVROn())
        {
            UpdateControls();
        }
    }

    #endregion

    #region Messages

    //-------------------------------------------------------
    public void ShowMessage(string text, float seconds)
    {
        if (fishingMessageText == null)
        {
            return;
        }

        fishingMessageText.text = text;
        fishingMessageText.gameObject.SetActive(true);
        // A time of 0 or less is never counted down, so the message stays until HideMessage.
        messageTimer = seconds;
        isEndlessMessage = false;
    }

    //-------------------------------------------------------
    public void HideMessage()
    {
        messageTimer = 0f;
        isEndlessMessage = false;
        if (fishingMessageText)
        {
            fishingMessageText.gameObject.SetActive(false);
        }
    }

    //-------------------------------------------------------
    public void HideEndlessMessage()
    {
        if (isEndlessMessage)
        {
            HideMessage();
        }
    }

    //-------------------------------------------------------
    void UpdateMessage()
    {
        if (isEndlessMessage || messageTimer <= 0f)
        {
            return;
        }

        // Unscaled time lets messages expire while single-player time is stopped.
        messageTimer -= Time.unscaledDeltaTime;
        if (messageTimer <= 0f)
        {
            HideMessage();
        }
    }

    //-------------------------------------------------------
    public void ShowMessageWindow(bool show, string text)
    {
        if (messageWindowText)
        {
            messageWindowText.text = text;
        }
        if (messageWindow)
        {
            messageWindow.SetActive(show);
        }
    }

    //-------------------------------------------------------
    // The hook prompt: while the fish that took the bait waits to be struck, the HUD tells the
    // strike's key, unless the option is off. It stays until the strike or the end of the cast;
    // a timed message goes first.
    public void UpdateHookPrompt(bool waitsForStrike)
    {
        if (!waitsForStrike || (GlobalSettings.Instance && !GlobalSettings.Instance.playerSettings.showHookPrompt))
        {
            // This hides only the endless prompt; a timed message is left to run out.
            HideEndlessMessage();
        }
        else if (!isEndlessMessage && messageTimer <= 0f)
        {
            ShowMessage(UtilitiesInput.GetActionKeyName("PUMP") + " - " + Utilities.GetTranslation("HUD_CONTROLS/PUMP"), 0f);
            // Set after ShowMessage, because ShowMessage clears it.
            isEndlessMessage = true;
        }
    }

    //-------------------------------------------------------
    void UpdateHookSizeInfo()
    {
        // With a limit of 10, a counter of +10 shows HOOK_TOO_SMALL and -10 shows HOOK_TOO_BIG,
        // each for 3.5 s.
        if (Mathf.Abs(hookSizeInfoCounter) < hookSizeInfoLimit)
        {
            return;
        }

        ShowMessage(Utilities.GetTranslation(hookSizeInfoCounter > 0 ? "HUD_MESSAGE/HOOK_TOO_SMALL" : "HUD_MESSAGE/HOOK_TOO_BIG"), 3.5f);
        // Reset so the hint needs another full run of fish before it shows again.
        hookSizeInfoCounter = 0;
    }

    #endregion

    #region Cursors

    //-------------------------------------------------------
    public void ShowEnterBoatCursor(bool show)
    {
        ShowCursor(cursorEnterBoat, show);
    }

    //-------------------------------------------------------
    public void ShowRodStandCursor(bool show)
    {
        ShowCursor(cursorRodStand, show);
    }

    //-------------------------------------------------------
    public void ShowNetFishCursor(bool show)
    {
        // The controls list offers NET_START while the net cursor shows.
        bool changed = cursorNetFish && cursorNetFish.gameObject.activeSelf != show;
        ShowCursor(cursorNetFish, show);
        if (changed)
        {
            UpdateControls();
        }
    }

    //-------------------------------------------------------
    public void ShowPullFishCursor(bool show)
    {
        ShowCursor(cursorPullFish, show);
    }

    //-------------------------------------------------------
    void ShowCursor(Image cursor, bool show)
    {
        if (cursor)
        {
            cursor.gameObject.SetActive(show);
        }
    }

    #endregion

    #region Fade

    //-------------------------------------------------------
    // Fades the dark overlay from its current alpha to targetAlpha; the overlay is hidden again
    // once it is fully clear.
    public void FadeDark(float targetAlpha, float duration, bool unscaledTime)
    {
        if (fadeDark == null)
        {
            return;
        }

        // The running fade is stopped so two coroutines never set the alpha at once; the new fade
        // starts from the current alpha.
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }

        fadeDark.gameObject.SetActive(true);
        // Zero duration, or an inactive HUD that cannot start a coroutine, sets the alpha at once.
        if (duration <= 0f || !gameObject.activeInHierarchy)
        {
            SetFadeAlpha(targetAlpha);
            return;
        }
        fadeCoroutine = StartCoroutine(FadeDarkCoroutine(targetAlpha, duration, unscaledTime));
    }

    //-------------------------------------------------------
    IEnumerator FadeDarkCoroutine(float targetAlpha, float duration, bool unscaledTime)
    {
        float startAlpha = fadeDark.color.a;
        float timer = 0f;
        while (timer < duration)
        {
            // Unscaled time lets a fade run while timeScale is 0.
            timer += unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            // timer / duration can pass 1 on the last step, and Lerp clamps it. For example, start
            // 0, target 1, duration 2 and timer 0.5 give an alpha of 0.25.
            SetFadeAlpha(Mathf.Lerp(startAlpha, targetAlpha, timer / duration));
            yield return null;
        }
        SetFadeAlpha(targetAlpha);
        fadeCoroutine = null;
    }

    //-------------------------------------------------------
    void SetFadeAlpha(float alpha)
    {
        Color c = fadeDark.color;
        c.a = Mathf.Clamp01(alpha);
        fadeDark.color = c;
        // At alpha 0 the overlay object is switched off.
        fadeDark.gameObject.SetActive(c.a > 0f);
    }

    #endregion

    #region Tournament

    //-------------------------------------------------------
    // The result rows are made on first show, as many as the ranking rows.
    public void ShowTournamentFinishScreen(bool show)
    {
        // Rows are built only once (while the list is empty), and at least one row even with no
        // ranking rows.
        if (show && hudTournament && hudTournament.playerWidgetsFinish.Count == 0 && hudTournament.playerWidgetFinishPrefab)
        {
            int rows = Mathf.Max(1, hudTournament.playerWidgets.Count);
            for (int i = 0; i < rows; i++)
            {
                TournamentPlayerWidget widget = Instantiate(hudTournament.playerWidgetFinishPrefab, Vector3.zero, Quaternion.identity);
                widget.transform.SetParent(hudTournament.playerWidgetsFinishParent);
                widget.transform.localScale = Vector3.one;
                hudTournament.playerWidgetsFinish.Add(widget);
            }
        }

        if (tournamentFinishScreen)
        {
            tournamentFinishScreen.SetActive(show);
        }

        if (show)
        {
            // The pause is closed first, so the time scale and input it saved are restored before
            // the results store them again.
            if (currentHudState == HUDState.PAUSE)
            {
                PauseGame(false);
            }
            currentHudState = HUDState.TOURNAMENT_FINISH;
            FreePlayerInput(true);
        }
        else if (currentHudState == HUDState.TOURNAMENT_FINISH)
        {
            currentHudState = HUDState.NONE;
            FreePlayerInput(false);
        }
    }

    #endregion

    #region Pause

    //-------------------------------------------------------
    // Pausing opens the menu on its INVENTORY panel; single-player time stops meanwhile.
    public void PauseGame(bool pause = true)
    {
        if (MenuManager.Instance)
        {
            if (pause)
            {
                MenuManager.Instance.ShowDuringGame(true);
            }
            else if (currentHudState == HUDState.PAUSE)
            {
                // The menu is closed only from the pause state; unpausing from other states leaves
                // the menu alone.
                MenuManager.Instance.ShowDuringGame(false);
            }
        }

        SetPause(pause);
    }

    //-------------------------------------------------------
    public void Resume()
    {
        PauseGame(false);
    }

    //-------------------------------------------------------
    void SetPause(bool pause)
    {
        if (pause)
        {
            // A second pause returns here, so prevTimeScale is not overwritten with 0.
            if (currentHudState == HUDState.PAUSE)
            {
                return;
            }

            ShowVRQuickMenu(false);
            currentHudState = HUDState.PAUSE;

            prevTimeScale = Time.timeScale;
            // In multiplayer the time keeps running.
            if (gameController == null || !gameController.isMultiplayer)
            {
                Time.timeScale = 0f;
            }
            FreePlayerInput(true);
        }
        else
        {
            if (currentHudState != HUDState.PAUSE)
            {
                return;
            }

            currentHudState = HUDState.NONE;
            Time.timeScale = prevTimeScale;
            FreePlayerInput(false);
        }
    }

    //-------------------------------------------------------
    // Frees the mouse for the menu and stops the player walking and looking; giving it back
    // restores what the player had before.
    void FreePlayerInput(bool free)
    {
        if (free)
        {
            if (fishingPlayer)
            {
                if (fishingPlayer.ufpsInput)
                {
                    // The earlier values are stored so that giving input back restores them rather
                    // than forcing them on.
                    prevAllowGameplayInput = fishingPlayer.ufpsInput.AllowGameplayInput;
                    fishingPlayer.ufpsInput.AllowGameplayInput = false;
                }
                if (fishingPlayer.ufpsCamera)
                {
                    prevFreezeInput = fishingPlayer.ufpsCamera.freezeInput;
                    fishingPlayer.ufpsCamera.freezeInput = true;
                }
            }
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        else
        {
            if (fishingPlayer)
            {
                if (fishingPlayer.ufpsInput)
                {
                    fishingPlayer.ufpsInput.AllowGameplayInput = prevAllowGameplayInput;
                }
                if (fishingPlayer.ufpsCamera)
                {
                    fishingPlayer.ufpsCamera.freezeInput = prevFreezeInput;
                }
            }
            // In VR the cursor is left unlocked and visible.
            if (!VRManager.IsVROn())
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }
    }

    #endregion

    #region Leaving

    //-------------------------------------------------------
    // Sailing out of an ocean level, or the menu's "return to port", takes the player to the
    // harbour fishery in the boat; elsewhere the player goes back to the start point.
    public void PortReturn()
    {
        // The pause state is left first so time and input are restored before the level changes.
        SetPause(false);

        // Needs an ocean level with a harbour scene name.
        if (gameController && gameController.oceanLevel && gameController.harbourScene != string.Empty)
        {
            if (GlobalSettings.Instance)
            {
                LevelsManager levelsManager = GlobalSettings.Instance.levelsManager;
                LevelsManager.FisheryDefinition harbour = levelsManager.GetFisheryByName(gameController.harbourScene);
                if (harbour != null)
                {
                    levelsManager.currentFishery = levelsManager.GetFisheryMissionNumber(harbour);
                }
                // Saved after currentFishery has been set to the harbour.
                SaveOnLeaving();
            }

            // Forced to 1 because the restored time scale can still be the one from before the
            // pause.
            Time.timeScale = 1f;
            // This static flag lasts across the scene load.
            FishingPlayer.playerWasInBoat = true;
            LoadingManager.LoadScene(gameController.harbourScene);
            return;
        }

        if (gameController)
        {
            // ResetPlayer is a coroutine on GameController, so it runs there.
            gameController.StartCoroutine(gameController.ResetPlayer(true));
        }
    }

    //-------------------------------------------------------
    // Back to the main menu, or to the editor when the level is an editor test.
    public void ExitLevel()
    {
        SetPause(false);

        SaveOnLeaving();

        Time.timeScale = 1f;
        FishingPlayer.playerWasInBoat = false;

        if (gameController && gameController.fisheryEditorGame)
        {
            // The editor then reloads the tested level and keeps the menu's multiplayer choice.
            FisheryEditor.m_isComingBackFromGame = true;
            LoadingManager.LoadScene("FisheryEditor");
        }
        else
        {
            LoadingManager.LoadScene("MainMenu");
        }
    }

    //-------------------------------------------------------
    // The level's time, catches and used gear go into the profile.
    void SaveOnLeaving()
    {
        // Nothing is saved while no profile is loaded.
        if (GlobalSettings.Instance && GlobalSettings.Instance.saveManager.isProfileLoaded)
        {
            GlobalSettings.Instance.saveManager.Save();
        }
    }

    #endregion

    #region VR

    //-------------------------------------------------------
    public void ShowVRQuickMenu(bool show)
    {
        if (vrQuickMenuCanvas)
        {
            vrQuickMenuCanvas.gameObject.SetActive(show);
        }
    }

    //-------------------------------------------------------
    // Puts the HUD in front of the player's view again.
    public void RecenterHUD()
    {
        if (!VRManager.IsVROn() || fishingPlayer == null || fishingPlayer.ufpsCamera == null)
        {
            return;
        }

        Transform cameraTransform = fishingPlayer.ufpsCamera.transform;
        Vector3 forward = cameraTransform.forward;
        forward.y = 0f;
        // Looking straight up or down leaves no horizontal direction; world forward is used so
        // Normalize and LookRotation get a non-zero vector.
        if (forward == Vector3.zero)
        {
            forward = Vector3.forward;
        }
        forward.Normalize();

        // For example, a camera at (0, 1.7, 0) facing +z with vrHUDDistance 1.5 puts the HUD at
        // (0, 1.7, 1.5).
        transform.position = cameraTransform.position + forward * vrHUDDistance;
        transform.rotation = Quaternion.LookRotation(forward);
    }

    #endregion
}
