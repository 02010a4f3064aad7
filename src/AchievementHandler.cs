using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Panda.Achievements;
using Panda.Steam;
using static AH_ActionType;
using Steamworks;

public class AchievementHandler : MonoBehaviour {

	static AchievementHandler s_instance;

	/// <summary>
	/// If there is no instance, one is created; its Awake registers it as s_instance.
	/// </summary>
	private static AchievementHandler Instance
	{
		get {
			if (s_instance == null)
			{
				return new GameObject ("AchievementHandler").AddComponent<AchievementHandler> ();
			} else {
				return s_instance;
			}
		}
	}

	public AchievementWindow[] windows;

	protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

	private CGameID m_GameID;
	private bool m_bRequestedStats;
	private bool m_bStatsValid;
	private bool m_bStoreStats;

	protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserStatsStored_t> m_UserStatsStored;
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;

	/// <summary>
	/// Callbacks are registered only when Steam is initialized; otherwise no stats events arrive.
	/// </summary>
	void OnEnable() {
		if (!SteamManager.Initialized)
		{
			return;
		}

		// Cache the GameID for use in the Callbacks
		m_GameID = new CGameID(SteamUtils.GetAppID());

		m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

		// These need to be reset to get the stats upon an Assembly reload in the Editor.
		m_bRequestedStats = false;
		m_bStatsValid = false;
		m_bStoreStats = true;
	}		
		
	private void OnGameOverlayActivated(GameOverlayActivated_t pCallback) {
		if (pCallback.m_bActive != 0) {
			Debug.Log("Steam Overlay has been activated");
		} else {
			Debug.Log("Steam Overlay has been closed");
		}
	}		

