/*
 * Fills a leaderboard popup from Steam as it starts to show. It hides the rows, shows a loading
 * message, reads the arena chosen in the scene's AlternativeSelector, and asks SteamManager to
 * find and then download that arena's board. AssignEntities splits the downloaded "name#score;"
 * string into the row objects. A failure at any step replaces the loading text with the localized
 * NO_STEAM message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Panda.Steam;
using Panda.Localization;

namespace Panda.GUI
{
    public class LeaderboardsPopup : Popup 
    {
        [SerializeField]
        private Text _Title;

        [SerializeField]
        private Text _LoadingText;

        [SerializeField]
        private GameObject[] _Entities;

        protected override void OnShowStart()
        {
            if (!SteamManager.Initialized)
                SteamManager.Init();

            for (int i = 0; i < _Entities.Length; i++)
            {
                _Entities[i].SetActive(false);
            }
            _LoadingText.text = "LOADING...";
            _LoadingText.gameObject.SetActive(true);

            // CurrentMapIndex must be set before FindLeaderboard, because SteamManager names the
            // board "LD" plus that index.
            var select = FindObjectOfType<AlternativeSelector>();
            string arenaName = select.SelectedArena.ArenaName;
            SteamManager.CurrentMapIndex = select.selectedArena;
            // Rich-text tags set the size and italics of the arena name.
            _Title.text = "LEADERBOARD\nOF\n<size=70><i>" + arenaName + "</i></size>";

            if (Steamworks.SteamAPI.IsSteamRunning())
                SteamManager.FindLeaderboard(
                () =>
                {
                    SteamManager.DownloadLeaderboard((s, status) =>
                    {
                        if (status)
                            AssignEntities(s);
                        else
                            _LoadingText.text = LocalizationController.Values["NO_STEAM"];
                    });
                },
                () =>
                {
                    _LoadingText.text = LocalizationController.Values["NO_STEAM"];
                }
            );
            else
                _LoadingText.text = LocalizationController.Values["NO_STEAM"];
        }

        public void AssignEntities(string value)
        {
            // The string ends with ';', so splitting leaves one trailing empty element. "A#5;B#3;"
            // gives ["A#5","B#3",""], which is why only indices below s.Length - 1 hold players;
            // the remaining rows show "-" and an empty score.
            string[] s = value.Split(';');

            _LoadingText.gameObject.SetActive(false);
            for (int i = 0; i < _Entities.Length; i++)
            {
                _Entities[i].SetActive(true);

                string name = "-";
                string score = string.Empty;

                if (i < s.Length - 1)
                {
                    string[] userS = s[i].Split('#');
                    name = userS[0];
                    score = userS[1];
                }

                // Each row must have children named "Name" and "Score" that carry Text components.
                _Entities[i].transform.Find("Name").GetComponent<Text>().text = name;
                _Entities[i].transform.Find("Score").GetComponent<Text>().text = score;
            }
        }
    }
}
