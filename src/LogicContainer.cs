/*
 * Counts pickups for the current run in static fields and reports each one to AchievementHandler
 * as it happens. Death folds the run into lifetime totals in PlayerPrefs. Start zeroes the
 * counters, so it has to run at the start of a run, before any pickup is added.
 */
using UnityEngine;

public class LogicContainer : MonoBehaviour {

    public static bool firstSateliteSpawned;
    internal static int SateliteSpawnCount;

	// Use this for initialization
	void Start () {
		Statistics.silverStars = 0;
		Statistics.goldenStars = 0;
		Statistics.shields = 0;
		Statistics.slowmos = 0;
        // A stored 0 is replaced by 2. If no key is saved, inputMethod becomes 3, because the two
        // reads use different defaults.
        if(PlayerPrefs.GetInt("val_input", 2) == 0)
        {
            PlayerPrefs.SetInt("val_input", 2);
            PlayerPrefs.Save();
        }
        inputMethod = PlayerPrefs.GetInt("val_input", 3);
	}

    /// <summary>
    /// Counters for the current run only; they reach PlayerPrefs only through Death.
    /// </summary>
    class Statistics
    {
        public static int silverStars = 0;
        public static int goldenStars;
        public static int slowmos;
        public static int shields;
    }

    /// <summary>
    /// PlayerPrefs keys for the lifetime statistics that SendStats writes.
    /// </summary>
    public static readonly string PLAY_TIME = "stat_playtime";
    public static readonly string PERSONALBEST = "stat_personalbest";
    public static readonly string DEATHS = "stat_deaths";
    public static readonly string SILVER_STARS = "stat_sstars";
    public static readonly string GOLDEN_STARS = "stat_gstars";
    public static readonly string SHIELDS = "stat_shields";
    public static readonly string SLOWMOS = "stat_slowmos";
    public static readonly string DISTANCE = "stat_distance";
    public static int inputMethod;

    public static void AddSilverStar()
	{
		Statistics.silverStars += 1;
        AchievementHandler.RegisterAction(AH_ActionType.Actions.silverStars, 1);
    }

	public static void AddGoldenStar()
	{
		Statistics.goldenStars += 1;
        AchievementHandler.RegisterAction(AH_ActionType.Actions.goldenStars, 1);
    }

	public static void AddShield()
	{
		Statistics.shields += 1;
        AchievementHandler.RegisterAction(AH_ActionType.Actions.shields, 1);
    }

    public static void AddSlowmo()
	{
		Statistics.slowmos += 1;
        AchievementHandler.RegisterAction(AH_ActionType.Actions.slowmos, 1);
    }

    public static void Death(int personalBest, float playTime, float distance)
    {
        SendStats(personalBest, playTime, Statistics.silverStars, Statistics.goldenStars, Statistics.shields, Statistics.slowmos, distance);
        // Play time goes to the achievement handler after the stats have been saved.
        AchievementHandler.RegisterAction(AH_ActionType.Actions.ingameTime, playTime);
    }

    private static void SendStats(int personalBest, float playTime, int silverStars, int goldenStars, int shields, int slowmos, float distance)
    {
        Debug.Log("personal best:"+personalBest+" playtime: "+playTime+" silver stars:"+silverStars+" golden stars:"+goldenStars);
        Debug.Log("shields:"+shields+" slowmos:"+slowmos+" distance: "+distance);

        // Missing keys read as 0, so the first death with a positive value sets them. Personal
        // best and play time keep the maximum, not a sum.
        if (PlayerPrefs.GetInt(PERSONALBEST) < personalBest)
            PlayerPrefs.SetInt(PERSONALBEST, personalBest);
        if (PlayerPrefs.GetFloat(PLAY_TIME) < playTime)
            PlayerPrefs.SetFloat(PLAY_TIME, playTime);

        // These totals and the death count add up across runs: two runs with 3 silver stars each
        // add 6 to the earlier total.
        PlayerPrefs.SetInt(SILVER_STARS, PlayerPrefs.GetInt(SILVER_STARS)+silverStars);
        PlayerPrefs.SetInt(GOLDEN_STARS, PlayerPrefs.GetInt(GOLDEN_STARS)+goldenStars);
        PlayerPrefs.SetInt(SHIELDS, PlayerPrefs.GetInt(SHIELDS)+shields);
        PlayerPrefs.SetInt(SLOWMOS, PlayerPrefs.GetInt(SLOWMOS)+slowmos);
        PlayerPrefs.SetFloat(DISTANCE, PlayerPrefs.GetFloat(DISTANCE)+distance);
        PlayerPrefs.SetInt(DEATHS, PlayerPrefs.GetInt(DEATHS)+1);
        // The lifetime distance is reported to the achievement handler.
        AchievementHandler.RegisterAction(AH_ActionType.Actions.millionKM, PlayerPrefs.GetFloat(DISTANCE));
    }
}
