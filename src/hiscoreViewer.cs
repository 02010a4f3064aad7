/*
 * Shows saved play statistics and the high-score list as two TextMesh columns. It returns to the
 * menu after 20 seconds, on Escape, or through Back, saving PlayerPrefs first.
 */
using UnityEngine;

public class hiscoreViewer : MonoBehaviour {
	
	public TextMesh names;
	public TextMesh scores;
	
	public FadeBackground fadeBackground;
	
	// Use this for initialization
	void Start ()
	{
		names = GameObject.Find ("hiscoreNames").GetComponent<TextMesh>();
		scores = GameObject.Find ("hiscoreScores").GetComponent<TextMesh>();
		hiscore.Load();
        Invoke("Back", 20);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKey(KeyCode.Escape)){
			PlayerPrefs.Save();

			fadeBackground.LoadLevel("menu");
		}
		
		// Both columns are rebuilt every frame, and each entry adds the same line breaks to both,
		// so names and values stay on matching lines.
		names.text = string.Empty;
		scores.text = string.Empty;


		names.text += "Personal best: \n\n";
		scores.text += PlayerPrefs.GetInt(LogicContainer.PERSONALBEST) + " \n\n";

		names.text += "Longest game:  \n\n";
		scores.text += (int)PlayerPrefs.GetFloat(LogicContainer.PLAY_TIME) + "s \n\n";

		names.text += "Silver stars:  \n\n";
		scores.text += PlayerPrefs.GetInt(LogicContainer.SILVER_STARS) + " \n\n";

		names.text += "Golden stars:  \n\n";
		scores.text += PlayerPrefs.GetInt(LogicContainer.GOLDEN_STARS) + " \n\n";

		names.text += "Shields collected: \n\n";
		scores.text += PlayerPrefs.GetInt(LogicContainer.SHIELDS) + " \n\n";

		names.text += "Slowmos used:  \n\n";
		scores.text += PlayerPrefs.GetInt(LogicContainer.SLOWMOS) + " \n\n";

		names.text += "Distance travelled: \n\n";
		scores.text += (int)PlayerPrefs.GetFloat(LogicContainer.DISTANCE) + "m \n\n"; 




		// Ranks start at 1 and come from hiscore.hiscores as loaded in Start.
		for (int i = 0; i < hiscore.hiscores.Count; i++)
		{
			names.text += (i + 1) + ". " + hiscore.hiscores[i].name + " \n";
			scores.text += hiscore.hiscores[i].score + " \n";
		}
	}
    public void Back()
    {
        PlayerPrefs.Save();
        fadeBackground.LoadLevel("menu");
    }
}
