/*
 * Applies the chosen language code and closes the open popup through the scene's PopupController.
 */
using UnityEngine;
using Panda.Localization;

namespace Panda.GUI
{
    public class SelectLanguagePopup : Popup
    {
        public void SelectLanguage(string code)
        {
            LocalizationController.SetLocalization(code);
            FindObjectOfType<PopupController>().Hide();
        }
    }
}
