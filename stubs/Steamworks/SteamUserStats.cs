// Stand-in for the Steam client library: leaderboards and achievements of the local user, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public static class SteamUserStats
    {
        class Board
        {
            public string Name;
            public ELeaderboardSortMethod Sort;
            public readonly Dictionary<ulong, int> Scores = new Dictionary<ulong, int>();

            public bool Better(int a, int b) =>
                Sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? a < b : a > b;

            public LeaderboardEntry_t[] Ranked()
            {
                var order = Sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending
                    ? Scores.OrderBy(s => s.Value)
                    : Scores.OrderByDescending(s => s.Value);
                return order.Select((s, i) => new LeaderboardEntry_t
                {
                    m_steamIDUser = new CSteamID(s.Key), m_nGlobalRank = i + 1, m_nScore = s.Value,
                }).ToArray();
            }

            public int Rank(ulong user) => Array.FindIndex(Ranked(), e => e.m_steamIDUser.m_SteamID == user) + 1;
        }

        static readonly List<Board> boards = new List<Board>();
        static readonly List<LeaderboardEntry_t[]> downloads = new List<LeaderboardEntry_t[]>();
        static readonly HashSet<string> achieved = new HashSet<string>();
        static readonly List<string> unstored = new List<string>();

        static ulong GameID => SteamUtils.GetAppID().m_AppId;

        static T At<T>(List<T> list, ulong handle) where T : class =>
            handle >= 1 && handle <= (ulong)list.Count ? list[(int)handle - 1] : null;

        /// <summary>
        /// Boards live only in this process's memory and hold only the local user's scores, unlike
        /// Steam's server-side boards; a handle is the list index plus one, so 0 never names a
        /// board.
        /// </summary>
        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            if (!SteamAPI.Initialized)
                return new SteamAPICall_t(0);
            int index = boards.FindIndex(b => b.Name == pchLeaderboardName);
            if (index < 0)
            {
                boards.Add(new Board { Name = pchLeaderboardName, Sort = eLeaderboardSortMethod });
                index = boards.Count - 1;
            }
            return SteamAPI.Call(new LeaderboardFindResult_t
            {
                m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)index + 1), m_bLeaderboardFound = 1,
            });
        }

        /// <summary>
        /// The score details are ignored and never stored here, unlike Steam.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            if (!SteamAPI.Initialized)
                return new SteamAPICall_t(0);
            var result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
            var board = At(boards, hSteamLeaderboard.m_SteamLeaderboard);
            if (board != null)
            {
                ulong user = SteamUser.Local.m_SteamID;
                bool had = board.Scores.TryGetValue(user, out int old);
                bool replace = !had || board.Better(nScore, old)
                    || eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate;
                result.m_bSuccess = 1;
                result.m_nGlobalRankPrevious = board.Rank(user);
                if (replace)
                    board.Scores[user] = nScore;
                result.m_bScoreChanged = (byte)(replace && (!had || old != nScore) ? 1 : 0);
                result.m_nGlobalRankNew = board.Rank(user);
            }
            return SteamAPI.Call(result);
        }

        /// <summary>
        /// The request type is ignored, so the range is always read as global ranks, whereas Steam
        /// reads it relative to the user for GlobalAroundUser requests.
        /// </summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd) =>
            Download(hSteamLeaderboard, e => e.m_nGlobalRank >= nRangeStart && e.m_nGlobalRank <= nRangeEnd);

        public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers)
        {
            var users = prgUsers.Take(cUsers).Select(u => u.m_SteamID).ToList();
            return Download(hSteamLeaderboard, e => users.Contains(e.m_steamIDUser.m_SteamID));
        }

        static SteamAPICall_t Download(SteamLeaderboard_t hSteamLeaderboard, Func<LeaderboardEntry_t, bool> wanted)
        {
            if (!SteamAPI.Initialized)
                return new SteamAPICall_t(0);
            var board = At(boards, hSteamLeaderboard.m_SteamLeaderboard);
            var entries = board == null ? new LeaderboardEntry_t[0] : board.Ranked().Where(wanted).ToArray();
            downloads.Add(entries);
            return SteamAPI.Call(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = hSteamLeaderboard,
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t((ulong)downloads.Count),
                m_cEntryCount = entries.Length,
            });
        }

        /// <summary>
        /// The details array is never filled here, unlike Steam, which copies up to cDetailsMax
        /// details.
        /// </summary>
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            var entries = At(downloads, hSteamLeaderboardEntries.m_SteamLeaderboardEntries);
            bool ok = entries != null && index >= 0 && index < entries.Length;
            pLeaderboardEntry = ok ? entries[index] : default;
            return ok;
        }

        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.Initialized)
                return false;
            SteamAPI.Post(new UserStatsReceived_t
            {
                m_nGameID = GameID, m_eResult = EResult.k_EResultOK, m_steamIDUser = SteamUser.Local,
            });
            return true;
        }

        /// <summary>
        /// This works without RequestCurrentStats having been answered first, which Steam requires.
        /// </summary>
        public static bool SetAchievement(string pchName)
        {
            if (!SteamAPI.Initialized)
                return false;
            if (achieved.Add(pchName))
                unstored.Add(pchName);
            Console.WriteLine("Steam: achievement " + pchName + " set");
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = SteamAPI.Initialized && achieved.Contains(pchName);
            return SteamAPI.Initialized;
        }

        public static bool StoreStats()
        {
            if (!SteamAPI.Initialized)
                return false;
            SteamAPI.Post(new UserStatsStored_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
            foreach (var name in unstored)
                SteamAPI.Post(new UserAchievementStored_t { m_nGameID = GameID, m_rgchAchievementName = name });
            unstored.Clear();
            return true;
        }
    }
}
