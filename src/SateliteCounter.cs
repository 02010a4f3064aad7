using UnityEngine;

/// <summary>
/// Countdown marker shown before a satellite comes: one at its spot, one where its beam will end.
/// </summary>
public class SateliteCounter : MonoBehaviour {
    public float timeLeft = 2f;

    // The marker at the satellite's spot is pulled inside the screen so it can be seen.
    public void SetAsParent() {
        Vector3 low = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.04f, Screen.height * 0.04f, 0f));
        Vector3 high = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.96f, Screen.height * 0.96f, 0f));
        Vector3 p = transform.position;
        transform.position = new Vector3(Mathf.Clamp(p.x, low.x, high.x), Mathf.Clamp(p.y, low.y, high.y), p.z);
    }

    public void SetOrientation(int orientation) {
        transform.position = satelite.BeamEnd(orientation);
    }

    void Update() {
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0f) {
            Destroy(gameObject);
            return;
        }
        GetComponent<TextMesh>().text = Mathf.CeilToInt(timeLeft).ToString();
    }
}
