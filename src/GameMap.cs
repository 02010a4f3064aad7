using UnityEngine;

public class GameMap : MonoBehaviour {

	/// <summary>
	/// Values are distinct powers of two, so they can combine as bit flags.
	/// </summary>
	public enum Maps
	{
		Classic = 1,
		Moon = 2,
		DeathStar = 4,
		Interstellar = 8
	}

	public Maps map;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
