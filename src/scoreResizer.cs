using UnityEngine;

public class scoreResizer : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        float length = GetComponent<TextMesh>().text.Length;
        // Shrinks the text as it grows, e.g. 1 char gives 0.4 and 5 chars give 0.2; empty text
        // divides by zero.
        float size = 0.25f * (1f / length)+0.15f;

        GetComponent<TextMesh>().characterSize = size;
    }
}
