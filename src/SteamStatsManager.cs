using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class SteamStatsManager : MonoBehaviour {
	[System.Serializable]
	public class SteamUser{
		public ulong platformProfileID;
		public string friendName = string.Empty;
		public UserState userState;
		public Texture2D avatarSmall;
		public Texture2D avatarMedium;
		public Texture2D avatarLarge;
		public Steamworks.CSteamID steamId;

		[Space(10)]
		public int score = 0;
		public int level = 1;
		public int experience = 0;
		public int totalFishCount = 0;
		public int totalFishWeight = 0;
		public int biggestFishSpecies = -1;
		public int biggestFishWeight = -1;

		[Space(10)]
		public ObscuredInt tournamentTrophyGold = 0;
		public ObscuredInt tournamentTrophySilver = 0;
		public ObscuredInt tournamentTrophyBronze = 0;

		[Space(10)]
		public ObscuredInt tournamentTotalFishCount = 0;
		public ObscuredInt tournamentTotalFishWeight = 0;
		public ObscuredInt tournamentBiggestFishSpecies = -1;
		public ObscuredInt tournamentBiggestFishWeight = -1;
		public ObscuredInt tournamentCanGatherReward = 0;

		private void OnDestroy() {

		}
	}

	public enum UserState
	{
		OFFLINE,BUSY,ONLINE
	}

	public int testInviteLevel;
	public int testInviteTournament;

	public SteamUser mySteamUser = new SteamUser();
	public List<SteamUser> friendsList = new List<SteamUser>();
	public List<Color> stateColors = new List<Color>();

	public string inviteTestMsg = string.Empty;
	public string testInviteRoom = string.Empty;

	private static SteamStatsManager instance = null;
	public static SteamStatsManager Instance{get{ return instance; } }

	public PlayersGUI playersGUI;

	protected Steamworks.Callback<Steamworks.UserStatsReceived_t> onUserStatsReceived_t;
	protected Steamworks.CallResult<Steamworks.UserStatsReceived_t> onUserStatsReceivedResult_t;

	protected Steamworks.Callback<Steamworks.GameRichPresenceJoinRequested_t> onGameRichPresenceJoinRequested_t;

	private SteamStatsManager () { }

	void Awake() {
		// SinglteTon
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);

			if (SteamManager.Initialized) {
				Steamworks.SteamUserStats.RequestCurrentStats();
			}
		} else {
			Destroy(gameObject);
		}
	}

	private void OnEnable() {
		if (SteamManager.Initialized) {
			onUserStatsReceived_t = Steamworks.Callback<Steamworks.UserStatsReceived_t>.Create(OnUserStatsReceived);
			onUserStatsReceivedResult_t = Steamworks.CallResult<Steamworks.UserStatsReceived_t>.Create(OnUserStatsReceivedResult);
			onGameRichPresenceJoinRequested_t = Steamworks.Callback<Steamworks.GameRichPresenceJoinRequested_t>.Create(OnGameRichPresenceJoinRequested);
		}
	}

	private void OnDisable() {
		if (onUserStatsReceived_t != null) {
			onUserStatsReceived_t.Dispose();
		}
		if (onUserStatsReceivedResult_t != null) {
			onUserStatsReceivedResult_t.Dispose();
		}
		if (onGameRichPresenceJoinRequested_t != null) {
			onGameRichPresenceJoinRequested_t.Dispose();
		}
	}

	private void Start() {
		if (SteamManager.Initialized) {
			Steamworks.SteamUserStats.RequestCurrentStats();
		}

		playersGUI = MenuManager.Instance.GetComponentInChildren<PlayersGUI>(true);

		InitializePlatformPlayer();
	}

	public void InitializePlatformPlayer(){
		mySteamUser = CreatePlatformUser (GlobalSettings.Instance.GetPlatformProfileID ());
		mySteamUser.friendName = GlobalSettings.Instance.GetPlatformProfileName ();
	}

	public SteamUser GetMySteamUser(){
		if (mySteamUser != null && mySteamUser.friendName == string.Empty) {
			return null;
		}
		return mySteamUser;
	}
	[BitStrap.Button]
	public void StoreStats() {
		GlobalSettings gs = GlobalSettings.Instance;
		if (SteamManager.Initialized) {
			Steamworks.SteamUserStats.SetStat ("SCORE", (int)gs.playerSettings.playersScore);
			Steamworks.SteamUserStats.SetStat ("LEVEL", (int)gs.playerSettings.playersLevel);
			Steamworks.SteamUserStats.SetStat ("EXPERIENCE", (int)gs.playerSettings.playersExperience);
			Steamworks.SteamUserStats.SetStat ("TOTAL_FISH_COUNT", gs.fishManager.GetTotalFishCount());
			Steamworks.SteamUserStats.SetStat ("TOTAL_FISH_WEIGHT", Mathf.RoundToInt(gs.fishManager.GetTotalFishWeight()*1000));

			FishManager.FishDefinition biggestFishDef = gs.fishManager.GetBiggestFishDefinition ();
			if (biggestFishDef == null) {
				Steamworks.SteamUserStats.SetStat ("BIGGEST_FISH_SPECIES", -1);
				Steamworks.SteamUserStats.SetStat ("BIGGEST_FISH_WEIGHT", -1);
			} else {
				Steamworks.SteamUserStats.SetStat ("BIGGEST_FISH_SPECIES", (int)biggestFishDef.species);
				Steamworks.SteamUserStats.SetStat ("BIGGEST_FISH_WEIGHT", Mathf.RoundToInt(biggestFishDef.weight * 1000));
			}
			Steamworks.SteamUserStats.SetStat ("TOURNAMENT_TROPHY_GOLD", (int)mySteamUser.tournamentTrophyGold);
			Steamworks.SteamUserStats.SetStat ("TOURNAMENT_TROPHY_SILVER", (int)mySteamUser.tournamentTrophySilver);
			Steamworks.SteamUserStats.SetStat ("TOURNAMENT_TROPHY_BRONZE", (int)mySteamUser.tournamentTrophyBronze);

			Steamworks.SteamUserStats.SetStat ("TOURNAMENT_TOTAL_FISH_COUNT", (int)mySteamUser.tournamentTotalFishCount);
			Steamworks.SteamUserStats.SetStat ("TOURNAMENT_TOTAL_FISH_WEIGHT", (int)mySteamUser.tournamentTotalFishWeight);
			Steamworks.SteamUserStats.SetStat ("TOURNAMENT_BIGGEST_FISH_SPECIES", (int)mySteamUser.tournamentBiggestFishSpecies);
			Steamworks.SteamUserStats.SetStat ("TOURNAMENT_BIGGEST_FISH_WEIGHT", (int)mySteamUser.tournamentBiggestFishWeight);
			Steamworks.SteamUserStats.SetStat ("TOURNAMENT_CAN_GATHER_REWARD", (int)mySteamUser.tournamentCanGatherReward);

			Steamworks.SteamUserStats.StoreStats ();
		}
	}

	public void ResetTournamentStats () {
		mySteamUser.tournamentTotalFishCount = 0;
		mySteamUser.tournamentTotalFishWeight = 0;
		mySteamUser.tournamentBiggestFishSpecies = -1;
		mySteamUser.tournamentBiggestFishWeight = -1;
		Debug.Log ("ResetTournamentStats");

		StoreStats ();
	}

	public void RequestUserInformation(SteamUser steamUser, bool nameOnly){
		if (SteamManager.Initialized) {
			Steamworks.SteamFriends.RequestUserInformation (steamUser.steamId, nameOnly);
		}
	}

	public void RequestUserStats(SteamUser steamUser){
		if (SteamManager.Initialized) {
			Debug.Log("RequestUserStats "+steamUser.platformProfileID);
			Steamworks.SteamAPICall_t hSteamAPICall = Steamworks.SteamUserStats.RequestUserStats(steamUser.steamId);
			onUserStatsReceivedResult_t.Set(hSteamAPICall);
		}
	}

	private void OnUserStatsReceived(Steamworks.UserStatsReceived_t pCallback) {
		Debug.Log ("["+1101+" - UserStatsReceived] - " + pCallback.m_nGameID + " -- " + pCallback.m_eResult + " -- " + pCallback.m_steamIDUser);

		if (MultiplayerManager.Instance) {
			MultiplayerManager.Instance.RefreshRemotePlayerSteamStats (pCallback.m_steamIDUser.m_SteamID, false);
		}
	}

	private void OnUserStatsReceivedResult(Steamworks.UserStatsReceived_t pCallback, bool bIOFailure) {
		Debug.Log ("["+ 1101 +" - UserStatsReceivedResult] - " + pCallback.m_nGameID + " -- " + pCallback.m_eResult + " -- " + pCallback.m_steamIDUser);
	}

	public SteamUser CreatePlatformUser (ulong platformProfileId){
		Debug.Log ("CreatePlatformUser: " + platformProfileId);
		SteamUser platformUser = new SteamUser ();
#if UNITY_STANDALONE
		platformUser.platformProfileID = platformProfileId;
		if (SteamManager.Initialized) {
			platformUser.steamId = new Steamworks.CSteamID(platformProfileId);
			platformUser.friendName = Steamworks.SteamFriends.GetFriendPersonaName (platformUser.steamId);

			if (Steamworks.SteamFriends.GetFriendRelationship (platformUser.steamId)
			    == Steamworks.EFriendRelationship.k_EFriendRelationshipFriend) {
				platformUser.userState = GetUserStateSteam (Steamworks.SteamFriends.GetFriendPersonaState (platformUser.steamId));
			} else {
				platformUser.userState = UserState.ONLINE;
			}

			platformUser.avatarSmall = SteamUtilsTest.GetSteamImageAsTexture2D (Steamworks.SteamFriends.GetSmallFriendAvatar (platformUser.steamId));
			platformUser.avatarMedium = SteamUtilsTest.GetSteamImageAsTexture2D (Steamworks.SteamFriends.GetMediumFriendAvatar (platformUser.steamId));
			platformUser.avatarLarge = SteamUtilsTest.GetSteamImageAsTexture2D (Steamworks.SteamFriends.GetLargeFriendAvatar (platformUser.steamId));

			bool result = false;
			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "SCORE", out platformUser.score);
			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "LEVEL", out platformUser.level);
			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "EXPERIENCE", out platformUser.experience);
			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "TOTAL_FISH_COUNT", out platformUser.totalFishCount);
			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "TOTAL_FISH_WEIGHT", out platformUser.totalFishWeight);
			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "BIGGEST_FISH_SPECIES", out platformUser.biggestFishSpecies);
			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "BIGGEST_FISH_WEIGHT", out platformUser.biggestFishWeight);

			int statValue = 0;

			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "TOURNAMENT_TOTAL_FISH_COUNT", out statValue);
			platformUser.tournamentTotalFishCount = statValue;
			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "TOURNAMENT_TOTAL_FISH_WEIGHT", out statValue);
			platformUser.tournamentTotalFishWeight = statValue;
			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "TOURNAMENT_BIGGEST_FISH_SPECIES", out statValue);
			platformUser.tournamentBiggestFishSpecies = statValue;
			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "TOURNAMENT_BIGGEST_FISH_WEIGHT", out statValue);
			platformUser.tournamentBiggestFishWeight = statValue;

			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "TOURNAMENT_CAN_GATHER_REWARD", out statValue);
			platformUser.tournamentCanGatherReward = statValue;

			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "TOURNAMENT_TROPHY_GOLD", out statValue);
			platformUser.tournamentTrophyGold = statValue;
			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "TOURNAMENT_TROPHY_SILVER", out statValue);
			platformUser.tournamentTrophySilver = statValue;
			result = Steamworks.SteamUserStats.GetUserStat(platformUser.steamId, "TOURNAMENT_TROPHY_BRONZE", out statValue);
			platformUser.tournamentTrophyBronze = statValue;
		}
