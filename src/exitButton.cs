using UnityEngine;

public class exitButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
	void OnMouseDown()
	{
        // Sends Back to the about component on the object named "credits", which must exist in the
        // scene.
        GameObject.Find("credits").GetComponent<about>().SendMessage("Back");
	}
}
