/*
 * Loads saved achievements and the chosen language, then switches to the "menu" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Panda
{
    public class EntryScript : MonoBehaviour 
    {
        private void Awake()
        {
            // Inside namespace Panda this name resolves to the static
            // Panda.Achievements.AchievementsController, not to the global MonoBehaviour.
            Achievements.AchievementsController.Load();
            Localization.LocalizationController.Load();
            SceneManager.LoadScene("menu");
        }
    }
}
