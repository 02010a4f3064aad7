using UnityEngine;

/// <summary>
/// No state or behaviour; both callbacks are empty.
/// </summary>
public class SL_test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
