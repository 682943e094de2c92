/*
 * Lays out star-mode levels in panels of 20 buttons and shows the star totals and a badge. Init
 * hides every panel. Refresh then activates just enough panels for totalStarLevels, gives each its
 * first id, tile count and the last unlocked level, and records how many panels it used. SetLevels
 * writes saved counts and lock flags into the matching panel buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StarLevelManager : MonoBehaviour {

    public TwentyLevelsManager[] twentyLevelParents;
    public GameFlowManager GFM;

    public int totalStarStars;
    public int totalStarLevels;
    public int nextStarLevel;

    public int usedPanels;

    public GameObject badge;

    public Text starsInMenu;
    public Text starsInMainMenu;

    public void Init()
    {
        foreach (TwentyLevelsManager one in twentyLevelParents)
        {
            one.gameObject.SetActive(false);
        }
    }

    public void Refresh()
    {
        int numberOfLevelsPublished = totalStarLevels;
        int currentTileGroup = 0;

        // Example: 45 levels fill panels 0, 1 and 2 with 20, 20 and 5 tiles starting at ids 1, 21
        // and 41, leaving usedPanels at 3; zero or fewer levels activate no panel.
        while (numberOfLevelsPublished > 0)
        {
            // Catches an unassigned panel slot; the array still needs one entry per 20 levels,
            // rounded up.
            if (twentyLevelParents[currentTileGroup] == null)
                throw new System.Exception("MISSING TWENTY LEVELS PARENT GAMEOBJECT!");

            int wantedTiles;

            if (numberOfLevelsPublished > 20)
                wantedTiles = 20;
            else
                wantedTiles = numberOfLevelsPublished;

            twentyLevelParents[currentTileGroup].gameObject.SetActive(true);
            twentyLevelParents[currentTileGroup].startingIndex = (currentTileGroup * 20) + 1;
            twentyLevelParents[currentTileGroup].lastUnlockedTile = nextStarLevel;
            twentyLevelParents[currentTileGroup].wantedTiles = wantedTiles;
            twentyLevelParents[currentTileGroup].Refresh();

            numberOfLevelsPublished -= 20;
            currentTileGroup += 1;
        }

        starsInMenu.text = totalStarStars.ToString();
        // Shown as collected out of three per published level; for example, 12 / 135 for 45
        // levels.
        starsInMainMenu.text = totalStarStars + " / " + totalStarLevels * 3;

        if (GFM.completedStarLevels)
            badge.SetActive(true);
        else
            badge.SetActive(false);

        usedPanels = currentTileGroup;
    }

    public void SetLevels(List<OneSaveLevel> savedLevels)
    {
        int currentGroup = 0;

        for (int a = 0; a < savedLevels.Count; a++)
        {
            if (a > 0 && (a % 20) == 0)
                currentGroup += 1;

            bool wasLocked;
            if (savedLevels[a].locked == 1)
                wasLocked = true;
            else
                wasLocked = false;

            if (savedLevels[a].mrkvas > 3)
                savedLevels[a].mrkvas = 3;

            // Entry a goes to panel a / 20 and slot a % 20; for example, entry 47 goes to panel 2,
            // slot 7. Mode 1 is stored, and counts above 3 are also clamped in the saved list.
            twentyLevelParents[currentGroup].twentyLevels[a - (20 * currentGroup)].SetParameters(savedLevels[a].mrkvas, 1, wasLocked);
        }
    }
}
