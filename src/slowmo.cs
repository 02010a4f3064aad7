/*
 * Bullet-time effect: EnableSlowmo spends the panda's slow-motion charge and sets counter to
 * length seconds. Update counts counter down, easing timeMultiplier toward bulletTimeFactor while
 * counter is positive and back toward 1 afterwards, and that value also sets the soundtrack pitch.
 * SetBloom raises bloom and vignette in the first half second and lowers them in the last.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class slowmo : MonoBehaviour {

    public panda _pandaScript;

    public float bulletTimeFactor = 0.25f;
    public float timeMultiplier = 1f;
    private float counter = 0f;
    public float length = 7f;

    public BloomOptimized bloom;
    public VignetteAndChromaticAberration vignette;
    public GameObject _slowmoCheck;
    public AudioSource music;
    // Use this for initialization
    void Start () {
        if (GameObject.Find("Soundtrack"))
            music = GameObject.Find("Soundtrack").GetComponent<AudioSource>();
        _pandaScript = GameObject.Find("panda").GetComponent<panda>();
        bloom = GameObject.Find("Camera").GetComponent<BloomOptimized>();
        vignette = GameObject.Find("Camera").GetComponent<VignetteAndChromaticAberration>();
    }

    // Update is called once per frame
    void Update () {
        counter -= Time.deltaTime;
        if (timeMultiplier != 1f && music)
        {

            music.pitch = timeMultiplier;
        }

        if (_pandaScript.slowmoAvailable == true)
            {
            // Fires on two or more touches, a right-click press, or holding B or joystick button
            // 2, and only while slowmoAvailable is set.
            if (Input.touchCount > 1 || Input.GetMouseButtonDown(1) || Input.GetKey(KeyCode.B) || Input.GetKey(KeyCode.Joystick1Button2))
            {
                EnableSlowmo();
            }
        }
        SetBloom();

        if (counter > 0f)
        {
            _pandaScript.slowmoActive = true;
            // Closes 15% of the gap each frame: starting from 1, the first frame gives 0.8875 and
            // the next about 0.79.
            timeMultiplier = Mathf.Lerp(timeMultiplier, bulletTimeFactor, 0.15f);
        }

        if (counter <= 0f)
        {
            _pandaScript.slowmoActive = false;
            timeMultiplier = Mathf.Lerp(timeMultiplier, 1f, 0.15f);
        }
    }

    void SetBloom()
    {
        // With length 7, the ramp up runs while counter is between 6.5 and 7, and the ramp down
        // while it is between 0 and 0.5.
        if (counter > length -0.5f && counter < length)
        {
            bloom.intensity = Mathf.Lerp(bloom.intensity, 4f, 0.03f);
            vignette.intensity = Mathf.Lerp(Camera.main.GetComponent<VignetteAndChromaticAberration>().intensity, 0.45f, 0.03f);
        }

        if (counter > 0.0f && counter < 0.5f)
        {
            bloom.intensity = Mathf.Lerp(bloom.intensity, 1f, 0.03f);
            vignette.intensity = Mathf.Lerp(vignette.intensity, 0.1f, 0.03f);
        }
    }

    public void EnableSlowmo()
    {
        _pandaScript.slowmoAvailable = false;
        _slowmoCheck.SetActive(false);
        counter = length;
    }

}
