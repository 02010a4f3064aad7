using UnityEngine;

/// <summary>
/// Sets the camera's orthographic size to 10 on start.
/// </summary>
public class drawGUI : MonoBehaviour
{
	public Texture guiTex;//制御するGUI

	public bool simple;

	// Use this for initialization
	void Start()
	{
		GetComponent<Camera>().orthographicSize = 10;
	}

	void OnGUI()
	{

	}

	void Update()
	{

	}
}
