using UnityEngine;

// The room chat next to MultiplayerManager: the player's lines and catches go to the other players
// through Photon RPCs and are shown in the local chat log at once; muted players are not shown.
public class MultiplayerChat : MonoBehaviour
{
    private PhotonView photonView;
    private HUDMultiplayer hudMultiplayer;

    //-------------------------------------------------------
    public void Initialize()
    {
        photonView = GetComponent<PhotonView>();
        // HUDManager may not exist yet when this runs; ShowMessage looks it up again on every
        // message until it is found.
        hudMultiplayer = HUDManager.Instance ? HUDManager.Instance.hudMultiplayer : null;
    }

    //-------------------------------------------------------
    public void SendText(string text)
    {
        string playerName = PhotonNetwork.playerName;
        // PhotonTargets.Others leaves out the sender, so the sender's own line is shown here,
        // before the RPC goes out.
        ShowMessage(playerName + ": " + text, HUDMultiplayer.MessageType.MY_TEXT);

        if (photonView)
        {
            // The RPC name must stay equal to the ReceiveText method name, and the arguments must
            // keep its parameter order.
            photonView.RPC("ReceiveText", PhotonTargets.Others, playerName, text);
        }
    }

    //-------------------------------------------------------
    [PunRPC]
    public void ReceiveText(string playerName, string text)
    {
        // Muting works only on the receiving side: the muted player still sends, and the line is
        // dropped here.
        if (IsMuted(playerName))
        {
            return;
        }
        ShowMessage(playerName + ": " + text, HUDMultiplayer.MessageType.OTHERS_TEXT);
    }

    //-------------------------------------------------------
    // fishName is a translation term, so each player reads it in their own language; the weight
    // is in grams.
    public void SendFish(string fishName, int weight)
    {
        string playerName = PhotonNetwork.playerName;
        ShowMessage(GetFishText(playerName, fishName, weight), HUDMultiplayer.MessageType.MY_FISH);

        if (photonView)
        {
            photonView.RPC("ReceiveFish", PhotonTargets.Others, playerName, fishName, weight);
        }
    }

    //-------------------------------------------------------
    [PunRPC]
    public void ReceiveFish(string playerName, string fishName, int weight)
    {
        if (IsMuted(playerName))
        {
            return;
        }
        ShowMessage(GetFishText(playerName, fishName, weight), HUDMultiplayer.MessageType.OTHERS_FISH);
    }

    //-------------------------------------------------------
    public void ShowSystemMessage(string text)
    {
        ShowMessage(text, HUDMultiplayer.MessageType.SYSTEM_MESSAGE);
    }

    //-------------------------------------------------------
    string GetFishText(string playerName, string fishName, int weight)
    {
        // The weight arrives in grams and is passed on in kilograms, so 1500 is shown as 1.5.
        return playerName + " " + Utilities.GetTranslation("MULTIPLAYER/CAUGHT_FISH") + ": " + Utilities.GetTranslation(fishName) + " (" + UtilitiesUnits.GetWeightString(weight * 0.001f) + ")";
    }

    //-------------------------------------------------------
    bool IsMuted(string playerName)
    {
        // Without a MultiplayerManager nobody counts as muted.
        return MultiplayerManager.Instance && MultiplayerManager.Instance.IsPlayerMuted(playerName);
    }

    //-------------------------------------------------------
    void ShowMessage(string text, HUDMultiplayer.MessageType messageType)
    {
        // Messages that arrive before the HUD exists are dropped, not queued.
        if (hudMultiplayer == null && HUDManager.Instance)
        {
            hudMultiplayer = HUDManager.Instance.hudMultiplayer;
        }
        if (hudMultiplayer)
        {
            hudMultiplayer.ReceiveChatMessage(text, messageType);
        }
    }
}
