// Stand-in for PUN classic's PhotonNetwork: a game server that cannot be reached; only the local player exists, and it is master only in offline mode.
using UnityEngine;
using ExitGames.Client.Photon;

public static class PhotonNetwork
{
    private static readonly PhotonPlayer localPlayer = new PhotonPlayer(true, 1, string.Empty);

    public static bool offlineMode { get; set; }
    /// <summary>
    /// This is false even in offline mode, where PUN reports true.
    /// </summary>
    public static bool connected { get { return false; } }
    public static bool connectedAndReady { get { return false; } }
    public static bool insideLobby { get { return false; } }
    public static ClientState connectionStateDetailed { get { return ClientState.Disconnected; } }
    public static TypedLobby lobby { get; set; } = new TypedLobby();

    public static PhotonPlayer player { get { return localPlayer; } }
    public static string playerName { get { return localPlayer.NickName; } set { localPlayer.NickName = value; } }
    public static PhotonPlayer[] playerList { get { return new PhotonPlayer[] { localPlayer }; } }
    public static bool isMasterClient { get { return offlineMode; } }
    public static PhotonPlayer masterClient { get { return offlineMode ? localPlayer : null; } }
    public static Room room { get { return null; } }

    public static int countOfRooms { get { return 0; } }
    public static int countOfPlayersOnMaster { get { return 0; } }
    public static int countOfPlayersInRooms { get { return 0; } }
    public static int countOfPlayers { get { return 0; } }

    public static bool ConnectUsingSettings(string gameVersion) { return false; }
    public static void Disconnect() { }
    public static bool SendOutgoingCommands() { return false; }
    public static RoomInfo[] GetRoomList() { return new RoomInfo[0]; }
    /// <summary>
    /// This fails even in offline mode, where PUN creates a local room.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) { return false; }
    public static bool JoinRoom(string roomName) { return false; }
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers) { return false; }
    public static bool SetMasterClient(PhotonPlayer masterClientPlayer) { return false; }
    public static bool CloseConnection(PhotonPlayer kickPlayer) { return false; }

    // Network objects come from Resources prefabs, which do not exist headless.
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) { return null; }
}
