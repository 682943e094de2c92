/*
 * Drives one tile on a grid of sliding tiles. It turns the GameObject tag into a numeric id and
 * the 0..3 rotation into sprites, arrow angle, spline point positions and four exit flags, and
 * picks a sorting order from the tile's height. CheckEverything runs these steps in a fixed order
 * because later steps read id and rotation. A swipe goes MoveMe → ExecuteMove → MoveTowardsTarget,
 * which keeps the GameManager's gameTiles grid, move history and hint state matching the tile's
 * cell. ShowTile and DestroyTile play scale-up and wobble-and-fade animations, which ResetTile and
 * CheckEverything undo.
 */
using System.Collections;
using UnityEngine;

public class Tiles : MonoBehaviour
{
    [Header("Basic info")] 
    public int id = 0;
    /// <summary>
    /// Identifier written into MovesHistory entries and compared with the hint's expected move id.
    /// </summary>
    public int gameId = 0;
    /// <summary>
    /// Expected range 0..3. It indexes both sprite-id arrays and exits, so a value outside that
    /// range throws in DetermineRotation.
    /// </summary>
    public int rotation = 0;
    public bool movable; // can be moved, false when levels unlock
    public bool mrkva = false;
    public bool hint = false;
    public bool playing; // pause game
    public int usedExit = 0; // 0 = not used, 1 = used, no parameter if this has 2 exits (bcs it changes position) 

    // child with arrow/whatever goes here
    public GameObject child;
    public GameObject mrkvaObj;
    public GameObject hintObj;

    [Header("Sprites")] 
    public tk2dSprite thisSprite;
    public tk2dSprite shadowSprite;
    public tk2dSprite mrkvaSprite;
    public tk2dSprite mrkvaShadowSprite;
    /// <summary>
    /// Both arrays are indexed by rotation, so each needs at least four entries. Empty tiles that
    /// are movable instead pick a random entry from indices 0..3.
    /// </summary>
    public int[] idsOfUnlockedSprites;
    public int[] idsOfLockedSprites;

    public ParticleSystem psTrail; // particle trail

    [Header("Moving and exits")]
    // exit at 0, 1, 2, 3, with 0 being "up", clockwise
    public bool[] exits = new bool[4];
    /// <summary>
    /// Index 0 is the entry end and index 3 the exit end of the path through the tile. Indices 1
    /// and 2 are only placed for straight tiles.
    /// </summary>
    public GameObject[] forSpline = new GameObject[4];

    private string emptyTag = "empty";
    private string startTag = "start";
    private string endTag = "end";
    private string straightTag = "straight";
    private string cornerTag = "corner";

    /// <summary>
    /// Cached in Awake. CheckEverything fills it in again if it has not been cached yet.
    /// </summary>
    private Transform tr;

    private void Awake()
    {
        tr = transform;
    }

    private void Start()
    {
        // Tiles start at zero scale, so they stay invisible until ShowTile grows them.
        tr.localScale = new Vector3(0f, 0f);
        CheckEverything();
    }

    private void OnEnable()
    {
        // Hides the tile again each time it is re-enabled and stops any trail left running by an
        // interrupted move.
        tr.localScale = new Vector3(0f, 0f);
        if (psTrail != null)
            psTrail.Stop();
    }

    public void CheckEverything()
    {
        if (tr == null)
            tr = transform;
        
        // ResetTile comes first so colours and rotation left by FallOfTile are cleared.
        // DetermineID must come before the rotation, exit and hint steps because they all branch
        // on id.
        ResetTile();
        DetermineID();
        DetermineRotation();
        DetermineExits();
        DetermineMrkvas();
        DetermineHint();
        DetermineOrderInLayer();
    }

    public void DetermineID() // empty=1, start=2, end=3, straight=4, corner=5
    {
        if (tag == emptyTag)
            id = 1;
        else if (tag == startTag)
            id = 2;
        else if (tag == endTag)
            id = 3;
        else if (tag == straightTag)
            id = 4;
        else if (tag == cornerTag)
            id = 5;
        else
            id = -1;
    }

