/*
 * Lets the player pick an arena and a character in the menu. Both indices are restored from
 * PlayerPrefs and cycled by the Next/Previous buttons. Every change refreshes the display and
 * writes the choice and the character's stats back to PlayerPrefs. A character is usable once the
 * total stars reach its minimumPoints. An arena is usable once the stored high score of the arena
 * before it reaches its minimumPoints, and a locked arena shows the lock and animates the progress
 * slider.
 */
using System.Collections;
using System.Collections.Generic;
using Panda.Localization;
using Panda.Steam;
using UnityEngine;
using UnityEngine.UI;

public class AlternativeSelector : MonoBehaviour {
    const bool unlockAll = false;


    [SerializeField] LevelChooser.ArenaEntry[] arenaEntries;
    [SerializeField] LevelChooser.PandaEntry[] pandaEntries;
    [SerializeField] Slider levelProgressSlider;
    public int selectedArena;
    public int selectedPanda;
    [SerializeField] Meter[] meters;
    [SerializeField] Text arenaText;
    [SerializeField] Text arenaLvl;
    [SerializeField] Text earnMoreText;

    [SerializeField] Text arenaLockText;
    int starsCount;
    [SerializeField]
    Text pandaName;
    public LevelChooser.ArenaEntry SelectedArena
    {
        get
        {
            return arenaEntries[selectedArena];
        }
    }

    int hiscoreOnLevel;
    public bool isPandaValid;
    public bool isArenaValid;
    public GameObject arenaLock;
    public Button nextArena;
    private Coroutine flashButtonCoroutine;

    // Use this for initialization
    void Start () {

        selectedArena = PlayerPrefs.GetInt("selectedArena",0);
        selectedPanda = PlayerPrefs.GetInt("selectedPanda", 0);
        // This is read before the first refresh because RefreshPanda compares it with each
        // character's minimumPoints.
        starsCount = PlayerPrefs.GetInt("totalstars");
        
        RefreshPanda();
        RefreshArena();

        levelProgressSlider.interactable = false;
        if (PlayerPrefs.GetInt("UNLOCK") == 1)
        {
            flashButtonCoroutine = StartCoroutine(FlashButtonCoroutine());
        }
    }

    /// <summary>
    /// UNLOCK is cleared first, so the flash shows only once each time the flag is set. The alpha
    /// then swings between 0.55 and 0.95 until the coroutine is stopped.
    /// </summary>
    IEnumerator FlashButtonCoroutine()
    {
        PlayerPrefs.SetInt("UNLOCK", 0);
        while(true)
        {
            nextArena.image.color = new Color(1, 1, 1, 0.75f + 0.2f * Mathf.Sin(Time.time * 5));
            yield return new WaitForEndOfFrame();
        }
    }

    public void NextArena()
    {
        // Stop
        if(flashButtonCoroutine != null)
        {
            StopCoroutine(flashButtonCoroutine);
            nextArena.image.color = Color.white;
        }

        // Past the last arena the index becomes -1, so the increment below lands on 0.
        if (arenaEntries.Length-1 <= selectedArena)
            selectedArena = -1;

        selectedArena++;

        RefreshArena();
    }

    public void NextPanda()
    {
        // Same wrap as for arenas: with three entries, index 2 becomes -1 and then 0.
        if(pandaEntries.Length-1<=selectedPanda)
            selectedPanda = -1;
        selectedPanda++;
        RefreshPanda();
    }

    public void RefreshPanda()
    {

        Debug.Log(selectedPanda);
        // A scene object named "panda" must carry both PandaAnim and animate.
        GameObject.Find("panda").GetComponent<PandaAnim>().SetSprites(selectedPanda);
        GameObject.Find("panda").GetComponent<animate>().PopOutPanda();

        meters[0].SetValue(pandaEntries[selectedPanda].speed - 1);
        meters[1].SetValue(pandaEntries[selectedPanda].acceleration - 1);
        meters[2].SetValue(pandaEntries[selectedPanda].control - 1);
        pandaName.text = pandaEntries[selectedPanda].pandaName;

        SaveData();

        if(starsCount < pandaEntries[selectedPanda].minimumPoints)
        {
            isPandaValid = false;
            // The "*" in the localized text becomes the number of stars still missing; for
            // example, a minimum of 50 with 30 stars shows 20.
            earnMoreText.text = LocalizationController.Values["MAINMENU_EARN_CHARACTER"].Replace("*", (pandaEntries[selectedPanda].minimumPoints - starsCount).ToString());
        }
        else
        {
            isPandaValid = true;
            earnMoreText.text = string.Empty;
        }
    }

