/*
 * A slow-motion pickup that keeps its z at -5. At Start it destroys itself when more than one
 * object tagged slowmo exists or when its collider overlaps anything. On a trigger it sends
 * AddSlowmo to the panda object and ShowSlowmoGuide to GUIHandler.
 */
using UnityEngine;

public class slowmoPowerup : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Collider2D[] overlapping = new Collider2D[16];

        if (GameObject.FindGameObjectsWithTag("slowmo").Length > 1)
                Destroy(gameObject);

        // The buffer holds up to 16 hits, and a single overlap is enough to remove the pickup.
        if ( Physics2D.OverlapCollider(GetComponent<Collider2D>(), new ContactFilter2D(), overlapping) > 0)
        {
            Debug.Log("OVERLAPS!" + overlapping);
            Destroy(gameObject);
        }

    }
	
	// Update is called once per frame
	void Update () {
        transform.position = new Vector3(transform.position.x, transform.position.y, -5);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        GameObject.Find("panda").SendMessage("AddSlowmo", gameObject);
        GameObject.Find("GUIHandler").SendMessage("ShowSlowmoGuide");
    }

}