#endif

		return platformUser;
	}

	public SteamUser FindUserWithId(ulong platformId) {
		if (platformId == mySteamUser.platformProfileID) {
			return mySteamUser;
		}
		for (int i = 0; i < friendsList.Count; i++) {
			if (friendsList [i].platformProfileID == platformId) {
				return friendsList [i];
			}
		}
		if (MultiplayerManager.Instance) {
			return MultiplayerManager.Instance.FindUserWithId (platformId);
		}
		Debug.LogError ("FindUserWithId == null " + platformId);
		return null;
	}

	public void UpdateFriendsList (){
		friendsList.Clear ();

		if (SteamManager.Initialized) {
			int friendCount = Steamworks.SteamFriends.GetFriendCount(Steamworks.EFriendFlags.k_EFriendFlagImmediate);
			Debug.Log("UpdateFriendsList "+friendCount+" Friends.");
			for (int i = 0; i < friendCount; ++i)
			{
				Steamworks.CSteamID steamIDFriend = Steamworks.SteamFriends.GetFriendByIndex(i, Steamworks.EFriendFlags.k_EFriendFlagImmediate);

				SteamUser platformUser = SteamStatsManager.Instance.CreatePlatformUser (steamIDFriend.m_SteamID);
				RequestUserStats (platformUser);

				friendsList.Add (platformUser);
			}
		}
	}

	public bool IsUserAFriend (SteamUser steamUser) {
		if (SteamManager.Initialized) {
			return (Steamworks.SteamFriends.GetFriendRelationship (steamUser.steamId)
				== Steamworks.EFriendRelationship.k_EFriendRelationshipFriend);
		}
		return false;
	}

	public void ShowSteamUser (SteamUser steamUser){
		if (SteamManager.Initialized) {
			Steamworks.SteamFriends.ActivateGameOverlayToUser("steamid", steamUser.steamId);

			Steamworks.FriendGameInfo_t friendGameInfo;
			friendGameInfo = new Steamworks.FriendGameInfo_t();
			Steamworks.SteamFriends.GetFriendGamePlayed(steamUser.steamId,out friendGameInfo);

			Debug.Log("friendGameInfo "+friendGameInfo.m_gameID+" "+friendGameInfo.m_steamIDLobby+" "+friendGameInfo.m_unGameIP+" "+friendGameInfo.m_usGamePort+" "+friendGameInfo.m_usQueryPort);

			Steamworks.EFriendRelationship friendRelationship = Steamworks.SteamFriends.GetFriendRelationship(steamUser.steamId);
			Debug.Log("friendRelationship "+friendRelationship.ToString());

			Steamworks.SteamFriends.RequestFriendRichPresence(steamUser.steamId);
		}
	}

	public void AddFriend (SteamUser steamUser) {
		if (SteamManager.Initialized) {
			Steamworks.SteamFriends.ActivateGameOverlayToUser("friendadd", steamUser.steamId);
		}
	}

	public void InviteFriend (SteamUser steamUser) {

		if (PhotonNetwork.room == null) {
			return;
		}

		string message = string.Empty;
		//FisheryId separator tournamentState separator Room
		message += GameController.Instance.GetFisheryId( );
		message += "#";
		message += GameController.Instance.isTournament ? "1" : "0";
		message += "@";
		message += PhotonNetwork.room.Name;

		if (SteamManager.Initialized) {
			bool success = Steamworks.SteamFriends.InviteUserToGame(steamUser.steamId, message);
			Debug.Log("InviteFriend "+Steamworks.SteamFriends.GetFriendPersonaName(steamUser.steamId)+" "+message);
		}
	}

	public void OnGameRichPresenceJoinRequested(Steamworks.GameRichPresenceJoinRequested_t pCallback) {
		Debug.Log("OnGameRichPresenceJoinRequested " + Steamworks.SteamFriends.GetFriendPersonaName(pCallback.m_steamIDFriend) +" -- "+pCallback.m_rgchConnect);

		ProcessInviteMessage (pCallback.m_rgchConnect);
	}

	public void ProcessInviteMessage (string message){
		string inviteMessage = message;

		//FisheryId separatorFishery tournamentState separatorGameType Room
		int separatorFishery = inviteMessage.IndexOf ("#"); 
		if (separatorFishery == -1) {
			Debug.LogError ("InviteMsgSeparatorTest no separatorFishery");
			return;
		}
		string fisheryId = inviteMessage.Substring (0, separatorFishery);
		if (fisheryId.Length <= 0) {
			Debug.LogError ("InviteMsgSeparatorTest no fisheryId");
			return;
		}

		int separatorGameType = inviteMessage.IndexOf ("@");
		string tournamentState = "0";
		if (separatorGameType == -1) {
			Debug.LogError ("InviteMsgSeparatorTest no separatorGameType");
		} else {
			tournamentState = inviteMessage.Substring (separatorGameType - 1, 1);
			separatorFishery = separatorGameType;
		}

		string roomName = inviteMessage.Substring (separatorFishery + 1, inviteMessage.Length - separatorFishery - 1);
		if (roomName.Length <= 0) {
			Debug.LogError ("InviteMsgSeparatorTest no roomName");
			return;
		}

		//Ok we are ready to load the level here!
		if (Application.isPlaying) {
			MenuManager.Instance.LoadInviteFishery (int.Parse (fisheryId), int.Parse (tournamentState), roomName);
		}
		Debug.Log ("fisheryId: " + int.Parse (fisheryId) + " isTournament: " + int.Parse (tournamentState) + " roomName: " + roomName);
	}

	[BitStrap.Button]
	public void InviteMsgSeparatorTest () {
		ProcessInviteMessage (inviteTestMsg);
	}
	
	[BitStrap.Button]
	public void TestInvite(){
		MenuManager.Instance.LoadInviteFishery (testInviteLevel, testInviteTournament, testInviteRoom);
	}

	public static UserState GetUserStateSteam (Steamworks.EPersonaState state){
		if (state == Steamworks.EPersonaState.k_EPersonaStateOnline
		    || state == Steamworks.EPersonaState.k_EPersonaStateLookingToPlay
		    || state == Steamworks.EPersonaState.k_EPersonaStateLookingToTrade) {
			return UserState.ONLINE;
		} else if (state == Steamworks.EPersonaState.k_EPersonaStateBusy
		           || state == Steamworks.EPersonaState.k_EPersonaStateAway
		           || state == Steamworks.EPersonaState.k_EPersonaStateSnooze) {
			return UserState.BUSY;
		} else {
			return UserState.OFFLINE;
		}
	}

	public Color GetUserStateColor (SteamUser steamUser){
		return stateColors [(int)steamUser.userState];
	}

	public void PhotonPlayerToSteamUser(SteamUser steamUser, PhotonPlayer photonPlayer){

		steamUser.friendName = photonPlayer.NickName;

		steamUser.level = photonPlayer.CustomProperties.ContainsKey ("playersLevel") ? (int)photonPlayer.CustomProperties ["playersLevel"] : 0;
		steamUser.score = photonPlayer.CustomProperties.ContainsKey ("playersScore") ? (int)photonPlayer.CustomProperties ["playersScore"] : 0;

		steamUser.experience = photonPlayer.CustomProperties.ContainsKey ("playersExperience") ? (int)photonPlayer.CustomProperties ["playersExperience"] : 0;
		steamUser.totalFishCount = photonPlayer.CustomProperties.ContainsKey ("totalFishCount") ? (int)photonPlayer.CustomProperties ["totalFishCount"] : 0;
		steamUser.totalFishWeight = photonPlayer.CustomProperties.ContainsKey ("totalFishWeight") ? (int)photonPlayer.CustomProperties ["totalFishWeight"] : 0;
		steamUser.biggestFishSpecies = photonPlayer.CustomProperties.ContainsKey ("biggestFishSpecies") ? (int)photonPlayer.CustomProperties ["biggestFishSpecies"] : -1;
		steamUser.biggestFishWeight = photonPlayer.CustomProperties.ContainsKey ("biggestFishWeight") ? (int)photonPlayer.CustomProperties ["biggestFishWeight"] : -1;
	}
}
