// Stand-in for the Steam client library: the one local user, its friends (none) and the app id.
using System;

namespace Steamworks
{
    public static class SteamUser
    {
        internal static readonly CSteamID Local = new CSteamID(76561197960265729);

        public static CSteamID GetSteamID() => Local;
    }

    public static class SteamFriends
    {
        static bool IsLocal(CSteamID id) => id.m_SteamID == SteamUser.Local.m_SteamID;

        /// <summary>
        /// Returns the operating-system user name rather than the Steam persona name, and
        /// GetFriendCount always reports no friends.
        /// </summary>
        public static string GetPersonaName() => Environment.UserName;

        public static int GetFriendCount(EFriendFlags iFriendFlags) => 0;

        public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags) => new CSteamID(0);

        public static string GetFriendPersonaName(CSteamID steamIDFriend) =>
            IsLocal(steamIDFriend) ? Environment.UserName : "[unknown]";

        public static EPersonaState GetFriendPersonaState(CSteamID steamIDFriend) =>
            IsLocal(steamIDFriend) ? EPersonaState.k_EPersonaStateOnline : EPersonaState.k_EPersonaStateOffline;
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID() => new AppId_t(480);
    }
}
