using UnityEngine;

/// <summary>
/// Holds a trigger word and a match position.
/// </summary>
public class CheatCodes : MonoBehaviour {
    string starter = "cheat";
    int starterPointer = 0;

        // Use this for initialization
        void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
