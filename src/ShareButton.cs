/*
 * Starts a screenshot when the object is clicked or shareImage is called, after building the share
 * text from the current points. When the screenshot arrives, the handler unsubscribes itself and
 * calls VSSHARE.DOOpenScreenshotButton.
 */
using TalroDor.SharingSystem;
using UnityEngine;

public class ShareButton : MonoBehaviour
{
    public TextAsset ta;
  
    private bool isProcessing;
    private string shareText = "Hi there! I just scored the sick XXX.XXX points at Super Panda Kosmos. This game is the best - give it a try. ";
    private string gameLink = "links.example/getgame ";
    public int points;
    private string subject = "Super Panda";

    private string imageName = "icon";

    public void shareImage()
    {
        // The text is rebuilt on every call so it carries the current points; for example, points
        // 120 puts "120" into the sentence.
        shareText = "Hi there! I just scored the sick " + points + " points at Super Panda Kosmos. This game is the best - give it a try. \n";
        // Subscribes on each call; the handler unsubscribes once the screenshot is taken.
        VSSHARE.OnScreenshotTaken += OnScreenshotTaken;
        VSSHARE.DOTakeScreenShot();
      


    }

    /// <summary>
    /// Unity raises OnMouseDown only for clicks on this object's collider, so the object needs one
    /// for clicks to share.
    /// </summary>
    void OnMouseDown()
    {

        shareImage();

    }


    void OnScreenshotTaken(Texture2D texture)
    {
        VSSHARE.OnScreenshotTaken -= OnScreenshotTaken;
        VSSHARE.DOOpenScreenshotButton();
    }

}
