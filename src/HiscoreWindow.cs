/*
 * Slides the name-entry panel in and out and submits the entered name with points through
 * hiscore.AddScore. Update keeps playerName in step with the input field while the panel is shown,
 * and Validate trims the name and passes it to Send.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class HiscoreWindow : MonoBehaviour
{
	public bool show;
	string playerName;
	public int points;

	// Use this for initialization
	void Start()
	{
		GameObject.Find( "PlayerNameInputField" ).GetComponent<InputField>().text = PlayerPrefs.GetString("val_lastnick",string.Empty);
	}
	
	// Update is called once per frame
	void Update()
	{
		if ( Input.GetKey( KeyCode.H ))
		{
			show = true;
		}

		if ( show )
		{
			// Each frame the panel moves 15% of the remaining distance: to y 0 when shown, to y
			// 1400 when hidden.
			transform.localPosition = new Vector3( 0, Mathf.Lerp( transform.localPosition.y, 0, 0.15f ) );

			playerName = GameObject.Find( "PlayerNameInputField" ).GetComponent<InputField>().text;
		}
		else
		{
			transform.localPosition = new Vector3( 0, Mathf.Lerp( transform.localPosition.y, 1400, 0.15f ) ); 
		}
	}

	public void Show()
	{
		show = true;
	}
	
	public void Validate()
	{
		playerName = GameObject.Find( "PlayerNameInputField" ).GetComponent<InputField>().text;
		// Names are cut to 20 characters and written back to the field. Validate needs more than 3
		// characters, while Send and Check accept 2 or more. char.IsLetter and char.IsNumber also
		// accept non-Latin letters and digits.
		if ( playerName.Length > 20 )
		{
			playerName = playerName.Remove( 20 );
		}
		GameObject.Find( "PlayerNameInputField" ).GetComponent<InputField>().text = playerName;
		bool correct = playerName.ToCharArray().All(c => char.IsLetter(c) || char.IsNumber(c));
		if ( correct && playerName.Length > 3 )
		{
			Send();
		}
	}

	public bool Check()
	{
		bool correct = playerName.ToCharArray().All(c => char.IsLetter(c) || char.IsNumber(c));
		return playerName.Length > 1 && correct;
	}

	public void Send()
	{
		bool correct = playerName.ToCharArray().All(c => char.IsLetter(c) || char.IsNumber(c));
		if ( correct && playerName.Length > 1 )
		{
			hiscore.AddScore( playerName, points );
			show = false;
		}

		// A rejected name is replaced by a message in the input field.
		if ( !correct )
		{
			GameObject.Find( "PlayerNameInputField" ).GetComponent<InputField>().text = "only alphanumeric characters!";
		}

		if ( playerName.Length <= 1 )
		{
		}
	}
}
