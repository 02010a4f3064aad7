using UnityEngine;

/// <summary>
/// Short horizontal shake, 0.25 s long, that shrinks linearly from about 25 units.
/// </summary>
public class Shake : MonoBehaviour {

    float counter = 0f;
    bool isShaking = false;
    Vector3 initialPos;

	// Use this for initialization
	void Start () {
        initialPos = transform.position;
		
	}
	
	// Update is called once per frame
	void Update () {
        // The counter keeps running when there is no shake, so only StartShaking resets it.
        counter += Time.deltaTime;

        if (counter < 0.25f && isShaking)
        {
            // Amplitude is (0.25 - counter) * 100; at the end the object is put back at
            // initialPos.
            transform.position = initialPos + new Vector3(Mathf.Sin(Time.time * 100f) * (0.25f - counter ) * 100, 0,0);
        }
        else
        {
            if (isShaking)
                transform.position = initialPos;
            isShaking = false;           
        }
	}

    public void StartShaking()
    {
        isShaking = true;
        counter = 0;
    }
}
