/*
 * Keeps one popup open at a time and fades a dark blocker image behind it. Show hides any current
 * popup, slides the new one in and fades the blocker up to 70% opacity. Hide slides the current
 * popup out and fades the blocker to clear before disabling it. On Awake it opens the language
 * popup once if LocalizationController found no saved language.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Panda.GUI
{
	public class PopupController : MonoBehaviour 
	{
        [SerializeField]
        private Image _BlockerImage;

        [SerializeField]
        private Popup _SelectLanguagePopup;

        /// <summary>
        /// Null when no popup is open; Show sets it and Hide clears it.
        /// </summary>
        private Popup _VisiblePopup;

        public bool IsAnyPopupVisible 
        {
            get 
            {
                return _VisiblePopup != null;
            }
        }

        public void Awake()
        {
            if (Localization.LocalizationController.ShowSelectPopup)
            {
                // Cleared before showing so that later loads of this scene do not reopen the
                // popup.
                Localization.LocalizationController.ShowSelectPopup = false;
                Show(_SelectLanguagePopup);
            }
        }

        public void ShowSelectLanguage()
        {
            // Looks up the popup in the scene at call time instead of using _SelectLanguagePopup.
            var popup = FindObjectOfType<SelectLanguagePopup>();
            Show(popup);
        }

        public void Hide()
        {
            if (_VisiblePopup != null)
            {
                _VisiblePopup.Hide();
                StopAllCoroutines();
                StartCoroutine(BlockerHideUpdate());
                // Cleared immediately, while the popup's slide-out is still running.
                _VisiblePopup = null;
            }
        }

        public void Show(Popup popup)
        {
            if (_VisiblePopup != null)
            {
                _VisiblePopup.Hide();
            }
            _VisiblePopup = popup;
            _VisiblePopup.Show();
            // Stops any running blocker fade, so the show fade starts from the current alpha.
            StopAllCoroutines();
            StartCoroutine(BlockerShowUpdate());
        }

        private IEnumerator BlockerHideUpdate()
        {
            float a = _BlockerImage.color.a;
            while (a > 0f)
            {
                // Alpha falls by 2 per second, so going from 0.7 to 0 takes about 0.35 s.
                a -= Time.deltaTime * 2;
                _BlockerImage.color = new Color(0, 0, 0, a);
                yield return null;
            }
            _BlockerImage.color = Color.clear;
            _BlockerImage.enabled = false;
        }

        private IEnumerator BlockerShowUpdate()
        {
            _BlockerImage.enabled = true;
            float a = _BlockerImage.color.a;
            while (a < 0.7f)
            {
                a += Time.deltaTime * 2;
                _BlockerImage.color = new Color(0, 0, 0, a);
                yield return null;
            }
            _BlockerImage.color = new Color(0, 0, 0, 0.7f);
        }
	}
}
