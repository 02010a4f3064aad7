/*
 * Builds a horizontal carousel of level tiles and lets the player pick one by swiping or with Next
 * and Previous. Start reuses the prefab as the first tile, clones it for the rest and fills each
 * tile from entries. On every frame while the window is visible, swipes may change SelectedLevel,
 * and _ScrollPointer and _Interp ease toward it. Those two values place every tile, darken each by
 * its distance from the selection and enable only the centred tile's play button. Fold and Unfold
 * shrink and restore the panel spacing, and SaveGameData stores the chosen map number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Selector : MonoBehaviour
{
    [SerializeField]
    string                  _SelectorTitle;
    [SerializeField]
    GameObject              _TilePrefab;
    [SerializeField]
    GameObject              _TilePool;
    [SerializeField]
    float                   _DistanceBetweenPanels;
    [SerializeField]
    float                   _MaximumSwipeSpeed;
    /// <summary>
    /// Index into _Tiles and entries; Next and Previous keep it between 0 and the tile count minus
    /// one.
    /// </summary>
    public int SelectedLevel = 0;
    [SerializeField]
    List<GameObject>        _Tiles = new List<GameObject>();
    List<LevelChooser>      _LevelChoosers = new List<LevelChooser>();

    [SerializeField]
    float _AnimValue= 0.1f;
    [SerializeField]
    float                   _SwipeSpeed = 3;
    [SerializeField]
    int                     LevelsCount = 4;



    Transform _Canvas;    
    /// <summary>
    /// Current scroll offset, in the same units as _DistanceBetweenPanels; its target is
    /// SelectedLevel times the spacing.
    /// </summary>
    float _ScrollPointer=0;
    float _InitialX = 0;
    float _Pointer = 0;
    /// <summary>
    /// Smoothed SelectedLevel as a float, used for the darkening and for the play-button check.
    /// </summary>
    float _Interp = 0;
    /// <summary>
    /// Spacing saved at Start so that Unfold can return to it.
    /// </summary>
    float _InitialDistanceBetweenPanels;
    float _DeltaX;
    /// <summary>
    /// Set by Fold and cleared by Unfold; swipes are ignored while it is true.
    /// </summary>
    bool _Folded;


    enum LevelPool
    {
        Classic = 1,
        Moon =  2,
        DeathStar = 4,
        Interstellar = 8
    }


    Vector3 _PreviousMousePosition;

    /// <summary>
    /// Needs at least LevelsCount items, because Start fills tile i from entries[i].
    /// </summary>
    [SerializeField] LevelChooser.ArenaEntry[] entries;


    void Start ()
    {
        //Initialize variables
        _InitialDistanceBetweenPanels = _DistanceBetweenPanels;
        _PreviousMousePosition = Input.mousePosition;
         _InitialX = transform.position.x;
        _Canvas = GameObject.Find("Menu").GetComponent<MenuCanvasScaler>().GetCanvas();

        Vector3 startPosition = _TilePrefab.transform.position;
               // The prefab object itself becomes tile 0 and starts fully lit, while the loop
               // clones it for tiles 1 to LevelsCount-1 and starts them black.
               _Tiles.Add(_TilePrefab);

        _LevelChoosers.Add(_Tiles[0].GetComponent<LevelChooser>());
        _Tiles[0].GetComponent<LevelChooser>().TransitionPanel.color = new Color(1, 1, 1, 1);
        _Tiles[0].transform.SetParent(_TilePool.transform,false);
        // Tile 0's local y after reparenting is copied to every clone, so all tiles share one row.
        int _InitialOffsetFromTransition_y = (int)_Tiles[0].transform.localPosition.y;
        _Tiles[0].GetComponent<LevelChooser>().SetData(GetArenaEntry(0));
        for ( int i = 1; i < LevelsCount; i++)
        {
            startPosition.x += _DistanceBetweenPanels;
            _Tiles.Add(Instantiate(_TilePrefab, startPosition, Quaternion.identity));
            _LevelChoosers.Add(_Tiles[i].GetComponent<LevelChooser>());
            _Tiles[i].transform.SetParent(_TilePool.transform,false);           
            _Tiles[i].GetComponent<LevelChooser>().TransitionPanel.color = new Color(0, 0, 0, 1);
            // Only y matters here, because Update sets x again on each visible frame.
            _Tiles[i].transform.localPosition = new Vector3(_Tiles[i].transform.position.x,_InitialOffsetFromTransition_y, _Tiles[i].transform.position.z);
            _Tiles[i].GetComponent<LevelChooser>().SetData(GetArenaEntry(i));

        }

    }

    LevelChooser.ArenaEntry GetArenaEntry(int i)
    {
        return entries[i];
    }

    void Update ()
    {
        // While the window is hidden, the method returns before _PreviousMousePosition is updated,
        // so the first delta after the window shows spans all the movement made while it was
        // hidden.
        if (!GetComponent<SlidableWindow>().isVisible)
            return;


        ControlSwipes();

        // Both values ease toward the selection; with a spacing of 500 and a move from level 0 to
        // 1, _ScrollPointer goes 0, 50, 95 and so on toward 500.
        _ScrollPointer = Mathf.Lerp(_ScrollPointer, SelectedLevel * _DistanceBetweenPanels, _AnimValue);
        _Interp = Mathf.Lerp(_Interp, SelectedLevel,_AnimValue);
        for (int i = 0; i < LevelsCount; i ++)
        {
            Vector3 position = _Tiles[i].transform.localPosition;
            // The tile's signed distance from the smoothed selection, counted in tiles.
            _Pointer = _Interp - i;

            // Tile i sits i spacings along, minus the scroll, so the selected tile settles at x 0
            // in the pool.
            _Tiles[i].transform.localPosition = new Vector3( (i* _DistanceBetweenPanels)-_ScrollPointer, position.y, position.z);
            // Darkness grows with the square of the distance: 0 at the selection, 0.7 one tile
            // away and 2.8 two tiles away.
            float Black = 0.7f * Mathf.Pow(_Pointer,2);

            _Tiles[i].GetComponent<LevelChooser>().TransitionPanel.color = new Color(0, 0, 0, Black);

            // Only a tile within 0.1 of the smoothed selection has a clickable play button, so
            // every button stays disabled while the carousel is still moving.
            if (Mathf.Abs(_Pointer) > 0.1f)
                _Tiles[i].GetComponent<LevelChooser>().PlayOnButton.interactable = false;
            else
                _Tiles[i].GetComponent<LevelChooser>().PlayOnButton.interactable = true;


        }



  

        // Stored after ControlSwipes, so the next frame's delta covers one frame of pointer
        // movement.
        _PreviousMousePosition = Input.mousePosition;
    }

    public void Previous()
    {
        if (SelectedLevel > 0)
            SelectedLevel--;
        
    }

    public void Next()
    {
        Debug.Log("next");
        // Next is bounded by _Tiles.Count, while swipes are clamped with LevelsCount.
        if (SelectedLevel < _Tiles.Count-1)
            SelectedLevel++;

    }




    public void SaveGameData()
    {

 
   
        // Saves the chosen entry's mapNumber, not its index, under a key built from
        // _SelectorTitle, and flushes PlayerPrefs straight away.
        PlayerPrefs.SetInt("cs_" + _SelectorTitle, entries[ SelectedLevel].mapNumber);
        Debug.Log("saved data cs_" + _SelectorTitle + " with value " + entries[SelectedLevel].mapNumber);
        PlayerPrefs.Save();

    }

    public IEnumerator Fold()
    {
        Debug.Log("fold");
        _Folded = true;
        do
        {

            // Each step removes a quarter of the remaining spacing, for example 400, 300, 225 and
            // so on, and stops once the spacing is 16 or less. The do-while always takes at least
            // one step.
            _DistanceBetweenPanels = Mathf.LerpUnclamped(_DistanceBetweenPanels, 0, 0.25f);
            // WaitForSeconds resumes on a frame, so the loop takes at most one step per frame.
            yield return new WaitForSeconds(0.01f);
        } while (_DistanceBetweenPanels > 16);
        yield return null;
    }
    public IEnumerator Unfold()
    {
        Debug.Log("unfold");
        _Folded = false;
        do
        {

            // Each step closes 20% of the gap back to the saved spacing until it is within 1, and
            // the line after the loop then sets the spacing to the saved value exactly.
            _DistanceBetweenPanels = Mathf.LerpUnclamped(_DistanceBetweenPanels, _InitialDistanceBetweenPanels, 0.2f);
            yield return new WaitForSeconds(0.01f);
        } while ((_InitialDistanceBetweenPanels - _DistanceBetweenPanels) > 1);

        _DistanceBetweenPanels = _InitialDistanceBetweenPanels;
        yield return null;

    }
    void ControlSwipes()
    {

        bool onAButton = false;
        Vector3 mouse = Vector3.zero;
        Vector3 delta = Vector3.zero;



        mouse = Input.mousePosition;
        delta = mouse - this._PreviousMousePosition;


        // Dragging only works while mouse button 0 is held.
        if (!Input.GetMouseButton(0))
            return;



        for (int i = 0; i < LevelsCount; i ++)
        {
            // A drag counts only when the pointer is over some tile's TransitionPanel.
            if (RectTransformUtility.RectangleContainsScreenPoint(_LevelChoosers[i].TransitionPanel.GetComponent<RectTransform>(), mouse))
                onAButton = true;
        }

        if (!_Folded && onAButton)
        {
            // Moves of 15 pixels or less in a frame count as zero, so small jitter does not scroll
            // the carousel.
            if (Mathf.Abs(delta.x) > 15)
                _DeltaX = delta.x;
            else _DeltaX = 0;

            float sign = Mathf.Sign(_DeltaX);
            
            

            if (_DeltaX == 0)
                sign = 0;
            
            // The scroll moves against the drag by |delta|×_SwipeSpeed, capped at
            // _MaximumSwipeSpeed, and is then clamped between 0 and the last tile's offset. A
            // delta of -20 at speed 3 adds 60 unless the cap is lower.
            _ScrollPointer -= sign * Mathf.Min(Mathf.Abs(_DeltaX * _SwipeSpeed), _MaximumSwipeSpeed);
            _ScrollPointer = Mathf.Min((LevelsCount - 1) * _DistanceBetweenPanels, Mathf.Max(0, _ScrollPointer));
            // Any counted drag is over 15 pixels, so this always runs for one. The selection
            // becomes the rounded scroll position minus one step in the drag's sign: with a scroll
            // of 650, a spacing of 500 and a left drag, round(1.3+1) gives 2, which is then
            // clamped to the last tile.
            if (_DeltaX * sign > 5)
                SelectedLevel =Mathf.Min(LevelsCount-1,Mathf.Max(0,  Mathf.RoundToInt((_ScrollPointer / _DistanceBetweenPanels) - sign)));

        }


    }


}
