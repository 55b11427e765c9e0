// Stand-in for PUN classic's value types: PhotonTargets, ClientState, LobbyType, TypedLobby, RoomOptions, RoomInfo, Room, PhotonMessageInfo, PunRPC.
using System;
using ExitGames.Client.Photon;

public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered,
    AllViaServer,
    AllBufferedViaServer
}

public enum ClientState
{
    Uninitialized,
    PeerCreated,
    ConnectingToMasterserver,
    ConnectedToMaster,
    JoinedLobby,
    Joined,
    Disconnecting,
    Disconnected
}

public enum LobbyType : byte
{
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3
}

public class TypedLobby
{
    public LobbyType Type = LobbyType.Default;
}

public class RoomOptions
{
    public bool isVisible = true;
    public bool isOpen = true;
    public byte maxPlayers;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby = new string[0];
}

public class RoomInfo
{
    protected Hashtable customPropertiesField = new Hashtable();

    public string Name { get; protected set; }
    public string name { get { return Name; } }
    public byte maxPlayers { get; protected set; }
    public Hashtable customProperties { get { return customPropertiesField; } }
}

public class Room : RoomInfo
{
    public bool open { get; set; } = true;
    public int PlayerCount { get; protected set; }

    // Merges the given values into the room's properties; a null value removes the key.
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        // The values apply at once here, and expectedValues is ignored.
        PhotonPlayer.Merge(customPropertiesField, propertiesToSet);
    }
}

/// <summary>
/// This is empty here, while PUN's version carries the sender and the send time.
/// </summary>
public struct PhotonMessageInfo
{
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}
