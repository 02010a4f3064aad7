/*
 * Puts a text asset on this TextMesh and scrolls it up at 3 units per second, returning to the
 * "menu" scene on Escape or after 20 seconds.
 */
using UnityEngine;

public class about : MonoBehaviour {

    TextMesh tm;

    public TextAsset napisy;
    public FadeBackground fadeBackground;

    // Use this for initialization
    void Start () {
        tm = GetComponent<TextMesh>();
        if (napisy != null)
        {
            tm.text = napisy.text;
            Debug.Log(napisy.text);
        }
        Invoke("Back", 20f);
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKey(KeyCode.Escape))
        {
            fadeBackground.LoadLevel("menu");
        }
        // Any touch on the screen pauses the scroll.
        if (Input.touchCount < 1)
        {


            transform.Translate(Vector3.up * 3f * Time.deltaTime);
        }
        else  
        {
          
        }
    
    }

    public void Back()
    {
        fadeBackground.LoadLevel("menu");

    }

}
