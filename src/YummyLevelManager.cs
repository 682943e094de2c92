/*
 * Fills the yummy-mode grid of 60 rows, four level buttons each, and updates the mrkvas counters
 * and the badge. Refresh numbers the buttons 1 to 240 and sets each lock from nextYummyLevel.
 * SetLevels pushes saved counts and lock flags onto the buttons, and a later Refresh resets those
 * locks.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class YummyLevelManager : MonoBehaviour {

    public Row[] soManyRows;
    public GameFlowManager GFM;

    public int totalYummyMrkvas;
    public int totalYummyLevels;
    public int nextYummyLevel;

    public TextMeshPro mrkvasInMenu;
    public TextMeshPro mrkvasInMainMenu;

    public GameObject badge;

    // Use this for initialization
    public void Start()
    {
        Init();
        Refresh();
    }

    public void Init()
    {
        for (int a = 0; a < soManyRows.Length; a++)
        {
            soManyRows[a].gameObject.SetActive(true);
        }
    }

    public void Refresh()
    {
        for (int a = 0; a < 60; a++)
        {
            // Row a starts at a*4+1, so row 0 holds 1 to 4 and row 59 holds 237 to 240; fewer than
            // 60 rows throws.
            soManyRows[a].startingIndex = (a * 4) + 1;
            soManyRows[a].lastUnlockedLevel = nextYummyLevel;
            soManyRows[a].Refresh();
        }

        mrkvasInMenu.text = totalYummyMrkvas.ToString();
        mrkvasInMainMenu.text = totalYummyMrkvas + " / " + 720;

        if (GFM.completedMovingLevels)
            badge.SetActive(true);
        else
            badge.SetActive(false);
    }

    public void SetLevels(List<OneSaveLevel> savedLevels)
    {
        int currentRow = 0;

        for (int a = 0; a < savedLevels.Count; a++)
        {
            if (a > 0 && (a % 4) == 0)
                currentRow += 1;

            bool wasLocked;
            if (savedLevels[a].locked == 1)
                wasLocked = true;
            else
                wasLocked = false;

            if (savedLevels[a].mrkvas > 3)
                savedLevels[a].mrkvas = 3;

            // Entry a lands in row a / 4, slot a % 4, and mode 1 is stored on each button; the
            // clamp above writes 3 back into the caller's list.
            soManyRows[currentRow].fourButtonsInRow[a - (4 * currentRow)].SetParameters(savedLevels[a].mrkvas, 1, wasLocked);
        }
    }
}
