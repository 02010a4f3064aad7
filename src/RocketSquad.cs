/*
 * Launches predefined groups of rockets. At start the squads are sorted by their probability
 * value, and ties are shuffled by a random key. Each frame, Update fires any squad index written
 * to `squadToFire`. At star counts above 60 that are multiples of 40, it also draws a squad index
 * and fires it only if the squad's map flags include `currentMap`. `StartSquad` creates one rocket
 * per entry through `InstantiateRocket`, which numbers it with `SetIndex` before calling
 * `InitAsSquad`, since the latter reads that index.
 */
using System;
using System.Linq;
using UnityEngine;

public class RocketSquad : MonoBehaviour {

    public float pandaLifetime;

    public GameObject rocket;

    [SerializeField]
    public Squad[] squads;

    /// <summary>
    /// Flag values, so several maps can be combined in `Squad.maps` and tested with a bitwise AND
    /// against `currentMap`.
    /// </summary>
    public enum AvailableMaps {
        Classic = 1, Moon = 2,
        DeathStar = 4, Interstellar = 8,
    }

    private int rocketIndex;

    public int _startPoint;

    public int stars = 0;
    public float spawnX;
    public float spawnY;
    public float delay = 0;

    /// <summary>
    /// Remembers the star count that last triggered a squad, so the same count does not fire again
    /// on later frames.
    /// </summary>
    private int lastCounterInput = 0;
    public int currentMap = 0;

    /// <summary>
    /// -1 means no pending request; any other value is fired on the next Update and reset.
    /// </summary>
    [HideInInspector] public int squadToFire = -1;

    
    void Start () {
        var sortedSquads = squads.OrderBy(c => c.probability).ThenBy(c => UnityEngine.Random.Range(0, 65536));
        squads = sortedSquads.ToArray();
    }

	// Update is called once per frame
	void Update () {

		if (squadToFire != -1) {
			StartSquad(squadToFire);
            squadToFire = -1;
		}

        if (stars > 60 && stars % 40 == 0 && lastCounterInput!=stars) {
            lastCounterInput = stars;
			float sum = 0;
            foreach (Squad squad in squads) {
                sum += squad.probability;
            }

            // Range(0,sum)/sum lies in [0,1]; scaled by the squad count and rounded up, it gives
            // 0..Length. For example, with 4 squads a fraction of 0.6 gives ceil(2.4)=3. Length
            // itself comes only from a fraction of exactly 1, which the modulo below maps back to
            // 0.
            int squadNumber = Mathf.CeilToInt(UnityEngine.Random.Range(0, sum) / sum * squads.Length);

            Debug.Log("current map:" + currentMap);
            if (((int)squads[squadNumber % squads.Length].maps & currentMap) != 0) {
                StartSquad(squadNumber % squads.Length);
            }
		}

        if (Input.GetKeyDown(KeyCode.I) && Input.GetKey(KeyCode.LeftShift)) {
            StartSquad(2);
        }
    }

    public void StartSquad(int squadType) {
        Debug.Log("trying to init squad with number" + squadType + "..");
        if (squadType >= squads.Length) {
            Debug.LogError("Hey! No such squad defined like" + squadType + "!");
            return;
        }
        // `rocketIndex` rises here and again inside `InstantiateRocket`, so consecutive rockets
        // get indices 0, 2, 4, and so on.
        foreach (Rocket rocket in squads[squadType].rockets) {
            InstantiateRocket(pandaLifetime, rocket._startPoint, rocket.spawnX, rocket.spawnY, rocket.delay, rocket.addGlobalDelay);
            rocketIndex ++;
        }
    }

    private void InstantiateRocket(float pandaLifetime, int _startPoint, float spawnX, float spawnY, float delay, bool addGlobalDelay) {
        // The prefab is created at a distant placeholder point; `InitAsSquad` moves it to its real
        // start.
        GameObject newRocket = Instantiate(this.rocket, new Vector3(99, 99, .1f), Quaternion.identity);
        newRocket.GetComponent<rocket>().pandaLifetime = pandaLifetime;
        // Must run before `InitAsSquad`, which uses the index to set the countdown.
        newRocket.GetComponent<rocket>().SetIndex(rocketIndex);
        newRocket.GetComponent<rocket>().InitAsSquad(_startPoint, spawnX, spawnY, delay, addGlobalDelay);
        rocketIndex++;
    }

    /// <summary>
    /// Returns true with a chance of about `range`, for `range` between 0 and 1.
    /// </summary>
    private bool Possibility(float range) {
        return (UnityEngine.Random.Range(0f,1f) <= range);
    }

    [Serializable]
    public class Rocket {
        public int _startPoint;
        public float spawnX;
        public float spawnY;
        public float delay;
        public bool addGlobalDelay;
    }

    [Serializable]
    public class Squad {
        public Rocket[] rockets;
        public float probability;
        [EnumFlag]
        public AvailableMaps maps;
    }

}
