/*
 * Fades a full-screen Image mask from targetColor to clear when the scene starts, and back to
 * targetColor before loading another level. Each frame the colour moves lerpValue of the remaining
 * distance, so with 0.2 an alpha of 1 drops below 0.02 after 18 frames and then snaps to clear.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class FadeBackground : MonoBehaviour {
	
	[SerializeField] float lerpValue = 0.2f;
	
	[SerializeField] Color targetColor;
	
	[SerializeField] Image mask;
		
	void Start () {
	
		mask.color = targetColor;
		
		StartCoroutine( FadeIn() );
	}
	
	public void LoadLevel (string level) {
		
		// Once a fade-out starts, later calls are ignored; fadingOut is never cleared.
		if ( fadingOut )
			return;
		
		// Stops the running fade-in so the two fades don't pull the mask colour against each
		// other.
		StopAllCoroutines();
		this.level = level;
		fadingOut = true;
		
		StartCoroutine( FadeOut() );
		
	}
	
	string level;
	bool fadingOut;
	
	IEnumerator FadeIn () {
		
		do {
		mask.color = Color.Lerp( mask.color, Color.clear, lerpValue );
		
		yield return null;
		
		} while ( mask.color.a > 0.02f );
		
		mask.color = Color.clear;
		
		yield return null;
		
	}
	
	
	IEnumerator FadeOut () {
		
		do {
		mask.color = Color.Lerp( mask.color, targetColor, lerpValue );
		
		yield return null;
		
		} while ( mask.color.a < 0.97f );
		
		mask.color = targetColor;
		
		// Saves the current scene's name before the load replaces it.
		PlayerPrefs.SetString( "previousmap", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name );
		Application.LoadLevel( level );
		
		yield return null;
		
	}
}
