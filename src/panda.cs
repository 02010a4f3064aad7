/*
 * Runs one game session from the player body's side. It lays stars on a grid of 0.8-unit cells
 * over the play area and scores them with a multiplier and combos. As the score and the star count
 * grow, it spawns rockets, meteorites, satellites, shields and slow-motion pickups. Start reads
 * the current map to set difficulty and builds the free-cell grid; Update tops stars up and adds a
 * survival bonus; FixedUpdate restarts the SetStar coroutine and launches rocket waves. Collisions
 * go to AddStar, AddShield, AddSlowmo or GameOver, which lets godModeTimer or a held shield absorb
 * a hit before Death saves results and deactivates the object. The static m_s_starsCounter decides
 * which stars are gold, and LockStars blocks star placement for the first five seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Panda.Steam;

public class panda : MonoBehaviour {
    public enum State {
        playing,
        idle,
        dead,
        hiscore
    }

    /// <summary>
    /// Static, so it is shared by every instance and survives scene reloads; Start never resets it.
    /// SetStarAtIndex makes a star gold when the counter is a multiple of 20, and SetStar resets it
    /// to 0 once it passes 20.
    /// </summary>
    private static int m_s_starsCounter = 0;

    private const bool debugMode = false;
    /// <summary>
    /// While this is true, Death returns at once, so the run can't end; SwitchGodmode flips it.
    /// </summary>
    [SerializeField] private bool godMode = true;

    public GameObject pandaDamage;
    public GameObject particleBlink;
    public Sprite grayStar;
    public GameObject blast;
    public TextMesh score;
    public TextMesh status;
    public TextMesh starsCountText;
    public Text smallStarsCountText;
    public GameObject star;
    public GameObject collectStar;
    public GameObject collectStarSmall;
    public GameObject rocket;
    public GameObject meteorite;
    public GameObject satelite;
    public GameObject shield;
    public GameObject blinky;
    public GameObject slowmoPowerup;
    public GameObject exit;
    public GameObject retry;
    public GameObject explosion;

    public GameObject gameOverPanel;
    public GameObject gameOverScoreLabel;

    public GameObject bossAlert;
    public GameObject ufoAlert;
    public GameObject ufo;
    public GameObject blackHole;

    public bool soundOff;
    public bool pause;
    public bool startAnim;
    /// <summary>
    /// Indexed [x step, y step] from bottomLeft; true means the cell is free. SetStarAtIndex clears
    /// a cell when it places a star there, and RemoveStarAtPosition sets it again when the star is
    /// collected.
    /// </summary>
    public bool[,] isStarPosition;
    public bool shielded, slowmoAvailable, slowmoActive;

    public RocketSquad rocketSquad;

    /// <summary>
    /// starsCount is the target number of stars on screen. Update and FixedUpdate compare the live
    /// count and starsLeft against it. moreRocketsIn is the wave count after which each wave gets
    /// one more rocket, and it doubles each time.
    /// </summary>
    public int starsCount, starsLeft, rocketsCount, rocketNumber, meteoriteNumber, moreRocketsIn;
    public int rows, columns;
    /// <summary>
    /// Rocket-wave timing: a wave fires when Time.time - startTime reaches delay. delay starts at
    /// 5, drops 0.2 per wave down to 1, and returns to 5 whenever the rocket count per wave grows.
    /// </summary>
    public float startTime, diffTime, delay;
    private int collectedStars = 0;

    /// <summary>
    /// Multiplier on star and combo points. Alerts raises it by 0.2 and ComboAlert raises it by 1.
    /// </summary>
    private float pointsMod;
    private rocket _rocketScript;
    private meteorite _meteoriteScript;
    private satelite _sateliteScript;
    private drawSky _drawSkyScript;
    private Vector3 topRight;
    private Vector3 bottomLeft;
    /// <summary>
    /// Grid cell of the most recently placed star; SetStar's neighbour steps grow the next star out
    /// of it.
    /// </summary>
    private Vector2 _lastStar;
    private int lastChoice;
    private bool repeat;
	/// <summary>
	/// FLAGS
	/// </summary>
    private bool shieldToGather;
    private float alertDelay;
    private TextMesh alert;
    private Color alertColor;
    private TextMesh comboAlert;
    private Color comboAlertColor;
    /// <summary>
    /// Time.time of the current and previous star pickups; a gap under comboDelay keeps the combo
    /// going.
    /// </summary>
    private float curInCombo, lastInCombo;
    private int comboPoints = 0;
    private int comboStars = 0;
    private bool isCombo = false;
    private float shieldDelay, slowmoDelay;

    public int points;

    public int CollectedStars {
        get {
            return collectedStars;
        }
    }

    /// <summary>
    /// vSyncCount must be 0, or Unity ignores targetFrameRate. totalStarsAmount holds the gold
    /// stars saved by earlier runs.
    /// </summary>
    private void Awake() {
        hiscore.Load();
        totalStarsAmount = PlayerPrefs.GetInt("totalstars", 0);
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;
    }

    private void Start() {
        StartCoroutine(LockStars());
        if (GameObject.Find("Soundtrack")) {
            GameObject.Find("Soundtrack").GetComponent<MusicHandler>().ResetPanda();
        }

        Application.targetFrameRate = 60;
        currentMap = GameObject.Find("PandaDatabase").GetComponent<PandaDatabase>().currentMap;
        // Four maps per band, map / 5 floored: map 7 gives band 1, so a meteorite comes every 75
        // stars and at most 5 rockets are alive. For map 20 or above the switch leaves
        // meteoriteSpawnDelay at its initializer 60 and maxLevelRockets at 0.
        switch((int)Mathf.Floor(currentMap/5f)) {
            case 0:
                meteoriteSpawnDelay = 100;
                maxLevelRockets = 3;
                break;
            case 1:
                meteoriteSpawnDelay = 75;
                maxLevelRockets = 5;
                break;
            case 2:
                meteoriteSpawnDelay = 60;
                maxLevelRockets = 10;
                break;
            case 3:
                meteoriteSpawnDelay = 50;
                maxLevelRockets = 20;
                break;
        }
        // Static satellite state is reset so that the first satellite of each run picks
        // orientation 1 or 2 in SpawnSatelite.
        LogicContainer.firstSateliteSpawned = false;
        LogicContainer.SateliteSpawnCount = 0;
        AATManager.Restart();

        guiHandler = GameObject.Find("GUIHandler").GetComponent<GUIHandler>();
        // The setting is stored as text; Boolean.Parse accepts only "True" or "False" in any case
        // and throws on anything else.
        if (PlayerPrefs.HasKey("SoundOnOff")) {
            soundOff = Boolean.Parse(PlayerPrefs.GetString("SoundOnOff"));
        } else {
            soundOff = false;
        }

        isCombo = false;
        comboPoints = 0;
        collectedStars = 0;
        comboStars = 0;
        pointsMod = 1f;
        alert = GameObject.Find("alert").GetComponent<TextMesh>();
        alertDelay = 5f;
        comboAlert = GameObject.Find("combo").GetComponent<TextMesh>();
        startAnim = true;
        // The tag stays "frozen" until StartAnimation finishes and sets "panda". Death sets
        // "dead", which AddStar, FixedUpdate and Death itself check.
        tag = "frozen";
        startTime = Time.time;
        starsLeft = 1;
        pause = false;
        status.fontSize = 30;
        status.characterSize = 0.25f;
        delay = 5f;

        rocketNumber = 0;
        moreRocketsIn = 3;
        rocketsCount = 0;
        points = 0;
        meteoriteNumber = 0;

        _drawSkyScript = Camera.main.GetComponent<drawSky>();
        _rocketScript = rocket.GetComponent<rocket>();
        _meteoriteScript = meteorite.GetComponent<meteorite>();
        _sateliteScript = satelite.GetComponent<satelite>();

        // Play-area corners in world units: a 20-pixel margin on the sides, the bottom above the
        // sky's heightOffset, and the top at 88% of screen height.
        bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(20f, _drawSkyScript.heightOffset + 20, 0f));
        topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - 20, Screen.height * 0.88f, 0f));
        // Cell counts round up, so the grid covers the whole area: a width of 14 world units gives
        // 14 / 0.8 = 17.5, so 18 steps along x.
        rows = Mathf.CeilToInt((topRight.x - bottomLeft.x) / 0.8f);
        columns = Mathf.CeilToInt((topRight.y - bottomLeft.y) / 0.8f);
        isStarPosition = new bool[rows, columns];

        for (int i = 0; i < rows; i++) {
            for (int j = 0; j < columns; j++) {
                isStarPosition[i, j] = true;
            }
        }
        // Random.Range with ints excludes the maximum, so the column is one of the top four,
        // columns-4 to columns-1.
        SetStarAtIndex(UnityEngine.Random.Range(0, rows), UnityEngine.Random.Range(columns - 4, columns));
        shieldToGather = false;
        if (GameObject.Find("Parallax") != null) {
            GameObject.Find("Parallax").GetComponent<parallax>().constantScroll = false;
        }
        // Each acceleration level stored in PlayerPrefs takes 0.35 off a base mass of 3.5: level 0
        // gives 3.5, and level 5 gives 1.75.
        this.GetComponent<Rigidbody2D>().mass = 3.5f - PlayerPrefs.GetInt("panda_acceleration")*0.35f;
    }

    private void Update() {
        // Every fifth frame, distance gains a tenth of the current speed and the live star count
        // is checked against starsCount; a shortfall adds one star per check.
        if (Time.frameCount % 5 == 0) {
            distance += this.GetComponent<Rigidbody2D>().velocity.magnitude / 10f;

            int c_stars = GameObject.FindGameObjectsWithTag("star").Length;
            if (c_stars < starsCount) {
                SetStarAtIndex(UnityEngine.Random.Range(0, rows), UnityEngine.Random.Range(columns - 4, columns));
            }
            // FindGameObjectsWithTag returns no set order, so which surplus star is destroyed is
            // arbitrary. With ten or fewer stars the index throws, and the catch only logs it.
            if (c_stars > starsCount) {
                try {
                    Destroy(GameObject.FindGameObjectsWithTag("star")[9]);
                } catch {
                    Debug.LogWarning("Didn't find a star to destroy");
                }
            }
        }

        playTime += Time.deltaTime;

        secondCounter += Time.deltaTime;
        // godModeTimer is the grace period after losing a shield. While it is positive the sprite
        // alpha pulses as sin(t*40)/2 + 0.5, which stays between 0 and 1.
        godModeTimer -= Time.deltaTime;
        destroyAllSatelitesTimer -= Time.deltaTime;
        if (destroyAllSatelitesTimer >= 0) {
            deleteAllSatelites = true;
        } else {
            deleteAllSatelites = false;
        }
        if (godModeTimer > 0f) {
            GetComponent<SpriteRenderer>().material.color = new Color(1f, 1f, 1f, Mathf.Sin(godModeTimer * 40f) / 2f + 0.5f);
        } else {
            GetComponent<SpriteRenderer>().material.color = Color.white;
        }
        // Once points reach 1000, Alerts is kept scheduled: whenever no call is pending, a new one
        // is queued alertDelay seconds ahead.
        if (points >= 1000 && !IsInvoking("Alerts")) {
            Invoke("Alerts", alertDelay);
        }
        // Survival bonus, once per second after 1000 points: 10 * lifeTime is added, the total is
        // cut down to a multiple of 10, and lifeTime grows by 0.05. With points 1230 and lifeTime
        // 1.5, the total becomes 1245 and then 1240.
        if (secondCounter >= 1 && points >= 1000) {
            points += (int)(10 * lifeTime);
            secondCounter = 0;
            points = points / 10 * 10;
            score.text = String.Format("{0:D6}", points);
            lifeTime += 0.05f;
        }

        // The displayed total is the saved count plus the gold stars of this run, the same sum
        // that SaveStarsCount writes.
        starsCountText.text = String.Format("{0:D4}", totalStarsAmount + collectedBigStars);
        smallStarsCountText.text = "stars " + collectedStars.ToString() + " fps " + ((int)(1f/Time.deltaTime));
        // Each frame the engine pitch moves 20% of the way toward speed / 2 + 0.05.
        GetComponent<AudioSource>().pitch = Mathf.Lerp(GetComponent<AudioSource>().pitch, GetComponent<Rigidbody2D>().velocity.magnitude / 2 + 0.05f, 0.2f);
    }

    /// <summary>
    /// The first rocket of a session is initialised from an off-screen point; after that, each
    /// rocket is initialised from the previous one's position.
    /// </summary>
    private Vector2 lastRocketPosition = new Vector3(99f, 99f);
    /// <summary>
    /// Stars between meteorites; Start overwrites it for maps 0 to 19.
    /// </summary>
    private int meteoriteSpawnDelay = 60;

    private void FixedUpdate() {
        // frameCount counts rendered frames, so the save runs on any physics steps that fall in
        // every 160th frame, which may be more than one step or none. PlayerPrefs is only flushed
        // to disk by Save in Death.
        if (Time.frameCount % 160 == 0) {
            SaveStarsCount();
        }
        
        rocketSquad.stars = collectedStars;
        rocketSquad.pandaLifetime = lifeTime;
        // While the GUI is paused the body is put to sleep each step. Everything below is skipped,
        // including the shield timer and rocket waves.
        if (guiHandler.pause) {
            GetComponent<Rigidbody2D>().Sleep();
            return;
        }
        transform.Find("shieldOverlay").GetComponent<SpriteRenderer>().color = shielded ? Color.white : Color.clear;
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so shieldDelay adds up about 25
        // seconds of unpaused play above 1000 points before a shield appears. shieldToGather
        // blocks another one until AddShield picks it up.
        if (!shieldToGather && !shielded && points >= 1000) {
            shieldDelay += Time.deltaTime;
        }
        if (shieldDelay > 25 && !shielded && !shieldToGather) {
            shieldToGather = true;
            shieldDelay = 0;
            
            var position = new Vector3(RandomPosX(), RandomPosY(), 5);
            SpawnShield();
        }

        // Started by name, so the coroutine can be referred to by its string; startAnim is cleared
        // here so it starts only once.
        if (startAnim) {
            StartCoroutine("StartAnimation");
            startAnim = false;
        }
        // While alive and starsLeft differs from starsCount, SetStar is restarted every physics
        // step; the previous one is stopped first so only one runs at a time.
        if (tag != "dead") {
            if (starsLeft != starsCount) {
                if(setStarCoroutine != null) {
                    StopCoroutine(setStarCoroutine);
                }
                setStarCoroutine = StartCoroutine("SetStar");
            }
            diffTime = Time.time - startTime;
            // A wave needs the delay to have passed, at least 1000 points, no boss, fewer live
            // rockets than the map cap, and no "ufo" object in the scene.
            if (diffTime >= delay && points >= 1000 && !bossActive && rocketsOnLevel < maxLevelRockets && !GameObject.Find("ufo")) {
                rocketNumber++;
                delay -= 0.2f;
                if (delay < 1) {
                    delay = 1;
                }
                // Set on the prefab, so rockets instantiated from it start tagged "frozen".
                rocket.tag = "frozen";
                // With moreRocketsIn at 3, waves 1 to 3 spawn one rocket each. Wave 4 pushes
                // rocketNumber to 4, so rocketsCount becomes 1, moreRocketsIn becomes 6 and delay
                // goes back to 5; that wave and the later ones spawn two rockets.
                if (rocketNumber > moreRocketsIn) {
                    rocketsCount++;

                    moreRocketsIn *= 2;
                    rocketNumber = 0;
                    delay = 5;
                }
                // Written to the prefab's component before Instantiate, so the new rockets are
                // created with this value.
                _rocketScript.rocketsCount = rocketNumber;
                SpawnRockets(rocketsCount);
                startTime = Time.time;
            }
        }
    }

    /// <summary>
    /// The loop runs count + 1 times, so count 0 spawns one rocket. Each rocket adds to
    /// rocketsOnLevel and is initialised from the previous rocket's position. overrideInitTest is
    /// passed through to InitRocket unchanged.
    /// </summary>
    void SpawnRockets(int count, int overrideInitTest = -1) {
        for (int i = 0; i <= count; i++) {
            var rocketGO = Instantiate(rocket, new Vector3(99f, 99f, 0.1f), Quaternion.identity);
            rocketsOnLevel++;
            rocketGO.GetComponent<rocket>().pandaLifetime = lifeTime;
            rocketGO.GetComponent<rocket>().SetIndex(rocketIndex);
            rocketGO.GetComponent<rocket>().InitRocket(lastRocketPosition, overrideInitTest);
            lastRocketPosition = rocketGO.transform.position;
            rocketIndex++;
        }
    }

    private void OnTriggerEnter2D(Collider2D col) {
    }
    /// <summary>
    /// Runs every physics step of contact. A hit that arrives while godModeTimer is positive is
    /// tried again once the timer runs out, and a shield still gets picked up if the enter event
    /// did not collect it.
    /// </summary>
    private void OnCollisionStay2D(Collision2D col) {
        if (col.collider.tag == "enemy") {
            GameOver(col);
        }
        if (col.collider.tag == "shield") {
            AddShield(col.gameObject);
        }
    }
    /// <summary>
    /// Any collider whose name starts with "rocket" is lethal, whatever its tag.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D col) {
        bool doDestroy = false;
        switch (col.collider.tag) {
            case "shield":
                AddShield(col.gameObject);
                break;
            case "star":
                AddStar(col.gameObject);
                break;
            case "enemy":
            case "rocket":
                doDestroy = true;
                break;
            case "slowmo":
                AddSlowmo(col.gameObject);
                break;
        }
        if (!doDestroy && col.collider.name.StartsWith("rocket")) {
            doDestroy = true;
        }
        if (doDestroy) {
            // The counter is reached through a scene lookup of the "panda" object, not through
            // this instance. Only a rocket lowers it, even when GameOver is then absorbed by a
            // shield or by godModeTimer.
            if (col.collider.name.StartsWith("rocket"))
                GameObject.Find("panda").GetComponent<panda>().rocketsOnLevel--;
            Debug.Log("incoming death caused by " + col.collider.name + " with tag " + col.collider.tag + " at " + startTime);
            GameOver(col);
        }
    }
    /// <summary>
    /// slowmoAvailable stops AddStar from spawning another slow-motion pickup; nothing in this
    /// class sets it back to false.
    /// </summary>
    public void AddSlowmo(GameObject powerup) {
        Destroy(powerup);
        slowmoAvailable = true;
        _slowmoCheck.SetActive(true);
        LogicContainer.AddSlowmo();
        Instantiate(particleBlink, transform.position, Quaternion.identity);
        SoundManager.PlaySound("powerup_time");
    }
    /// <summary>
    /// Unlike GameOver, this path does not check godModeTimer. With a shield it only strips the
    /// shield, starts a one-second grace and removes the laser and its satellite. Without one it
    /// marks the death as a laser burn and calls Death directly.
    /// </summary>
    public void BurnByALaser(GameObject laser) {
        Debug.Log("burn by a laser!");
        Instantiate(explosion, transform.position, Quaternion.identity);
        if (shielded) {
            shielded = false;
            godModeTimer = 1;
            if (laser.GetComponent<laser>()) {
                Destroy(laser.GetComponent<laser>().satelite);
            }
            Destroy(laser);
        } else {
            burnedByLaser = true;
            Death();
        }
    }
    /// <summary>
    /// Clearing shieldToGather lets FixedUpdate start counting toward the next shield once this one
    /// is lost.
    /// </summary>
    public void AddShield(GameObject shield) {
        shieldToGather = false;
        shielded = true;
        Destroy(shield);
        LogicContainer.AddShield();
        Instantiate(particleBlink, transform.position, Quaternion.identity);
        SoundManager.PlaySound("powerup_shield");
    }
    public void AddStar(GameObject star) {
        if (CompareTag("dead")) {
            return;
        }
        // The gray sprite marks a silver star. Any other sprite is gold and also counts toward
        // collectedBigStars, the count that is saved to PlayerPrefs.
        if (star.GetComponent<SpriteRenderer>().sprite == grayStar) {
            Instantiate(collectStarSmall, star.transform.position, Quaternion.identity);
            LogicContainer.AddSilverStar();
            collectedStars += 1;
            Camera.main.GetComponent<CameraShake>().Shake(0.1f);
        } else {
            LogicContainer.AddGoldenStar();
            Instantiate(collectStar, star.transform.position, Quaternion.identity);
            collectedStars += 1;
            collectedBigStars += 1;
            Camera.main.GetComponent<CameraShake>().Shake(0.5f);
        }
        RemoveStarAtPosition(star.transform.position);
        Destroy(star.gameObject);
        // The first star of a combo sets lastInCombo to now, so the gap check below passes at once
        // and the first star also earns combo points. ComboAlert is queued 2 seconds ahead.
        if (!isCombo) {
            lastInCombo = Time.time;
            comboPoints = 0;
            comboStars = 0;
            isCombo = true;
            if (!IsInvoking("ComboAlert")) {
                Invoke("ComboAlert", 2f);
            }
        }
        // Each star within comboDelay (1.5 s) of the previous one adds 100 * pointsMod to the
        // combo and pushes ComboAlert back to comboDelay after it. ComboPointsAlert ends the combo
        // by clearing isCombo.
        if (isCombo) {
            curInCombo = Time.time;
            comboStars += 1;
            if (curInCombo - lastInCombo < comboDelay) {
                CancelInvoke("ComboAlert");
                comboPoints += (int)(100 * pointsMod);
                lastInCombo = Time.time;

                if (!IsInvoking("ComboAlert")) {
                    Invoke("ComboAlert", comboDelay);
                }
            }
        }
        // Star points are 100 * pointsMod cut down to a multiple of 10; pointsMod 2 gives 200.
        points += (int)(100 * pointsMod / 10) * 10;
        points = points / 10 * 10;
        score.text = String.Format("{0:D6}", points);
        starsLeft -= 1;
        // On every meteoriteSpawnDelay-th star a meteorite spawns, unless a boss or "ufo" is
        // present. If a satellite spawned less than 5 seconds ago, the meteorite is held back 5
        // seconds.
        if ((collectedStars % meteoriteSpawnDelay == 0) && !sateliteWorking && !bossActive && !GameObject.Find("ufo")) {
            SpawnMeteorite();
        } else if ((collectedStars % meteoriteSpawnDelay == 0) && sateliteWorking && !bossActive && !GameObject.Find("ufo")) {
            Invoke("SpawnMeteorite", 5f);
        }
        // Satellites come every 60 stars on map 0 and every 40 on other maps, unless a boss is
        // active.
        int satelliteSpawnDelay = currentMap == 0 ? 60 : 40;
        if (collectedStars % satelliteSpawnDelay == 0 && !bossActive) {
            SpawnSatelite();
        }

        // A slow-motion pickup spawns every 75 stars while none is held.
        if (collectedStars % 75 == 0 && !slowmoAvailable) {
            SpawnSlowmo();
        }
        if (collectedStars % 60 == 0) {
            if (UnityEngine.Random.Range(0, 5) > 3) {
            }
        }
        if (starsLeft < 10) {
            tempTimer_A += 1;
            if (tempTimer_A > 20) {
                tempTimer_A = 0;
            }
        }

    }
    private int tempTimer_A;

    /// <summary>
    /// Kept so that FixedUpdate can stop the running SetStar before it starts a new one.
    /// </summary>
    private Coroutine setStarCoroutine;
    public GameObject sateliteCounterPrefab;

    private void SpawnBlackHole() {

    }
    /// <summary>
    /// Invoked 5 seconds after each SpawnSatelite; until then AddStar delays meteorites.
    /// </summary>
    private void DisableSatelite() {
        sateliteWorking = false;
    }

    /// <summary>
    /// Picks a random screen pixel inside the play area and converts it to world units. It tests
    /// that point and seven neighbours one world unit away against every map collider, and tries
    /// again on overlap, up to 24 attempts.
    /// </summary>
    public Vector3 RandomCleanPosition() {
        float rndX = RandomPosX();
        float rndY = RandomPosY();
        bool doOverlap = false;

        var overlapOverflow = 24;

        do {
            doOverlap = false;

            rndX = RandomPosX();
            rndY = RandomPosY();

            var point = Camera.main.ScreenToWorldPoint(new Vector2(rndX, rndY));
            rndX = point.x;
            rndY = point.y;

            overlapOverflow--;
            foreach (Collider2D _collider in GameObject.Find("PandaDatabase").GetComponent<PandaDatabase>().GetMapData()) {
                if (_collider.OverlapPoint(new Vector3(rndX, rndY))
                || _collider.OverlapPoint(new Vector3(rndX + 1, rndY + 1))
                || _collider.OverlapPoint(new Vector3(rndX - 1, rndY - 1))
                || _collider.OverlapPoint(new Vector3(rndX - 1, rndY + 1))
                || _collider.OverlapPoint(new Vector3(rndX + 1, rndY - 1))
                || _collider.OverlapPoint(new Vector3(rndX + 1, rndY))
                || _collider.OverlapPoint(new Vector3(rndX - 1, rndY))
                || _collider.OverlapPoint(new Vector3(rndX, rndY - 1))) {
                    doOverlap = true;

                    // A new random point, in world units like the one tested. If an overlap happens
                    // on the final attempt, the loop exits and this point is what gets returned.
                    var nextPoint = Camera.main.ScreenToWorldPoint(new Vector2(RandomPosX(), RandomPosY()));
                    rndX = nextPoint.x;
                    rndY = nextPoint.y;
                }
            }
            Debug.Log("overlap overflow" + overlapOverflow + "at " + rndX + " : " + rndY);
        } while (doOverlap && overlapOverflow > 0);

        // z = 5 is the depth that shields and slow-motion pickups are spawned at.
        return new Vector3(rndX, rndY, 5f);
    }

    public void SpawnShield() {
        Instantiate(shield, RandomCleanPosition(), Quaternion.identity);
    }
    public void SpawnSlowmo() {
        Instantiate(slowmoPowerup, RandomCleanPosition(), Quaternion.identity);
    }
    /// <summary>
    /// bossActive blocks rocket waves, meteorites and satellites.
    /// </summary>
    public void SpawnBlinky() {
        bossAlert.SetActive(false);
        bossActive = true;
        Instantiate(blinky);
    }
    public void SpawnUfo() {
        ufoAlert.SetActive(false);
        Instantiate(ufo);
    }
    /// <summary>
    /// Each call raises the static spawn count and sets sateliteWorking for 5 seconds. Orientation
    /// 5 places two satellites at once. Every other orientation first places two SateliteCounter
    /// objects and adds the satellite 2 seconds later.
    /// </summary>
    public void SpawnSatelite() {
        ++LogicContainer.SateliteSpawnCount;
        Vector3 newPos = new Vector3();
        Vector2 pandaPos = new Vector3(transform.position.x, transform.position.y);
        Vector2 proposed = new Vector3();
        sateliteWorking = true;
        Invoke("DisableSatelite", 5f);
        int randomOrientation = 0;
        // The first satellite of a run draws 1 or 2. Later ones draw 1 to 5, and on maps 0 and 1 a
        // 5 is redrawn as 1 or 2. The first-spawn flag is set in the first pass, so a retry
        // already draws from 1 to 5.
        do {
            randomOrientation = UnityEngine.Random.Range(1, 3);
            if (LogicContainer.firstSateliteSpawned) {
                randomOrientation = UnityEngine.Random.Range(1, 6);
            } else {
                LogicContainer.firstSateliteSpawned = true;
            }
            if (currentMap == 0 || currentMap == 1) {
                if (randomOrientation == 5) {
                    randomOrientation = UnityEngine.Random.Range(1, 3);
                }
            }
            switch (randomOrientation) {
                case 1:
                    _sateliteScript.orientation = 1;
                    newPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.04f, Screen.height, 10f));
                    break;
                case 2:
                    _sateliteScript.orientation = 2;
                    newPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.04f, Screen.height * 0.2f, 10f));
                    break;
                case 3:
                    _sateliteScript.orientation = 3;
                    newPos = Camera.main.ScreenToWorldPoint(new Vector3(-Screen.width * 0.1f, Screen.height * (0.88f), 10f));
                    break;
                case 4:
                    _sateliteScript.orientation = 4;
                    newPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.04f, Screen.height * (0.88f), 10f));
                    break;
                case 5:
                    _sateliteScript.orientation = 5;
                    newPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.04f, Screen.height * (0.9f), 10f));
                    _sateliteScript.isHorizontal = true;
                    break;
            }
            proposed.x = newPos.x;
            proposed.y = newPos.y;
        } while (Vector2.Distance(pandaPos, proposed) < 2f);
        newPos.z = 0;
        // The orientation, isSecond and isHorizontal fields are set on the prefab's component, so
        // each Instantiate copies whatever values they hold at that moment. The second satellite
        // is made with isHorizontal false.
        if (_sateliteScript.orientation == 5) {
            var firstSatelite = Instantiate(satelite, newPos, Quaternion.identity);
            newPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.9f, Screen.height * (0.88f), 10f));
            satelite.tag = "frozen";
            _sateliteScript.isSecond = false;
            _sateliteScript.isHorizontal = false;
            Instantiate(satelite, newPos, Quaternion.identity);
        } else {
            var sc1 = Instantiate(sateliteCounterPrefab, newPos, Quaternion.identity);
            var sc2 = Instantiate(sateliteCounterPrefab, newPos, Quaternion.identity);
            sc1.GetComponent<SateliteCounter>().SetAsParent();
            sc2.GetComponent<SateliteCounter>().SetOrientation(randomOrientation);

            StartCoroutine(FinalSateliteSpawn(newPos));
        }

    }

    /// <summary>
    /// Waits 2 seconds and then instantiates the satellite with isSecond and isHorizontal cleared
    /// on the prefab. The orientation is whatever the prefab holds when the wait ends.
    /// </summary>
    IEnumerator FinalSateliteSpawn(Vector3 startPos) {
        yield return new WaitForSeconds(2f);
        satelite.tag = "frozen";
        _sateliteScript.isSecond = false;
        _sateliteScript.isHorizontal = false;
        Instantiate(satelite, startPos, Quaternion.identity);
        yield return null;
    }

    /// <summary>
    /// Set by ShieldLost so that the next ComboAlert shows "SHIELD LOST" and skips the combo popup;
    /// ComboAlert clears it.
    /// </summary>
    private bool FLAG_LOST;

    private void ShieldLost() {
        FLAG_LOST = true;
        ComboAlert();
        SoundManager.PlaySound("shield_lost");
    }
    /// <summary>
    /// Order matters. First godModeTimer ignores the hit. Then a held shield absorbs it: a laser
    /// burn costs only the shield, while any other hit also destroys the colliding object and
    /// starts one second of grace. A null collision that is not a laser burn is only logged.
    /// Anything else kills.
    /// </summary>
    private void GameOver(Collision2D col) {
        if (godModeTimer > 0) {
            return;
        }
        // A null collision with burnedByLaser set only ever comes from a laser burn. A shield soaks
        // it here without destroying anything.
        if (shielded && col == null && burnedByLaser) {
            ShieldLost();
            return;
        }
        if (shielded) {
            Destroy(col.gameObject);
            shielded = false;
            godModeTimer = 1;
            ShieldLost();
            return;
        }
		
		if (col == null && !burnedByLaser)
		{
			Debug.Log("Null death!");
			return;
		}
		
        if (col.gameObject.GetComponent<rocket>() != null) {
            if (col.gameObject.GetComponent<rocket>().shootTimeCounter > 0) {
            }
        }
        if (col.gameObject.layer == LayerMask.NameToLayer("Satelite") || col.gameObject.layer == LayerMask.NameToLayer("Laser")) {
            if (shielded) {
                shielded = false;
                godModeTimer = 1;
                deleteAllSatelites = true;
                destroyAllSatelitesTimer = .8f;
                ShieldLost();
                return;
            }
        }
        // The rocket hit sound is sounds[3], and the meteorite sound 5 seconds later is sounds[4].
        if (col.collider.name.StartsWith("rocket")) {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(sounds[3]);
        }
        // A meteorite whose shootTimeCounter is below -0.2 does not kill.
        if (col.collider.name.StartsWith("meteorite")) {
            if (col.gameObject.GetComponent<meteorite>().shootTimeCounter < -.2f) {
                return;
            }
            Invoke("PlayMeteorite", 5f);
        }

        Debug.Log("collision data:" + col);
        Death();
        // With godMode set, Death returns at once, but the colliding object is still destroyed
        // here unless it is the black hole.
        if (col.gameObject.name != "black_hole") {
            Destroy(col.gameObject);
        }
    }
    void PlayMeteorite() {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(sounds[4]);
    }
    /// <summary>
    /// meteoriteNumber goes 1, 2, 3, 4, 5 and then stays at 5; each meteorite gets the current
    /// value.
    /// </summary>
    void SpawnMeteorite() {
        Debug.Log("METEORITE SPAWNING");
        if (meteoriteNumber < 5) {
            meteoriteNumber++;
        }
        var meteoriteGO = Instantiate(meteorite, new Vector3(99f, 99f, 0f), Quaternion.identity);
        meteoriteGO.GetComponent<meteorite>().meteoriteNumber = meteoriteNumber;
    }
    /// <summary>
    /// Nothing here checks godModeTimer or the shield; callers go through GameOver or BurnByALaser
    /// first.
    /// </summary>
    private void Death() {

        if (godMode) {
            return;
        }
        GameObject.Find("Soundtrack").GetComponent<MusicHandler>().pandaDead = true;
        
        Camera.main.GetComponent<CameraShake>().Shake(0.8f);
        destroyAllSatelitesTimer = .20f;
        Instantiate(explosion, transform.position, Quaternion.identity);
        GameObject blasted = Instantiate(blast, transform.position, Quaternion.identity);
        blasted.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
        Camera.main.GetComponent<AudioSource>().PlayOneShot(sounds[2]);
        PlayerPrefs.SetString("previousmap", "panda");
        SaveStarsCount();
        Debug.Log("CURRENT MAP C " + currentMap);
        // overLevels[n + 1] is the score that unlocks map n + 1; reaching map 1 takes 40000.
        // The last map, 19, has no next map to unlock.
        int[] overLevels = { 0, 40000, 45000, 50000, 55000, 60000, 65000, 70000, 75000, 80000, 85000, 90000, 95000, 100000, 105000, 110000, 115000, 120000, 125000, 130000 };
        int targetLevel = currentMap + 1 < overLevels.Length ? overLevels[currentMap + 1] : int.MaxValue;
        // hiscore.SetLevelHiscore runs after this check, so the check sees the stored level score
        // from before this run. On map 0, 42000 points with 30000 stored beats 40000 and unlocks
        // map 1.
        if (targetLevel < points
        && PlayerPrefs.GetInt("hi_lvl_" + currentMap) < targetLevel) {
            GameObject.Find("LevelUnlockedWindow").GetComponent<SlidableWindow>().Show();
            if (currentMap == 1) {
                AchievementHandler.RegisterAction(AH_ActionType.Actions.secondLevel, 0f);
            }
            if (currentMap == 2) {
                AchievementHandler.RegisterAction(AH_ActionType.Actions.thirdLevel, 0f);
            }
            if (currentMap == 3) {
                AchievementHandler.RegisterAction(AH_ActionType.Actions.fourthLevel, 0f);
            }
            PlayerPrefs.SetInt("UNLOCK", 1);
        }
        hiscore.SetLevelHiscore(currentMap, points);
        if (hiscore.HiscoreAvailable(points)) {
            guiHandler.hiscoreWindow.points = points;
            guiHandler.hiscoreWindow.Show();
        }
        LogicContainer.Death(points, playTime, distance);
        // The Steam manager is started if needed. The score is uploaded only after the leaderboard
        // lookup succeeds, and a failed lookup does nothing.
        if (!Panda.Steam.SteamManager.Initialized) {
            Panda.Steam.SteamManager.Init();
        }
        if (Steamworks.SteamAPI.IsSteamRunning()) {
            Panda.Steam.SteamManager.FindLeaderboard(() => {
                Panda.Steam.SteamManager.UploadLeaderboard(points, () => { Debug.Log("UPLOAD STEAM SCORE LEADERBOARDS " + SteamManager.CurrentMapIndex); });
            },
            () => { });
        }
        // The tag guard makes the end-of-game UI run only once. Deactivating the object stops its
        // Update, physics callbacks and coroutines. PlayerPrefs.Save then writes the star total
        // and flags set above.
        if (tag != "dead") {
            guiHandler.Death();
            tag = "dead";
            gameOverPanel.SetActive(true);
            gameOverScoreLabel.GetComponent<GameOverScoreCounter>().targetScore = points;
            score.transform.gameObject.SetActive(false);
            if(GameObject.Find("combo") != null) {
                GameObject.Find("combo").SetActive(false);
            }
            if (GameObject.Find("alert") != null) {
                GameObject.Find("alert").SetActive(false);
            }
            _slowmoCheck.SetActive(false);
            StopCoroutine("PointsMultiAlert");
            CancelInvoke("Alerts");
            StopCoroutine("ComboPointsAlert");
            CancelInvoke("ComboAlert");
            guiHandler.slowmoGuide.SetActive(false);
            state = State.dead;
            gameObject.SetActive(false);
            
            PlayerPrefs.SetInt("fade", 0);
            PlayerPrefs.Save();
		}
    }
    /// <summary>
    /// Holds the body static, starts it at y = -12 and lifts it 8 units a second until y passes -1,
    /// which takes about 1.4 seconds. It then makes the body dynamic and tags it "panda" so play
    /// can begin.
    /// </summary>
    private IEnumerator StartAnimation() {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        transform.position = new Vector3(transform.position.x, -12, transform.position.z);
        GetComponent<SpriteRenderer>().color = Color.white;
        do {
            transform.Translate(Vector3.up * Time.deltaTime * 8f);
            yield return new WaitForEndOfFrame();
        } while (transform.position.y <= -1);
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        startAnim = false;
        tag = "panda";

        yield return null;
    }
    private void SaveStarsCount() {
        PlayerPrefs.SetInt("totalstars", totalStarsAmount + collectedBigStars);
    }
    /// <summary>
    /// Adds stars while fewer exist than starsCount and counts each attempt in starsLeft. It makes
    /// one attempt per frame, stepping to a free neighbour of _lastStar, or jumps to a random cell
    /// once more than 20 stars have been placed.
    /// </summary>
    private IEnumerator SetStar() {
        while ((starsCount - starsLeft) > 0) {
            int x;
            int y;
            // This branch does not yield. If the random cell is taken, the counter is already 0,
            // so the next pass falls back to neighbour steps.
            if (m_s_starsCounter > 20) {
                m_s_starsCounter = 0;
                x = UnityEngine.Random.Range(0, rows);
                y = UnityEngine.Random.Range(0, columns);
                if (isStarPosition[x, y]) {
                    SetStarAtIndex(x, y);
                    starsLeft += 1;
                    continue;
                }
            } else {
                // Range(1, 5) gives 1 to 4: up, down, right, left. A step outside the grid or onto
                // a taken cell places nothing in that frame.
                int choice = UnityEngine.Random.Range(1, 5);
                if (choice == 1) {
                    x = (int)_lastStar.x;
                    y = ((int)_lastStar.y + 1);
                    if (y < this.columns && isStarPosition[x, y]) {
                        SetStarAtIndex(x, y);
                        starsLeft += 1;
                    }
                }
                if (choice == 2) {
                    x = (int)_lastStar.x;
                    y = ((int)_lastStar.y - 1);
                    if (y >= 0 && isStarPosition[x, y]) {
                        SetStarAtIndex(x, y);
                        starsLeft += 1;
                    }
                }
                if (choice == 3) {
                    x = ((int)_lastStar.x + 1);
                    y = (int)_lastStar.y;
                    if (x < this.rows && isStarPosition[x, y]) {
                        SetStarAtIndex(x, y);
                        starsLeft += 1;
                    }
                }
                if (choice == 4) {
                    x = ((int)_lastStar.x - 1);
                    y = (int)_lastStar.y;
                    if (x >= 0 && isStarPosition[x, y]) {
                        SetStarAtIndex(x, y);
                        starsLeft += 1;
                    }
                }
                yield return null;
            }
        }
		yield break;
    }
	/// <summary>
	/// AUXULARY FUNCTIONS
	/// </summary>
    private IEnumerator PointsMultiAlert() {
        // Fades the alert text in over about 20 steps of 0.05 s, plays its sound at full alpha,
        // then fades it out over the same time.
        float ct = 0f;
        bool fadeOut = false;
        bool isNotFinishedYet = true;
        alertColor = alert.GetComponent<Renderer>().material.color;
        alert.GetComponent<AnimateText>().StartAnim();
        while (isNotFinishedYet) {
            ct += 0.05f;
            if (!fadeOut) {
                alert.GetComponent<Renderer>().material.color = new Color(alertColor.r, alertColor.g, alertColor.b, ct);
                if (ct >= 1f) {
                    alert.GetComponent<AudioSource>().Play();
                    fadeOut = true;
                    ct = 0;
                }
            }
            if (fadeOut) {
                alert.GetComponent<Renderer>().material.color = new Color(alertColor.r, alertColor.g, alertColor.b, Mathf.Lerp(1f, 0f, ct));
                if (ct >= 1) {
                    isNotFinishedYet = false;
                }
            }
            yield return new WaitForSeconds(0.05f);
        }
    }
    /// <summary>
    /// Shows the combo's points cut down to a multiple of 10. It ends the combo at once, before the
    /// fade, so a new pickup starts a fresh one. comboStars is reset only when the next combo
    /// starts.
    /// </summary>
    private IEnumerator ComboPointsAlert() {
        float ct = 0f;
        bool fadeOut = false;
        bool isNotFinishedYet = true;
        comboAlertColor = comboAlert.GetComponent<Renderer>().material.color;
        comboAlert.text = "+ " + (comboPoints / 10 * 10);
        isCombo = false;
        comboPoints = 0;
        comboAlert.GetComponent<AnimateText>().StartAnim();
        while (isNotFinishedYet) {
            ct += 0.05f;
            if (!fadeOut) {
                comboAlert.GetComponent<Renderer>().material.color = new Color(comboAlertColor.r, comboAlertColor.g, comboAlertColor.b, Mathf.Lerp(0f, 1f, ct));
                if (ct >= 1f) {
                    fadeOut = true;
                    ct = 0;
                }
            }
            if (fadeOut) {
                comboAlert.GetComponent<Renderer>().material.color = new Color(comboAlertColor.r, comboAlertColor.g, comboAlertColor.b, Mathf.Lerp(1f, 0f, ct));
                if (comboAlert.GetComponent<Renderer>().material.color.a <= 0) {
                    isNotFinishedYet = false;
                }
            }
            yield return new WaitForSeconds(0.05f);
        }
    }
    /// <summary>
    /// Each call adds 0.2 to the multiplier and reschedules itself only when the multiplier reaches
    /// a whole number. From 1 it takes five calls (1.2, 1.4, 1.6, 1.8, 2.0) to show "COMBO X2" and
    /// queue the next call 6 seconds later. In between, Update re-arms the call.
    /// </summary>
    private void Alerts() {
        if (points >= 1000) {
            pointsMod += 0.2f;
        }

        // This only matches when pointsMod is a whole number, within the drift of adding 0.2.
        if (Mathf.Abs(pointsMod - Mathf.Round(pointsMod)) < 0.01f) {
            alert.text = "COMBO X" + Mathf.RoundToInt(pointsMod);
            if (!IsInvoking("PointsMultiAlert")) {
                StartCoroutine("PointsMultiAlert");
            }
            Invoke("Alerts", alertDelay * 1.2f);
        }
    }
    /// <summary>
    /// Runs when a combo ends or a shield is lost. A combo of more than 15 stars adds 1 to
    /// pointsMod and shows the floored value: 1.4 becomes 2.4, which shows "COMBO X2".
    /// </summary>
    private void ComboAlert() {
        if (!IsInvoking("ComboPointsAlert") && !FLAG_LOST) {
            StopCoroutine("ComboPointsAlert");
            StartCoroutine("ComboPointsAlert");
        }

        if (comboStars > 15 || FLAG_LOST) {
            StopCoroutine("PointsMultiAlert");

            if (!FLAG_LOST) {
                pointsMod += 1;
                alert.text = "COMBO X" + Mathf.FloorToInt(pointsMod);
            } else {
                alert.text = "SHIELD LOST";
                FLAG_LOST = false;
            }

            if (!IsInvoking("PointsMultiAlert")) {
                StopCoroutine("PointsMultiAlert");
                StartCoroutine("PointsMultiAlert");
            }
        }
    }

    /// <summary>
    /// Placement stays blocked for 5 seconds. The field initializer is also true, so nothing can be
    /// placed before the coroutine first runs.
    /// </summary>
    public IEnumerator LockStars() {
        lockSpawnStars = true;
        yield return new WaitForSeconds(5f);
        lockSpawnStars = false;
    }
    public bool lockSpawnStars = true;

    /// <summary>
    /// Tries the given cell first. If that cell is taken, or once fewer than 8 attempts remain, it
    /// draws a random cell. It tests the cell's point and seven offsets up to 0.5 units and 1 unit
    /// away against each map collider, for at most 24 passes. A free final cell gets a star;
    /// otherwise SetStar is started again.
    /// </summary>
    public void SetStarAtIndex(int row, int column) {
        if (lockSpawnStars) {
            return;
        }
        var overlapOverflow = 24;
        bool doOverlap = false;
        do {
            overlapOverflow--;
            if (!isStarPosition[row, column] || overlapOverflow < 8) {
                row = UnityEngine.Random.Range(0, this.rows);
                column = UnityEngine.Random.Range(0, this.columns);
                doOverlap = false;
            }
            foreach (Collider2D _collider in GameObject.Find("PandaDatabase").GetComponent<PandaDatabase>().GetMapData()) {
                var initPosition = new Vector3(this.bottomLeft.x + row * 0.8f, this.bottomLeft.y + column * 0.8f);
                if (_collider.OverlapPoint(new Vector2(initPosition.x, initPosition.y))
                || _collider.OverlapPoint(new Vector2(initPosition.x + 0.5f, initPosition.y + 0.5f))
                || _collider.OverlapPoint(new Vector2(initPosition.x, initPosition.y + 1f))
                || _collider.OverlapPoint(new Vector2(initPosition.x + 0.5f, initPosition.y))
                || _collider.OverlapPoint(new Vector2(initPosition.x - 0.5f, initPosition.y + 0.5f))
                || _collider.OverlapPoint(new Vector2(initPosition.x - 0.5f, initPosition.y - 0.5f))
                || _collider.OverlapPoint(new Vector2(initPosition.x, initPosition.y - 0.5f))
                || _collider.OverlapPoint(new Vector2(initPosition.x - 0.5f, initPosition.y))) {
                    doOverlap = true;

                    row = UnityEngine.Random.Range(0, this.rows);
                    column = UnityEngine.Random.Range(0, this.columns);
                }
            }
            if (overlapOverflow < 0) {
                doOverlap = false;
                Debug.LogError("WARNING! failed to find a place to spawn star");
            }
        } while (doOverlap && overlapOverflow > 0);
        if (this.isStarPosition[row, column]) {
            var newStar = Instantiate(this.star, new Vector3(this.bottomLeft.x + row * 0.8f, this.bottomLeft.y + column * 0.8f, 0f), Quaternion.identity);
            // Counter 0, 20 or 40 gives a gold star at scale 2.1, drawn one sorting layer above;
            // counter 7 gives a gray star at scale 1.4.
            if (m_s_starsCounter % 20 != 0) {
                newStar.GetComponent<SpriteRenderer>().sprite = grayStar;
                newStar.GetComponent<StarAnimate>().initialScale = new Vector3(1.4f, 1.4f, 1f);
            } else {
                newStar.GetComponent<StarAnimate>().initialScale = new Vector3(2.1f, 2.1f, 1f);
                newStar.GetComponent<SpriteRenderer>().sortingOrder++;
            }
            this._lastStar = new Vector2(row, column);
            m_s_starsCounter++;
            this.isStarPosition[row, column] = false;
        } else {
            Debug.LogWarning("WARNING! failed to spawn a star");
            StartCoroutine(SetStar());
        }
    }

    /// <summary>
    /// Turns a world position back into a grid cell by rounding: with bottomLeft.x = -7, a star at
    /// x = -4.6 gives 2.4 / 0.8 = 3.
    /// </summary>
    public void RemoveStarAtPosition(Vector3 starPosition) {
        int c_row = Mathf.RoundToInt((starPosition.x - this.bottomLeft.x) / 0.8f);
        int c_column = Mathf.RoundToInt((starPosition.y - this.bottomLeft.y) / 0.8f);
        this.isStarPosition[c_row, c_column] = true;
        // AddStar calls this before Destroy, and Destroy takes effect only at the end of the
        // frame, so the count still includes the star being collected.
        starsLeft = GameObject.FindGameObjectsWithTag("star").Length;
        if (starsLeft < 10) {
            for (int i = starsLeft; i < starsCount; i++) {
            }
        }
    }

    /// <summary>
    /// Screen pixel x between 10 and width - 11.
    /// </summary>
    public int RandomPosX() {
        return UnityEngine.Random.Range(10, Screen.width - 10);
    }

    /// <summary>
    /// Screen pixel y starting 10 pixels above the sky's heightOffset and covering 88% of its
    /// available height.
    /// </summary>
    public int RandomPosY() {
        return _drawSkyScript.heightOffset + UnityEngine.Random.Range(10, (int)(_drawSkyScript.availableHeight * 0.88f));
    }
    /// <summary>
    /// Goes up for each rocket SpawnRockets creates and down when a rocket hits the panda; waves
    /// pause while it is at maxLevelRockets.
    /// </summary>
    public int rocketsOnLevel;
    public void SwitchGodmode() {
        godMode = !godMode;
    }

    public State state;

    public GUIHandler guiHandler;
	/// <summary>
	///End Auxulary Functions 
	/// </summary>

	/// <summary>
	/// COUNTERS AND TIMERS
	/// </summary>
    private float secondCounter = 0f;
    private float rocketIndex = 0f;
    /// <summary>
    /// Grace period after losing a shield: GameOver ignores hits while it is positive, and Update
    /// makes the sprite blink.
    /// </summary>
    private float godModeTimer = 0f;
    private float destroyAllSatelitesTimer = 0f;
    /// <summary>
    /// Survival bonus factor: Update adds 10 * lifeTime points per second and raises it by 0.05
    /// each time.
    /// </summary>
    private float lifeTime = 1f;
    private float slowmoTimer = 0f;
    /// <summary>
    /// The longest gap in seconds between pickups that still continues a combo.
    /// </summary>
    private float comboDelay = 1.5f;
    public Vector3 moveDelta = Vector3.zero;
	/// <summary>
	/// END COUNTERS AND TIMERS
	/// </summary>

	int totalStarsAmount = 0;
    bool meteoriteDebugMode = false;

    public AudioClip[] sounds;
    /// <summary>
    /// True for the 5 seconds after each SpawnSatelite; during that time AddStar delays meteorite
    /// spawns.
    /// </summary>
    bool sateliteWorking = false;
    public bool deleteAllSatelites = false;
    public GameObject _slowmoCheck;

	/// <summary>
	/// FLAGS
	/// </summary>
	public bool bossActive;
    bool burnedByLaser;
    int currentMap;
    public float playTime;
    float distance = 0f;
    /// <summary>
    /// Gold stars of this run; SaveStarsCount adds them to the saved total.
    /// </summary>
    int collectedBigStars;
	int maxLevelRockets;
	/// <summary>
	/// END FLAGS
	/// </summary>
}