    /// <summary>
    /// Rotation steps turn the child arrow clockwise by 90° each: 0 → 90°, 1 → 0°, 2 → 270°, 3 →
    /// 180°. Any other value leaves the arrow as it was.
    /// </summary>
    public void DetermineRotation()
    {
        if (child != null)
        {
            switch (rotation)
            {
                case 0:
                    child.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
                    break;
                case 1:
                    child.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                    break;
                case 2:
                    child.transform.rotation = Quaternion.Euler(0f, 0f, 270f);
                    break;
                case 3:
                    child.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
                    break;
            }
        }

        if (movable == false)
            thisSprite.SetSprite(idsOfLockedSprites[rotation]);
        else
        {
            // The random pick means movable empty tiles get a varied look that does not depend on
            // rotation.
            if (id == 1) // star
                thisSprite.SetSprite(idsOfUnlockedSprites[Random.Range(0, 4)]);
            else
                thisSprite.SetSprite(idsOfUnlockedSprites[rotation]);
        }

        // Called here so spline points always follow the newest rotation, even when
        // DetermineRotation is called alone.
        DeterminePositionsOfExits();
    }

    /// <summary>
    /// Places the spline points in local space along x, with the corner's exit on negative y. The
    /// offsets differ slightly per rotation. For example, a straight tile at rotation 0 spans -1 to
    /// 0.85 in steps of about 0.6167, while at rotation 3 it spans -1.025 to 1.025 in steps of
    /// about 0.6833. At rotation 1 a straight tile sets only points 0 and 3, so points 1 and 2 keep
    /// their earlier positions.
    /// </summary>
    public void DeterminePositionsOfExits()
    {
        switch (rotation)
        {
            case 0:
                if (id == 2) // start
                    forSpline[3].transform.localPosition = new Vector2(0.85f, 0f);
                else if (id == 3) // end
                    forSpline[0].transform.localPosition = new Vector2(-1f, 0f);
                else if (id == 4) // straight
                {
                    forSpline[0].transform.localPosition = new Vector2(-1f, 0f);
                    forSpline[1].transform.localPosition = new Vector2(-0.383334f, 0f);
                    forSpline[2].transform.localPosition = new Vector2(0.233334f, 0f);
                    forSpline[3].transform.localPosition = new Vector2(0.85f, 0f);
                }
                else if (id == 5) // corner
                {
                    forSpline[0].transform.localPosition = new Vector2(-1f, 0f);
                    forSpline[3].transform.localPosition = new Vector2(0f, -1.025f);
                }
                break;
            case 1:
                if (id == 2) // start
                    forSpline[3].transform.localPosition = new Vector2(1.025f, 0f);
                else if (id == 3) // end
                    forSpline[0].transform.localPosition = new Vector2(-1.025f, 0f);
                else if (id == 4) // straight
                {
                    forSpline[0].transform.localPosition = new Vector2(-1.025f, 0f);
                    forSpline[3].transform.localPosition = new Vector2(1.025f, 0f);
                }
                else if (id == 5) // corner
                {
                    forSpline[0].transform.localPosition = new Vector2(-1.025f, 0f);
                    forSpline[3].transform.localPosition = new Vector2(0f, -1f);
                }
                break;
            case 2:
                if (id == 2) // start
                    forSpline[3].transform.localPosition = new Vector2(1f, 0f);
                else if (id == 3) // end
                    forSpline[0].transform.localPosition = new Vector2(-0.85f, 0f);
                else if (id == 4) // straight
                {
                    forSpline[0].transform.localPosition = new Vector2(-0.85f, 0f);
                    forSpline[1].transform.localPosition = new Vector2(-0.233334f, 0f);
                    forSpline[2].transform.localPosition = new Vector2(0.383334f, 0f);
                    forSpline[3].transform.localPosition = new Vector2(1f, 0f);
                }
                else if (id == 5) // corner
                {
                    forSpline[0].transform.localPosition = new Vector2(-0.85f, 0f);
                    forSpline[3].transform.localPosition = new Vector2(0f, -1.025f);
                }
                break;
            case 3:
                if (id == 2) // start
                    forSpline[3].transform.localPosition = new Vector2(1.025f, 0f);
                else if (id == 3) // end
                    forSpline[0].transform.localPosition = new Vector2(-1.025f, 0f);
                else if (id == 4) // straight
                {
                    forSpline[0].transform.localPosition = new Vector2(-1.025f, 0f);
                    forSpline[1].transform.localPosition = new Vector2(-0.341667f, 0f);
                    forSpline[2].transform.localPosition = new Vector2(0.341667f, 0f);
                    forSpline[3].transform.localPosition = new Vector2(1.025f, 0f);
                }
                else if (id == 5) // corner
                {
                    forSpline[0].transform.localPosition = new Vector2(-1.025f, 0f);
                    forSpline[3].transform.localPosition = new Vector2(0f, -0.85f);
                }
                break;
        }
    }

