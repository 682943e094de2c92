using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the level being played: starts and restarts it, follows the path from the start tile to
/// the end tile, counts the stars of a win, takes moves back and leads the player through a hint.
/// </summary>
public class GameManager : MonoBehaviour
{
    [Header("Managers")]
    public GameFlowManager GFM;
    public UIManager UIM;
    public LoadedLevelManager LLM;

    [Header("Tiles")]
    public Emptys empty;
    public Straights straight;
    public Corners corner;
    public GameObject start;
    public GameObject end;

    [Header("Other game objects")]
    public GameObject bunny;
    public TargetScript target;
    public GameObject hand;
    public GameObject panelBlockingButtons;

    [Header("Level being played")]
    public GameObject[,] gameTiles;
    public List<MovesHistory> movesHistory = new List<MovesHistory>();
    public MovesHistory move = new MovesHistory();
    public MovingMovesHistory movingMove = new MovingMovesHistory();
    public int typeOfThisLevel; // classic=0, yummy=1, moving=2
    public int thisLevelID;
    public int collectedStars;
    public bool playing;
    public bool enabledHint;
    public bool hintMove;
    public int pathCount;
    public bool containsHint;

    /// <summary>
    /// id is the number on the level button, so thisLevelID is id - 1.
    /// </summary>
    public void InitiateLevel(int mode, int id)
    {
        typeOfThisLevel = mode;
        thisLevelID = id - 1;
        StartCoroutine(LLM.DestroyLevel(true));

        Save save = SaveManager.ReturnSaveFile();
        switch (mode)
        {
            case 0:
                LLM.bestMoves = save.classicLevelsSave[thisLevelID].moves;
                LLM.CreateClassicLevel();
                break;
            case 1:
                LLM.bestMoves = save.yummyLevelsSave[thisLevelID].moves;
                LLM.CreateYummyLevel();
                break;
            case 2:
                LLM.bestMoves = save.movingLevelsSave[thisLevelID].moves;
                LLM.CreateMovingLevel();
                break;
        }
        RestartLevel();
    }

    /// <summary>
    /// Starts play on a freshly created board: the character appears on the start tile (a moving
    /// level also counts down and walks), the target shows on the end tile.
    /// </summary>
    public void RestartLevel()
    {
        movesHistory.Clear();
        collectedStars = 0;
        hintMove = false;

        Bunny bunnyScript = bunny.GetComponent<Bunny>();
        bunnyScript.spline.InitCurve(start.GetComponent<Tiles>());
        bunnyScript.touchingTiles.Clear();
        bunnyScript.tileProgress = 0;
        bunnyScript.bunnySprite.Sprite.color = Color.white;
        bunnyScript.bunnyShadow.color = Color.white;
        bunnyScript.santaFallenShadow.color = Color.white;
        if (typeOfThisLevel == LevelManager.everythingKindOfModes.moving)
        {
            bunnyScript.duration = 2f;
        }
        else
        {
            bunnyScript.duration = 0.25f;
        }
        StartCoroutine(bunnyScript.Init());
        bunnyScript.Init(LLM.timeToStart);

        target.gameObject.SetActive(true);
        target.transform.position = end.transform.position;
        StartCoroutine(target.ShowTarget(containsHint));

        UIM.SetAllLevelTexts();
        playing = true;
        SetTilesPlaying(true);
    }

    public void StopPlaying()
    {
        playing = false;
        ImmobilizeEveryTile();

        Bunny bunnyScript = bunny.GetComponent<Bunny>();
        bunnyScript.StopAllCoroutines();
        bunnyScript.moving = false;
        bunnyScript.timeText.text = string.Empty;
        GFM.AM.StopBunnySound();
    }

    public void ImmobilizeEveryTile()
    {
        SetTilesPlaying(false);
    }

    private void SetTilesPlaying(bool playingOrNot)
    {
        if (gameTiles == null)
        {
            return;
        }
        foreach (GameObject tile in gameTiles)
        {
            if (tile != null)
            {
                tile.GetComponent<Tiles>().playing = playingOrNot;
            }
        }
    }

    /// <summary>
    /// Follows the path out of the start tile: each next tile must have an exit facing back. True
    /// when it reaches the end tile; pathCount counts the tiles on the way, start and end included.
    /// </summary>
    public bool PathFinder()
    {
        Tiles current = start.GetComponent<Tiles>();
        int x = Mathf.RoundToInt(start.transform.localPosition.x / 2.05f);
        int y = Mathf.RoundToInt(start.transform.localPosition.y / 1.85f);
        int direction = System.Array.IndexOf(current.exits, true);
        pathCount = 1;

        while (direction != -1)
        {
            if (direction == 0)
                y++;
            else if (direction == 1)
                x++;
            else if (direction == 2)
                y--;
            else
                x--;

            if (x < 0 || y < 0 || x >= LLM.sizeOfGame || y >= LLM.sizeOfGame || gameTiles[x, y] == null)
            {
                return false;
            }

            current = gameTiles[x, y].GetComponent<Tiles>();
            int back = (direction + 2) % 4;
            if (!current.exits[back])
            {
                return false;
            }

            pathCount++;
            if (current.id == 3) // end
            {
                return true;
            }

            direction = -1;
            for (int i = 0; i < 4; i++)
            {
                if (i != back && current.exits[i])
                {
                    direction = i;
                }
            }
        }
        return false;
    }

