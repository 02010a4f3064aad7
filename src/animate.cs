/*
 * Pops a character in with a scale bounce and floats it around its start point in the "menu"
 * scene. While isDead is set and isPanda is not, it steps the SpriteRenderer through texture every
 * animSpeed seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class animate : MonoBehaviour {

    [SerializeField]
    public Sprite[] texture;
    public float animSpeed = 0.2f;
    float animTimeDiff;
    float animTimeStart;
  

    int animFrame;

    public bool floats = true;

    string currentScene;

    Vector2 initialPos;

    float counter;

    // Use this for initialization
    void Start () {
        animTimeStart = Time.time;
        // A speed of zero is replaced by a random one of 0.2 to 1 seconds per frame.
        if (animSpeed == 0f)
            animSpeed = Random.Range(0.2f, 1f);

        currentScene = SceneManager.GetActiveScene().name;
        initialPos = transform.position;
        if(currentScene == "menu"){
            PopOutPanda();
        }
    }

    public void PopOutPanda(){
        StopAllCoroutines();
        StartCoroutine(PopOutPandaRoutine());
    }

    IEnumerator PopOutPandaRoutine(){
        // The scale grows from zero toward 4 by 20% of the gap per frame until x reaches 3.95. It
        // then eases back toward 3.5 and finally snaps to exactly 3.5.
        transform.localScale = Vector3.zero;
        do {
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * 4f, 0.2f);
            yield return null;
        } while(transform.localScale.x < 3.95f);

        do {
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * 3.5f, 0.2f);
            yield return null;
        } while(transform.localScale.x > 3.55f);

        transform.localScale = Vector3.one * 3.5f;

        yield return null;
    }

    

    public bool isDead;
    public bool isPanda;
    void FixedUpdate () {

        // counter rises on every fixed step, so once isDead is set the first frame change can come
        // at once.
        counter += Time.fixedDeltaTime;

        if (currentScene.Equals("menu") && floats)
        {
            FloatingPanda();
        }



        // isPanda skips only the frame animation; the floating above has already run.
        if (isPanda)
            return;
        if (isDead)
        {
            if (texture == null || texture.Length == 0)
                return;
            if (counter > animSpeed)
            {
                animFrame++;
                animFrame = animFrame % texture.Length;
                GetComponent<SpriteRenderer>().sprite = texture[animFrame];
                counter = 0f;
            }
        }
    }


    void FloatingPanda(){
        // The offsets reach at most 0.2 units, with a period of about 6.3 s in x and 12.6 s in y.
        transform.position = new Vector2(initialPos.x + Mathf.Sin(Time.time) * 0.2f, initialPos.y + Mathf.Sin(Time.time / 2f) * 0.2f);
    }
}
