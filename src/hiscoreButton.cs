using UnityEngine;

/// <summary>
/// Loads the "hiscore" scene when Load is called.
/// </summary>
public class HiscoreButton : MonoBehaviour
{
    public HiscoreButton()
    {

    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Load()
	{
		Application.LoadLevel("hiscore");
	}
}