	private bool _NeedUpdate;
	/// <summary>
	/// The first handler persists across scenes; duplicates destroy themselves.
	/// </summary>
	void Awake() {
		if (s_instance != null) {
			Destroy (gameObject);
			return;
		}

		s_instance = this;
		DontDestroyOnLoad (gameObject);

		// Starts Steam here, as panda.Death does, so stats and early steps reach it.
		if (!SteamManager.Initialized && SteamAPI.IsSteamRunning ())
			SteamManager.Init ();
        if (SteamManager.Initialized && SteamAPI.IsSteamRunning())
        {
            string name = SteamFriends.GetPersonaName();
            Debug.Log(name);

            int friendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
            Debug.Log("[STEAM-FRIENDS] Listing " + friendCount + " Friends.");
            for (int i = 0; i < friendCount; ++i)
            {
                CSteamID friendSteamId = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagImmediate);
                string friendName = SteamFriends.GetFriendPersonaName(friendSteamId);
                EPersonaState friendState = SteamFriends.GetFriendPersonaState(friendSteamId);


                Debug.Log(friendName + " is " + friendState);
            }
        }
    }



	// Use this for initialization
	void Start () {

	}
	

	// Update is called once per frame
	void Update () {
		// Saves every 120 frames, which is about 2 seconds at 60 fps.
		if (Time.frameCount % 120 == 0) {
			Save ();
		}

		// Windows are rebuilt once per visit to the hiscore scene; being in any other scene
		// re-arms the flag.
		if (SceneManager.GetActiveScene ().name.Equals ("hiscore")) {
			if (_NeedUpdate) {
				int id = 0;

				// Holds at most seven tagged windows; an eighth overruns the array. Window i shows
				// achievement i, in the order the tag search returns them.
				windows = new AchievementWindow[7];

				foreach (GameObject go in GameObject.FindGameObjectsWithTag("Achievement")) {
					windows [id] = go.GetComponent<AchievementWindow> ();
					id++;
				}

				for (int i = 0; i < windows.Length; i++) {
					if (windows [i] != null) {
						if (i < Panda.Achievements.AchievementsController.Achievements.Length) {
							windows [i].SetData (Panda.Achievements.AchievementsController.Achievements [i]);
						}
					}
				}

				_NeedUpdate = false;
			}
		} else {
			_NeedUpdate = true;
		}

		//Steam Connection
		if (SteamManager.Initialized) {
			SteamAPI.RunCallbacks ();
		}
		bool bSuccess = false;
		// Stats are requested once. Without Steam the flag is still set, so the request is not
		// retried.
		if (!m_bRequestedStats)
		{
			if (!SteamManager.Initialized)
			{
				m_bRequestedStats = true;
				return;
			}

			// Request user stats.
			bSuccess = SteamUserStats.RequestCurrentStats();
            Debug.Log("success of requesting stats" + bSuccess);
            // A failed request leaves the flag false, so it is tried again next frame.
            m_bRequestedStats = bSuccess;

		}

		m_bStoreStats = !bSuccess;
	}

	/// <summary>
	/// Action types not listed here are ignored.
	/// </summary>
	public static void RegisterAction(Actions type, float value) {
		if (type == Actions.rockets || type == Actions.satellites || type == Actions.meteorites) {
			RegisterNearMiss (type, value);
		}

		if (type == Actions.millionKM) {
			RegisterDistance (value);
		}

		if (type == Actions.goldenStars || type == Actions.silverStars || type == Actions.shields || type == Actions.slowmos) {
			RegisterItem (type);
		}

	}

	private static void RegisterItem(Actions type) {
		Achievement a = Panda.Achievements.AchievementsController.GetByActionType (type);

		if (a != null) {
			a.ActionData++;

			CheckIfStepOccured (a);
		}
	}

	private static void RegisterDistance(float value) {
		Achievement a = Panda.Achievements.AchievementsController.GetByActionType (AH_ActionType.Actions.millionKM);

		if (a != null) {
			// Distance replaces the count instead of adding to it, so value is the running
			// total; the cast drops the fraction (3.9 becomes 3).
			a.ActionData = (int) value;

			CheckIfStepOccured (a);
		}
	}
		
	private static void RegisterNearMiss(Actions type, float value) {
		Achievement a = Panda.Achievements.AchievementsController.GetByActionType (type);

		if (a != null) {
			a.ActionData++;
	
			CheckIfStepOccured (a);
		}
	}

	private static void Save() {
		Panda.Achievements.AchievementsController.SaveAll ();
	}


	/// <summary>
	/// A step unlocks when ActionData reaches or passes the current step's Value, so a count that
	/// jumps past several steps unlocks each of them. After the last step CurrentStep equals
	/// Steps.Length.
	/// </summary>
	private static void CheckIfStepOccured(Achievement achievement) {
		for (int i = 0; i < achievement.Steps.Length; i++) {
			if (achievement.CurrentStep < achievement.Steps.Length && achievement.Steps [achievement.CurrentStep].Value <= achievement.ActionData
				) {
				// SetStep must run before the increment, because it reads CurrentStep to pick the
				// Steam ID.
				SetStep (achievement.CurrentStep, achievement);
				achievement.CurrentStep++;
				Save ();
			}
		}
	}

	private static void SetStep(int step, Achievement achievement) {
		if (SteamAPI.IsSteamRunning ()) {
			SteamUserStats.SetAchievement (achievement.Steps [achievement.CurrentStep].ID);
			SteamUserStats.StoreStats ();
		}

		// Needs an active object named "AchievementUnlocked" with an AchievementWindow in the
		// current scene.
		GameObject.Find ("AchievementUnlocked").GetComponent<AchievementWindow> ().OpenAchievement (achievement);

		SoundManager.PlaySound ("achievement");
	}
		

	// ==============  STEAMWORKS METHODS ============

	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	private void OnUserStatsStored(UserStatsStored_t pCallback) {
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID) {
			if (EResult.k_EResultOK == pCallback.m_eResult) {
				UnityEngine.Debug.Log("StoreStats - success");
			} else if (EResult.k_EResultInvalidParam == pCallback.m_eResult) {
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				UnityEngine.Debug.Log("StoreStats - some failed to validate");
				// Fake up a callback here so that we re-load the values.
				UserStatsReceived_t callback = new UserStatsReceived_t();
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong)m_GameID;
				// A synthetic success callback makes the handler re-read the reverted values from
				// Steam.
				OnUserStatsReceived(callback);
			} else {
				UnityEngine.Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	private void OnUserStatsReceived(UserStatsReceived_t pCallback) {
		if (!SteamManager.Initialized)
			return;

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID) {
			if (EResult.k_EResultOK == pCallback.m_eResult) {
				UnityEngine.Debug.Log("Received stats and achievements from Steam\n");

				m_bStatsValid = true;

				// load achievements
				for (int a = 0; a < Panda.Achievements.AchievementsController.Achievements.Length; a++) {

					for (int b = 0; b < Panda.Achievements.AchievementsController.Achievements[a].Steps.Length; b++) {
						string achievement = Panda.Achievements.AchievementsController.Achievements [a].Steps [b].ID; 

						bool ret = SteamUserStats.GetAchievement(achievement, out bool ac);
						if (ret) {
							Panda.Achievements.AchievementsController.Achievements[a].Steps[b].Progressed = ac;
							// An unlocked step b of achievement a is index a * 5 + b: a = 1, b = 2 writes
							// key "AH_STEP_1" with value 2.
							if (ac)
								PlayerPrefs.SetInt("AH_STEP_"+ GetAbsoluteStep(a * 5 + b), GetAbsoluteProg(a * 5 + b));
						} else {
							Panda.Achievements.AchievementsController.Achievements[a].Steps[b].Progressed = false;
							UnityEngine.Debug.Log("ERROR ACHIEVEMENT LOAD "+achievement);
						}

					}
				}

			} else {
				UnityEngine.Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	void OnAchievementStored(UserAchievementStored_t pCallback) {
		UnityEngine.Debug.Log (pCallback);
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID) {
			if (0 == pCallback.m_nMaxProgress) {
				UnityEngine.Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			} else {
				UnityEngine.Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
			}
		}
	}

	/// <summary>
	/// For example, rockets (1) gives 5, fourthLevel (7) gives 10 and silverStars (8) gives 15.
	/// </summary>
	private static int GetAbsoluteType(int t) {
		switch (t) {
		case (int) Actions.rockets:
		case (int) Actions.satellites:
		case (int) Actions.meteorites:
		case (int) Actions.millionKM:
			return t * 5;
		case (int) Actions.fourthLevel:
		case (int) Actions.silverStars:
			return (t-5) * 5;
		default:
			return t * 5;
		}
	}

	private int GetAbsoluteProg(int p) {
		// Any p outside 0 to 29 yields 0.
		if (p >= 0 && p < 30) {
			return p % 5;
		}

		return 0;
	}

	/// <summary>
	/// Indices come in blocks of five: 0 to 19 map to 0 through 3, 20 to 29 map to 7 and 8, and
	/// anything else maps to 0.
	/// </summary>
	private int GetAbsoluteStep(int i) {
		switch (i) {
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
			return 0;
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
			return 1;
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
			return 2;
		case 15:
		case 16:
		case 17:
		case 18:
		case 19:
			return 3;

		case 20:
		case 21:
		case 22:
		case 23:
		case 24:
			return 7;
		case 25:
		case 26:
		case 27:
		case 28:
		case 29:
			return 8;
		default:
			return 0;

		}
	}
}

public class AH_ActionType {
	public enum Actions {
		none,
		rockets,
		satellites,
		meteorites,
		millionKM,
		secondLevel,
		thirdLevel,
		fourthLevel,
		silverStars,
		goldenStars,
		shields,
		slowmos,
		firstPanda,
		allPandas,
		totalWin,
		ingameTime
	};

	public Actions action;
}