    public int GetMapNeededPoints(int mapIndex)
    {
        return arenaEntries[mapIndex].minimumPoints;
    }
    public void RefreshArena()
    {
        SteamManager.CurrentMapIndex = selectedArena;
        arenaText.text = arenaEntries[selectedArena].ArenaName;
        arenaLvl.text = "LVL " + (selectedArena + 1);

        // This reads the previous arena's high score. For arena 0 the key ends in "-1", which
        // gives 0 when it is absent.
        hiscoreOnLevel = PlayerPrefs.GetInt("hi_lvl_"+(selectedArena-1), 0);
        Debug.Log("hiscore on level" + hiscoreOnLevel + " / " + arenaEntries[selectedArena].minimumPoints);
        if(hiscoreOnLevel < arenaEntries[selectedArena].minimumPoints)
        {
            arenaLock.SetActive(true);
            isArenaValid = false;
            arenaLockText.text = "EARN \n" + arenaEntries[selectedArena].minimumPoints + " pts \n on prev";
            levelProgressSlider.gameObject.SetActive(true);
            // This stops every coroutine on this component, including an earlier Slide and the
            // button flash, before a new Slide starts.
            StopAllCoroutines();
            StartCoroutine(Slide());

        }
        else
        {
            isArenaValid = true;
            arenaLockText.text = string.Empty;
            arenaLock.SetActive(false);
                levelProgressSlider.gameObject.SetActive(false);
            
        }
        SaveData();
    }

    IEnumerator Slide()
    {
        // The target value is hiscore divided by minimumPoints; for example, 400 of 1000 gives
        // 0.4. The loop ends once value times minimumPoints is within 5 points of the score.
        while(Mathf.Abs(levelProgressSlider.value * arenaEntries[selectedArena].minimumPoints - hiscoreOnLevel) > 5)
        {
            levelProgressSlider.value = Mathf.Lerp(
                levelProgressSlider.value,
                1 - (float)(arenaEntries[selectedArena].minimumPoints - hiscoreOnLevel) / arenaEntries[selectedArena].minimumPoints,
                0.25f
            );
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    public void PreviousArena()
    {
        // Unlike NextArena, stepping back stops at the first arena instead of wrapping.
        if (selectedArena == 0)
            return;


        selectedArena--;
        RefreshArena();
    }
    public void PreviousPanda()
    {
        // Stepping back from the first character wraps to the last one.
        if (selectedPanda == 0)
            selectedPanda = pandaEntries.Length;
        selectedPanda--;
        RefreshPanda();
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("selectedArena", selectedArena);
        PlayerPrefs.SetInt("selectedPanda", selectedPanda);
        PlayerPrefs.SetInt("panda_speed", pandaEntries[selectedPanda].speed);
        PlayerPrefs.SetInt("panda_acceleration", pandaEntries[selectedPanda].acceleration);
        PlayerPrefs.SetInt("panda_control", pandaEntries[selectedPanda].control);
    }

    /// <summary>
    /// Zeroes totalstars, saves it and reads it back, then refreshes both selections so the locks
    /// and texts follow.
    /// </summary>
    public void ResetStars()
    {
        PlayerPrefs.SetInt("totalstars", 0);
        PlayerPrefs.Save();
        starsCount = PlayerPrefs.GetInt("totalstars");
        RefreshPanda();
        RefreshArena();
    }

    public void AddStars()
    {
        // Adds 10000 stars and refreshes in the same way as ResetStars.
        PlayerPrefs.SetInt("totalstars", PlayerPrefs.GetInt("totalstars") + 10000);
        PlayerPrefs.Save();
        starsCount = PlayerPrefs.GetInt("totalstars");
        RefreshPanda();
        RefreshArena();
    }
    // Update is called once per frame
    void Update () {
	}
}
