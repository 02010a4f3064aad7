using UnityEngine;

public class ExitWindow : MonoBehaviour
{
	public bool isVisible;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if ( isVisible )
		{
			// Eases 15% of the remaining distance each frame, so the window slides toward y = 0
			// when shown and toward y = 1200 when hidden.
			transform.localPosition = new Vector3( 0, Mathf.Lerp( transform.localPosition.y, 0, 0.15f ) );
		}
		else
		{
			transform.localPosition = new Vector3( 0, Mathf.Lerp( transform.localPosition.y, 1200, 0.15f ) );
		}
	}
	
	public void Show()
	{
		isVisible = true;
	}
	
	public void Hide()
	{
		isVisible = false;
	}
}