    /// <summary>
    /// Every flag is cleared first so that re-running after a rotation change leaves no stale
    /// exits. Ids 1 and -1 end with no exits at all.
    /// </summary>
    public void DetermineExits() // no return, sets values of bools
    {
        for (int i = 0; i < 4; i++) // everything is false
            exits[i] = false;

        switch (id)
        {
            case 1: // star, nothing is useful
                break;
            case 2: // start
                // A start tile opens only on the side equal to its rotation. For example, rotation
                // 1 opens the right side.
                exits[rotation] = true;
                break;
            case 3: // end
                // An end tile opens on the side opposite its rotation. Rotation 3 gives exits[1];
                // rotation 0 gives exits[2].
                if (rotation > 1)
                    exits[rotation - 2] = true;
                else
                    exits[rotation + 2] = true;
                break;
            case 4: // straight
                // Odd rotations make a horizontal straight (right and left). Even rotations make a
                // vertical one (up and down).
                if (rotation == 1 || rotation == 3)
                {
                    exits[1] = true;
                    exits[3] = true;
                }
                else
                {
                    exits[0] = true;
                    exits[2] = true;
                }
                break;
            case 5: // corner
                // A corner opens sides rotation+1 and rotation+2, wrapped modulo 4. Rotation 0
                // gives 1 and 2, rotation 2 gives 3 and 0, and rotation 3 gives 0 and 1. The two
                // wrapping cases are written out explicitly.
                if (rotation == 2)
                {
                    exits[3] = true;
                    exits[0] = true;
                }
                else if (rotation == 3)
                {
                    exits[0] = true;
                    exits[1] = true;
                }
                else
                {
                    exits[rotation + 2] = true;
                    exits[rotation + 1] = true;
                }
                break;
        }
    }

