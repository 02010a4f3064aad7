using UnityEngine;

public class LoadSettings : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Switches to the "settings" scene.
	/// </summary>
	public void Load(){
        Application.LoadLevel("settings");
    }
}
