/*
 * Applies one of the preset resolutions by index into the resolutions table and stores the choice
 * in "val_res", which Start reads back into dropdownValue.
 */
using UnityEngine;

public class GraphicSettings : MonoBehaviour
{
	Vector2[] resolutions = new Vector2[8];

	int dropdownValue;
	// Use this for initialization
	public GraphicSettings()
	{

	}
	void InitRes()
	{
		resolutions[0] = new Vector2( 1920, 1080 );
		resolutions[1] = new Vector2( 1280, 720 );
		resolutions[2] = new Vector2( 1024, 768 );
		resolutions[3] = new Vector2( 800, 600 );
	}
	void Start()
	{
		dropdownValue = PlayerPrefs.GetInt( "val_res", 0 );
		InitRes();
		
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	public void ChangeResolution( int res )
	{
		// InitRes fills indexes 0 to 3; the current full-screen mode is kept.
		Screen.SetResolution( (int)resolutions[res].x, (int)resolutions[res].y, Screen.fullScreen );
		PlayerPrefs.SetInt( "val_res", res );
		Canvas.ForceUpdateCanvases();
	}
}
