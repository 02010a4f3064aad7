using UnityEngine;
using UnityEngine.UI;

public class ShowStarCount : MonoBehaviour
{


	// Use this for initialization
	void Start () {
        // Read once at Start, so it only shows stars saved before this object loaded.
        this.GetComponent<Text>().text = "x " +  PlayerPrefs.GetInt("totalstars", 0);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
