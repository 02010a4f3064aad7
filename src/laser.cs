using UnityEngine;

/// <summary>
/// A satellite's beam: a trigger box stretched along its direction that burns the panda.
/// </summary>
public class laser : MonoBehaviour {
    public GameObject satelite;

    void OnTriggerEnter2D(Collider2D col) {
        if (col.CompareTag("panda")) {
            col.GetComponent<panda>().BurnByALaser(gameObject);
        }
    }
}
