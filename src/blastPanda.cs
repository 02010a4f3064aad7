using UnityEngine;

public class blastPanda : MonoBehaviour
{
    int counter;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        counter++;
        // Blasts only on the first frame, then clears the sprite so only the fragments remain
        // visible.
        if (counter == 1)
        {
            Thor.SpriteBlaster.instance.Blast(this.GetComponent<SpriteRenderer>().sprite, this.GetComponent<SpriteRenderer>().localToWorldMatrix);
            this.GetComponent<SpriteRenderer>().sprite = null;
        }
    }
}
