/*
 * Controls a single rocket through three phases driven by `shootTimeCounter`. While the counter is
 * negative, the rocket stays at a screen-edge start point and shows a countdown label. From 0 to 1
 * it slides toward `initialPosition`. Past 1 it is retagged from "frozen" to "enemy" and flies
 * along its local up axis. `InitAsSquad` places the rocket at a fixed start point. `InitRocket`
 * rolls random start points until one lies at least one unit from the previous rocket, then scales
 * speed by map. Both look up the scene objects "slowmo", "GUIHandler" and "panda" by name and read
 * `drawSky` on the main camera, so these must exist. Movement, particles and countdown all scale
 * with the slow-motion multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public class rocket : MonoBehaviour {

    public static float shootTime = -3f;

    public panda panda;
    public float speed;
    public float startSpeed = 3f;
    public float speedMod = 0.5f;
    public float rotation;
    /// <summary>
    /// Below 0 means counting down; 0 to 1 means sliding in; above 1 means armed.
    /// </summary>
    public float shootTimeCounter = -3f;
	public int rocketsCount = 0;

    public bool pause = false;

    /// <summary>
    /// Fraction of the screen height used for the top row of start points.
    /// </summary>
    private float heightMultiplier = 0.965f;
    /// <summary>
    /// Screen-pixel margin used to place rocket starts just outside the side edges.
    /// </summary>
    private int rocketWidth = 50;

    private float maxSpeed = 10;
    public AudioClip[] sounds;

    private int _startPosX;
    private int _startPosY;
    public int _startPoint;

    private Vector3 leftBottom;
    private Vector3 topRight;

    private float startTime;
    private float timeDiff;
    private float delay;

    private Ray ray;

    private drawSky _drawSkyScript;

    private GUIHandler guiHandler;

    public GameObject shootTimeLabelTemplate;

    private slowmo slowmo;

    private GameObject shootTimeLabel;

    /// <summary>
    /// Slow-motion-scaled seconds since arming; past 10 the rocket is destroyed.
    /// </summary>
    private float lifeCounter = 0;

    public float pandaLifetime;

    /// <summary>
    /// World point the rocket slides toward once the countdown ends; also the countdown label's
    /// target.
    /// </summary>
    private Vector3 initialPosition;
    private Vector3 shootTimeLabelTargetPos;
    private int nearMissCounter = 0;
    private bool actionDone = false;

    /// <summary>
    /// Spawn order; higher values shorten the countdown, up to 30.
    /// </summary>
    public float index;
    
    const int referenceWidth = 1080;
    const int referenceHeight = 1920;
    private float resize = 1f;


    // called second
    public void InitAsSquad(int _startPoint, float spawnX, float spawnY, float spawnDelay, bool addGlobalDelay) {
        
        slowmo = GameObject.Find("slowmo").GetComponent<slowmo>();
        // With the 1080x1920 reference screen this gives (1080/1080)/(1+1920/1920) = 0.5.
        resize = ((float)Screen.width / referenceWidth)/(1+((float)Screen.height/ referenceHeight));
		if(resize < 0.5f)	rocketWidth = 75;
		rocketWidth = 20;
        guiHandler = GameObject.Find("GUIHandler").GetComponent<GUIHandler>();
        shootTimeCounter = shootTime;
        shootTimeLabel = Instantiate(shootTimeLabelTemplate, new Vector3(0, 0, .1f), Quaternion.identity);
        pause = false;
        _drawSkyScript = Camera.main.GetComponent<drawSky>();
        leftBottom = Camera.main.ScreenToWorldPoint(new Vector3(0, _drawSkyScript.heightOffset, 0));
        topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        delay = 0.5f;
        // With `startSpeed` 3, `speedMod` 0.5, `rocketsCount` 0 and `pandaLifetime` 2, speed is 5;
        // the result is capped at `maxSpeed` 10.
        speed = startSpeed + (rocketsCount * speedMod) + pandaLifetime;

        if (speed > maxSpeed)
            speed = maxSpeed;

        Vector3 pandaPos = Vector3.zero;
        int safetyValve = 0;
        bool shiftNeeded = false;
        safetyValve++;
        Vector2 randomShift = Vector2.zero;
        // Cosine of the height/width ratio, converted to degrees and halved. For a 1080x1920
        // screen, cos(1.778) ≈ -0.206, which gives about -11.8°, halved to -5.9°. Start point 1
        // then gets a rotation of about 219°.
        float angleOfDiagonal = Mathf.Cos((float)Screen.height / Screen.width) * Mathf.Rad2Deg;
        angleOfDiagonal *= 0.5f;
        int additionalHeight = 0;
        
        // Start points run around the screen: 1 top-left, 2-3 top edge, 4 top-right, 5-6 right
        // edge, 7 bottom-right, 8-9 bottom edge, 10 bottom-left, 11-12 left edge. Rotation turns
        // the local up axis inward, for example 180 for downward from the top. A value matching no
        // case keeps the previous position fields, which are zero on a fresh rocket.
        switch (_startPoint) {
            case 1:
                rotation = 225 + angleOfDiagonal;

                _startPosX = -rocketWidth;
                _startPosY = (int)(Screen.height * heightMultiplier) - 16;
                shiftNeeded = true;
                break;
            case 2:
            case 3:

                rotation = 180f;
                _startPosX = RandomPosX();
                _startPosY = (int)(Screen.height * heightMultiplier);
                additionalHeight = -16;
                break;
            case 4:
                rotation = 135 - angleOfDiagonal;

                _startPosX = Screen.width + rocketWidth;
                _startPosY = (int)(Screen.height * heightMultiplier) - 16;
                shiftNeeded = true;
                break;
            case 5:
            case 6:

                rotation = 90f;
                _startPosX = Screen.width + rocketWidth * 2;

                _startPosY = RandomPosY();
                additionalHeight = -16;
                break;
            case 7:
                rotation = 45 + angleOfDiagonal;
                _startPosX = Screen.width + rocketWidth * 2;
                _startPosY = _drawSkyScript.heightOffset;
                shiftNeeded = true;
                break;
            case 8:
            case 9:

                rotation = 0f;
                _startPosX = RandomPosX();
                _startPosY = (int)(_drawSkyScript.heightOffset * 0.9f);
                additionalHeight = 32;
                break;
            case 10:
                rotation = 315 - angleOfDiagonal;

                _startPosX = -rocketWidth * 2;
                _startPosY = _drawSkyScript.heightOffset;
                shiftNeeded = true;
                break;
            case 11:
            case 12:

                rotation = 270f;
                _startPosX = -rocketWidth * 2;

                _startPosY = RandomPosY();
                additionalHeight = 16;
                break;
        }
        // The ray origin gives the world point under the screen pixel; z is then forced to 0.
        ray = Camera.main.ScreenPointToRay(new Vector3(_startPosX, _startPosY, 0));

        transform.position = new Vector3(ray.origin.x + randomShift.x, ray.origin.y + randomShift.y, 0);
        transform.Rotate(Vector3.forward * rotation);
        startTime = Time.time;
        // Nudges the start along the rocket's axis, first by a third of a unit and then by
        // `additionalHeight` × 0.02; for example, 32 gives 0.64.
        transform.Translate(-transform.up / 3);
        transform.Translate(-transform.up * (additionalHeight * 0.02f));

        if (GameObject.Find("panda") != null) {
            pandaPos = GameObject.Find("panda").GetComponent<panda>().transform.position;
        }
        // The panda reference is used each frame for the near-miss distance check.
        panda = GameObject.Find("panda").GetComponent<panda>();

        // Slide-in target is 4 units along the heading, or 5 for corner starts.
        initialPosition = transform.position;
        initialPosition += transform.up * 4;
        if (shiftNeeded) {
            initialPosition += transform.up;
        }
        shootTimeLabel.transform.position = transform.position;
        shootTimeLabelTargetPos = initialPosition;

        // Countdown from index and spawn delay. For example, index 10 with a spawn delay of 0.5
        // gives -((30-10)/10)-0.5 = -2.5 seconds; from index 30 up, only the spawn delay remains.
        // This replaces the value set by `SetIndex`.
        if (rocketsCount < 30 && addGlobalDelay) {
            shootTimeCounter = -((30-(Mathf.Min(index,30)))/10)-spawnDelay;
        } else {
            shootTimeCounter = 0;
        }

        if(!addGlobalDelay) {
            shootTimeCounter = -spawnDelay;
        }

        // For countdowns shorter than half a second, the label is placed at its target at once
        // instead of drifting there.
        if (shootTimeCounter > -0.5f) {
            shootTimeLabel.transform.position = shootTimeLabelTargetPos;
        }

        // "frozen" keeps Update from moving the rocket until FixedUpdate arms it.
        tag = "frozen";
    }

    
    /// <summary>
    /// `overrideInitTest` of -1 picks a random start point; any other value forces that point on
    /// every attempt.
    /// </summary>
    public void InitRocket(Vector2 previousRocket, int overrideInitTest) {

        resize = ((float)Screen.width / referenceWidth) / (1 + ((float)Screen.height / referenceHeight));
		if(resize < 0.5f)	rocketWidth = 40;
		rocketWidth = 20;
        slowmo = GameObject.Find("slowmo").GetComponent<slowmo>();
        guiHandler = GameObject.Find("GUIHandler").GetComponent<GUIHandler>();
        shootTimeCounter = shootTime;
        shootTimeLabel = Instantiate(shootTimeLabelTemplate, new Vector3(0, 0, .1f), Quaternion.identity);
        pause = false;
        _drawSkyScript = Camera.main.GetComponent<drawSky>();
        leftBottom = Camera.main.ScreenToWorldPoint(new Vector3(0, _drawSkyScript.heightOffset, 0));
        topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        delay = 0.5f;
        speed = startSpeed + (rocketsCount*speedMod) + pandaLifetime;

        if (speed > maxSpeed)
            speed = maxSpeed;
        
        Vector3 pandaPos = Vector3.zero;
        int safetyValve = 0;
        bool shiftNeeded = false;



        int additionalHeight = 0;

        // Re-rolls the start until it is at least one world unit from `previousRocket`, giving up
        // after 200 attempts.
        do {
            safetyValve++;
            
            // The integer upper bound is exclusive, so this picks 1 to 12.
            _startPoint = Random.Range(1, 13);
            float angleOfDiagonal = Mathf.Cos((float)Screen.height / Screen.width) * Mathf.Rad2Deg;
            angleOfDiagonal *= 0.5f;
            if (overrideInitTest != -1)
                _startPoint = overrideInitTest;

            // Side-edge starts convert through `ScreenToWorldPoint` instead of a camera ray.
            bool useRay = true;
            switch (_startPoint) {
                case 1:
                    rotation = 225 + angleOfDiagonal;

                    _startPosX = -rocketWidth+14;
                    _startPosY = (int)(Screen.height * heightMultiplier) - 16;
                    shiftNeeded = true;
                    break;
                case 2:
                case 3:

                    rotation = 180f;
                    _startPosX = RandomPosX();
                    _startPosY = (int)(Screen.height * heightMultiplier);
                    additionalHeight = -16;
                    break;
                case 4:
                    rotation = 135 - angleOfDiagonal;

                    _startPosX = Screen.width + rocketWidth;
                    _startPosY = (int)(Screen.height * heightMultiplier) - 16;
                    shiftNeeded = true;
                    break;
                case 5:
                case 6:

                    rotation = 90f;
                    _startPosX = Screen.width + (int)(rocketWidth * 2f);

                    _startPosY = RandomPosY();
                    additionalHeight = -16;
                    useRay = false;
                    break;
                case 7:
                    rotation = 45 + angleOfDiagonal;
                    _startPosX = Screen.width + rocketWidth * 2;
                    _startPosY = _drawSkyScript.heightOffset;
                    shiftNeeded = true;
                    break;
                case 8:
                case 9:

                    rotation = 0f;
                    _startPosX = RandomPosX();
                    _startPosY = (int)(_drawSkyScript.heightOffset * 0.9f);
                    additionalHeight = 32;
                    break;
                case 10:
                    rotation = 315 - angleOfDiagonal;

                    _startPosX = -rocketWidth * 2;
                    _startPosY = _drawSkyScript.heightOffset;
                    shiftNeeded = true;
                    break;
                case 11:
                case 12:

                    rotation = 270f;
                    _startPosX = -rocketWidth * 2;

                    _startPosY = RandomPosY();
                    additionalHeight = 16;
                    useRay = false;
                    break;
            }
            if (useRay) {
                ray = Camera.main.ScreenPointToRay(new Vector3(_startPosX, _startPosY, 0));
                transform.position = new Vector3(ray.origin.x, ray.origin.y, 0);
            } else {
                transform.position = Camera.main.ScreenToWorldPoint(new Vector3(_startPosX, _startPosY, 0));
            }
        } while (Vector2.Distance(previousRocket, transform.position) < 1f && safetyValve < 200);
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        transform.Rotate(Vector3.forward * rotation);
        startTime = Time.time;
        transform.Translate(-transform.up / 3);
        transform.Translate(-transform.up * (additionalHeight * 0.02f));

        if (GameObject.Find("panda") != null) {
            pandaPos = GameObject.Find("panda").GetComponent<panda>().transform.position;
        }
        panda = GameObject.Find("panda").GetComponent<panda>();

        initialPosition = transform.position;
        // Here the slide-in target is only 2 units ahead, or 3 for corners.
        initialPosition += transform.up * 2;
        if (shiftNeeded) {
            initialPosition += transform.up;
        }
        shootTimeLabel.transform.position = transform.position;
        // Scaling the position by 0.9 pulls the label target 10% toward the world origin.
        shootTimeLabelTargetPos = initialPosition * 0.9f;

        if (rocketsCount > 25)
            rocketsCount = 25;

        // Index 0 gives a 3-second countdown and index 25 gives 0.5 seconds.
        shootTimeCounter = -((30 - (Mathf.Min(index, 30))) / 10);

        if (shootTimeCounter > -0.5f) {
            shootTimeLabel.transform.position = shootTimeLabelTargetPos;
        }

        tag = "frozen";

        // Requires a scene object named "PandaDatabase".
        int map = GameObject.Find("PandaDatabase").GetComponent<PandaDatabase>().currentMap;

        // Maps are grouped in fives: maps 0-4 halve the speed, 5-9 use ×0.6, 10-14 use ×0.65,
        // 15-19 use ×0.75, and 20 or above leave it unchanged.
        switch ((int)Mathf.Floor(map / 5f)) {
            case 0:
                speed /= 2;
                break;
            case 1:
                speed *= 0.6f;
                break;
            case 2:
                speed *= 0.65f;
                break;
            case 3:
                speed *= 0.75f;
                break;
        }
        
    }

    /// <summary>
    /// Sets the countdown from the index; for example, index 20 gives -1 second. `InitAsSquad`
    /// recomputes it afterwards.
    /// </summary>
    public void SetIndex(float index) {
        this.index = index;
        if (rocketsCount >= 25)
            rocketsCount = 25;
        shootTimeCounter = -((30 - (Mathf.Min(index, 30))) / 10);
    }

    /// <summary>
    /// Keeps the panda's count of rockets on the level in step, when the panda still exists.
    /// </summary>
    void OnDestroy() {
        GetComponent<AudioSource>().Stop();
        if (GameObject.Find("panda")) {
            GameObject.Find("panda").GetComponent<panda>().rocketsOnLevel--;
        }
    }

    void NearMiss() {
        // Records one rocket event with the achievement handler.
        AchievementHandler.RegisterAction(AH_ActionType.Actions.rockets, 1);
    }

    void Update () {
        // `actionDone` makes this fire at most once per rocket; the near-miss event follows half a
        // second after the rocket comes within 2 units.
        if(Vector2.Distance(transform.position, panda.transform.position) < 2f && !actionDone ) {
            actionDone = true;
            Invoke("NearMiss", .5f);
        }

        float timeMul = slowmo.timeMultiplier;
        GetComponent<ParticleSystem>().playbackSpeed = timeMul;
        // Emission is inverse to the multiplier, so a multiplier of 0.5 gives 100 particles per
        // second.
        GetComponent<ParticleSystem>().SetEmissionRate(50 * (1 / slowmo.timeMultiplier));
        // Moves only when the GUI is not paused and the rocket is armed, advancing speed ×
        // deltaTime × multiplier along local up.
        if (!guiHandler.pause && !tag.Equals("frozen")) {
            transform.Translate(new Vector3(0, speed * Time.deltaTime * timeMul,0) );
            if(!GetComponent<ParticleSystem>().isPlaying)
                GetComponent<ParticleSystem>().Play();
        }
    }

    void FixedUpdate() {
        float timeMul = slowmo.timeMultiplier;

        // The counter advances in slow-motion-scaled time.
        shootTimeCounter += Time.deltaTime * timeMul;
        if (shootTimeCounter + Time.deltaTime <= 0) {
            // For a counter of -2.37, Floor(23.7)/10 = 2.3, which formats as "2.30"; dropping the
            // last character shows "2.3".
            string number = (Mathf.Floor(-shootTimeCounter * 10) / 10).ToString("F");
            if (shootTimeLabel != null) {
                TextMesh text = shootTimeLabel.GetComponent<TextMesh>();
                if (text != null) {
                    text.text = number.Remove(number.Length - 1);
                }
                // Moves the label a `deltaTime` fraction of the remaining way each step.
                shootTimeLabel.transform.position = Vector3.Lerp(shootTimeLabel.transform.position, shootTimeLabelTargetPos, Time.deltaTime);
            }
        } else {
            if (shootTimeLabel != null)
                Destroy(shootTimeLabel);
            // During the first half second after the countdown, the rocket moves 3% (times the
            // multiplier) of the way to `initialPosition` per step.
            if (shootTimeCounter + Time.deltaTime <= 0.5f) {
                transform.position = Vector3.Lerp(transform.position, initialPosition, 0.03f * timeMul);
            }

            // Until the counter passes 1, nothing below runs, so the rocket is neither aged nor
            // armed.
            if (shootTimeCounter + Time.deltaTime <= 1) {
                return;
            }

            // `Destroy` takes effect after this step, so the rest of the step still runs.
            if (lifeCounter > 10) {
                Destroy(gameObject);
            }

            // `pause` is this rocket's own flag, separate from the GUI pause checked in Update.
            if (!pause) {

                lifeCounter += Time.deltaTime * timeMul;

                if (tag.Equals("frozen")) {
                    timeDiff = Time.time - startTime;
                    
                        // Arming happens once, because the tag leaves "frozen"; the launch sound
                        // plays at a random low pitch.
                        if (shootTimeCounter > 1) {
                            tag = "enemy";
                            GetComponent<AudioSource>().pitch = Random.Range(0.3f, 0.8f);
                            GetComponent<AudioSource>().volume = 0.5f;
                            GetComponent<AudioSource>().clip = sounds[0];
                            GetComponent<AudioSource>().Play();
                        }
                }

            }
        }
    }

    public int RandomPosX() {
        // On a 1080-pixel-wide screen this gives 10 up to about 856, truncated to an integer.
        return (int)Random.Range(10, (Screen.width - 10) * 0.8f);
    }

    public int RandomPosY() {
        // The integer upper bound is exclusive; with an `availableHeight` of 1000, the result
        // ranges from `heightOffset`+10 to `heightOffset`+849.
        return _drawSkyScript.heightOffset + Random.Range(10, (_drawSkyScript.availableHeight - 10 - 140));
    }

    public int ClampPosX(float x) {
        // Maps 0..1 onto 10..width-10 pixels.
        return (int)Mathf.Lerp(10, (Screen.width - 10), x);
    }

    public int ClampPosY(float y) {
        // Maps 0..1 onto 10..height-150 pixels above `heightOffset`.
        return _drawSkyScript.heightOffset + (int)Mathf.Lerp(10, (Screen.height - 10 - 140), y);
    }
}
