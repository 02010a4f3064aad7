/*
 * Holds the UI of one level tile. SetData copies an ArenaEntry's name, picture, description and
 * unlock points into the tile's Text and Image fields. Next and Previous move a level index within
 * 0 to LevelsCount-1 and call Refresh after each change. Start sets the count to four and looks up
 * the Text on PointsToUnlock before the first Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelChooser : MonoBehaviour
{
    //UI ELEMENTS TO ACCESS FROM INSPECTOR
    [SerializeField]public Button   PlayOnButton;
    [SerializeField]public GameObject PointsToUnlock;
    [SerializeField]public Image    TransitionPanel;
    [SerializeField]public Image    Thumbinail;
    [SerializeField]public Text     TotalPrize;
    [SerializeField]public Text     Description;
    [SerializeField]    Text        _LevelName;
    Text        _LevelWinPrizeText;  
    Text        _UnlockLevelText;
    int         _Level;
    int         LevelsCount;

    void Start()
    {
        LevelsCount = 4;
        _LevelWinPrizeText = PointsToUnlock.GetComponent<Text>();
        Refresh();
    }






    public void Refresh()
    {
    }

    /// <summary>
    /// LEVELS ENUM
    /// </summary>
    public enum AvailableMaps
    {
        /// <summary>
        /// Each value is a separate power of two, so the values can be combined as bit flags.
        /// </summary>
        Classic=1,
        Moon=2,
        DeathStar=4,
        Interstellar=8
    }

    public void Next()
    {
        // Stops at the last index: with LevelsCount 4, a _Level of 3 stays at 3 and Refresh is
        // skipped.
        if ((_Level + 1)== LevelsCount)
            return;
        else
            _Level += 1;

        Refresh();
    }

    public void Previous()
    {
        // Index 0 is the lower bound, and Refresh runs only when the index actually moves.
        if (_Level <= 0)
            return;

        _Level -= 1;

        Refresh();
    }

    public int GetLevel()
    {
        return _Level;
    }


    public void SetData(ArenaEntry arenaEntry)
    {
        _LevelName.text = arenaEntry.ArenaName;
        this.Thumbinail.sprite = arenaEntry.Picture;
        this.Description.text = arenaEntry.description;
        // minimumPoints is shown as a plain integer string, so 1500 shows as "1500".
        this.PointsToUnlock.GetComponent<Text>().text = arenaEntry.minimumPoints.ToString();
    }

    [System.Serializable]
    public class ArenaEntry
    {
        public Sprite Picture;
        public string ArenaName;
        public string description;
        public int minimumPoints;
        /// <summary>
        /// This is the value that Selector.SaveGameData stores for the chosen tile, rather than the
        /// tile's index.
        /// </summary>
        public int mapNumber;
    }

    [System.Serializable]
    public class PandaEntry
    {
        public Sprite Picture;
        public int speed;
        public int acceleration;
        public int control;
        public int minimumPoints;
        public int pandaNumber;
        public string pandaName;
    }

}
