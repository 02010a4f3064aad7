/*
 * Activates the portrait layout in Awake and copies its exit, retry, pause and slow-motion button
 * references into the shared fields. GUIHandler reads these fields in its Start, after every Awake
 * has run.
 */
using UnityEngine;

public class IngameCanvasScaler : MonoBehaviour {

	public GameObject portrait;
	public GameObject landscape;

	public GameObject portraitExit, portraitRetry, portraitPause, portraitSlowmoButton, portraitGameOver, portraitSlowmoGuide;
	public GameObject landscapeExit, landscapeRetry, landscapePause, landscapeSlowmoButton, landscapeGameOver, landscapeSlowmoGuide;

	public GameObject exit;
	public GameObject retry;
	public GameObject pause;
	public GameObject slowmoButton;
	public GameObject gameOver;
	public GameObject slowmoGuide;

	public bool isPortrait;


	// Use this for initialization
	void Awake () {
		portrait.SetActive(true);
		exit = portraitExit;
		retry = portraitRetry;
		pause = portraitPause;
		slowmoButton = portraitSlowmoButton;
		isPortrait = true;
	}
	
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
