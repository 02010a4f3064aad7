using UnityEngine;
using UnityEngine.UI;

public class SliderValue : MonoBehaviour {

    Slider _slider;
    Text _text;

	// Initialization
	void Start () {
        _text = GetComponent<Text>();
        // The parent object must carry the Slider.
        _slider = transform.parent.gameObject.GetComponent<Slider>();
	}
	
	// Update is called once per frame
	void Update () {
        // Shows at most two decimals and no leading zero: 0.5 shows as ".5", and 0 as "0".
        _text.text = _slider.value.ToString("#.##;-#.##;0");
		}


}
