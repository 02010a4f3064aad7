/*
 * Fills sky with starsCnt star copies taken from four prefabs and parented under starfield, each
 * at a random screen position projected to a fixed camera distance, then moves every one upward on
 * each physics step. Start must allocate sky before StartDrawing, because FixedUpdate reads every
 * slot.
 */
using UnityEngine;

/// <summary>
/// scatters stars across the screen and lets them drift upwards, wrapping them around at the top.
/// </summary>
public class sky2 : MonoBehaviour
{
    public Transform starlet1;
    public Transform starlet2;
    public Transform starlet3;
    public Transform starlet4;
    public bool drawFar;
    int starsCnt = 50;
    Transform[] sky;
    public GameObject starfield;
    float ratio;
    int iter = 0;
    int step = 0;

    void Start()
    {
        sky = new Transform[starsCnt];
        StartDrawing(sky);

    }
    void FixedUpdate()
    {
        for (int t = 0; t < starsCnt; t++)
        {
            iter = (iter++)%4;
            // Speed is drawn anew for every star on every step, between 0.1 and 0.6 units per
            // second, so the drift jitters.
            ratio = UnityEngine.Random.Range(0.1f, 0.6f);
            sky[t].Translate(Vector3.up * ratio * Time.deltaTime,Space.Self);
            // Only y wraps, from above 9 down to -9; x and z stay as they are.
            if (sky[t].position.y > 9)
                sky[t].position = new Vector3(sky[t].position.x, -9, sky[t].position.z);
        }

    }
    public void StartDrawing(Transform[] sky)

    {

        int ii = 0;
        float ww;
        float hh;

        var dist = 11f;
        // The z passed to ScreenToWorldPoint is the distance in front of the camera, so drawFar
        // places stars at 35 instead of 11.
        if (this.drawFar) { dist = 35f; }

        // The four loops split starsCnt by the factors 0.5, 0.3, 0.16 and 0.04 (25 and 15 for the
        // first two), and ii carries over between loops so each star takes the next free slot.
        for (int i = 0; i < starsCnt * 0.5; i++)
        {
            ww = UnityEngine.Random.Range(0, Screen.width);
            hh = UnityEngine.Random.Range(0, Screen.height);
            sky[ii] = Instantiate(starlet1, Camera.main.ScreenToWorldPoint(new Vector3(ww, hh, dist)), Quaternion.identity);
            sky[ii].transform.parent = starfield.transform;
            ii++;

        }
        for (int i = 0; i < starsCnt * 0.3; i++)
        {
            ww = UnityEngine.Random.Range(0, Screen.width);
            hh = UnityEngine.Random.Range(0, Screen.height);
            sky[ii] = Instantiate(starlet2, Camera.main.ScreenToWorldPoint(new Vector3(ww, hh, dist)), Quaternion.identity);
            sky[ii].transform.parent = starfield.transform;
            ii++;

        }
        for (int i = 0; i < starsCnt * 0.16; i++)
        {
            ww = UnityEngine.Random.Range(0, Screen.width);
            hh = UnityEngine.Random.Range(0, Screen.height);
            sky[ii] = Instantiate(starlet3, Camera.main.ScreenToWorldPoint(new Vector3(ww, hh, dist)), Quaternion.identity);
            sky[ii].transform.parent = starfield.transform;
            ii++;

        }
        for (int i = 0; i < starsCnt * 0.04; i++)
        {
            ww = UnityEngine.Random.Range(0, Screen.width);
            hh = UnityEngine.Random.Range(0, Screen.height);
            sky[ii] = Instantiate(starlet4, Camera.main.ScreenToWorldPoint(new Vector3(ww, hh, dist)), Quaternion.identity);
            sky[ii].transform.parent = starfield.transform;
            ii++;

        }

    }


}
