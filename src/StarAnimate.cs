/*
 * A star that removes itself if it spawns overlapping any collider. Otherwise it spins slowly,
 * grows from zero scale to initialScale, and hands itself to the AddStar of the "panda" object
 * when something tagged "panda" enters its trigger.
 */
using UnityEngine;

public class StarAnimate : MonoBehaviour
{
    public Vector3 initialScale;
    private float scaleCounter = 0f;
    private float scaleSpeed = 4f;
    private int frameCount = 0;
    private float rotationSpeed = 15f;

    // Initialization
    void Start()
    {
        Collider2D[] res = new Collider2D[16];
        if (Physics2D.OverlapCollider(GetComponent<Collider2D>(), new ContactFilter2D(), res) > 0)
        {
            Debug.Log("OVERLAPS!" + res);
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        frameCount++;
        // The angle uses this script's own frame counter, so z is frameCount/5 degrees (150 frames
        // give 30), but it is only written on frames whose global number divides by 3.
        if (Time.frameCount % 3 == 0)

            transform.localEulerAngles = new Vector3(0, 0, frameCount / 5f);
        if (scaleCounter < 1f)
            scaleCounter += Time.deltaTime * scaleSpeed;
        else
            scaleCounter = 1f;
        if (this.transform.localScale.magnitude < initialScale.magnitude - 0.05f)
            this.transform.localScale = Vector3.LerpUnclamped(Vector3.zero, initialScale, scaleCounter);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("panda"))
            GameObject.Find("panda").GetComponent<panda>().AddStar(gameObject);
    }

    void OnTriggerExit2D(Collider2D col)
    {
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        Debug.Log("star at " + transform.position + " collides with " + collision.gameObject.name);
    }
}
