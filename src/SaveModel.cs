/*
 * Defines the serializable save data: hint consumables, per-mode totals and next-level markers,
 * and one list of per-level records for each of three modes. The constructor supplies a fresh
 * save's defaults. The Create methods then append the given number of locked level records to a
 * list and reset its total to zero.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Save
{
    
    // Mode: 0 == classic; 1 == yummy

    // CONSUMABLES
    // Hints
    public int numberOfHints;
    public int hintsTimer;

    // TOTALS
    // Total mrkvas
    public int totalClassicMrkvas;
    public int totalYummyMrkvas;
    public int totalMovingMrkvas;
    // Next level
    public int nextClassicLevel;
    public int nextStarLevel;
    public int nextMovingLevel;

    // Hints collected
    public int classicHintsCollected;
    public int yummyHintsCollected;
    public int movingHintsCollected;
    // List of all levels
    public List<OneSaveLevel> classicLevelsSave;
    public List<OneSaveLevel> yummyLevelsSave;
    public List<OneSaveLevel> movingLevelsSave;

    // Constructor if there are no saves
    public Save()
    {
        numberOfHints = 5;
        hintsTimer = 0;

        totalClassicMrkvas = 0;
        totalYummyMrkvas = 0;
        totalMovingMrkvas = 0;

        nextClassicLevel = 0;
        // Star progress starts at 1, while the classic and moving markers start at 0.
        nextStarLevel = 1;
        nextMovingLevel = 0;

        classicHintsCollected = 0;
        yummyHintsCollected = 0;
        movingHintsCollected = 0;

        classicLevelsSave = new List<OneSaveLevel>();
        yummyLevelsSave = new List<OneSaveLevel>();
        movingLevelsSave = new List<OneSaveLevel>();
    }

    /// <summary>
    /// Appends to whatever the list already holds, so calling it twice doubles the entries.
    /// </summary>
    public void CreateClassicList(int count)
    {
        for (int a = 0; a < count; a++)
        {
            classicLevelsSave.Add(new OneSaveLevel());
        }

        totalClassicMrkvas = 0;
    }

    public void CreateYummyList(int count)
    {
        for (int a = 0; a < count; a++)
        {
            yummyLevelsSave.Add(new OneSaveLevel());
        }

        totalYummyMrkvas = 0;
        // Opens the first yummy level; with count 0 on an empty list, this index throws.
        yummyLevelsSave[0].locked = 0;
    }

    public void CreateMovingList(int count)
    {
        for (int a = 0; a < count; a++)
        {
            movingLevelsSave.Add(new OneSaveLevel());
        }

        totalMovingMrkvas = 0;
    }

}

[System.Serializable]
public class OneSaveLevel
{
    public int mrkvas;
    public int moves;
    /// <summary>
    /// 1 means locked and 0 unlocked; the level managers test for == 1, so any other value reads as
    /// unlocked.
    /// </summary>
    public int locked;

    public OneSaveLevel()
    {
        mrkvas = 0;
        moves = 0;
        // Every new record starts locked, with zero mrkvas and zero moves.
        locked = 1;
    }
}
