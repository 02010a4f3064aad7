/*
 * Runs the in-game pause, death and retry flow and the slow-motion hint. Start takes the exit,
 * retry and pause buttons from IngameCanvasScaler, which sets them in its Awake, so they are ready
 * by then. Pause toggles a frozen state through Time.timeScale and AudioListener.pause, while
 * Death and Retry clear tagged gameplay objects. Update fades the pause panel in whenever the game
 * is paused or over, and routes Escape to Pause.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GUIHandler : MonoBehaviour
{
	public Image pausePanel;
	Color pauseCol;
	public static Sprite graySprite;
	public Sprite retryText;
	public GameObject resumeText;

	public GameObject joy;
	public GameObject panda;
	public GameObject joystick;
	public GameObject gameOverPanel;
	public HiscoreWindow hiscoreWindow;

	public GameObject exit;
	public GameObject retry;
	public GameObject pauseButton;
	public GameObject slowmoGuide;
	public GameObject rateMyApp;

	public SlidableWindow infoPanel;

	public bool pause;

	float slowmoTimer;

	bool seenHelp;

	bool death;
	
	// Use this for initialization
	void Start()
	{
		// The panel's authored colour is kept as the target that Update fades back to while the
		// game is paused or over.
		pauseCol = pausePanel.color;
		pausePanel.color = Color.clear;

		exit = GetComponent<IngameCanvasScaler>().exit;
		retry = GetComponent<IngameCanvasScaler>().retry;
		pauseButton = GetComponent<IngameCanvasScaler>().pause;


		// A "previousmap" that matches this scene means the same level was reloaded, so the screen
		// fade and the theme are not restarted.
		if ( PlayerPrefs.GetString( "previousmap", string.Empty ) != SceneManager.GetActiveScene().name )
		{
			Camera.main.GetComponent<ScreenFader>().FadeIn();
			MusicHandler.instance.PlayTheme();
		}

		if ( PlayerPrefs.GetInt( "firsthelp", 0 ) > 0 )
		{
			Destroy( infoPanel.gameObject );
			seenHelp = true;
		}
	}


	bool firstSeen = true;

	// Update is called once per frame
	void Update()
	{
		Cursor.visible = pause || death;
		if ( Cursor.visible )
		{
			pausePanel.color = Color.Lerp( pausePanel.color, pauseCol, 0.1f );
		}
		else
		{
			pausePanel.color = Color.Lerp( pausePanel.color, Color.clear, 0.2f );
		}

		if ( infoPanel && !seenHelp )
		{
		}

		// slowmoTimer counts down in scaled time, so the hint stays cyan for 3 s of game time
		// after ShowSlowmoGuide. It holds while timeScale is 0.
		slowmoTimer -= Time.deltaTime;

		if ( slowmoTimer > 0 )
		{
			slowmoGuide.GetComponent<MeshRenderer>().material.color = Color.cyan;
		}
		else
		{
			slowmoGuide.GetComponent<MeshRenderer>().material.color = Color.clear;
		}


		if ( Input.GetKeyDown( KeyCode.Escape ) )
		{
			Pause();
		}
	}

	public void ShowSlowmoGuide()
	{
		// firstSeen limits the hint to once per scene load. Because the stored counter goes up
		// each time the hint shows, it appears on at most the first two loads that reach it.
		if ( firstSeen && PlayerPrefs.GetInt( "val_slowmo", 0 ) < 2 )
		{
			slowmoGuide.GetComponent<TextMesh>().text = "Press B to enable bullet time!";
			slowmoTimer = 3f;

			firstSeen = false;

			PlayerPrefs.SetInt( "val_slowmo", 1 + PlayerPrefs.GetInt( "val_slowmo", 0 ) );
		}
	}
	
	public void Menu()
	{
		Time.timeScale = 1f;
		AudioListener.pause = false;
		Application.LoadLevel( "menu" );
	}
	
	public void Retry()
	{
		// Retry requests are ignored while the hiscore window is showing, including those that
		// come from Pause after death.
		if ( hiscoreWindow.show ) return;

		// Time scale and sound are reset here because a retry from pause would otherwise load the
		// scene frozen and silent.
		Time.timeScale = 1f;
		AudioListener.pause = false;
		exit.SetActive( false );
		retry.SetActive( false );
		gameOverPanel.SetActive( true );

		// Tagged objects are cleared before the level loads. While paused, the panda carries the
		// "frozen" tag, so it is destroyed here too.
		foreach ( GameObject starDestroyed in GameObject.FindGameObjectsWithTag( "star" ) )
		{
			Destroy( starDestroyed.gameObject );
		}
		foreach ( GameObject frozenDestroyed in GameObject.FindGameObjectsWithTag( "enemy" ) )
		{
			Destroy( frozenDestroyed.gameObject );
		}
		foreach ( GameObject frozenDestroyed in GameObject.FindGameObjectsWithTag( "frozen" ) )
		{
			Destroy( frozenDestroyed.gameObject );
		}
		foreach ( GameObject frozenDestroyed in GameObject.FindGameObjectsWithTag( "shootCounter" ) )
		{
			Destroy( frozenDestroyed.gameObject );
		}

		foreach ( GameObject frozenDestroyed in GameObject.FindGameObjectsWithTag( "shield" ) )
		{
			Destroy( frozenDestroyed.gameObject );
		}

		Application.LoadLevel( "panda" );
	}

	IEnumerator Fade()
	{
		while ( true )
		{
			if ( Camera.main.GetComponent<ScreenFader>().ready )
			{
				Application.LoadLevel( "panda" );
			}
			yield return null;
		}
	}
	
	public void Death()
	{
		death = true;
		joy.SetActive( false );
		exit.SetActive( true );
		retry.SetActive( true );
		// The resume slot now shows the retry sprite, so the same button reads as retry.
		resumeText.GetComponent<Image>().sprite = retryText;
		pauseButton.SetActive( false );
		rateMyApp.SetActive( true );

		foreach ( GameObject frozenEnemy in GameObject.FindGameObjectsWithTag( "enemy" ) )
		{
			Destroy( frozenEnemy.gameObject );
		}

		foreach ( GameObject shootCounter in GameObject.FindGameObjectsWithTag( "shootCounter" ) )
		{
			shootCounter.GetComponent<Renderer>().enabled = false;
		}

		foreach ( GameObject frozenEnemy in GameObject.FindGameObjectsWithTag( "frozen" ) )
		{
			Destroy( frozenEnemy.gameObject );
		}

		foreach ( GameObject frozenEnemy in GameObject.FindGameObjectsWithTag( "enemy" ) )
		{
			Destroy( frozenEnemy.gameObject );
		}
		foreach ( GameObject frozenEnemy in GameObject.FindGameObjectsWithTag( "frozen" ) )
		{
			Destroy( frozenEnemy.gameObject );
		}
		foreach ( GameObject frozenEnemy in GameObject.FindGameObjectsWithTag( "shootCounter" ) )
		{
			Destroy( frozenEnemy.gameObject );
		}
		foreach ( GameObject frozenEnemy in GameObject.FindGameObjectsWithTag( "shield" ) )
		{
			Destroy( frozenEnemy.gameObject );
		}
	}
	
	public void Pause()
	{
		// A missing or dead panda turns Pause into Retry, so Escape or a loss of focus after death
		// restarts the level.
		if ( !panda || panda.tag == "dead" )
		{
			Retry();
		}
		else
		{
			// Pausing tags the panda "frozen" and stops time and audio. Unpausing undoes each of
			// these steps, restores the "panda" tag and turns the panda's renderer back on.
			pause = !pause;
			if ( pause )
			{
				panda.GetComponent<panda>().status.text = "PAUSE";
				panda.tag = "frozen";
				exit.SetActive( true );
				retry.SetActive( true );
				joy.SetActive( false );
				AudioListener.pause = true;
				Time.timeScale = 0f;
			}
			if ( !pause )
			{
				joy.SetActive( true );
				Time.timeScale = 1f;
				AudioListener.pause = false;
				panda.tag = "panda";
				exit.SetActive( false );
				retry.SetActive( false );
				panda.GetComponent<Renderer>().enabled = true;
				panda.GetComponent<panda>().status.text = string.Empty;
				panda.GetComponent<Renderer>().enabled = true;

			}
		}
	}
	
	public void HideHelp()
	{
		// Later loads skip the help panel (Start destroys it when "firsthelp" is above 0) only if
		// the toggle was on when the panel was dismissed.
		if ( GameObject.Find( "AgainToggle" ).GetComponent<Toggle>().isOn )
		{
			PlayerPrefs.SetInt( "firsthelp", 1 );
			PlayerPrefs.Save();
		}
		seenHelp = true;
	}
    

	void OnApplicationPause( bool pauseStatus )
	{

	}

	void OnApplicationFocus( bool hasFocus )
	{
		Canvas.ForceUpdateCanvases();
		foreach ( Text text in FindObjectsOfType<Text>() )
		{
			text.Rebuild( CanvasUpdate.Layout );
		}

		foreach ( TextMesh textMesh in FindObjectsOfType<TextMesh>() )
		{
		}

		Debug.Log( "pause? " + hasFocus );
		// Losing focus pauses a running game; if the panda is dead, this goes to Retry instead.
		if ( !hasFocus && !pause )
		{
			Pause();
		}
	}
}
