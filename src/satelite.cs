using UnityEngine;
using System.Collections;

/// <summary>
/// Satellite enemy: charges, fires a laser in the direction its orientation gives, then leaves.
/// Orientation 5 comes as a pair; only the first (isHorizontal) fires, across to the second.
/// </summary>
public class satelite : MonoBehaviour {
    public int orientation = 1;
    public bool isHorizontal;
    public bool isSecond;

    public GameObject laserPrefab;
    public float chargeTime = 1f;
    public float fireTime = 3f;
    public float leaveTime = 2f;
    public float leaveSpeed = 6f;
    public float beamWidth = 0.4f;
    public float nearMissDistance = 2f;

    // Beam ends as screen fractions, by orientation; 5 ends at the second satellite of the pair.
    private static readonly Vector2[] beamEnds = {
        Vector2.zero, new Vector2(0.96f, 0.2f), new Vector2(0.96f, 0.88f), new Vector2(0.96f, 0.88f), new Vector2(0.5f, 0.2f), new Vector2(0.9f, 0.88f)
    };

    private panda _panda;
    private GameObject beam;
    private Vector3 beamStart, beamEnd;
    private bool leaving;
    private bool actionDone;

    public static Vector3 BeamEnd(int orientation) {
        Vector2 f = beamEnds[orientation];
        Vector3 end = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * f.x, Screen.height * f.y, 10f));
        end.z = 0f;
        return end;
    }

    IEnumerator Start() {
        _panda = GameObject.Find("panda").GetComponent<panda>();
        isSecond = orientation == 5 && !isHorizontal;
        yield return new WaitForSeconds(chargeTime);
        tag = "enemy";
        if (!isSecond) {
            Fire();
        }
        yield return new WaitForSeconds(fireTime);
        Destroy(beam);
        leaving = true;
        yield return new WaitForSeconds(leaveTime);
        Destroy(gameObject);
    }

    void Fire() {
        beamStart = transform.position;
        beamEnd = BeamEnd(orientation);
        Vector3 d = beamEnd - beamStart;
        beam = Instantiate(laserPrefab, (beamStart + beamEnd) / 2f, Quaternion.Euler(0f, 0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg));
        beam.transform.localScale = new Vector3(d.magnitude, beamWidth, 1f);
        beam.GetComponent<laser>().satelite = gameObject;
    }

    void Update() {
        if (_panda.deleteAllSatelites) {
            Destroy(gameObject);
            return;
        }
        if (leaving) {
            Vector3 away = transform.position - Camera.main.transform.position;
            away.z = 0f;
            transform.position += away.normalized * leaveSpeed * Time.deltaTime;
        }
        // One near miss per satellite, half a second after the panda first comes close to the beam.
        if (beam && !actionDone && DistanceToBeam(_panda.transform.position) < nearMissDistance) {
            actionDone = true;
            Invoke("NearMiss", .5f);
        }
    }

    float DistanceToBeam(Vector2 p) {
        Vector2 a = beamStart;
        Vector2 ab = (Vector2)beamEnd - a;
        float t = Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
        return Vector2.Distance(p, a + ab * t);
    }

    void NearMiss() {
        AchievementHandler.RegisterAction(AH_ActionType.Actions.satellites, 1);
    }

    void OnDestroy() {
        if (beam) {
            Destroy(beam);
        }
    }
}
