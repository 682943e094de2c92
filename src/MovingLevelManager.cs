/*
 * Shows the moving-mode level grid as 60 rows of four buttons and decides whether the mode is
 * locked. Refresh numbers the buttons 1 to 240 and unlocks each one up to nextMovingLevel.
 * SetLevels copies saved mrkvas counts and lock flags onto the buttons. CheckLockAndBadge compares
 * totalMrkvas with requiredMrkvas to pick the lock or unlock panel, may raise nextMovingLevel to
 * 1, sets the badge and then calls Refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class MovingLevelManager : MonoBehaviour {

    public Row[] soManyRows;
    public GameFlowManager GFM;

    public int totalMovingMrkvas;
    public int totalMovingLevels;
    public int nextMovingLevel;

    public int totalMrkvas;
    public int requiredMrkvas;

    public GameObject lockPanel;
    public GameObject unlockPanel;
    public GameObject badge;

    public TextMeshPro mrkvasInMenu;
    public TextMeshPro mrkvasInMainMenu;
    public TextMeshPro mrkvasOnLock;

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
        // Fixed at 60 rows, so soManyRows needs at least 60 entries. Row a covers ids a*4+1 to
        // a*4+4; for example, row 2 holds 9 to 12.
        for (int a = 0; a < 60; a++)
        {
            soManyRows[a].startingIndex = (a * 4) + 1;
            // Row.Refresh recomputes each button's lock from this value, replacing the lock flag
            // that SetLevels passed in.
            soManyRows[a].lastUnlockedLevel = nextMovingLevel;
            soManyRows[a].Refresh();
        }

        mrkvasInMenu.text = totalMovingMrkvas.ToString();
        mrkvasInMainMenu.text = totalMovingMrkvas + " / " + 720; 
    }

    public void CheckLockAndBadge()
    {
        unlockPanel.SetActive(true);
        lockPanel.SetActive(false);

        // Locked when the total falls short or is zero. The zero test matters when requiredMrkvas
        // is 0: a total of 0 against a requirement of 0 still shows the lock.
        if (totalMrkvas < requiredMrkvas || totalMrkvas == 0)
        {
            lockPanel.SetActive(true);
            unlockPanel.SetActive(false);
            mrkvasOnLock.text = totalMrkvas + " / " + requiredMrkvas;
        }
        else
        {
            // The threshold is met only thanks to GFM.GM.collectedStars, and no moving level is
            // open yet, so the lock stays on and unlockMovingMode is set. Example: required 30,
            // total 32 and collected 4 give 28 < 30.
            if (((totalMrkvas - GFM.GM.collectedStars) < requiredMrkvas) && (nextMovingLevel == 0))
            {
                lockPanel.SetActive(true);
                unlockPanel.SetActive(false);
                mrkvasOnLock.text = totalMrkvas + " / " + requiredMrkvas;
                GFM.unlockMovingMode = true;
            }
            else
            {
                lockPanel.SetActive(false);
                unlockPanel.SetActive(true);
            }
            // Once the threshold is met, level 1 is opened so that the Refresh below unlocks the
            // first button.
            if (nextMovingLevel == 0)
                nextMovingLevel = 1;
        }

        if (GFM.completedMovingLevels)
            badge.SetActive(true);
        else
            badge.SetActive(false);

        Refresh();
    }

    /// <summary>
    /// Entry a goes to row a / 4 and slot a % 4; for example, entry 9 goes to row 2, slot 1. A list
    /// with more entries than soManyRows has slots throws. Counts above 3 are clamped in the passed
    /// list itself, not only on the button.
    /// </summary>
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

            soManyRows[currentRow].fourButtonsInRow[a - (4 * currentRow)].SetParameters(savedLevels[a].mrkvas, 2, wasLocked);
        }
    }
}
