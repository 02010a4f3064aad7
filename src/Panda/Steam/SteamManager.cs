/*
 * Wraps Steamworks leaderboard calls in static state so GUI code can use them with plain
 * callbacks. Init sets up the call-result objects. FindLeaderboard must succeed before the other
 * calls, because it stores the board handle that the upload and download methods use. Each request
 * keeps its callback in a static field, so a second request of the same kind replaces the first's
 * callback. Results come back through the private On... handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;
using UnityEngine.Events;

namespace Panda.Steam
{
    public class SteamManager
    {
        /// <summary>
        /// Selects the board: FindLeaderboard asks for "LD" plus this index, so 3 gives "LD3".
        /// </summary>
        public static int CurrentMapIndex;

        /// <summary>
        /// Set only by a successful find result; until then it holds the default handle.
        /// </summary>
        private static SteamLeaderboard_t m_SteamLeaderboard;
        private static SteamLeaderboardEntries_t m_SteamLeaderboardEntries;

        private static CallResult<LeaderboardScoresDownloaded_t> OnLeaderboardScoresDownloadedCallResult;
        private static CallResult<LeaderboardScoreUploaded_t> OnLeaderboardScoreUploadedCallResult;
        private static CallResult<LeaderboardFindResult_t> OnLeaderboardFindResultCallResult;

        /// <summary>
        /// One stored callback per request kind, which overlapping requests of that kind share.
        /// </summary>
        private static UnityAction<string, bool> OnDownloadLeaderboard;
        private static UnityAction OnUploadLeaderboard;
        private static UnityAction OnFindOrCreateLeaderboard;
        private static UnityAction OnFindOrCreateLeaderboardError;

        public static bool Initialized;

        private static Dictionary<string, string> __LeaderboardsCode = new Dictionary<string, string>() {
            {"Orion's Belt", "Orion’s Belt"},
            {"Milky Way", "Milky Way"},
            {"Alpha Centauri", "Alpha"},
            {"Interstellar", "Interstellar"},
            {"Murky Way", "Murky Way"},
            {"Syrius", "Syrius"},
            {"Star Rain", "Star Rain"},
            {"Space Blobs", "Space Blobs"},
            {"Deep Void", "Deep Void"},
            {"Copernicus", "Copernicus"},
            {"Optimal Pride", "Optimal Pride"},
            {"Gaben's Belt", "Gaben's Belt"},
            {"Light Nebula", "Light Nebula"},
            {"Buk Cluster", "Buk Cluster"},
            {"Star Controler", "Star Controler"},
            {"Clean Gone", "Clean Gone"},
            {"Must Effect", "Must Effect"},
            {"Dread Space", "Dread Space"},
            {"White Hole", "White Hole"},
            {"Rangarok", "Ragnarok"},
        };

        /// <summary>
        /// Creates the three CallResult objects that requests reuse; the download and find objects
        /// get their handlers here, and the upload object gets its handler in UploadLeaderboard's
        /// Set call.
        /// </summary>
        public static void Init()
        {
            SteamAPI.Init();
            OnLeaderboardScoresDownloadedCallResult = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloaded);
            OnLeaderboardScoreUploadedCallResult = new CallResult<LeaderboardScoreUploaded_t>();
            OnLeaderboardFindResultCallResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);

            // Once this is set, LeaderboardsPopup skips Init on later shows.
            Initialized = true;
        }

        /// <summary>
        /// Uses keep-best, so on this descending board Steam keeps the higher of the user's old and
        /// new scores; the callback runs from OnLeaderboardScoreUploaded.
        /// </summary>
        public static void UploadLeaderboard(int score, UnityAction onUploadLeaderboard)
        {
            Debug.Log("CUR LEAD OK " + m_SteamLeaderboard.ToString());
                OnUploadLeaderboard = onUploadLeaderboard;
                SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
                OnLeaderboardScoreUploadedCallResult.Set(handle, OnLeaderboardScoreUploaded);
        }

        public static void DownloadLeaderboard(UnityAction<string, bool> onDownloadLeaderboard)
        {
            OnDownloadLeaderboard = onDownloadLeaderboard;
            // Requests global ranks 1 through 10, so at most ten entries come back.
            SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 10);
                OnLeaderboardScoresDownloadedCallResult.Set(handle);
        }

        public static void FindLeaderboard(UnityAction onFindOrCreateLeaderboard, UnityAction onFindOrCreateLeaderboardError)
        {
            OnFindOrCreateLeaderboard = onFindOrCreateLeaderboard;
            OnFindOrCreateLeaderboardError = onFindOrCreateLeaderboardError;            
            // Creates a descending numeric board, so higher scores rank first; FindOrCreate makes
            // the board if it does not exist yet.
            SteamAPICall_t handle = SteamUserStats.FindOrCreateLeaderboard("LD" + CurrentMapIndex, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
            OnLeaderboardFindResultCallResult.Set(handle);
        }

        /// <summary>
        /// Fetches only the local user's entry and adapts the one-argument callback to the shared
        /// two-argument field, dropping the status flag.
        /// </summary>
        public static void DownloadLeaderboardEntries(UnityAction<string> onDownloadLeaderboardEntries)
        {
            OnDownloadLeaderboard = (entries, status) => onDownloadLeaderboardEntries(entries);
            CSteamID[] array = new CSteamID[] { SteamUser.GetSteamID() };
            SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntriesForUsers(m_SteamLeaderboard, array, array.Length);
            // With no handler passed, the result goes through the handler bound in Init and
            // reaches the callback stored above.
            OnLeaderboardScoresDownloadedCallResult.Set(hSteamAPICall, null);
        }

        /// <summary>
        /// Logs a zero m_bSuccess but runs OnUploadLeaderboard in every case, including when
        /// bIOFailure is set.
        /// </summary>
        private static void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
        {
            if (pCallback.m_bSuccess == 0)
            {
                Debug.Log("ER1");
            }

            Debug.Log("LeaderboardScoreUploaded]\nm_bSuccess " + pCallback.m_bSuccess +
                "\nm_nScore " + pCallback.m_nScore +
                "\nm_bScoreChanged " + pCallback.m_bScoreChanged +
                "\nm_nGlobalRankPrevious " + pCallback.m_nGlobalRankPrevious +
                "\nm_nGlobalRankNew " + pCallback.m_nGlobalRankNew);

            if (OnUploadLeaderboard != null)
            {
                OnUploadLeaderboard();
            }
        }

        private static void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
        {
            // On an I/O failure the caller gets an empty string and false.
            if (bIOFailure)
            {
                if (OnDownloadLeaderboard != null)
                    OnDownloadLeaderboard("", false);
                return;            
            }
            // Copies each entry by index, from 0 to m_cEntryCount - 1, before building the text.
            LeaderboardEntry_t[] array = new LeaderboardEntry_t[pCallback.m_cEntryCount];
            for (int i = 0; i < pCallback.m_cEntryCount; i++)
            {
                SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out array[i], null, 0);
            }
            string final = string.Empty;
            for (int j = 0; j < array.Length; j++)
            {
                var personaName = SteamFriends.GetFriendPersonaName(array[j].m_steamIDUser);

                // Appends "name#score;" for each entry, so two entries give "A#120;B#90;", the
                // form that LeaderboardsPopup.AssignEntities splits.
                final = final + personaName + "#" + array[j].m_nScore + ";";

            }

            m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;

            if (OnDownloadLeaderboard != null)
            {
                OnDownloadLeaderboard(final, true);
            }            
        }

        /// <summary>
        /// Success requires no I/O failure and a nonzero m_bLeaderboardFound; only then is the
        /// handle stored and the success callback run. Otherwise the error callback runs and the
        /// previous handle stays.
        /// </summary>
        private static void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
        {
            Debug.Log("[" + 1104 + " - LeaderboardFindResult] - " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_bLeaderboardFound);

            Debug.Log("bIO F = " + bIOFailure.ToString());

            if (!bIOFailure)
            {
                if (pCallback.m_bLeaderboardFound != 0)
                {
                    Debug.Log("m_SteamLeaderboard IS OK");
                    m_SteamLeaderboard = pCallback.m_hSteamLeaderboard;
                    if (OnFindOrCreateLeaderboard != null)
                    {
                        OnFindOrCreateLeaderboard();
                    }
                }
                else
                {
                    if (OnFindOrCreateLeaderboardError != null)
                    {
                        OnFindOrCreateLeaderboardError();
                    }
                }
            }
            else
            {
                if (OnFindOrCreateLeaderboardError != null)
                {
                    OnFindOrCreateLeaderboardError();
                }
            }
        }
    }
}
