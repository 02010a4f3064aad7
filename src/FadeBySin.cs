/*
 * Pulses an Image's alpha on a sine wave every frame, keeping the RGB the Image had at Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class FadeBySin : MonoBehaviour {

	Image source;
    Color col;

    float multipier = 0.5f;
    float baseAlpha = 0.75f;
    public  float fadeSpeed = 2.0f;
    bool staticColor = true;

	// Use this for initialization
	void Start () {
        source = GetComponent<Image>();
        col = source.color;
	}
	
	// Update is called once per frame
	void Update () {
        
      
        // Alpha swings from (0.5-1)*0.5+0.75 = 0.5 to (0.5+1)*0.5+0.75 = 1.5, so for part of each
        // cycle it goes above 1.
        float val = (0.5f + Mathf.Sin(Time.time*fadeSpeed))*multipier+baseAlpha;
         source.color = new Color(col.r,col.g,col.b, val);
        
	}
}
