/*
 * Drives a Unity panel that switches between three views: a list of friends, a list of the players
 * in the current Photon room, and one user's stats. ChangeState records the previous view,
 * rebuilds the chosen list, and toggles the matching parent objects and tab buttons. The string
 * overload and SetPrevState both route through ChangeState. RefreshFriends and RefreshPlayers
 * destroy the widgets they made last time, create one widget per entry stacked vertically, and
 * resize the scroll content to fit. RefreshWidgetInfo later updates the name and avatar of the
 * matching widget in the list currently shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BitStrap;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using UnityEngine.Networking;

public class PlayersGUI : MonoBehaviour
{
    /// <summary>
    /// The string overload of ChangeState matches these exact uppercase spellings.
    /// </summary>
    public enum State
    {
        FRIENDS,
        PLAYERS,
        STATS
    }

    public Button friendsBtn; 
    public Button playersBtn;

    [Header("Stats")]
    public GameObject userStatsParent;
    public SteamUserWidget steamUserWidget;

    [Header("Friends")]
    public GameObject friendsParent;
    public FriendListWidget friendListWidgetPrefab;
    public Transform friendListWidgetsParent;
    public ScrollRect scrollRectWindow;

    [Header("Players")]
    public GameObject playersParent;
    public PlayerListWidget playerListWidgetPrefab;
    public Transform playersListWidgetsParent;
    public ScrollRect playersScrollRectWindow;

    [ReadOnly]
    public State currentState;
    [ReadOnly]
    public State prevState;
    /// <summary>
    /// Vertical spacing per friend row. With 100 and five friends, rows sit at y = 0, -100, -200,
    /// -300 and -400, and the content height becomes 500.
    /// </summary>
    public float scrollWidgetsOffset = 100.0f;
    private Vector2 scrollParentStartPos = Vector2.zero;
    public float playersScrollWidgetsOffset = 100.0f;
    private Vector2 playersScrollParentStartPos = Vector2.zero;
    
    /// <summary>
    /// Holds the widgets made by the last RefreshFriends call, so the next refresh can destroy
    /// them. RefreshWidgetInfo searches this list.
    /// </summary>
    public List<FriendListWidget> friendsWidgetsList = new List<FriendListWidget>();
    public List<PlayerListWidget> playersWidgetsList = new List<PlayerListWidget>();

    void Start()
    {   
    }
    /// <summary>
    /// Does nothing when there is no SteamStatsManager instance. Otherwise it opens the players
    /// view inside a room and the friends view outside one.
    /// </summary>
    void OnEnable()
    {
        if (!SteamStatsManager.Instance)
        {
            return;
        }
        if (PhotonNetwork.room != null)
        {
            ChangeState(State.PLAYERS);
        }
        else
        {
            ChangeState(State.FRIENDS);
        }
        
    }
    public void ChangeState(State state)
    {
        // The players view needs a room. Without one the request falls back to FRIENDS before
        // prevState is recorded, so both fields name the view actually shown.
        if (state == State.PLAYERS && (PhotonNetwork.room == null))
        {
            state = State.FRIENDS;
        }

        // This is overwritten on every call, including calls from SetPrevState, so repeated
        // SetPrevState calls alternate between the last two views.
        prevState = currentState;
        currentState = state;

        if (state == State.FRIENDS)
        {
            RefreshFriends();
        }
        else if (state == State.PLAYERS)
        {
            RefreshPlayers();
        }
        else if (state == State.STATS)
        {
            // The invite button appears only when the stats view was opened from the friends view.
            steamUserWidget.showInviteBtn = prevState == State.FRIENDS;
            steamUserWidget.Refresh();
        }

        userStatsParent.SetActive(state == State.STATS);
        friendsParent.SetActive(state == State.FRIENDS);
        playersParent.SetActive(state == State.PLAYERS);

        // The tab buttons show only inside a room and are hidden in the stats view. Outside a
        // room, the friends view is the only list that can be reached anyway.
        friendsBtn.gameObject.SetActive((PhotonNetwork.room != null) && state != State.STATS);
        playersBtn.gameObject.SetActive((PhotonNetwork.room != null) && state != State.STATS);
    }
    /// <summary>
    /// Any other name, including a lowercase one, is ignored and the state does not change.
    /// </summary>
    public void ChangeState(string stateName)
    {
        if (stateName == "FRIENDS")
        {
            ChangeState(State.FRIENDS);
        }
        else if (stateName == "STATS")
        {
            ChangeState(State.STATS);
        }
        else if (stateName == "PLAYERS")
        {
            ChangeState(State.PLAYERS);
        }

    }
    public void SetPrevState()
    {
        ChangeState(prevState);
    }
    /// <summary>
    /// Passing false skips asking the manager to update its friends list, so the widgets are
    /// rebuilt from the list it already holds.
    /// </summary>
    public void RefreshFriends(bool reload = true)
    {
        if (!SteamStatsManager.Instance)
        {
            return;
        }
        if (reload)
        {
            SteamStatsManager.Instance.UpdateFriendsList();
        }

        // The content position is saved before the scrollbar is reset, so it can be restored once
        // the rows are rebuilt.
        scrollParentStartPos = scrollRectWindow.content.localPosition;
        // Forcing canvas updates around the scrollbar assignment applies the reset to the layout
        // now rather than at the next canvas update.
        Canvas.ForceUpdateCanvases();
        scrollRectWindow.verticalScrollbar.value = 1;
        Canvas.ForceUpdateCanvases();

        foreach (var item in friendsWidgetsList)
        {
            // Unity defers Destroy to the end of the frame, so the old objects still exist this
            // frame. Clearing the list straight after means only the new widgets are tracked.
            Destroy(item.gameObject);
        }

        friendsWidgetsList.Clear();
        int liCount = 0;

        for (int i = 0; i < SteamStatsManager.Instance.friendsList.Count; i++)
        {
            FriendListWidget liInstance = Instantiate(friendListWidgetPrefab);
            liInstance.transform.SetParent(friendListWidgetsParent);
            // Each row is placed liCount times scrollWidgetsOffset below the first. Rotation and
            // scale are reset to identity values after SetParent, which keeps the world transform.
            liInstance.GetComponent<RectTransform>().localPosition = Vector3.zero + new Vector3(0.0f, liCount * -scrollWidgetsOffset, 0.0f);
            liInstance.GetComponent<RectTransform>().localRotation = Quaternion.identity;
            liInstance.GetComponent<RectTransform>().localScale = Vector3.one;

            liInstance.playersGUI = this;
            liInstance.steamUser = SteamStatsManager.Instance.friendsList[i];
            liInstance.RefreshWidget();
            friendsWidgetsList.Add(liInstance);
            liCount++;
        }
        // The height is the offset times the row count, because the added term is zero. An empty
        // list gives a height of zero.
        scrollRectWindow.content.sizeDelta = new Vector2(scrollRectWindow.content.sizeDelta.x, scrollWidgetsOffset * liCount + (scrollWidgetsOffset * 0));
        scrollRectWindow.content.localPosition = scrollParentStartPos;
        // After the saved position is restored, a normalized position of 1 scrolls the list to the
        // top.
        scrollRectWindow.verticalNormalizedPosition = 1;
    }
    public void RefreshPlayers()
    {
        if (!SteamStatsManager.Instance)
        {
            return;
        }
        playersScrollParentStartPos = playersScrollRectWindow.content.localPosition;
        Canvas.ForceUpdateCanvases();
        playersScrollRectWindow.verticalScrollbar.value = 1;
        Canvas.ForceUpdateCanvases();

        foreach (var item in playersWidgetsList)
        {
            Destroy(item.gameObject);
        }

        playersWidgetsList.Clear();
        int liCount = 0;

        for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
        {
            // Entries with ID -1 are skipped without raising liCount, so the remaining rows stay
            // evenly spaced with no gaps.
            if (PhotonNetwork.playerList[i].ID == -1)
            {
                continue;
            }
            // A player for whom CheckCrackPhotonPlayer returns true gets no widget.
            if (GlobalSettings.Instance.CheckCrackPhotonPlayer(PhotonNetwork.playerList[i]))
            {
                continue;
            }
            PlayerListWidget liInstance = Instantiate(playerListWidgetPrefab);
            liInstance.transform.SetParent(playersListWidgetsParent);
            RectTransform rect = liInstance.GetComponent<RectTransform>();
            rect.localPosition = Vector3.zero + new Vector3(0.0f, liCount * -playersScrollWidgetsOffset, 0.0f);
            rect.localRotation = Quaternion.identity;
            rect.localScale = Vector3.one;
            liInstance.playersGUI = this;
            liInstance.photonPlayer = PhotonNetwork.playerList[i];

            // The local player uses the manager's own user. Other players get a user built from
            // their "steamId" custom property converted to ulong. For a player without that
            // property, steamUser is not assigned here.
            if (PhotonNetwork.playerList[i].ID == PhotonNetwork.player.ID)
            {
                liInstance.steamUser = SteamStatsManager.Instance.mySteamUser;
            }
            else if (PhotonNetwork.playerList[i].CustomProperties.ContainsKey("steamId"))
            {
                liInstance.steamUser = SteamStatsManager.Instance.CreatePlatformUser(Convert.ToUInt64(PhotonNetwork.playerList[i].CustomProperties["steamId"]));
            }

            // Stats and profile information are requested for each listed player before
            // RefreshWidget draws the row.
            SteamStatsManager.Instance.RequestUserStats(liInstance.steamUser);
            SteamStatsManager.Instance.RequestUserInformation(liInstance.steamUser, false);
            liInstance.RefreshWidget();
            playersWidgetsList.Add(liInstance);
            liCount++;
        }
        playersScrollRectWindow.content.sizeDelta = new Vector2(playersScrollRectWindow.content.sizeDelta.x, playersScrollWidgetsOffset * liCount + (playersScrollWidgetsOffset * 0));
        playersScrollRectWindow.content.localPosition = playersScrollParentStartPos;
        playersScrollRectWindow.verticalNormalizedPosition = 1;
    }
    /// <summary>
    /// Searches only the list for the current view, matching on platformProfileID. It updates the
    /// first match and returns. In the stats view, or when nothing matches, no widget changes.
    /// </summary>
    public void RefreshWidgetInfo(SteamStatsManager.SteamUser steamUser)
    {
        if (steamUser == null)
        {
            Debug.LogError("RefreshWidgetInfo steamUser == null");
            return;
        }
        if (currentState == State.FRIENDS)
        {
            for (int i = 0; i < friendsWidgetsList.Count; i++)
            {
                if (friendsWidgetsList[i].steamUser != null && friendsWidgetsList[i].steamUser.platformProfileID == steamUser.platformProfileID)
                {
                    friendsWidgetsList[i].nameText.text = steamUser.friendName;
                    if (steamUser.avatarMedium)
                    {
                        // The sprite spans the whole avatar texture with a centred pivot. With no
                        // avatar the sprite is cleared and the image object is hidden.
                        friendsWidgetsList[i].avatarImage.sprite = Sprite.Create(steamUser.avatarMedium, new Rect(0, 0, steamUser.avatarMedium.width, steamUser.avatarMedium.height), new Vector2(0.5f, 0.5f));
                    }
                    else
                    {
                        friendsWidgetsList[i].avatarImage.sprite = null;
                    }
                    friendsWidgetsList[i].avatarImage.gameObject.SetActive(friendsWidgetsList[i].avatarImage.sprite != null);
                    return;
                }
            }
        }
        else if (currentState == State.PLAYERS)
        {
            for (int i = 0; i < playersWidgetsList.Count; i++)
            {
                if (playersWidgetsList[i].steamUser != null && playersWidgetsList[i].steamUser.platformProfileID == steamUser.platformProfileID)
                {
                    // In the players view, the widget's user reference is replaced with the one
                    // passed in. The friends branch keeps the widget's existing reference.
                    playersWidgetsList[i].steamUser = steamUser;
                    playersWidgetsList[i].nameText.text = steamUser.friendName;
                    if (steamUser.avatarMedium)
                    {
                        playersWidgetsList[i].avatarImage.sprite = Sprite.Create(steamUser.avatarMedium, new Rect(0, 0, steamUser.avatarMedium.width, steamUser.avatarMedium.height), new Vector2(0.5f, 0.5f));
                    }
                    else
                    {
                        playersWidgetsList[i].avatarImage.sprite = null;
                    }
                    playersWidgetsList[i].avatarImage.gameObject.SetActive(playersWidgetsList[i].avatarImage.sprite != null);
                    return;
                }
            }
        }
        
    }
}
