/*
 * Fades the view in and out through the alpha of a full-screen Image. A small state machine in
 * fadeType (0 rising to cover, 1 falling to clear, 2 idle) is chosen in Start from the scene name
 * and a stored previous-map name, then advanced in Update and restarted by FadeIn or FadeOut.
 * Update writes _screenOverlay into the image alpha every frame, and ready turns true once the
 * state reaches idle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour {

	#region Private attributes

	public Image loadingBkg;
	private float _screenOverlay;
	private float targetIntensity = 1.5f;
    int fadeType = 2;
    public bool ready;
	#endregion

	#region Event methods

	void Start(){

        string sceneName = SceneManager.GetActiveScene().name;
        // When the stored "previousmap" differs from the current scene, the screen starts fully
        // covered and fades in; otherwise it starts with no overlay.
        if (fadeType == 2 && PlayerPrefs.GetString("previousmap", string.Empty) != sceneName)
        {
            fadeType = 1;
            _screenOverlay = 1f;
        }
        else
        {
            if(sceneName == "panda")
            {
                fadeType = 2;
            }
            Color nb = loadingBkg.color;

            loadingBkg.color = new Color(nb.r, nb.g, nb.b, 0f);
            _screenOverlay = 0f;
        }
        // The menu never starts covered: if fadeType is 1 here, the next Update finds the overlay
        // at 0 and goes straight to idle.
        if (sceneName == "menu")
            this._screenOverlay = 0f;

    }

	void Update(){

        switch (fadeType)
        {
            case 0:
                {
                    // At 1.5 per second, covering from 0 up to 1.5 takes about one second, and
                    // clearing from 1 down to 0 takes about two thirds of a second.
                    if (_screenOverlay <= targetIntensity)
                    {
                        _screenOverlay += Time.deltaTime * 1.5f;

                    }
                    else
                    {
                        _screenOverlay = targetIntensity;
                        fadeType = 2;
                    }
                    break;
                }
            case 1:
                {
                    if (_screenOverlay > 0f)
                    {
                        _screenOverlay -= Time.deltaTime * 1.5f;
                    }
                    else
                    {
                        _screenOverlay = 0f;
                            fadeType = 2;
                    }
                    break;
                }
            case 2:
                {
                    ready = true;
                    break;
                }
        }
            Color color = loadingBkg.color;

            loadingBkg.color = new Color(color.r, color.g, color.b, _screenOverlay);

    }
    #endregion

    #region Public methods
    public void FadeIn()
    {

        ready = false;
        fadeType = 1;

    }

	public void FadeOut(){

        ready = false;
        fadeType = 0;
        _screenOverlay = 0f;
        Color nb = loadingBkg.color;

        loadingBkg.color = new Color(nb.r, nb.g, nb.b, 0f);

    }
    #endregion
}
