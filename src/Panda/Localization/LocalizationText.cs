/*
 * Shows the localized text for a serialized key in the sibling Text component and refreshes it
 * whenever the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Panda.Localization
{
    public class LocalizationText : MonoBehaviour
    {
        [SerializeField]
        private string LocalizationKey;

        private Text _Text;

        private void Awake()
        {
            UpdateValue();
        }

        private void OnEnable()
        {
            // Subscribed only while enabled, so a language change that happens while the object is
            // disabled is not picked up when it is enabled again.
            LocalizationController.OnLanguageChange += UpdateValue;
        }

        private void OnDisable()
        {
            LocalizationController.OnLanguageChange -= UpdateValue;
        }

        private void UpdateValue()
        {
            if (_Text == null)
            {
                _Text = GetComponent<Text>();
            }

            string output;
            // Values must already be loaded; a key missing from the table shows "{!}".
            if (LocalizationController.Values.TryGetValue(LocalizationKey, out output))
            {
                _Text.text = output;
            }
            else
            {
                _Text.text = "{!}";
            }
        }
    }
}
