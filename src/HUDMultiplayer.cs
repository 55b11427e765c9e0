/*
 * Drives the multiplayer HUD: network and status labels, timed messages, the remote player info
 * widget and a chat panel. Update polls input each frame to send typed lines through
 * MultiplayerManager's chat, toggle input mode, show or hide the chat area and scroll the log. It
 * calls the fishing player's EnterChat alongside EnterInputMode so both keep the same chat state.
 * ReceiveChatMessage appends incoming lines to the log as color-tagged rich text.
 */
using System.Collections;
using System.Collections.Generic;

using BitStrap;

using UnityEngine;
using UnityEngine.UI;

public class HUDMultiplayer : MonoBehaviour
{
    /// <summary>
    /// COUNT only sizes messageColors, giving each message kind above one color slot at its enum
    /// index.
    /// </summary>
    public enum MessageType
    {
        MY_TEXT,
        OTHERS_TEXT,
        MY_FISH,
        OTHERS_FISH,
        SYSTEM_MESSAGE,
        COUNT
    }

    public Text connectionState;

    public Text messageText;
    public Text statusText;

    public InputField chatInputField;
    public Text chatText;
    public Text chatUseText;
    public Text chatShowHideText;

    [ReadOnly]
    public bool isInInputMode;

    public int chatInputCharLimit = 120;
    public int chatLinesLimit = 20;
    public float chatScrollSpeed = 1000f;

    public Color[] messageColors = new Color[(int)MessageType.COUNT];

    public GameObject chatParent;
    public GameObject chatToggleParent;
    public SteamUserWidget steamUserWidget;

    /// <summary>
    /// Passing null to ShowRemotePlayerInfo is accepted here because show is false.
    /// </summary>
    private void Awake()
    {
        connectionState.text = string.Empty; ;
        messageText.text = string.Empty;

        chatInputField.characterLimit = chatInputCharLimit;

        EnterInputMode(false);
        ShowChat(false);

        ShowRemotePlayerInfo(false, null);
    }

    /// <summary>
    /// Rebuilt on each enable so the texts follow the current key bindings and language; the
    /// CHAT_USE key name is the single format argument for the CHAT_INFO translation.
    /// </summary>
    void OnEnable()
    {
        chatUseText.text = 
            string.Format(
                Utilities.GetTranslation("MULTIPLAYER/CHAT_INFO"), 
                UtilitiesInput.GetActionKeyName("CHAT_USE")
            );

        chatShowHideText.text = UtilitiesInput.GetActionKeyName("CHAT_SHOW_HIDE") + " - " + Utilities.GetTranslation("HUD_CONTROLS/CHAT_SHOW_HIDE");
    }

    public void Reset()
    {
        chatInputField.text = string.Empty;
        chatText.text = string.Empty;
    }

    void Update()
    {
        if (BugReporter.Instance && BugReporter.Instance.isVisible)
        {
            return;
        }

        if(isInInputMode)
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                SendInputFieldMessage();
            }
            else if (!chatInputField.isFocused && !VRManager.IsVROn())
            {
                // Reached when the field has lost focus outside VR, such as after a click
                // elsewhere.
                GameController.Instance.fishingPlayer.EnterChat(false);
                EnterInputMode(false);
            }
        }

        // Reads isInInputMode after the checks above, so a press in the same frame that focus was
        // lost reopens input mode.
        if (UtilitiesInput.GetButtonDown("CHAT_USE"))
        {
            GameController.Instance.fishingPlayer.EnterChat(!isInInputMode);
            EnterInputMode(!isInInputMode);
        }

        if(UtilitiesInput.GetButtonDown("CHAT_SHOW_HIDE"))
        {
            chatToggleParent.SetActive(!chatToggleParent.activeSelf);
        }

        if(isInInputMode && Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            // Wheel direction picks only the sign, so at speed 1000 and 60 fps the log moves about
            // 16.7 units per frame, clamped between minus the text's preferred height and 0.
            float posY = chatText.rectTransform.anchoredPosition.y;
            posY += chatScrollSpeed * (Input.GetAxis("Mouse ScrollWheel") > 0 ? -1f : 1f) * Time.deltaTime;
            posY = Mathf.Clamp(posY, - chatText.preferredHeight, 0);
            chatText.rectTransform.anchoredPosition = new Vector3(0, posY, 0);
        }
    }

    public void ShowChat(bool show)
    {
        chatParent.SetActive(show);
    }

    public void SetConnectionState(string state)
    {
        connectionState.text = "Network: " + state;
    }

    public void SetStatusText(string status)
    {
        if (statusText)
        {
            statusText.text = status;
        }
    }

    /// <summary>
    /// Earlier coroutines are not stopped and still clear the label, so if a 5 s message is
    /// followed one second later by another 5 s message, the second one vanishes after four
    /// seconds.
    /// </summary>
    public void ShowMessage(string message, float time)
    {
        StartCoroutine(ShowMessageCoroutine(message, time));
    }

    IEnumerator ShowMessageCoroutine(string message, float time)
    {
        messageText.text = message;
        yield return new WaitForSeconds(time);
        messageText.text = string.Empty;
    }

    public void EnterInputMode(bool enter)
    {
        if(enter)
        {
            chatInputField.gameObject.SetActive(true);
            chatInputField.interactable = true;
            chatInputField.ActivateInputField();
        }
        else
        {
            chatInputField.DeactivateInputField();
            chatInputField.interactable = false;
            chatInputField.gameObject.SetActive(false);
        }

        isInInputMode = enter;
    }

    /// <summary>
    /// Empty text sends nothing; after sending, the field is refocused and the log is scrolled back
    /// to 0.
    /// </summary>
    public void SendInputFieldMessage()
    {
        if(chatInputField.text != string.Empty)
        {
            MultiplayerManager.Instance.multiplayerChat.SendText(chatInputField.text);
            chatInputField.text = string.Empty;

            chatInputField.ActivateInputField();
            chatText.rectTransform.anchoredPosition = Vector3.zero;
        }
    }

    public void ReceiveChatMessage(string text, MessageType messageType)
    {
        // At most one oldest line, counted by '\n', is removed per call: with a limit of 20, a
        // 21-line log drops one line and then gains one, staying at 21.
        string[] lines = chatText.text.Split('\n');

        if(lines.Length > chatLinesLimit)
        {
            chatText.text = chatText.text.Remove(0, lines[0].Length + 1);
        }

        // The color is the six-digit RGB hex of the kind's slot; alpha is dropped.
        string hexColor = ColorUtility.ToHtmlStringRGB(messageColors[(int)messageType]);
        text = "<color=#"+hexColor+">"+text+"</color>";

        if(chatText.text.Length == 0)
        {
            chatText.text += text;
        }
        else
        {
            chatText.text += "\n" + text;
        }       
    }

    /// <summary>
    /// Asking to show with no player logs an error and leaves the widget unchanged; otherwise the
    /// widget is loaded from the player before it refreshes.
    /// </summary>
    public void ShowRemotePlayerInfo(bool show, FishingPlayerRemote fishingPlayerRemote)
    {
        if (show && fishingPlayerRemote == null)
        {
            Debug.LogError("ShowRemotePlayerInfo fishingPlayerRemote == null");
            return;
        }

        if(show)
        {
            steamUserWidget.steamUser = fishingPlayerRemote.steamUser;
            steamUserWidget.photonPlayer = fishingPlayerRemote.photonView.owner;
            steamUserWidget.fishingPlayerRemote = fishingPlayerRemote;
            steamUserWidget.Refresh();
        }

        steamUserWidget.gameObject.SetActive(show);
    }
}
