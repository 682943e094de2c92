/*
 * Scrolls a tk2d area, without firing scroll events, to a fraction of 60 rows derived from a level
 * index.
 */
using UnityEngine;

public class MovingScrollScript : MonoBehaviour
{

    public tk2dUIScrollableArea yummyScrollableArea;

    public float percent;

    public void SetAreaToLatestUnlockedLevel(int levelID)
    {
        int currentRow = 0;

        // Example: levelID 231 gives 232 / 4 = 58, so percent is 58/60; levelID 19 gives (20 - 12)
        // / 4 = 2, so percent is 2/60.
        if ((levelID + 1) >= 232)
            currentRow = Mathf.CeilToInt((levelID + 1) / 4f);
        else
            currentRow = Mathf.CeilToInt((levelID + 1 - 12) / 4f);

        if (currentRow < 0)
            currentRow = 0;

        percent = currentRow / 60f;

        yummyScrollableArea.SetScrollPercentWithoutEvent(percent);
    }
}
