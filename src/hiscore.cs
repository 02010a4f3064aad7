/*
 * Keeps a top-ten table of names and scores in PlayerPrefs under hi_1..hi_10 and val_1..val_10.
 * Awake calls Load, which fills in a default table on first run; Refresh then reads the ten
 * entries into the static list. Sort orders the list by score, highest first, and cuts it to ten.
 * AddScore appends an entry and SaveToPrefs writes the sorted top ten back, so a score below all
 * ten is dropped. Best scores per level are kept apart under hi_lvl_ keys.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class hiscore : MonoBehaviour
{
    public class HiscoreData
    {
        public string name = string.Empty;
        public int score = -1;

        public HiscoreData(string name, int score)
        {
            this.name = name;
            this.score = score;
        }
    }

    public static List<HiscoreData> hiscores;

    private void Awake()
    {
        Load();
    }

    public static void Load()
    {

        // Init writes var_firstrun, so the defaults are written only while that flag is missing.
        if (!PlayerPrefs.HasKey("var_firstrun"))
        {
            Init();
        }

        Refresh();

    }

    public static void Refresh()
    {
        hiscores = new List<HiscoreData>();

        for (int i = 1; i <= 10; i++)
        {
            string key = "hi_" + i.ToString();
            string val = "val_" + i.ToString();

            hiscores.Add(new HiscoreData(PlayerPrefs.GetString(key), PlayerPrefs.GetInt(val)));
            Debug.Log("key" + key + "with score" + PlayerPrefs.GetInt(val));
        }

        Sort();
    }

    public static bool Sort()
    {
        Debug.Log("sorting hiscores");
        // The list stays null until Refresh has run.
        if (hiscores == null)
            return false;

        hiscores = hiscores.OrderByDescending(o => o.score).ToList();
        // Keeps the first ten after sorting.
        hiscores.RemoveRange(10, hiscores.Count - 10);

        return true;
    }

    public static bool HiscoreAvailable(int score)
    {
        if (!Sort())
        {
            Debug.LogWarning("error while checking hiscores!");
            return false;
        }


        // With no saved player score, a score qualifies only if it beats the tenth entry. Once one
        // is saved, the score must beat that saved score instead, whatever the table holds.
        if (PlayerPrefs.GetInt("val_playerscore", -1) == -1)
        {
            if (hiscores.Last().score >= score)
                return false;
            else
                return true;
        }

        if (PlayerPrefs.GetInt("val_playerscore") >= score)
        {
            return false;
        }

        return true;
    }

    public static void SetLevelHiscore(int level, int score)
    {
        Debug.Log("HIGHSCORE ---------------");
        Debug.Log("HIGHSCORE ---------------");
        Debug.Log("HIGHSCORE ---------------");
        Debug.Log("HIGHSCORE WAS " + level + " = " + PlayerPrefs.GetInt("hi_lvl_" + level));
        Debug.Log("HIGHSCORE " + level + " = " + score);
        // Keeps the higher of the stored score and the new one; a missing key reads as 0.
        if (PlayerPrefs.GetInt("hi_lvl_" + level) < score)
        {
            PlayerPrefs.SetInt("hi_lvl_" + level, score);
            PlayerPrefs.Save();
        }
    }

    public static void AddScore(string name, int score)
    {
        Sort();

        hiscores.Add(new HiscoreData(name, score));
        // Saves this as the player's last submitted score, which HiscoreAvailable compares against
        // next time, even if it is lower than earlier ones.
        PlayerPrefs.SetInt("val_playerscore", score);
        PlayerPrefs.SetString("val_lastnick", name);

        SaveToPrefs();
    }

    public static void SaveToPrefs()
    {
        Sort();

        Debug.Log("saving to prefs");

        // Keys 1 to 10 map to list positions 0 to 9.
        for (int i = 1; i <= 10; i++)
        {
            Debug.Log("saving name:" + hiscores[i - 1].name + " with score" + hiscores[i - 1].score);
            string key = "hi_" + i.ToString();
            string val = "val_" + i.ToString();

            PlayerPrefs.SetInt(val, hiscores[i - 1].score);
            PlayerPrefs.SetString(key, hiscores[i - 1].name);
        }

        PlayerPrefs.Save();
    }

    static void Init()
    {
        PlayerPrefs.SetInt("val_playernick", -1);
        PlayerPrefs.SetInt("var_firstrun", 1);
        // Default table, so a fresh install shows ten entries with scores from 53000 down to 1000.
        PlayerPrefs.SetInt("val_1", 53000);
        PlayerPrefs.SetInt("val_2",49000);
        PlayerPrefs.SetInt("val_3",24000);
        PlayerPrefs.SetInt("val_4",16000);
        PlayerPrefs.SetInt("val_5",12000);
        PlayerPrefs.SetInt("val_6",11000);
        PlayerPrefs.SetInt("val_7",8500);
        PlayerPrefs.SetInt("val_8", 6000);
        PlayerPrefs.SetInt("val_9", 5000);
        PlayerPrefs.SetInt("val_10", 1000);

        PlayerPrefs.SetString("hi_1", "Panda");
        PlayerPrefs.SetString("hi_2", "Space Koala");
        PlayerPrefs.SetString("hi_3", "Crazy Kangaroo");
        PlayerPrefs.SetString("hi_4", "Crazy Hamster");
        PlayerPrefs.SetString("hi_5", "Leo Lion");
        PlayerPrefs.SetString("hi_6", "Lajka Dog");
        PlayerPrefs.SetString("hi_7", "Tamandua Ti");
        PlayerPrefs.SetString("hi_8", "Pikachup");
        PlayerPrefs.SetString("hi_9", "Monkey Chumps");
        PlayerPrefs.SetString("hi_10", "Wesker Wolf");

        PlayerPrefs.Save();

    }
}
