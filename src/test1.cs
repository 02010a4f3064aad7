/*
 * Drives Steam leaderboard tests from UI buttons. Start initialises SteamManager,
 * UploadLeaderboard sends a random score and logs when the upload finishes, and ResetTest restarts
 * the Steam API. Value keeps a number and shows it on a button label.
 */
using System;
using Panda.Steam;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class test1 : MonoBehaviour
{
    [SerializeField] private Text _BtnValueText;
    [SerializeField] private Text _LDText;

    float _Value;
    public float Value
    {
        get
        {
            return _Value;
        }
        set
        {
            // Each set also rewrites the label, so _BtnValueText must be assigned in the
            // Inspector.
            _Value = value;
            _BtnValueText.text = "SET " + _Value.ToString();
        }
    }

    public void UpdateLDText() {
        
    }

    public void SendLD()
    {

    }

    private void Start()
    {
        SteamManager.Init();
    }

    private void Update()
    {
        
    }

    public void FindLeaderboard()
    {
        
    }

    public void DownloadLeaderboard()
    {
        
    }

    public void UploadLeaderboard()
    {
        // Int Range excludes the maximum, so scores are 1 to 9.
        int score = UnityEngine.Random.Range(1, 10);
        // The callback captures score, so its log names the value that was uploaded.
        SteamManager.UploadLeaderboard(score, () => {
            Debug.Log("UPLOAD FINISHED " + score);
        });
    }

    public void ResetTest()
    {
        // Shutdown comes before Init, so the API starts a new session.
        Steamworks.SteamAPI.Shutdown();
        Steamworks.SteamAPI.Init();
    }
}
