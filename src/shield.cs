/*
 * A shield pickup that deletes itself if it spawns overlapping a collider, pulses its alpha, and
 * on contact sends AddShield with itself to the object named "panda".
 */
using UnityEngine;

public class shield : MonoBehaviour {
    // Use this for initialization
    void Start () {
        Collider2D[] res = new Collider2D[16];
        if (Physics2D.OverlapCollider(GetComponent<Collider2D>(), new ContactFilter2D(), res) > 0)
        {
            Debug.Log("OVERLAPS!" + res);
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update () {
            transform.position = new Vector3(transform.position.x, transform.position.y, -5);
        // Sin stays within -1 to 1, so the alpha swings between 0.25 and 0.75.
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, (Mathf.Sin(Time.time * 10) / 4) + 0.5f);

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        GameObject.Find("panda").SendMessage("AddShield", gameObject);

    }

    void OnTriggerStay2D(Collider2D collider)
    {
        Destroy(this.gameObject);
    }
}
