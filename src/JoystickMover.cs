using UnityEngine;

/// <summary>
/// Attached behaviour with no effect.
/// </summary>
public class JoystickMover : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseClick()
    {

    }
}
