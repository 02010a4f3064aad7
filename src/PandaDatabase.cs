/*
 * On Start, reads the saved arena and panda indexes from PlayerPrefs and passes the chosen map to
 * RocketSquad, and to Parallax when that object exists. It then hides every portrait obstacle set
 * and shows only the chosen one. GetMapData returns the colliders of that active set.
 */
using UnityEngine;

public class PandaDatabase : MonoBehaviour
{

    public PandaData[] pandaData;

    [System.Serializable]
    public class PandaData
    {
        public Sprite sprite;
        public int counter = 0;
        public float mass;
        public float drag;
       
    }

    [SerializeField]
    public MapData[] mapData;

    [System.Serializable]
    public class MapData
    {
        public GameObject landscapeObstacles;
        public GameObject portraitObstacles;
        public int mapNumber;

    }



    public int currentMap;
    public int currentPanda;

    void Start()
    {

        // The saved index must fall inside mapData; when no arena was saved, index 0 is used.
        currentMap = PlayerPrefs.GetInt("selectedArena", 0);
        Debug.Log("DATABASE MAP " + currentMap);
        currentPanda = PlayerPrefs.GetInt("selectedPanda", 0);
        // RocketSquad receives the GameMap's map value cast to int, while Parallax below receives
        // the raw array index.
        GameObject.Find("RocketSquad").GetComponent<RocketSquad>().currentMap = (int)mapData[currentMap].portraitObstacles.GetComponent<GameMap>().map;
        if (GameObject.Find("Parallax"))
            GameObject.Find("Parallax").GetComponent<parallax>().currentMap = currentMap;

        // Hiding every set first and then enabling the chosen one leaves exactly one portrait set
        // active.
        foreach (MapData mapEntry in mapData)
        {
            mapEntry.portraitObstacles.SetActive(false);            
        }

        mapData[currentMap].portraitObstacles.SetActive(true);
    }

    void Update()
    {
        
    }

    public Collider2D[] GetMapData()
    {
        return mapData[currentMap].portraitObstacles.GetComponentsInChildren<Collider2D>();
    }
    

}
