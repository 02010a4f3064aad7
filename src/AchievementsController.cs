/*
 * Shows a given string in one UI Text and blanks it at Start; it is a global-namespace class,
 * separate from Panda.Achievements.AchievementsController.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsController : MonoBehaviour 
{
    [SerializeField]
    private Text _DescriptionText;

	void Start () 
    {
        HideDescription();	
	}

    public void ShowDescription(string text)
    {
        _DescriptionText.text = text;
    }

    public void HideDescription()
    {
        _DescriptionText.text = string.Empty;
    }
}
