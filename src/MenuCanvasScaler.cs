/*
 * Chooses the portrait or landscape menu layout in Awake by comparing the screen's width and
 * height, activates that layout and points selector at its SlidableWindow. OpenSelector and
 * GetCanvas later branch on isPortrait to reach the same layout.
 */
using UnityEngine;

public class MenuCanvasScaler : MonoBehaviour
{
    public GameObject portrait;
    public GameObject landscape;
    public bool isPortrait;
    public SlidableWindow portraitSelector;
    public SlidableWindow landscapeSelector;
    public SlidableWindow selector;
    public SlidableWindow helpPanel;
    void Awake()
    {

        // A square screen falls through to landscape, because only a strictly smaller width counts
        // as portrait.
        if (Screen.width < Screen.height)
        {
            portrait.SetActive(true);
            isPortrait = true;
            selector = portraitSelector;

        }
        else
        {
            landscape.SetActive(true);
            selector = landscapeSelector;

        }
    }

    public void OpenSelector()
    {
        if (isPortrait)
        {
            portraitSelector.Show();

        }
        else
        {
            landscapeSelector.Show();
        }
    }




    /// <summary>
    /// Selector.Start calls this, so isPortrait must already be set by Awake.
    /// </summary>
    internal Transform GetCanvas()
    {
        if (isPortrait)
            return portrait.transform;
       
        else
            return landscape.transform;
           

        
    }
}
