/*
 * Keeps one manager object alive across scene loads. It counts restarts in a static counter that
 * wraps back to zero once it passes five. At start it logs a randomized notification delay, and it
 * logs each ad event it receives with its placement name.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class AATManager : MonoBehaviour
{
    private static string bannerId = "BannerPlacement";

    private static string interstitialId = "FullscreenPlacement";
    private static string rewardedId = "RewardedVideo";

    public static int gamesPlayed = 0;
    public static AATManager instance;

    void Awake()
    {
        GameObject.DontDestroyOnLoad(gameObject);
        // The first instance claims the static slot, and any later copy is destroyed at once, so
        // only one manager survives scene loads.
        if (instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }

    void Start()
    {
        PrepareLocalNotification();
    }

    void Update()
    {
        // Restart raises the counter, and the next frame after it reaches 6 sets it back to 0.
        if(gamesPlayed > 5)
        {
            gamesPlayed = 0;
        }
    }

    private void PrepareLocalNotification()
    {
        int _delayCounter = 0;
        int hour = System.DateTime.Now.Hour;

        // At hour 15 this gives 9 hours to midnight. The integer Range adds 11 to 19, for 20 to 28
        // hours in all.
        _delayCounter = 24 - hour;
        _delayCounter = _delayCounter + UnityEngine.Random.Range(11, 20);
        Debug.Log("current hour:" + hour + ", notif will fire in " + _delayCounter + " hours.");
    }

    public void RewardedVideo()
    {
    }

    public void OnHaveAd(string placementName)
    {
        Debug.Log("onHaveAd event: " + placementName);
    }
    public void OnNoAd(string placementName)
    {
        Debug.Log("onNoAd event: " + placementName);
    }
    public void OnPauseForAd(string placementName)
    {
        Debug.Log("onPauseForAd event: " + placementName);
    }
    public void OnResumeAfterAd(string placementName)
    {
        Debug.Log("onResumeAfterAd event: " + placementName);
    }
    public void OnShowingEmpty(string placementName)
    {
        Debug.Log("onShowingEmpty event: " + placementName);
    }
    public void OnUserEarnedIncentive(string placementName)
    {
        Debug.Log("onUserEarnedIncentive event: " + placementName);
    }
    public void OnObtainedAdRules(string fromTheServer)
    {
        Debug.Log("onObtainedAdRules event: " + fromTheServer);
    }

    public static void Restart()
    {
        gamesPlayed++;
    }

}
