using System;
using UnityEngine;
using BitStrap;

/// <summary>
/// A player's network avatar. The local player's own copy (fishingPlayer set) follows the player
/// and sends its state and visibility to the room; the other copies show the other anglers and
/// hold their Steam user.
/// </summary>
public class FishingPlayerRemote : Photon.MonoBehaviour
{
    public GameObject model;

    [HideInInspector]
    public FishingPlayer fishingPlayer;
    [HideInInspector]
    public SteamStatsManager.SteamUser steamUser;

    [ReadOnly]
    public bool isVisible = true;
    [ReadOnly]
    public ulong platformIdLong;
    [ReadOnly]
    public FishingPlayer.PlayerState remoteState = FishingPlayer.PlayerState.NONE;

    void Start()
    {
        // Only the other players' copies go under remotePlayersParent; the local player's own copy
        // keeps its place.
        if (!fishingPlayer && MultiplayerManager.Instance && MultiplayerManager.Instance.remotePlayersParent)
        {
            transform.parent = MultiplayerManager.Instance.remotePlayersParent.transform;
        }

        PhotonPlayer owner = photonView ? photonView.owner : null;
        if (owner != null && owner.CustomProperties.ContainsKey("steamId"))
        {
            // platformIdLong keeps its default when the owner has not set a "steamId" custom
            // property.
            platformIdLong = Convert.ToUInt64(owner.CustomProperties["steamId"]);
        }

        // This runs after platformIdLong is read, so the user is made for the owner's id.
        RefreshSteamUser();
        if (steamUser != null && SteamStatsManager.Instance)
        {
            SteamStatsManager.Instance.RequestUserStats(steamUser);
        }
        ShowModel();
    }

    void Update()
    {
        // Photon carries the transform of the local copy to the other players.
        if (fishingPlayer && fishingPlayer.transform)
        {
            transform.position = fishingPlayer.transform.position;
            transform.rotation = fishingPlayer.transform.rotation;
        }
    }

    #region State
    //-----------------------------------------------------------------------------
    // State
    //-----------------------------------------------------------------------------
    public void StateChanged()
    {
        // Only the local player's own copy has fishingPlayer, so only that copy sends its state;
        // the other copies ignore the call.
        if (!fishingPlayer || !photonView)
        {
            return;
        }
        remoteState = fishingPlayer.currentState;
        // The state goes out as an int and RemoteStateChanged casts it back, so PlayerState must
        // have the same values on every client. The sender has already stored remoteState itself,
        // so the call goes only to Others.
        photonView.RPC("RemoteStateChanged", PhotonTargets.Others, (int)remoteState);
    }

    [PunRPC]
    void RemoteStateChanged(int state)
    {
        remoteState = (FishingPlayer.PlayerState)state;
    }

    public void SetVisible(bool visible)
    {
        isVisible = visible;
        ShowModel();
        if (fishingPlayer && photonView)
        {
            // Only the own copy sends visibility. Receivers apply it in RemoteSetVisible, which
            // does not send it on, so the call is never echoed back.
            photonView.RPC("RemoteSetVisible", PhotonTargets.Others, visible);
        }
    }

    [PunRPC]
    void RemoteSetVisible(bool visible)
    {
        isVisible = visible;
        ShowModel();
    }

    // The own copy is never drawn for the local player.
    void ShowModel()
    {
        if (model)
        {
            // The model shows only on other players' copies that are visible.
            model.SetActive(isVisible && !fishingPlayer);
        }
    }
    #endregion

    #region Steam user
    //-----------------------------------------------------------------------------
    // Steam user
    //-----------------------------------------------------------------------------
    public void RefreshSteamUser()
    {
        if (!SteamStatsManager.Instance)
        {
            return;
        }
        steamUser = SteamStatsManager.Instance.CreatePlatformUser(platformIdLong);
        PhotonPlayer owner = photonView ? photonView.owner : null;
        if (owner != null)
        {
            SteamStatsManager.Instance.PhotonPlayerToSteamUser(steamUser, owner);
        }
    }

    public void RefreshAvatar()
    {
        // With no user yet, the whole user is made instead of only the avatars.
        if (steamUser == null || !SteamStatsManager.Instance)
        {
            RefreshSteamUser();
            return;
        }
        SteamStatsManager.SteamUser fresh = SteamStatsManager.Instance.CreatePlatformUser(platformIdLong);
        // Only the avatars are copied into the existing user, so references to steamUser and its
        // stats stay valid.
        steamUser.avatarSmall = fresh.avatarSmall;
        steamUser.avatarMedium = fresh.avatarMedium;
        steamUser.avatarLarge = fresh.avatarLarge;
    }
    #endregion
}
