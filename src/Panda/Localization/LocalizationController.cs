/*
 * Loads a language table from Resources into the shared Values dictionary and notifies listeners
 * through OnLanguageChange. Load uses the saved language, or falls back to "ENG" and sets
 * ShowSelectPopup for PopupController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Panda.Localization
{
    public static class LocalizationController
    {
        public static UnityAction OnLanguageChange;

        public static Dictionary<string, string> Values;

        public static bool ShowSelectPopup;

        public static void Load()
        {
            if (PlayerPrefs.HasKey("Language"))
            {
                ShowSelectPopup = false;
                SetLocalization(PlayerPrefs.GetString("Language"));
                Debug.Log("L Y");
            }
            else
            {
                ShowSelectPopup = true;
                SetLocalization("ENG");
                Debug.Log("L X");
            }
        }

        public static void SetLocalization(string code)
        {
            // If the resource is missing, it returns before saving the code, so Values and the
            // stored language stay as they were.
            TextAsset asset = Resources.Load("Localizations/" + code) as TextAsset;
            if (asset == null)
            {
                Debug.Log("NULL!!");
                return;
            }
            PlayerPrefs.SetString("Language", code);
            Debug.Log(asset.text);
            // Each line has the form "KEY#Text"; Windows, old Mac and Unix line endings all split
            // correctly.
            string[] lines = asset.text.Split(new string[] { "\r\n", "\r", "\n" }, System.StringSplitOptions.None);
            Values = new Dictionary<string, string>();
            for (int i = 0; i < lines.Length; i++)
            {
                // Lines with an empty key, blank lines included, are skipped, and text after a
                // second '#' is dropped. A non-empty line with no '#' makes currentLine[1] throw,
                // and a repeated key makes Add throw.
                string[] currentLine = lines[i].Split('#');
                if (!string.IsNullOrEmpty(currentLine[0]))
                {
                    Values.Add(currentLine[0], currentLine[1]);
                }
            }

            if (OnLanguageChange != null)
            {
                OnLanguageChange();
            }
        }
    }
}
