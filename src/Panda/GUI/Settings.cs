/*
 * Opens the language popup through the scene's PopupController.
 */
using UnityEngine;

namespace Panda.GUI
{
	public class Settings : MonoBehaviour 
	{
        public void ShowLanguagePopup()
        {
            FindObjectOfType<PopupController>().ShowSelectLanguage();
        }
	}
}
