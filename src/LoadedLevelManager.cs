/*
 * Turns a level entry from LevelManager's lists into a board. It first records the size, star
 * thresholds and start delay, then places the tile for each cell, taken from a pool or from the
 * single start and end objects. Next it allocates GM.gameTiles, passes GM to every pool and to
 * start and end through SetTile(s), and shows each non-null entry. DestroyLevel reverses this: it
 * hands pooled tiles back, hides start and end, and nulls the array. GameManager.InitiateLevel
 * calls DestroyLevel(true) before a Create method, because FinishLevel replaces the array that
 * DestroyLevel walks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the numbers of the level being played and builds or clears its board from the tile pools.
/// </summary>
public class LoadedLevelManager : MonoBehaviour
{
    [Header("Managers")]
    public GameManager GM;
    /// <summary>
    /// Scaled to the new board by SetSize(sizeOfGame) at the end of FinishLevel.
    /// </summary>
    public SizeManager sizeManager;
    /// <summary>
    /// Gets CreateLeknos after each build and ResetLeknos when the board is cleared.
    /// </summary>
    public Waterlily waterlily;

    [Header("Level being played")]
    public int sizeOfGame;
    /// <summary>
    /// Compared with movesHistory.Count in GameManager.WinLevel. For example, with 5 here and 8 in
    /// movesForTwoStars, 6 moves give 2 stars and 9 moves give 1.
    /// </summary>
    public int movesForThreeStars;
    public int movesForTwoStars;
    /// <summary>
    /// Filled from the save by GameManager.InitiateLevel before the Create call, not by this class.
    /// </summary>
    public int bestMoves;
    /// <summary>
    /// Passed to the character's Init in GameManager.RestartLevel.
    /// </summary>
    public int timeToStart;

    public void CreateClassicLevel()
    {
        // GM.thisLevelID is already zero-based (button number minus one), so it indexes the list
        // directly.
        OneClassicLevel level = LevelManager.classicLevelsList[GM.thisLevelID];
        // The classic hints-collected count goes to FinishLevel, which uses it to decide whether
        // the end tile still carries a hint.
        CreateLevel(level.size, level.movesForThreeMrkvas, level.movesForTwoMrkvas, level.timeToStart, level.tiles, SaveManager.ReturnSaveFile().classicHintsCollected);
    }

    public void CreateYummyLevel()
    {
        OneYummyLevel level = LevelManager.yummyLevelsList[GM.thisLevelID];
        // Yummy stars come from presents collected, not from moves, so both move thresholds are 0.
        SetLevelNumbers(level.size, 0, 0, level.timeToStart);
        for (int i = 0; i < level.tiles.Count; i++)
        {
            // Only yummy tiles pass their own present flag; CreateLevel passes false for every
            // tile.
            CreateTile(i, level.tiles[i].id, level.tiles[i].rotation, level.tiles[i].movable, level.tiles[i].mrkva);
        }
        FinishLevel(SaveManager.ReturnSaveFile().yummyHintsCollected);
    }

    public void CreateMovingLevel()
    {
        OneMovingLevel level = LevelManager.movingLevelsList[GM.thisLevelID];
        // Moving levels store tiles with the same element type as classic ones, so both share
        // CreateLevel.
        CreateLevel(level.size, level.movesForThreeMrkvas, level.movesForTwoMrkvas, level.timeToStart, level.tiles, SaveManager.ReturnSaveFile().movingHintsCollected);
    }

    private void CreateLevel(int size, int movesThree, int movesTwo, int time, List<ClassicLevelTile> tiles, int hintsCollected)
    {
        SetLevelNumbers(size, movesThree, movesTwo, time);
        for (int i = 0; i < tiles.Count; i++)
        {
            CreateTile(i, tiles[i].id, tiles[i].rotation, tiles[i].movable, false);
        }
        FinishLevel(hintsCollected);
    }

    /// <summary>
    /// A hint keeps timeToStart at the 0 that GameFlowManager.ShowHint set.
    /// </summary>
    private void SetLevelNumbers(int size, int movesThree, int movesTwo, int time)
    {
        sizeOfGame = size;
        movesForThreeStars = movesThree;
        movesForTwoStars = movesTwo;
        if (!GM.enabledHint)
        {
            timeToStart = time;
        }
    }

    /// <summary>
    /// Cell k of the level sits at x = k % size, y = size - 1 - k / size; k becomes the tile's gameId.
    /// </summary>
    private void CreateTile(int cell, int id, int rotation, bool movable, bool mrkva)
    {
        // For example, on a 5-wide board, cell 7 gives x = 2 and y = 5 - 1 - 1 = 3, so cell 0
        // lands on the top row at x 0, y 4.
        int x = cell % sizeOfGame;
        int y = sizeOfGame - 1 - cell / sizeOfGame;
        GameObject tile;

        // Ids 1, 4 and 5 come from their pools; 2 and 3 reuse the single start and end objects.
        // Any other id returns before the Tiles setup and leaves that cell without a tile.
        switch (id)
        {
            case 1:
                tile = GM.empty.CreateTile(x, y, rotation, movable);
                break;
            case 2:
                tile = PlaceTile(GM.start, x, y, rotation, movable);
                break;
            case 3:
                tile = PlaceTile(GM.end, x, y, rotation, movable);
                break;
            case 4:
                tile = GM.straight.CreateTile(x, y, rotation, movable);
                break;
            case 5:
                tile = GM.corner.CreateTile(x, y, rotation, movable);
                break;
            default: // no tile
                return;
        }

        Tiles tileScript = tile.GetComponent<Tiles>();
        // GameManager.FindTile and the hint steps look tiles up by this number, so hint files name
        // cells in level order.
        tileScript.gameId = cell;
        tileScript.mrkva = mrkva;
        tileScript.DetermineMrkvas();
    }

    private GameObject PlaceTile(GameObject tile, int x, int y, int rotation, bool movable)
    {
        tile.SetActive(true);
        // Same spacing that GameManager.PathFinder and SwipeManager divide by to get the cell
        // back. For example, cell (2, 3) sits at (4.1, 5.55).
        tile.transform.localPosition = new Vector3(x * 2.05f, y * 1.85f, 0);
        tile.GetComponent<Tiles>().movable = movable;
        tile.GetComponent<Tiles>().rotation = rotation;
        tile.GetComponent<Tiles>().CheckEverything();
        return tile;
    }

    /// <summary>
    /// Every tenth level holds a hint on its end tile until the mode's hints for it are collected.
    /// </summary>
    private void FinishLevel(int hintsCollected)
    {
        int levelNumber = GM.thisLevelID + 1;
        // For example, level 20 with one hint collected gives 20 % 10 == 0 and 1 < 2, so the end
        // tile holds a hint. Once two are collected, 2 < 2 fails. Level 19 never holds one.
        GM.containsHint = levelNumber % 10 == 0 && hintsCollected < levelNumber / 10;
        GM.end.GetComponent<Tiles>().hint = GM.containsHint;
        GM.end.GetComponent<Tiles>().DetermineHint();

        // A fresh array of nulls. The SetTile(s) calls that follow receive GM, and the loop below
        // shows only the non-null cells.
        GM.gameTiles = new GameObject[sizeOfGame, sizeOfGame];
        GM.empty.SetTiles(GM);
        GM.straight.SetTiles(GM);
        GM.corner.SetTiles(GM);
        GM.start.GetComponent<Tiles>().SetTile(GM);
        GM.end.GetComponent<Tiles>().SetTile(GM);
        foreach (GameObject tile in GM.gameTiles)
        {
            if (tile != null)
            {
                tile.GetComponent<Tiles>().ShowTile();
            }
        }

        sizeManager.SetSize(sizeOfGame);
        waterlily.CreateLeknos(sizeOfGame);
        GM.GFM.AM.PlayTileCreationSound();
    }

    /// <summary>
    /// Returns every tile of the board to its pool. With false the tiles fall first; with true the
    /// board is cleared at once, before the first yield.
    /// </summary>
    public IEnumerator DestroyLevel(bool immediately)
    {
        // Nothing to clear when no board was built or it was already cleared, so a repeated call
        // does nothing.
        if (GM.gameTiles == null)
        {
            yield break;
        }

        if (!immediately)
        {
            // Each tile plays its DestroyTile first, and the 0.75 second wait gives that time
            // before the tiles return to their pools.
            foreach (GameObject tile in GM.gameTiles)
            {
                if (tile != null)
                {
                    tile.GetComponent<Tiles>().DestroyTile();
                }
            }
            yield return new WaitForSeconds(0.75f);
        }

        foreach (GameObject tile in GM.gameTiles)
        {
            if (tile == null)
            {
                continue;
            }
            // Pooled types go back through their pool's ResetTile. Start and end are the same two
            // objects every level, so they are only deactivated.
            switch (tile.GetComponent<Tiles>().id)
            {
                case 1:
                    GM.empty.ResetTile(tile);
                    break;
                case 4:
                    GM.straight.ResetTile(tile);
                    break;
                case 5:
                    GM.corner.ResetTile(tile);
                    break;
                default: // start and end
                    tile.SetActive(false);
                    break;
            }
        }
        waterlily.ResetLeknos();
        GM.target.gameObject.SetActive(false);
        // Null marks "no board"; SetTilesPlaying, SwipeManager.TileAt and this method all check
        // for it.
        GM.gameTiles = null;
    }
}
