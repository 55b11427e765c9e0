// Stand-in for Steamworks.NET's static interfaces (SteamUserStats, SteamFriends, SteamUser, SteamApps, SteamRemoteStorage): Steam is not running, every call answers "nothing".
namespace Steamworks
{
    public static class SteamUserStats
    {
        public static bool RequestCurrentStats() { return false; }
        public static bool StoreStats() { return false; }
        public static bool SetStat(string pchName, int nData) { return false; }
        public static bool SetAchievement(string pchName) { return false; }
        public static bool ClearAchievement(string pchName) { return false; }
        public static bool GetUserStat(CSteamID steamIDUser, string pchName, out int pData) { pData = 0; return false; }
        public static SteamAPICall_t RequestUserStats(CSteamID steamIDUser) { return SteamAPICall_t.Invalid; }
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName) { return SteamAPICall_t.Invalid; }
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount) { return SteamAPICall_t.Invalid; }
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd) { return SteamAPICall_t.Invalid; }

        // The game passes the entry by ref; it is left as it was.
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, ref LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax) { return false; }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() { return string.Empty; }
        public static string GetFriendPersonaName(CSteamID steamIDFriend) { return string.Empty; }
        public static EPersonaState GetFriendPersonaState(CSteamID steamIDFriend) { return EPersonaState.k_EPersonaStateOffline; }
        public static EFriendRelationship GetFriendRelationship(CSteamID steamIDFriend) { return EFriendRelationship.k_EFriendRelationshipNone; }
        public static int GetFriendCount(EFriendFlags iFriendFlags) { return 0; }
        public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags) { return CSteamID.Nil; }
        public static bool GetFriendGamePlayed(CSteamID steamIDFriend, out FriendGameInfo_t pFriendGameInfo) { pFriendGameInfo = new FriendGameInfo_t(); return false; }
        public static int GetSmallFriendAvatar(CSteamID steamIDFriend) { return 0; }
        public static int GetMediumFriendAvatar(CSteamID steamIDFriend) { return 0; }
        public static int GetLargeFriendAvatar(CSteamID steamIDFriend) { return 0; }
        public static bool RequestUserInformation(CSteamID steamIDUser, bool bRequireNameOnly) { return false; }
        public static void RequestFriendRichPresence(CSteamID steamIDFriend) { }
        public static void ActivateGameOverlayToUser(string pchDialog, CSteamID steamID) { }
        public static bool InviteUserToGame(CSteamID steamIDFriend, string pchConnectString) { return false; }
        public static void ActivateGameOverlayToWebPage(string pchURL) { }
    }

    public static class SteamUser
    {
        /// <summary>
        /// Steam returns the signed-in user's ID. This stub returns Nil, which equals any default
        /// CSteamID, including every ID the other stub calls hand back.
        /// </summary>
        public static CSteamID GetSteamID() { return CSteamID.Nil; }
    }

    // Owns nothing: no app, subscription or DLC check passes.
    public static class SteamApps
    {
        public static bool BIsAppInstalled(AppId_t appID) { return false; }
        public static bool BIsDlcInstalled(AppId_t appID) { return false; }
        public static bool BIsVACBanned() { return false; }
    }

    public static class SteamRemoteStorage
    {
        public static bool FileWrite(string pchFile, byte[] pvData, int cubData) { return false; }
    }
}
