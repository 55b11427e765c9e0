/*
 * Connects this client to Photon, puts it in a suitable room, and keeps fishing stats, tournament
 * state and weather in sync with the other players. Awake caches the sibling components;
 * Initialize must then run once the HUD and GameController exist, because it fills hudMultiplayer
 * and gameController and calls Connect. From there control is driven by Photon callbacks:
 * OnConnectedToMaster leads to ConnectedToLobby, which decides whether to rejoin, create or search
 * for a room. OnJoinedRoom leads to ConnectedToGame, which publishes player properties and spawns
 * the networked avatar. Join failures fall back to a random join or to room creation, and a lost
 * connection retries Connect after three seconds. lastRoomName carries the joined room across
 * reconnects, and MakeUpdate is meant to be called repeatedly by its owner to handle input and
 * flush network traffic.
 */
using BitStrap;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerManager : Photon.PunBehaviour
{
	/// <summary>
	/// Assigned only in Awake, and only when still null, so the first instance to wake is the one
	/// returned by Instance.
	/// </summary>
	private static MultiplayerManager instance = null;
	private MultiplayerManager(){ // Singleton
    }
	public static MultiplayerManager Instance { get{ return instance; } } // Return the instance if you need to access things like the player stats

	/// <summary>
	/// Root searched by RefreshRemotePlayerSteamStats and FindUserWithId for FishingPlayerRemote
	/// components.
	/// </summary>
	public GameObject remotePlayersParent;

    private PhotonView photonView;
    [HideInInspector] public HUDMultiplayer hudMultiplayer;
    [HideInInspector] public MultiplayerChat multiplayerChat;
    [HideInInspector] public PhotonLagSimulationGui photonLagSimulationGui;
    [HideInInspector] public PhotonStatsGui photonStatsGui;
    [HideInInspector] public GameController gameController;

    [HideInInspector] public FishingPlayerRemote fishingPlayerRemote;

    /// <summary>
    /// Passed to ConnectUsingSettings. Photon only matches clients that connect with the same game
    /// version.
    /// </summary>
    public string GameVersionPUN = "1.0";
    /// <summary>
    /// Capacity for normal rooms. Tournament rooms use the tournament definition's player count
    /// instead (see CreateGame).
    /// </summary>
    public byte roomMaxPlayers = 10;
    /// <summary>
    /// Used only on non-arcade platforms. When true the player name is the platform profile name;
    /// otherwise it comes from the local settings.
    /// </summary>
    public bool useSteamNames = true;
    /// <summary>
    /// Name of the last room joined, set in ConnectedToGame. A non-empty value makes
    /// ConnectedToLobby rejoin that room after a reconnect, and OnPhotonJoinRoomFailed clears it
    /// when that rejoin fails.
    /// </summary>
    [ReadOnly] public string lastRoomName = String.Empty;

    /// <summary>
    /// MutePlayer keeps this list free of duplicates. Names are matched by exact, case-sensitive
    /// string equality.
    /// </summary>
    [ReadOnly] public List<string> mutedPlayers = new List<string>();

    void Awake()
    {
    	if (instance == null)
            instance = this;

        // All four components are expected on this same GameObject. If any of the first three is
        // missing, the assignments below throw.
        multiplayerChat = GetComponent<MultiplayerChat>();
        photonLagSimulationGui = GetComponent<PhotonLagSimulationGui>();
        photonStatsGui = GetComponent<PhotonStatsGui>();
        photonView = GetComponent<PhotonView>();

        // Debug overlays start hidden. MakeUpdate toggles them with Alt+F5 and Alt+F6.
        photonLagSimulationGui.Visible = false;
        photonStatsGui.statsWindowOn = false;
        photonStatsGui.statsOn = false;
    }

    /// <summary>
    /// Must run before MakeUpdate or any Photon callback, since they all dereference hudMultiplayer
    /// and gameController. Connect also writes to hudMultiplayer, which is why it is called last.
    /// </summary>
    public void Initialize()
    {
        hudMultiplayer = HUDManager.Instance.hudMultiplayer;
        gameController = GameController.Instance;

        if (GlobalSettings.Instance)
        {
            if (!GlobalSettings.Instance.turnOnCheats)
            {
                ShowAvatars(false);
            }
            else
            {
                ShowAvatars(GlobalSettings.Instance.playerSettings.showMultiplayerAvatars);
            }
        }

        Connect();
    }

    public void MakeUpdate()
    {
        // Debug keys only work when GlobalSettings is absent or one of its cheat flags is set.
        if (!GlobalSettings.Instance || GlobalSettings.Instance.turnOnCheats || GlobalSettings.Instance.turnOnMyCheats)
        {
            if (Input.GetKey(KeyCode.LeftAlt))
            {
                if (Input.GetKeyDown(KeyCode.F4))
                {
                    // Alt+F4 sends a chat fish message with a fixed value.
                    multiplayerChat.SendFish("FISH/LAKE_TROUT_NAME", 666);
                }
                if (Input.GetKeyDown(KeyCode.F5))
                {
                    photonLagSimulationGui.Visible = !photonLagSimulationGui.Visible;
                }
                if (Input.GetKeyDown(KeyCode.F6))
                {
                    photonStatsGui.statsWindowOn = !photonStatsGui.statsWindowOn;
                    // Both flags start false in Awake and are always flipped together, so the
                    // stats window and stats collection stay in step.
                    photonStatsGui.statsOn = !photonStatsGui.statsOn;
                }
                if (Input.GetKeyDown(KeyCode.F7))
                {
                    Disconnect();
                }
            }
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.F5))
            {
                // Ctrl+F5 sends a fish message with a random integer value from 1 to 99, because
                // int Random.Range excludes its upper bound.
                multiplayerChat.SendFish("FISH/LAKE_TROUT_NAME", UnityEngine.Random.Range(1, 100));
            }
        }

        // Only the master client of a tournament room that has not started yet can start it. The
        // key press is ignored while the HUD reports input mode, so typing in chat does not
        // trigger it.
        if (gameController.isTournament && PhotonNetwork.isMasterClient && !gameController.tournamentManager.tournamentStarted)
        {
            if (UtilitiesInput.GetButtonDown("START_TOURNAMENT") && !hudMultiplayer.isInInputMode)
            {
                StartTournament();
            }
        }

        // Refreshed on every call, so the HUD always shows the current detailed Photon state.
        hudMultiplayer.SetConnectionState(PhotonNetwork.connectionStateDetailed.ToString());

        if (PhotonNetwork.connectedAndReady)
        {
            // Sends queued messages right away instead of waiting for PUN's regular send interval.
            // This is skipped when the client is not connected and ready.
            PhotonNetwork.SendOutgoingCommands();
        }
    }

    [Button]
    public void Connect()
    {
        // When GlobalSettings exists, no cheat flag is on, and the profile check reports a cracked
        // profile, the method returns before connecting at all.
        if (GlobalSettings.Instance && !GlobalSettings.Instance.turnOnCheats && !GlobalSettings.Instance.turnOnMyCheats && GlobalSettings.Instance.IsMyProfileCracked())
        {
            return;
        }

        // Already connected, so calls from the inspector button or the reconnect timer do nothing.
        if (PhotonNetwork.connected)
        {
            return;
        }

        if (GlobalSettings.Instance)
        {
            if (GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE)
            {
                // On arcade machines the OS user name is used. The settings name is the fallback
                // only when UserName is null; an empty user name is still taken as is.
                if (Environment.UserName != null)
                {
                    PhotonNetwork.playerName = Environment.UserName;
                }
                else
                {
                    PhotonNetwork.playerName = GlobalSettings.Instance.playerSettings.playersName;
                }
            }
            else
            {
                if (useSteamNames)
                    PhotonNetwork.playerName = GlobalSettings.Instance.GetPlatformProfileName();
                else
                {
                    // With cheat flags on and platform names off, a fixed short name is sent
                    // instead of the settings name.
                    if (GlobalSettings.Instance.turnOnCheats || GlobalSettings.Instance.turnOnMyCheats)
                    {
                        PhotonNetwork.playerName = "UC";
                    }
                    else
                    {
                        PhotonNetwork.playerName = GlobalSettings.Instance.playerSettings.playersName;
                    }
                }
            }

            Debug.LogError("PhotonNetwork.playerName: " + PhotonNetwork.playerName);
        }
        else
        {
            // Without GlobalSettings the name is fixed, so every such client shares it.
            PhotonNetwork.playerName = "Editor Player";
        }

        // Asynchronous. On success PUN calls OnConnectedToMaster, which continues in
        // ConnectedToLobby.
        PhotonNetwork.ConnectUsingSettings(GameVersionPUN);
        
        hudMultiplayer.SetStatusText(Utilities.GetTranslation("MULTIPLAYER/CONNECTING", false) + "...");
       
    }

    public void Disconnect()
    {
        Debug.Log("Network Disconnect");
        PhotonNetwork.Disconnect();
    }
    
	/// <summary>
	/// Quitting can also destroy this object, so Disconnect may run twice during one shutdown.
	/// </summary>
	public void OnApplicationQuit()
	{
        Disconnect();
    }

    public void OnDestroy()
    {
        Disconnect();
    }

    public void OnConnectedToMaster()
    {
        ConnectedToLobby();
    }

    /// <summary>
    /// Hides chat, reports the loss in three places, and drops all tournament players. lastRoomName
    /// is kept, so the retry below can rejoin the same room through ConnectedToLobby.
    /// </summary>
    public void OnDisconnectedFromPhoton()
    {
        Debug.Log("OnDisconnectedFromPhoton");

        hudMultiplayer.ShowChat(false);

        HUDManager.Instance.ShowMessage(Utilities.GetTranslation("MULTIPLAYER/CONNECTION_LOST", false), 3.5f);
        multiplayerChat.ShowSystemMessage(Utilities.GetTranslation("MULTIPLAYER/CONNECTION_LOST", false));

        hudMultiplayer.SetStatusText(Utilities.GetTranslation("MULTIPLAYER/CONNECTION_LOST", false));

        if (gameController.isTournament)
        {
            gameController.tournamentManager.RemoveAllPlayers(true);
        }

        // Retries three seconds later. Connect's own guards stop the retry if the client has
        // reconnected in the meantime or the profile check fails.
        LeanTween.delayedCall(3, () =>
        {
            Connect();
        });
    }

    public void OnJoinedRoom()
    {
        ConnectedToGame();
    }

    /// <summary>
    /// PUN passes the error code at index 0 and the message at index 1.
    /// </summary>
    public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        Debug.Log("OnPhotonJoinRoomFailed " + codeAndMsg[0] + " " + codeAndMsg[1]);

        // A failed rejoin of the remembered room. Clearing lastRoomName stops the next lobby
        // connection from trying that room again.
        if (lastRoomName != String.Empty)
        {
            lastRoomName = String.Empty;
            
            if (!gameController.isTournament)
            {
                // Outside tournaments the player falls back to any matching room and is told the
                // previous room is gone.
                JoinRandomGame();

                HUDManager.Instance.ShowMessage(Utilities.GetTranslation("MULTIPLAYER/NO_PREVIOUS_ROOM", false), 5f);
            }
            else
            {
                HUDManager.Instance.ShowMessageWindow(true, Utilities.GetTranslation("MULTIPLAYER/ROOM_NOT_EXIST", false));
            }
        }
        else if (GlobalSettings.Instance && GlobalSettings.Instance.levelsManager.multiRoomName != String.Empty)
        {
            HUDManager.Instance.ShowMessageWindow(true, Utilities.GetTranslation("MULTIPLAYER/ROOM_NOT_EXIST", false));
        }
        else if (GlobalSettings.Instance && GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE && GlobalSettings.Instance.levelsManager.multiPrivateRoom)
        {
            CreateGame();
        }

    }

    /// <summary>
    /// No open room matched the JoinRandomRoom filter, so this client creates one. In tournaments a
    /// notice is shown first.
    /// </summary>
    public void OnPhotonRandomJoinFailed()
    {
        if (gameController.isTournament)
        {
            HUDManager.Instance.ShowMessage(Utilities.GetTranslation("MULTIPLAYER/NO_TOURNAMENT_CREATE", false), 10f);
        }

        CreateGame();
    }

    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        PlayerConnected(player);
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        PlayerDisconnected(player);
    }
    
    public void OnMasterClientSwitched()
    {
        Debug.Log("OnMasterClientSwitched");
    }

    public void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
    {
        UpdateRoomProperties(propertiesThatChanged);
    }

    public void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        UpdatePlayersProperties(playerAndUpdatedProps);
    }

    public void OnReceivedRoomListUpdate()
    {
        ListRooms();
    }

    /// <summary>
    /// Debug listing only. The room list is filled only while the client is inside a lobby.
    /// </summary>
    [Button]
    public void ListRooms()
    {
        RoomInfo[] roomsList = PhotonNetwork.GetRoomList();
        Debug.Log("ListRooms roomsList: " + roomsList.Length + " insideLobby " + PhotonNetwork.insideLobby);
        for (int i=0; i<roomsList.Length;i++)
        {
            Debug.Log("Room " + i + ": " + roomsList[i].name + " " + roomsList[i].maxPlayers);
            Debug.Log(String.Empty + roomsList[i].customProperties.ToStringFull());
        }
    }
    
    /// <summary>
    /// Chooses the first matching case: rejoin lastRoomName; create when this client is the
    /// tournament creator; join the named arcade private room; create a non-arcade private room (or
    /// a private room from gameController when GlobalSettings is absent); join a configured room
    /// name; otherwise join a random room. For example, an arcade private room with an empty arcade
    /// name skips the third and fourth cases. With no configured room name it ends in
    /// JoinRandomGame, whose version filter of 200 keeps it apart from normal rooms.
    /// </summary>
    public void ConnectedToLobby()
    {
        Debug.Log(PhotonNetwork.lobby.Type.ToString() + " insideLobby " + PhotonNetwork.insideLobby);

        Debug.Log("PhotonNetwork.countOfRooms: " + PhotonNetwork.countOfRooms);
        Debug.Log("PhotonNetwork.countOfPlayersOnMaster: " + PhotonNetwork.countOfPlayersOnMaster);
        Debug.Log("PhotonNetwork.countOfPlayersInRooms: " + PhotonNetwork.countOfPlayersInRooms);
        Debug.Log("PhotonNetwork.countOfPlayers: " + PhotonNetwork.countOfPlayers);

        ListRooms();

        HUDManager.Instance.ShowMessageWindow(false, String.Empty);

        // Called on the local player's current hands each time the lobby connection completes.
        gameController.fishingPlayer.currentHands.CheckHasHook();

        // The configured room name comes from the levels manager when GlobalSettings exists,
        // otherwise from gameController.
        string privateRoomName = GlobalSettings.Instance ? GlobalSettings.Instance.levelsManager.multiRoomName : gameController.multiRoomName;

        if (lastRoomName != String.Empty)
        {
            JoinPrivateGame(lastRoomName);
        }
        else if (gameController.isTournament && GlobalSettings.Instance && GlobalSettings.Instance.levelsManager.createTournament)
        {
            CreateGame();
        }
        else if (GlobalSettings.Instance && GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE && GlobalSettings.Instance.levelsManager.multiPrivateRoom && GlobalSettings.Instance.levelsManager.multiRoomNameArcade != String.Empty)
        {
            JoinPrivateGame(GlobalSettings.Instance.levelsManager.multiRoomNameArcade);
        }
        else if (GlobalSettings.Instance && GlobalSettings.Instance.currentPlatform != GlobalSettings.Platform.ARCADE && GlobalSettings.Instance.levelsManager.multiPrivateRoom || !GlobalSettings.Instance && gameController.multiPrivateRoom)
        {
            CreateGame();
        }
        else if (privateRoomName != String.Empty)
        {
            JoinPrivateGame(privateRoomName);
        }
        else
        {
            JoinRandomGame();
        }
    }

    public void ConnectedToGame()
    {
        Debug.Log("OnJoinedRoom " + PhotonNetwork.room.Name);

        // Remembered so that after a dropped connection ConnectedToLobby tries this room again.
        lastRoomName = PhotonNetwork.room.Name;

        // Every stat key is published with a default value first. UpdateMyStats then overwrites
        // them from local data, or leaves the defaults when GlobalSettings is absent.
        ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();

        // Sent as a string, "0" without GlobalSettings. Receivers parse it with Convert.ToUInt64
        // in UpdatePlayersProperties, so it must stay numeric.
        customProperties.Add("steamId", GlobalSettings.Instance ? GlobalSettings.Instance.GetPlatformProfileID().ToString() : "0");

        Debug.Log("steamId " + (GlobalSettings.Instance ? GlobalSettings.Instance.GetPlatformProfileID().ToString() : "0"));

        customProperties.Add("playersLevel", 0);
        customProperties.Add("playersScore", 0);
        customProperties.Add("playersExperience", 0);
        customProperties.Add("totalFishCount", 0);
        customProperties.Add("totalFishWeight", 0);
        // -1 marks "no biggest fish", the same value UpdateMyStats uses when none is recorded.
        customProperties.Add("biggestFishSpecies", -1);
        customProperties.Add("biggestFishWeight", -1);
        customProperties.Add("gameBundleVersion", PygmyMonkey.AdvancedBuilder.AppParameters.Get.buildNumber);

        if (gameController.isTournament)
        {
            // The tournament player is keyed by the Photon actor ID, the same key
            // UpdatePlayersProperties and PlayerDisconnected use to find remote players.
            gameController.fishingPlayer.tournamentPlayer.playerId = PhotonNetwork.player.ID;
            gameController.fishingPlayer.UpdateTournamentPlayerName();

            // Only the master publishes tournament settings. Non-masters apply them in
            // UpdateRoomProperties, which unboxes goalType, finishCondition and goalAmount as int
            // and duration and currentTime as float. The types written here must match those
            // casts, or the unboxing throws.
            if (PhotonNetwork.isMasterClient)
            {
                ExitGames.Client.Photon.Hashtable tournamentProperties = new ExitGames.Client.Photon.Hashtable();

                tournamentProperties.Add("goalType", (int)gameController.tournamentManager.tournamentDefinition.goalType);
                tournamentProperties.Add("finishCondition", (int)gameController.tournamentManager.tournamentDefinition.finishCondition);
                tournamentProperties.Add("goalAmount", (int)gameController.tournamentManager.tournamentDefinition.goalAmount);
                tournamentProperties.Add("currentTime", gameController.tournamentManager.currentTime);
                tournamentProperties.Add("duration", gameController.tournamentManager.tournamentDefinition.duration);

                PhotonNetwork.room.SetCustomProperties(tournamentProperties, null, false);
            }

            // Stored as a float because UpdatePlayersProperties reads it with a (float) cast.
            customProperties.Add("score", 0f);
        }

        PhotonNetwork.player.SetCustomProperties(customProperties, null, false);

        UpdateMyStats();

        if (gameController.isTournament)
        {
            UpdateMyScore();
        }

        // PhotonNetwork.Instantiate needs the client to be in a room, so this can only happen
        // after joining.
        CreateFishingPlayerRemote();


        hudMultiplayer.Reset();
        hudMultiplayer.ShowChat(true);
        hudMultiplayer.SetStatusText(String.Empty);

        multiplayerChat.Initialize();
        multiplayerChat.ShowSystemMessage(PhotonNetwork.playerName + " " + Utilities.GetTranslation("MULTIPLAYER/CONNECTED", false));

        // Players flagged by CheckCrackPhotonPlayer are left out, so the shown count can be lower
        // than room.PlayerCount, which the log line compares.
        int playersCount = 0;
        for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
        {
            if (!GlobalSettings.Instance || !GlobalSettings.Instance.CheckCrackPhotonPlayer(PhotonNetwork.playerList[i]))
            {
                playersCount++;
            }
        }
        multiplayerChat.ShowSystemMessage(Utilities.GetTranslation("MULTIPLAYER/NR_OF_PLAYERS", false) + ": " + playersCount);

        Debug.LogError("MultiPlayers playersCount: " + playersCount + " PhotonNetwork.room.PlayerCount: " + PhotonNetwork.room.PlayerCount);


        // A non-master client takes over the master role when the current master is flagged or its
        // own cheat flag is on.
        if (!PhotonNetwork.isMasterClient && GlobalSettings.Instance)
        {
            if (GlobalSettings.Instance.CheckCrackPhotonPlayer(PhotonNetwork.masterClient) || GlobalSettings.Instance.turnOnMyCheats)
            {
                MakeMeMaster();
            }
        }
    }

    public void CreateGame()
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.isOpen = true;
        // Private rooms are created hidden from the lobby, public ones visible.
        roomOptions.isVisible = GlobalSettings.Instance ? !GlobalSettings.Instance.levelsManager.multiPrivateRoom : !gameController.multiPrivateRoom;
        roomOptions.maxPlayers = gameController.isTournament ? (byte)gameController.tournamentManager.tournamentDefinition.nrOfPlayers : roomMaxPlayers;
        // Only these keys are listed in the lobby, which is what lets JoinRandomRoom's
        // expected-property filter match against them.
        roomOptions.customRoomPropertiesForLobby = new String[] { "map", "mode", "lang", "version" };
        roomOptions.customRoomProperties = GenerateRoomProperties();

        // For example "Anna_4821". The random part is 1000–9998, since the int overload excludes
        // its upper bound.
        string roomName = PhotonNetwork.playerName + "_" + UnityEngine.Random.Range(1000, 9999);

        // Arcade private rooms use the configured arcade name when there is one. With no name, the
        // room is made visible so other players can still find it through random joins.
        if (GlobalSettings.Instance && GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE && GlobalSettings.Instance.levelsManager.multiPrivateRoom)
        {
            if (GlobalSettings.Instance.levelsManager.multiRoomNameArcade != String.Empty)
                roomName = GlobalSettings.Instance.levelsManager.multiRoomNameArcade;
            else
                roomOptions.isVisible = true;
        }

        Debug.Log("CreateGame " + (roomOptions.isVisible ? String.Empty : roomName));

        // Visible rooms pass a null name and get a server-assigned name, so the generated name is
        // only used for hidden rooms.
        if (roomOptions.isVisible)
            PhotonNetwork.CreateRoom(null, roomOptions, null);
        else
            PhotonNetwork.CreateRoom(roomName, roomOptions, null);
    }

    public void JoinRandomGame()
    { 
        Debug.Log("Try JoinRandomGame");
        // Filters on the same properties that CreateGame stores, with 0 meaning any room capacity.
        // If nothing matches, PUN calls OnPhotonRandomJoinFailed, which creates a room.
        PhotonNetwork.JoinRandomRoom(GenerateRoomProperties(), 0);
    }

    public void JoinPrivateGame(string roomName)
    {
        Debug.Log("Try JoinPrivateGame");
        PhotonNetwork.JoinRoom(roomName);
    }

    /// <summary>
    /// Builds the room properties used both when creating a room and as the random-join filter, so
    /// matching rooms share fishery, mode, language setting and version. Language is either the
    /// literal "any" or the current language code; the two never match each other. Version is 1 by
    /// default, 0 for a cracked profile, and 200 for arcade private rooms without a name. The
    /// version key is only added when GlobalSettings exists.
    /// </summary>
    public ExitGames.Client.Photon.Hashtable GenerateRoomProperties()
    {
        ExitGames.Client.Photon.Hashtable customRoomProperties = new ExitGames.Client.Photon.Hashtable();
        customRoomProperties.Add("map", gameController.GetFisheryId());
        customRoomProperties.Add("mode", gameController.isTournament ? 1 : 0);

        bool anyLanguage = GlobalSettings.Instance ? GlobalSettings.Instance.levelsManager.multiAnyLanguage : gameController.multiAnyLanguage;
        customRoomProperties.Add("lang", anyLanguage ? "any" : I2.Loc.LocalizationManager.CurrentLanguageCode);

        int version = 1;
        if (GlobalSettings.Instance)
        {
            version = GlobalSettings.Instance.IsMyProfileCracked() ? 0 : 1;
            if (GlobalSettings.Instance.currentPlatform == GlobalSettings.Platform.ARCADE && GlobalSettings.Instance.levelsManager.multiPrivateRoom)
            {
                if (GlobalSettings.Instance.levelsManager.multiRoomNameArcade == String.Empty)
                    version = 200;
            }
            customRoomProperties.Add("version", version);
        }

        // The log always shows the current language code, even when "any" was stored.
        Debug.Log("GenerateRoomProperties: " + gameController.GetFisheryId() + " " + (gameController.isTournament ? 1 : 0) + " " + I2.Loc.LocalizationManager.CurrentLanguageCode + " version " + version);

        return customRoomProperties;
    }

    [Button]
    public void MakeMeMaster()
    {
        // Does nothing if this client is already the master.
        if (!PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.SetMasterClient(PhotonNetwork.player);
        }
    }

    [Button]
    public void DisconnectCrackPlayers()
    { 
        // Photon only lets the master client close other players' connections, hence the master
        // check.
        if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
        {
            for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
            {
                if (GlobalSettings.Instance && GlobalSettings.Instance.CheckCrackPhotonPlayer(PhotonNetwork.playerList[i]))
                {
                    PhotonNetwork.CloseConnection(PhotonNetwork.playerList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Flagged players are ignored entirely. For everyone else, the master resends the tournament
    /// clock and weather and repeats the start RPC if the tournament is running, so the newcomer
    /// catches up. Every client also republishes its score and avatar state.
    /// </summary>
    public void PlayerConnected(PhotonPlayer player)
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.CheckCrackPhotonPlayer(player))
        {

        }
        else
        {
            if (PhotonNetwork.isMasterClient)
            {
                UpdateMyTime();
                UpdateWeather();
                // The RPC goes to all other clients, so players already in the room get
                // TournamentStarted again each time someone joins a running tournament.
                if (gameController.tournamentManager.tournamentStarted) StartTournament();
            }

            if (gameController.isTournament)
                UpdateMyScore();

            if (fishingPlayerRemote)
            {
                fishingPlayerRemote.StateChanged();
                // Reapplies the avatar's current visibility so it also reaches the newly joined
                // player.
                fishingPlayerRemote.SetVisible(fishingPlayerRemote.isVisible);
            }

            multiplayerChat.ShowSystemMessage(player.NickName + " " + Utilities.GetTranslation("MULTIPLAYER/CONNECTED", false));
        }

    }
    public void PlayerDisconnected(PhotonPlayer player)
    {
        if (GlobalSettings.Instance && GlobalSettings.Instance.CheckCrackPhotonPlayer(player))
        {

        }
        else
        {
            if (gameController.isTournament)
                gameController.tournamentManager.RemovePlayer(player.ID);

            multiplayerChat.ShowSystemMessage(player.NickName + " " + Utilities.GetTranslation("MULTIPLAYER/DISCONNECTED", false));
        }
    }

    public void UpdateRoomProperties(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
    {
        // The master is the source of these settings, so only non-masters in an active tournament
        // apply them. Each key is copied only when present, then UpdateMultiplayerSettings runs
        // whichever keys arrived.
        if (gameController.isTournament && gameController.tournamentManager.tournamentActive && !PhotonNetwork.isMasterClient)
        {
            if (propertiesThatChanged.ContainsKey("goalType"))
            {
                gameController.tournamentManager.tournamentDefinition.goalType = (TournamentManager.TournamentDefinition.GoalType)propertiesThatChanged["goalType"];
            }

            if (propertiesThatChanged.ContainsKey("finishCondition"))
            {
                gameController.tournamentManager.tournamentDefinition.finishCondition = (TournamentManager.TournamentDefinition.FinishCondition)propertiesThatChanged["finishCondition"];
            }

            if (propertiesThatChanged.ContainsKey("goalAmount"))
            {
                gameController.tournamentManager.tournamentDefinition.goalAmount = (int)propertiesThatChanged["goalAmount"];
            }

            if (propertiesThatChanged.ContainsKey("duration"))
            {
                gameController.tournamentManager.tournamentDefinition.duration = (float)propertiesThatChanged["duration"];
            }

            if (propertiesThatChanged.ContainsKey("currentTime"))
            {
                gameController.tournamentManager.currentTime = (float)propertiesThatChanged["currentTime"];
            }

            gameController.tournamentManager.UpdateMultiplayerSettings();
        }
    }

    public void UpdatePlayersProperties(object[] playerAndUpdatedProps)
    {
        // PUN passes the player at index 0 and the changed properties at index 1.
        PhotonPlayer player = playerAndUpdatedProps[0] as PhotonPlayer;
        ExitGames.Client.Photon.Hashtable propertiesThatChanged = playerAndUpdatedProps[1] as ExitGames.Client.Photon.Hashtable;

        if (GlobalSettings.Instance && GlobalSettings.Instance.CheckCrackPhotonPlayer(player))
        {
            return;
        }

        Debug.Log("Property changed Player " + player.NickName + " score: " + (propertiesThatChanged.ContainsKey("score") ? ((float)propertiesThatChanged["score"]).ToString() : String.Empty));

        if (gameController.isTournament && gameController.tournamentManager.tournamentActive)
        {
            // Only remote players are handled here. A remote player seen for the first time is
            // added before its score is applied, so GetPlayer below does not return null.
            if (player.ID != PhotonNetwork.player.ID)
            {
                if (gameController.tournamentManager.GetPlayer(player.ID) == null)
                {
                    gameController.tournamentManager.AddNetworkPlayer(player, true);
                }

                if (propertiesThatChanged.ContainsKey("score"))
                {
                    // The score is interpreted using the local tournament's current goal type.
                    gameController.tournamentManager.GetPlayer(player.ID).SetScore(gameController.tournamentManager.tournamentDefinition.goalType, (float)propertiesThatChanged["score"]);
                }

                gameController.tournamentManager.SortPlayers();

                gameController.tournamentManager.hudTournament.UpdatePlayerWidgets();

                // Only the master decides when the tournament ends, after the new score is sorted
                // in.
                if (PhotonNetwork.isMasterClient && gameController.tournamentManager.CheckFinishCondition())
                {
                    gameController.tournamentManager.FinishTournament();
                }
            }
        }

        // UpdateMyStats and UpdateMyScore republish the whole property table, steamId included, so
        // this request runs again on each such update, not only on join.
        if (propertiesThatChanged.ContainsKey("steamId"))
        {
            if (SteamStatsManager.Instance)
            {
                Debug.Log("steamId " + Convert.ToUInt64(propertiesThatChanged["steamId"]));
                SteamStatsManager.SteamUser user = SteamStatsManager.Instance.CreatePlatformUser(Convert.ToUInt64(propertiesThatChanged["steamId"]));

                SteamStatsManager.Instance.RequestUserStats(user);
                SteamStatsManager.Instance.RequestUserInformation(user, false);
            }
        }
    }

    /// <summary>
    /// If the integrity check fails, level is published as 1 and the other stats as 0. Weights are
    /// scaled by 1000 and rounded to whole numbers, so 2.3456 becomes 2346.
    /// </summary>
    public void UpdateMyStats()
    {
        GlobalSettings globalSettings = GlobalSettings.Instance;

        if (!globalSettings)
            return;

        bool integrityTest = globalSettings.playerSettings.CheckMyStatsIntegrity();

        PhotonNetwork.player.customProperties["playersLevel"] = globalSettings && integrityTest ? (int)globalSettings.playerSettings.playersLevel : 1;
        PhotonNetwork.player.customProperties["playersScore"] = globalSettings && integrityTest ? (int)globalSettings.playerSettings.playersScore : 0;
        PhotonNetwork.player.customProperties["playersExperience"] = globalSettings && integrityTest ? (int)globalSettings.playerSettings.playersExperience : 0;
        PhotonNetwork.player.customProperties["totalFishCount"] = globalSettings && integrityTest ? globalSettings.fishManager.GetTotalFishCount() : 0;
        PhotonNetwork.player.customProperties["totalFishWeight"] = globalSettings && integrityTest ? Mathf.RoundToInt(globalSettings.fishManager.GetTotalFishWeight() * 1000) : 0;

        FishManager.FishDefinition biggestFish = null;

        if (globalSettings)
            biggestFish = globalSettings.fishManager.GetBiggestFishDefinition();

        if (biggestFish == null)
        {
            PhotonNetwork.player.customProperties["biggestFishSpecies"] = -1;
            PhotonNetwork.player.customProperties["biggestFishWeight"] = -1;
        }
        else
        {
            PhotonNetwork.player.customProperties["biggestFishSpecies"] = (int)biggestFish.species;
            PhotonNetwork.player.customProperties["biggestFishWeight"] = Mathf.RoundToInt(biggestFish.weight * 1000);
        }

        // Sends the whole cached table, not just the changed keys, so every receiver sees steamId
        // and all stats again.
        PhotonNetwork.player.SetCustomProperties(PhotonNetwork.player.customProperties, null, false);
    }

    /// <summary>
    /// Expects GetMyPlayer to return the local tournament player, which ConnectedToGame sets up by
    /// assigning its playerId.
    /// </summary>
    public void UpdateMyScore()
    {
        TournamentPlayer tournamentPlayer = gameController.tournamentManager.GetMyPlayer();
        PhotonNetwork.player.customProperties["score"] = tournamentPlayer.GetScore();
        PhotonNetwork.player.SetCustomProperties(PhotonNetwork.player.customProperties, null, false);
    }

    /// <summary>
    /// Master-only. Non-masters receive the value in UpdateRoomProperties and overwrite their own
    /// clock with it.
    /// </summary>
    public void UpdateMyTime()
    {
        if (gameController.isTournament && gameController.tournamentManager.tournamentActive && PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.room.customProperties["currentTime"] = gameController.tournamentManager.currentTime;
            PhotonNetwork.room.SetCustomProperties(PhotonNetwork.room.customProperties, null, false);
            Debug.Log("UPDATE NETWORK TIME");
        }
    }
    
    /// <summary>
    /// Debug logging of every player's ID, nickname and steamId property.
    /// </summary>
    public void GetPlayersList()
    {
        for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
        {
            Debug.Log("OnlinePlayer " + PhotonNetwork.playerList[i].ID + " " + PhotonNetwork.playerList[i].NickName + " " + (PhotonNetwork.playerList[i].CustomProperties.ContainsKey("steamId") ? PhotonNetwork.playerList[i].CustomProperties["steamId"] : string.Empty));
            Debug.Log("SteamId test: " + GlobalSettings.Instance.GetPlatformProfileID());
        }
    }

    /// <summary>
    /// The master starts its own tournament first, then tells the other clients through the
    /// TournamentStarted RPC.
    /// </summary>
    public void StartTournament()
    {
        if (gameController.isTournament && PhotonNetwork.isMasterClient)
        {
            gameController.tournamentManager.StartTournament();

            photonView.RPC("TournamentStarted", PhotonTargets.Others, new object[] { });
        }
    }

    [PunRPC]
    public void TournamentStarted()
    {
        if (gameController.isTournament)
        {
            gameController.tournamentManager.StartTournament();
            Debug.Log("[PunRPC] TournamentStarted");
        }
    }

    /// <summary>
    /// Packs the ranking as a flat array of (playerId, score) pairs in sorted order. For example,
    /// player 3 with 12.5 and player 1 with 8 gives {3, 12.5, 1, 8}. IDs travel as floats, which is
    /// exact for integers up to 16,777,216. Closing the room afterwards stops new players from
    /// joining.
    /// </summary>
    public void FinishTournament()
    {
        if (gameController.isTournament && PhotonNetwork.isMasterClient)
        {
            float[] sortedPlayers = new float[gameController.tournamentManager.sortedPlayers.Count * 2];
            for (int i = 0; i < gameController.tournamentManager.sortedPlayers.Count ; i++)
            {
                sortedPlayers[i * 2] = gameController.tournamentManager.sortedPlayers[i].playerId;
                sortedPlayers[i * 2 + 1] = gameController.tournamentManager.sortedPlayers[i].GetScore();
            }

            photonView.RPC("TournamentFinished", PhotonTargets.Others, new object[] { sortedPlayers });
            PhotonNetwork.room.open = false;
        }
    }

    [PunRPC]
    public void TournamentFinished(float[] sendTable)
    {
        // Ignored when no tournament is active on this client.
        if (!gameController.tournamentManager.tournamentActive)
        {
            return;
        }

        gameController.tournamentManager.FinalSortPlayers(sendTable);
        gameController.tournamentManager.FinishTournament();
        Debug.Log("[PunRPC] TournamentFinished");
    }

    public void UpdateWeather()
    {
        if (gameController.isTournament && gameController.tournamentManager.tournamentActive && PhotonNetwork.isMasterClient)
        {
            // Argument order and types must match the WeatherUpdated parameters exactly, because
            // PUN matches RPCs by signature. dayLength is always sent as 0 and isWinter as false.
            photonView.RPC("WeatherUpdated", PhotonTargets.Others, new object[] {
                gameController.azureSkyController.TIME_of_DAY,
                gameController.weatherLevelManager.GetCloudiness(),
                gameController.weatherLevelManager.temperatureType,
                gameController.weatherLevelManager.GetPressure(),
                0f,
                gameController.weatherLevelManager.precipitation,
                gameController.weatherLevelManager.windStrength,
                false});
        }
    }

    [PunRPC]
    public void WeatherUpdated(float hour, float clouds, int temperatureType, int pressure, float dayLength, float precipitation, float windStrength, bool isWinter, PhotonMessageInfo info)
    {
        if (gameController.weatherLevelManager)
        {
            gameController.weatherLevelManager.SetHour(hour);
            gameController.weatherLevelManager.SetCloudiness(clouds);
            gameController.weatherLevelManager.temperatureType = temperatureType;
            gameController.weatherLevelManager.pressure = Mathf.RoundToInt(pressure);
            gameController.weatherLevelManager.SetPrecipitation(precipitation);
            gameController.weatherLevelManager.SetWindStrength(windStrength);

            // Runs after all fields are set, so the weather update and the probe rendering both
            // see the complete new state.
            gameController.weatherLevelManager.UpdateWeather(false);
            gameController.RenderAllProbes();
        }

        Debug.Log("MULTI WeatherUpdated");
    }

    public void CreateFishingPlayerRemote()
    { 
        // PUN loads the prefab by this name from a Resources folder and spawns it for every client
        // in the room. The result is linked both ways with the local fishing player.
        fishingPlayerRemote = (PhotonNetwork.Instantiate("FishingPlayerRemote", Vector3.zero, Quaternion.identity, 0)).GetComponent<FishingPlayerRemote>();
        fishingPlayerRemote.fishingPlayer = gameController.fishingPlayer;
        gameController.fishingPlayer.fishingPlayerRemote = fishingPlayerRemote;
        fishingPlayerRemote.SetVisible(true);
    }

    public void ShowAvatars(bool show)
    {
    }

    public void RefreshRemotePlayerSteamStats(ulong platformIdLong, bool onlyAvatar = false)
    {
        // GetComponentsInChildren skips inactive objects by default. Only the first avatar with a
        // matching platform ID is refreshed.
        FishingPlayerRemote[] fprs = remotePlayersParent.GetComponentsInChildren<FishingPlayerRemote>();
        for (int fpr = 0; fpr < fprs.Length; fpr++)
        {
            if (fprs[fpr].platformIdLong == platformIdLong)
            {
                if (onlyAvatar)
                    fprs[fpr].RefreshAvatar();
                else
                    fprs[fpr].RefreshSteamUser();
                return;
            }
        }
    }

    /// <summary>
    /// Returns the Steam user of the first active remote avatar with this platform ID, or null when
    /// none matches.
    /// </summary>
    public SteamStatsManager.SteamUser FindUserWithId(ulong platformId)
    {
        FishingPlayerRemote[] fprs = remotePlayersParent.GetComponentsInChildren<FishingPlayerRemote>();
        for (int fpr = 0; fpr < fprs.Length; fpr++)
        {
            if (fprs[fpr].platformIdLong == platformId)
            {
                return fprs[fpr].steamUser;
            }
        }

        return null;
    }

    public void SendMultiInvite()
    {
    }

    /// <summary>
    /// Calling this again with the same name and flag changes nothing. An unmute of a name that was
    /// not muted is also a no-op.
    /// </summary>
    public void MutePlayer(string playerName, bool mute)
    {
        Debug.Log("MutePlayer " + playerName + " " + mute);

        if (mute && !mutedPlayers.Contains(playerName))
        {
            mutedPlayers.Add(playerName);
        }
        else if (!mute && mutedPlayers.Contains(playerName))
        {
            mutedPlayers.Remove(playerName);
        }
    }

    public bool IsPlayerMuted(string playerName)
    {
        return mutedPlayers.Contains(playerName);
    }
}
