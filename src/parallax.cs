/*
 * A scrolling, tinted, textured background kept across scene loads as a single root instance. Each
 * Update re-tints it on a scene change, sets its scale from the scene and the screen shape, and
 * picks a texture from the scene and currentMap. It then eases its texture offset toward a value
 * taken from the panda's position, or spins it when constantScroll is set or no panda is found.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class parallax : MonoBehaviour {

    public Texture[] textures;
    private Quaternion initialRotation;
    public GameObject panda;
    public Vector2 offset;
    public  bool constantScroll;
    public static parallax instance;
    public GameObject[] clones;
    private string previousMap;
    internal int currentMap;
    Vector3 doubleScale = new Vector3(6, 6, 6);
    Vector3 singleScale = new Vector3(3, 3, 3);
    void Awake()
    {
        // Only a root object can be carried across loads; a second copy arriving with a new scene
        // is destroyed at once, so instance stays the first one.
        if (transform.parent == null)
        {
            DontDestroyOnLoad(gameObject);
            if (instance)
            {
                DestroyImmediate(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
                instance = this;
            }
        }
    }
    void Start()
    {
        initialRotation = transform.localRotation;
        if (constantScroll == true)
        {
            offset = Vector2.zero;

        }
        else
        {
            offset = new Vector2(-this.panda.transform.position.x / 40f, -this.panda.transform.position.y / 40f);
     

        }
    }
    void RandomShade()
    {
        Debug.Log("Scene changed");
        Color randomColor = new Color(UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f), 1f);
        GetComponent<MeshRenderer>().material.color = randomColor;
    }
    void Update()
    {
        string sceneName = SceneManager.GetActiveScene().name;

        if (sceneName != previousMap)
            RandomShade();
        previousMap = sceneName;
        if (sceneName == "hiscore" || Screen.width > Screen.height)
            transform.localScale = doubleScale;
        else
            transform.localScale = singleScale;

      
        if (sceneName != "panda")
        {
            GetComponent<MeshRenderer>().material.mainTexture = textures[4];
        }
        else
        {
            // textures[4] serves every scene except "panda"; in that scene, integer division
            // groups maps by five, so currentMap 0 to 4 uses textures[0] and 7 uses textures[1].
            GetComponent<MeshRenderer>().material.mainTexture = textures[Mathf.FloorToInt(currentMap / 5)];
        }
        if (this.panda == null)
            this.panda = GameObject.Find("panda");

        if (clones != null)
        {

            if (constantScroll == false && this.panda != null)
            {
                // Closes 3.5% of the gap each frame: with the panda at (40, -20) the target is
                // (-1, 0.5), and from a zero offset the first step gives (-0.035, 0.0175).
                offset = Vector2.Lerp(offset, new Vector2(-this.panda.transform.position.x / 40f, -this.panda.transform.position.y / 40f), 0.035f);
                transform.localRotation = Quaternion.Lerp(transform.localRotation, initialRotation, 0.05f);

            }
            else
            {
                transform.Rotate(0, Time.deltaTime * 5, 0);

            }
            GetComponent<MeshRenderer>().material.mainTextureOffset = offset;
        }
        int j = 0;
        // Each pass again moves this object's own offset (toward position/30) and its rotation; j
        // only raises the spin speed by one degree per second for each pass.
        foreach (GameObject layer in clones)
        {
            if (constantScroll == false && this.panda != null)
            {
                offset = Vector2.Lerp(offset, new Vector2(-this.panda.transform.position.x / 30f , -this.panda.transform.position.y / 30f), 0.035f);
                transform.localRotation = Quaternion.Lerp(transform.localRotation, initialRotation, 0.05f);

            }
            else
            {
                transform.Rotate(0, Time.deltaTime * (8 + j), 0);

            }
            GetComponent<MeshRenderer>().material.mainTextureOffset = offset;
            j++;
        }
    }
}