    public void LevelWon()
    {
        StartCoroutine(WinLevel());
    }

    /// <summary>
    /// The character walks the finished path to the end tile, then the stars are counted (classic
    /// and moving by the moves made, yummy by the presents collected), saved and shown.
    /// </summary>
    private IEnumerator WinLevel()
    {
        playing = false;
        ImmobilizeEveryTile();
        HideHint();
        panelBlockingButtons.SetActive(true);
        UIM.EnableDisablingOverlay(true); // the back key waits for the won panel; ShowGameWon takes it off
        StartCoroutine(UIM.AnimGoOrComplCoroutine(false));

        Bunny bunnyScript = bunny.GetComponent<Bunny>();
        if (!bunnyScript.moving)
        {
            StartCoroutine(bunnyScript.StartBunny());
        }
        List<Tiles> path = bunnyScript.spline.tilesCreatingSpline;
        while (path[path.Count - 1].id != 3 || bunnyScript.tileProgress < path.Count)
        {
            yield return null;
        }

        if (typeOfThisLevel != 1)
        {
            if (movesHistory.Count <= LLM.movesForThreeStars)
            {
                collectedStars = 3;
            }
            else if (movesHistory.Count <= LLM.movesForTwoStars)
            {
                collectedStars = 2;
            }
            else
            {
                collectedStars = 1;
            }
        }

        switch (typeOfThisLevel)
        {
            case 0:
                yield return StartCoroutine(GFM.SaveClassic());
                break;
            case 1:
                yield return StartCoroutine(GFM.SaveStar());
                break;
            case 2:
                yield return StartCoroutine(GFM.SaveMoving());
                break;
        }
        yield return StartCoroutine(GFM.ReloadLevelMenus());
        StartCoroutine(UIM.ShowGameWon());
    }

    public void LevelFailed()
    {
        collectedStars = 0;
        StartCoroutine(UIM.ShowGameLost());
    }

    /// <summary>
    /// Takes the last move off the history and slides that tile one cell back.
    /// </summary>
    public void BackupFromMove()
    {
        if (movesHistory.Count == 0)
        {
            return;
        }

        MovesHistory lastMove = movesHistory[movesHistory.Count - 1];
        movesHistory.RemoveAt(movesHistory.Count - 1);
        Tiles tile = FindTile(lastMove.id);
        tile.MoveMe(DirectionVector((lastMove.move + 2) % 4), true, this);
    }

    /// <summary>
    /// Leads the player through this level's solution: the hand shows each move and waits for it;
    /// in moving levels a step with id 42 walks the character. Ends early when the hint is cancelled.
    /// </summary>
    public IEnumerator PositionHintObjects()
    {
        if (typeOfThisLevel != LevelManager.everythingKindOfModes.moving)
        {
            List<MovesHistory> solution = typeOfThisLevel == 0 ? GFM.HM.classicHints[thisLevelID] : GFM.HM.yummyHints[thisLevelID];
            foreach (MovesHistory step in solution)
            {
                move = step;
                yield return StartCoroutine(ShowHintedMove(step.id, step.move));
                if (!enabledHint)
                {
                    yield break;
                }
            }
        }
        else
        {
            foreach (MovingMovesHistory step in GFM.HM.movingHints[thisLevelID])
            {
                if (step.id == 42)
                {
                    yield return StartCoroutine(bunny.GetComponent<Bunny>().MoveBunnySomeTiles(step.numberOfMoves));
                }
                else
                {
                    movingMove = step;
                    yield return StartCoroutine(ShowHintedMove(step.id, step.move));
                }
                if (!enabledHint)
                {
                    yield break;
                }
            }
        }

        if (PathFinder())
        {
            LevelWon();
        }
    }

    private IEnumerator ShowHintedMove(int gameId, int direction)
    {
        hintMove = false;
        hand.transform.position = FindTile(gameId).transform.position;
        hand.transform.rotation = Quaternion.Euler(0f, 0f, -90f * direction);
        hand.SetActive(true);

        while (!hintMove && enabledHint)
        {
            yield return null;
        }
    }

    public void HideHint()
    {
        hand.SetActive(false);
        enabledHint = false;
    }

    private Tiles FindTile(int gameId)
    {
        foreach (GameObject tile in gameTiles)
        {
            if (tile != null && tile.GetComponent<Tiles>().gameId == gameId)
            {
                return tile.GetComponent<Tiles>();
            }
        }
        return null;
    }

    private static Vector2 DirectionVector(int direction) // 0 up, 1 right, 2 down, 3 left
    {
        switch (direction)
        {
            case 0:
                return Vector2.up;
            case 1:
                return Vector2.right;
            case 2:
                return Vector2.down;
            default:
                return Vector2.left;
        }
    }
}
