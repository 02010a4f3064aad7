/*
 * Startup resolution picker. Start forces a 360×640 window, and StartGame stores the dropdown's
 * choice as res_width and res_height, sets res_neverask when askAgain is on, and then loads the
 * menu scene.
 */
using UnityEngine;
using UnityEngine.UI;


public class config : MonoBehaviour {
    Vector2[] resolutions = { new Vector2(360, 640), new Vector2(480, 800), new Vector2(600, 1024), new Vector2(720, 1280), new Vector2(1080, 1920) };
    public Dropdown resDropdown;
    public Toggle askAgain;

    // Use this for initialization
    void Start () {
     
        Screen.SetResolution(360, 640, false);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    public void StartGame()
    {
        // The dropdown's index picks from resolutions, so it must stay within 0 to 4; index 2
        // gives 600×1024.
        int width = (int)resolutions[resDropdown.value].x;
        int height = (int)resolutions[resDropdown.value].y;

    

        PlayerPrefs.SetInt("res_width",width);
        PlayerPrefs.SetInt("res_height", height);

        if (askAgain.isOn)
        {
            PlayerPrefs.SetInt("res_neverask", 1);
        }
        

        Application.LoadLevel("menu");
    }
}
