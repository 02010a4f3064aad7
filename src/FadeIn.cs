/*
 * Slides an object from an offset position back to where it was placed, or toward that offset when
 * fadeIn is false. The slide is skipped when the "previousmap" preference says the scene was
 * reloaded from itself, and it stops once the panda is tagged dead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeIn : MonoBehaviour
{
	public bool fadeIn = true;
	public bool invert;
	Vector3 initialPosition;
	Vector3 decreasedPosition;
	panda panda;
	
	public bool isEnabled = true;
	// Use this for initialization
	void Start()
	{
		if ( PlayerPrefs.GetString( "previousmap", string.Empty ) == SceneManager.GetActiveScene().name )
		{
			isEnabled = false;
		}
		panda = GameObject.Find( "panda" ).GetComponent<panda>();
		initialPosition = transform.position;

		if ( !invert )
		{
			if ( GetComponent<CanvasRenderer>() )
			{
				// Objects with a CanvasRenderer are UI and get far larger offsets than world
				// objects: 2000 down versus 200, or 1000 up versus 10 when inverted.
				decreasedPosition = new Vector3( transform.position.x, transform.position.y - 2000, transform.position.z );
			}
			else
			{
				decreasedPosition = new Vector3( transform.position.x, transform.position.y - 200, transform.position.z );
			}
		}
		else
		{
			if ( GetComponent<CanvasRenderer>() )
			{
				decreasedPosition = new Vector3( transform.position.x, transform.position.y + 1000, transform.position.z );
			}
			else
			{
				decreasedPosition = new Vector3( transform.position.x, transform.position.y + 10, transform.position.z );
			}
		}
		transform.position = decreasedPosition;
	}
	
	// Update is called once per frame
	void Update()
	{
		if ( !isEnabled )
		{
			transform.position = initialPosition;
			return;
		}

		if ( panda && panda.CompareTag( "dead" ) )
		{
			isEnabled = false;
		}

		// Scaling by deltaTime*60 sets the per-frame rates at 60 fps: 0.3 toward the start
		// position and 0.01 toward the offset. Vector3.Lerp clamps the factor at 1.
		float timeScale = Time.deltaTime*60;
		if ( fadeIn )
		{
			transform.position = Vector3.Lerp( transform.position, initialPosition, 0.15f*timeScale*2 );
		}
		else
		{
			transform.position = Vector3.Lerp( transform.position, decreasedPosition, 0.005f * timeScale * 2);
		}
	}
}