    public void DetermineMrkvas()
    {
        if (mrkvaObj == null)
            return;
        
        if (mrkva)
        {
            mrkvaObj.SetActive(true);
            // Resets world rotation so the object is upright after FallOfTile has spun the tile.
            mrkvaObj.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
        else
            mrkvaObj.SetActive(false);
    }

    public void DetermineHint()
    {
        // Only end tiles reach hintObj, so end tiles need hintObj assigned. Other tiles never
        // touch it.
        if (id != 3) // only for end
            return;
        
        if (hint)
        {
            hintObj.SetActive(true);
            hintObj.transform.localPosition = Vector3.zero;
            hintObj.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
        else
            hintObj.SetActive(false);
    }

    public void ResetTile() // makes color white and rotation 0
    {
        thisSprite.color = Color.white;
        shadowSprite.color = Color.white;

        if (mrkvaObj != null)
        {
            mrkvaSprite.color = Color.white;
            mrkvaShadowSprite.color = Color.white;
        }

        if (hintObj != null)
            hintObj.GetComponent<tk2dSprite>().color = Color.white;

        // Clears the spin that FallOfTile leaves on the whole tile. The alpha fade is undone by
        // the white colours set above.
        tr.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
    }

    /// <summary>
    /// Tiles higher on screen get a lower sorting order, so lower rows draw on top. For example, a
    /// tile at y = 3.7 (row 2) gets 52.
    /// </summary>
    public void DetermineOrderInLayer()
    {
        if (tr.localPosition.y > 6f)
            thisSprite.SortingOrder = 50;
        else if (tr.localPosition.y > 5f)
            thisSprite.SortingOrder = 51;
        else if (tr.localPosition.y > 3f)
            thisSprite.SortingOrder = 52;
        else if (tr.localPosition.y > 1f)
            thisSprite.SortingOrder = 53;
        else
            thisSprite.SortingOrder = 54;
    }

    public void SetTile(GameManager GM)
    {
        // Converts local position to grid cell using a cell size of 2.05 by 1.85. For example,
        // (4.1, 1.85) maps to cell [2, 1]. The position must map inside gameTiles.
        int x = Mathf.RoundToInt(tr.localPosition.x / 2.05f);
        int y = Mathf.RoundToInt(tr.localPosition.y / 1.85f);

        GM.gameTiles[x, y] = gameObject;
    }

    public void MoveMe(Vector2 where, bool removing, GameManager GM) // removing is true when moving is done from removing
    {
        if (playing == false) // doesn't move when paused
            return;
        
        // Ignores swipes whose |x| + |y| is 0.5 or less. For example, (0.3, -0.4) sums to 0.7 and
        // passes; y dominates and is negative, so the tile tries to move down.
        if (Mathf.Abs(where.x) + Mathf.Abs(where.y) > 0.5f) // basically just need a lil offset
        {
            if (Mathf.Abs(where.x) > Mathf.Abs(where.y)) // check if it's a bigger change either by x or y
                StartCoroutine(ExecuteMove(where.x, true, removing, GM)); // if x, start moving on x
            else
                StartCoroutine(ExecuteMove(where.y, false, removing, GM)); // if y, start moving on y
        }
    }

    private IEnumerator ExecuteMove(float where, bool how, bool removingMove, GameManager GM)
    {
        // The starting cell is derived from position with the same division as in SetTile.
        int positionX = Mathf.RoundToInt(tr.localPosition.x / 2.05f);
        int positionY = Mathf.RoundToInt(tr.localPosition.y / 1.85f);
        bool foundPath = false;
        int executedMove = -1;
        
        GM.GFM.AM.PlayTileSwipeSound();
        // The overlay is switched on for the whole coroutine, including the animation, and
        // switched off again at the end even when no move happened.
        GM.UIM.EnableDisablingOverlay(true);

        if (how) // based on x input
        {
            if (where > 0) // move right
            {
                // A move needs an in-bounds neighbour, an empty target cell and a movable tile.
                // Otherwise executedMove stays -1 and nothing changes.
                if (positionX < GM.LLM.sizeOfGame - 1 && GM.gameTiles[positionX + 1, positionY] == null && movable)
                {
                    yield return StartCoroutine(MoveTowardsTarget(new Vector2((positionX + 1) * 2.05f, positionY * 1.85f), GM));
                    // The old cell is cleared only after the animation finishes, so the grid still
                    // shows the tile at its old cell while it slides.
                    GM.gameTiles[positionX, positionY] = null;
                    ++positionX;
                    executedMove = 1;
                }
            }
            else if (positionX > 0 && GM.gameTiles[positionX - 1, positionY] == null && movable) // move left
            {
                yield return StartCoroutine(MoveTowardsTarget(new Vector2((positionX - 1) * 2.05f, positionY * 1.85f), GM));
                GM.gameTiles[positionX, positionY] = null;
                --positionX;
                executedMove = 3;
            }
        }
        else if (!how) // based on y input
        {
            if (where > 0) // move up
            {
                if (positionY < GM.LLM.sizeOfGame - 1 && GM.gameTiles[positionX, positionY + 1] == null && movable)
                {
                    yield return StartCoroutine(MoveTowardsTarget(new Vector2(positionX * 2.05f, (positionY + 1) * 1.85f), GM));
                    GM.gameTiles[positionX, positionY] = null;
                    ++positionY;
                    executedMove = 0;
                }
            }
            else if (positionY > 0 && GM.gameTiles[positionX, positionY - 1] == null && movable) // move down
            {
                yield return StartCoroutine(MoveTowardsTarget(new Vector2(positionX * 2.05f, (positionY - 1) * 1.85f), GM));
                GM.gameTiles[positionX, positionY] = null;
                --positionY;
                executedMove = 2;
            }
        }

        // executedMove holds the direction in exit numbering: 0 up, 1 right, 2 down, 3 left.
        if (executedMove != -1) // meaning there's been a move
        {
            GM.gameTiles[positionX, positionY] = gameObject;
            
            // Moves made while removing are kept out of the history and skip path checking.
            if (!removingMove)
            {
                GM.movesHistory.Add(new MovesHistory(gameId, executedMove)); // add to history
                // PathFinder runs only when hints are off, so with hints on foundPath stays false
                // and LevelWon is not called from here.
                if (!GM.enabledHint)
                    foundPath = GM.PathFinder();
            }

            // this is for hints
            if (GM.enabledHint && !removingMove)
            {
                // With hints on, the newest history entry is compared with the expected move:
                // GM.move for non-moving levels and GM.movingMove for moving levels. A mismatch
                // calls BackupFromMove; a match hides the hand and sets hintMove.
                if (GM.typeOfThisLevel != LevelManager.everythingKindOfModes.moving && 
                    (GM.movesHistory[GM.movesHistory.Count - 1].id != GM.move.id ||
                     GM.movesHistory[GM.movesHistory.Count - 1].move != GM.move.move))
                    GM.BackupFromMove();
                else if (GM.typeOfThisLevel != LevelManager.everythingKindOfModes.moving)
                {
                    GM.hand.SetActive(false);
                    GM.hintMove = true;
                }

                if (GM.typeOfThisLevel == LevelManager.everythingKindOfModes.moving &&
                    (GM.movesHistory[GM.movesHistory.Count - 1].id != GM.movingMove.id ||
                    GM.movesHistory[GM.movesHistory.Count - 1].move != GM.movingMove.move))
                    GM.BackupFromMove();
                else if (GM.typeOfThisLevel == LevelManager.everythingKindOfModes.moving)
                {
                    GM.hand.SetActive(false);
                    GM.hintMove = true;
                }
            }

            if (GM.typeOfThisLevel != 1)
                GM.UIM.RefreshMovesCount();
        }
        
        GM.UIM.EnableDisablingOverlay(false);
        // LevelWon is called only after the overlay is turned off and the grid has been updated.
        if (foundPath)
            GM.LevelWon();
        yield return null;
    }

    public IEnumerator MoveTowardsTarget(Vector2 target, GameManager GM)
    {
        // The collider is off while sliding, so the tile cannot be swiped mid-move. psTrail must
        // be assigned here.
        GetComponent<Collider2D>().enabled = false;
        psTrail.Play();
        float t = 0f;
        // The loop also stops if the object is deactivated. The tile is then snapped to the target
        // anyway.
        while (Vector3.Distance(tr.localPosition, target) > 0.02f && gameObject.activeInHierarchy)
        {
            // Lerps from the current position with a growing t, which gives a move that speeds up.
            // Once t reaches 1 (about 20 frames at 60 fps) the tile lands exactly on the target.
            tr.localPosition = Vector3.Lerp(tr.localPosition, target, t);
            t += Time.deltaTime * 3f;
            // During a hinted moving level, the bunny's position is refreshed every frame so it
            // rides along with the tile.
            if (GM.typeOfThisLevel == LevelManager.everythingKindOfModes.moving && GM.enabledHint)
                GM.bunny.GetComponent<Bunny>().RefreshPositionOnTile();
            yield return null;
        }
        tr.localPosition = target;
        // Sorting order is recomputed because it depends on the new height.
        DetermineOrderInLayer();
        GetComponent<Collider2D>().enabled = true;
        psTrail.Stop();
    }

    public void ShowTile()
    {
        StartCoroutine(RiseOfTheTile());
    }

    private IEnumerator RiseOfTheTile()
    {
        // Scale grows by 10 per second until x reaches 0.75, about five frames at 60 fps, then
        // snaps to full size 1.
        while (tr.localScale.x < 0.75f && gameObject.activeInHierarchy)
        {
            tr.localScale += new Vector3(Time.deltaTime * 10f, Time.deltaTime * 10f);
            yield return null;
        }

        tr.localScale = (new Vector3(1, 1));
    }

    public void DestroyTile()
    {
        StartCoroutine(FallOfTile());
    }

    private IEnumerator FallOfTile()
    {
        // World position is saved so it can be restored after the animation.
        Vector3 resetPos = tr.position;
        // Random.Range(-1, 2) returns -1, 0 or 1. Zero is mapped to 1, so the spin goes one way
        // twice as often as the other.
        int dir = Random.Range(-1, 2);
        if (dir == 0)
            dir = 1;
        // Four phases of 7, 8, 12 and 15 steps alternate the spin direction. Every step shrinks
        // the scale by 1.5 × fixedDeltaTime. Each phase boundary exits early if the object has
        // been deactivated.
        for (int i = 0; i < 7; i++)
        {
            tr.localRotation = Quaternion.Euler(new Vector3(0f, 0f, tr.localEulerAngles.z - dir * Time.fixedDeltaTime * 50f));
            tr.localScale -= Vector3.one * 1.5f * Time.fixedDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        
        if (!gameObject.activeInHierarchy)
            yield break;
        for (int i = 0; i < 8; i++)
        {
            tr.localRotation = Quaternion.Euler(new Vector3(0f, 0f, tr.localEulerAngles.z + dir * Time.fixedDeltaTime * 50f));
            tr.localScale -= Vector3.one * 1.5f * Time.fixedDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        
        if (!gameObject.activeInHierarchy)
            yield break;
        for (int i = 0; i < 12; i++)
        {
            tr.localRotation = Quaternion.Euler(new Vector3(0f, 0f, tr.localEulerAngles.z - dir * Time.fixedDeltaTime * 50f));
            tr.localScale -= Vector3.one * 1.5f * Time.fixedDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        
        if (!gameObject.activeInHierarchy)
            yield break;
        // The last phase turns at half the earlier speed and subtracts 1/15 alpha per step, so
        // after 15 steps the sprites are fully transparent.
        Color newC = Color.white;
        for (int i = 0; i < 15; i++)
        {
            tr.localScale -= Vector3.one * 1.5f * Time.fixedDeltaTime;
            tr.localRotation = Quaternion.Euler(new Vector3(0f, 0f, tr.localEulerAngles.z + dir * 25f * Time.fixedDeltaTime));
            newC -= new Color(0f, 0f, 0f, 1f / 15f);
            thisSprite.color = newC;
            shadowSprite.color = newC;
            if (mrkvaObj != null)
            {
                mrkvaSprite.color = newC;
                mrkvaShadowSprite.color = newC;
            }
            yield return new WaitForEndOfFrame();
        }

        // Only the position is restored. Rotation, scale and colours are left changed, and this
        // coroutine does not deactivate or destroy the object.
        tr.position = resetPos;
        yield return null;
    }
}
