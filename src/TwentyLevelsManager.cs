/*
 * Drives a panel of up to 20 level buttons. Init hides all of them, and Refresh shows the first
 * wantedTiles, numbers them from startingIndex and locks those above lastUnlockedTile.
 */
using UnityEngine;

public class TwentyLevelsManager : MonoBehaviour {
    
    public int startingIndex;
    public int lastUnlockedTile;
    public int wantedTiles;

    public LevelSelectionButton[] twentyLevels = new LevelSelectionButton[20];

    // Called when prefab is instantiated
    public void Awake()
    {
        // Runs with whatever field values the object has when it wakes; with wantedTiles at 0,
        // every button stays hidden.
        Init();
        Refresh();
    }

    public void Init()
    {
        // Touches all 20 slots, so every element of twentyLevels must be assigned.
        for (int a = 0; a < 20; a++)
        {
            twentyLevels[a].gameObject.SetActive(false);
        }
    }


    public void Refresh()
    {
        // Limited to 20 cells in each grid
        if (wantedTiles > 20)
            wantedTiles = 20;

        // Set wanted levels with correct index and "locked" bool
        for (int a = 0; a < wantedTiles; a++)
        {
            // Buttons past wantedTiles are not hidden here, only by Init, so lowering wantedTiles
            // later leaves the earlier tiles visible.
            twentyLevels[a].gameObject.SetActive(true);
            twentyLevels[a].id = (a + startingIndex);

            if ((a + startingIndex) <= lastUnlockedTile)
                twentyLevels[a].locked = false;
            else
                twentyLevels[a].locked = true;

            twentyLevels[a].RefreshButton();
        }
    }
}
