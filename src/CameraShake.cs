/*
 * Shakes the object around the position it had at Start. Shake stores a length and restarts
 * ShakeCoroutine, stopping any earlier run so that only one coroutine moves the transform. Each
 * frame the coroutine offsets x and y by a sine scaled by the time left, then puts the object back
 * at the start position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{

    Vector3 initialPosition;
    float shakeLength;
    Coroutine coroutine;

	// Use this for initialization
	void Start ()
	{
	    initialPosition = transform.position;
	}

    public void Shake(float length)
    {

      
        shakeLength = length;

        if (coroutine != null)
            StopCoroutine(coroutine);
           
        coroutine = StartCoroutine(ShakeCoroutine());
    }


    private IEnumerator ShakeCoroutine()
    {
        float timer = shakeLength;
        do
        {
            // Both axes get the same offset, so the object moves along a diagonal, and the
            // amplitude shrinks linearly; a length of 0.5 starts at up to ±0.5 units and falls to
            // 0.
            transform.position = new Vector3(initialPosition.x + Mathf.Sin(Time.time*100)*timer,initialPosition.y + Mathf.Sin(Time.time * 100) * timer, initialPosition.z);
            timer -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        } while (timer > 0);
        transform.position = initialPosition;

        yield return null;
    }
}
