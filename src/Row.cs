/*
 * Numbers one row of four level buttons from startingIndex, locks each button whose number exceeds
 * lastUnlockedLevel, and redraws it.
 */
using UnityEngine;
using TMPro;

public class Row : MonoBehaviour
{

    public LevelSelectionButton[] fourButtonsInRow;
    public int startingIndex;
    public int lastUnlockedLevel;

    public void Refresh()
    {
        // Set wanted levels with correct index and "locked" bool
        for (int a = 0; a < 4; a++)
        {
            fourButtonsInRow[a].id = (a + startingIndex);

            // Example: startingIndex 5 and lastUnlockedLevel 6 unlock buttons 5 and 6 and lock 7
            // and 8.
            if ((a + startingIndex) <= lastUnlockedLevel)
                fourButtonsInRow[a].locked = false;
            else
                fourButtonsInRow[a].locked = true;

            fourButtonsInRow[a].RefreshButton();
        }
    }
}
