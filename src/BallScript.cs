/*
 * Moves the ball along the BezierSpline path, one tile at a time, and handles its start, speed and
 * failure animations. Init shows the ball at the path start. Move runs MoveBall per tile until
 * tileProgress reaches the end of the path, then checks the result. Trigger callbacks grow or trim
 * spline.tilesCreatingSpline as the ball touches tile colliders, so the path can extend while the
 * ball is walking. In moving mode, Init(float) runs a countdown and then starts the walk, and
 * MoveBallSomeTiles steps a fixed number of tiles. Failure ends in a fall or an explosion followed
 * by GFM.GM.LevelFailed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BallScript : MonoBehaviour
{
    /// <summary>
    /// The path the ball follows; this script also adds and removes its tiles.
    /// </summary>
    public BezierSpline spline;
    public GameFlowManager GFM;
    public TextMesh timeText;

    // ball travel through tiles stats
    public List<Tiles> touchingTiles;
    /// <summary>
    /// Curve parameter within the current tile, 0 at its start and 1 at its end; Bezier.GetPoint
    /// clamps it, so overshooting 1 lands on the end point.
    /// </summary>
    private float progress = 0f;
    public bool moving;
    /// <summary>
    /// Index into spline.tilesCreatingSpline of the tile being crossed.
    /// </summary>
    public int tileProgress;
    /// <summary>
    /// Seconds to cross one tile; FasterPressed sets it to 0.28 and FasterReleased to 2.
    /// </summary>
    public float duration = 0.25f;

    //  ball pieces to activate on fail
    [Header("Ball pieces")]
    public GameObject piecesParent;
    public GameObject[] pieces;

    // end points "staying right in the edge detector"
    private bool runningCor;
    /// <summary>
    /// runningCor is true while the countdown runs; breakCoroutine asks Timer to end early, and
    /// Timer clears it.
    /// </summary>
    private bool breakCoroutine;

    // tags reference
    private string mrkvaTag = "mrkva",
        endTag = "end",
        hintTag = "hint";

    private Transform tr;

    // Use this for initialization
    void Awake()
    {
        // Cached so that per-frame moves don't fetch the transform again.
        tr = transform;
    }

    void Start()
    {
        moving = false;
        // Hidden at zero scale until Init grows it.
        tr.localScale = new Vector3(0f,0f);
    }


    public IEnumerator Init()
    {
        // Kinematic again so that physics left over from a fall doesn't move the ball. The spline
        // must already hold the start tile, because GetPoint reads index 0.
        GetComponent<Rigidbody2D>().isKinematic = true;
        moving = false;
        progress = 0f;
        GetComponent<tk2dSprite>().color = Color.white;

        tr.localScale = new Vector3(0f, 0f);

        // ball transform to first point
        tr.position = spline.GetPoint(progress, 0);

        yield return new WaitForEndOfFrame();

        yield return StartCoroutine(ShowBall());

        // restart ball to first point
        progress = 0f;
        // Reset after the grow animation as well, so the walk starts at tile 0, t = 0.
        tileProgress = 0;

        // ball transform to first point
        tr.position = spline.GetPoint(progress, 0);

        yield break;
    }

    //reseting pieces of ball to init start
    void InitPiecesOfBall()
    {
        piecesParent.SetActive(false);
        // Expects at least four pieces.
        for (int i = 0; i < 4; i++)
        {
            pieces[i].GetComponent<Rigidbody2D>().isKinematic = true;
            pieces[i].transform.rotation = Quaternion.Euler(Vector3.zero);
            pieces[i].transform.localPosition = Vector3.zero;
            pieces[i].SetActive(true);
        }
    }

    IEnumerator ShowBall()
    {
        // Scale grows by 10 per second, so it reaches 0.95 in about 0.1 s and then snaps to 1.
        while (tr.localScale.x < 0.95)
        {
            tr.localScale += new Vector3(Time.deltaTime * 10f, Time.deltaTime * 10f);
            yield return null;
        }

        tr.localScale = new Vector3(1f, 1f);
        yield break;
    }

    // Running level in moving mode
    public void Init(float timeToStart)
    {
        moving = false;
        // A start time of 0 or less means no countdown and no automatic start; only moving is
        // cleared.
        if (timeToStart <= 0f)
        {
            // passing level -> return/break from corutine
            return;
        }
        progress = 0f;
        tr.position = spline.GetPoint(progress, 0);
        StartCoroutine(MovingBallMovement(timeToStart));
    }

    IEnumerator Move()
    {
        #region Audio
        // setting walking audio fast or slow based on duration
        bool speed;
        // The default 0.25 counts as slow; only durations under 0.18 pick the fast walk sound.
        if (duration < 0.18f)
        { speed = true; }
        else
        { speed = false; }
        GFM.AM.PlayBunnySound(speed);
        #endregion

        // Count is read again on each pass, so tiles added by OnTriggerEnter2D during the walk
        // extend it.
        while (tileProgress < spline.tilesCreatingSpline.Count)
        {
            yield return StartCoroutine(MoveBall());
        }

        moving = false;

        #region Audio
        GFM.AM.StopBunnySound();
        #endregion

        // Started, not awaited; the result check runs on its own.
        StartCoroutine(WhenMovingCheckIfComplete());
        yield break;
    }

    IEnumerator MoveBall()
    {
        // A finished tile leaves progress at 1 or above; it is reset so the next tile starts at
        // its beginning.
        if (progress >= 1f)
        {
            progress = 0f;
        }

        while (progress < 1f)
        {
            // With a duration of 0.25 at 60 fps, each frame adds about 0.067, so a tile takes
            // about 15 frames.
            progress += Time.deltaTime / duration;
            tr.position = spline.GetPoint(progress, tileProgress);
            yield return null;
        }

        tileProgress++;

        yield break;
    }

    IEnumerator MoveMovingBall()
    {
        // Below 0.9 the progress carries over, so the half-tile step from the previous call
        // continues from the middle of the new tile.
        if (progress >= 0.9f)
        {
            progress = 0f;
        }

        while (progress < 1f)
        {
            progress += Time.deltaTime / duration;
            tr.position = spline.GetPoint(progress, tileProgress);
            yield return null;
        }

        // After finishing the tile, the ball moves halfway into the next tile if there is one; the
        // caller then increments tileProgress to match.
        if (spline.tilesCreatingSpline.Count > (tileProgress + 1))
        {
            progress = 0f;
            while (progress < 0.5f)
            {
                progress += Time.deltaTime / duration;
                tr.position = spline.GetPoint(progress, tileProgress + 1);
                yield return null;
            }
        }

        yield break;
    }

    public IEnumerator MoveBallSomeTiles(int numberOfTiles)
    {
        moving = true;
        int i = 0;
        while (i < numberOfTiles)
        {
            yield return StartCoroutine(MoveMovingBall());
            // PathFinder runs after every tile step; tileProgress is advanced here, not in
            // MoveMovingBall.
            GFM.GM.PathFinder();
            i++;
            tileProgress++;
        }
        moving = false;
        yield break;
    }

    IEnumerator MovingBallMovement(float time)
    {
        runningCor = true;
        yield return StartCoroutine(Timer(time));

        // The start tile is recorded as touched before the walk begins.
        touchingTiles.Add(GFM.GM.start.GetComponent<Tiles>());
        yield return StartCoroutine(StartBall());

        yield return null;
    }

    public void FasterPressed()
    {
        if (runningCor)
        {
            // During the countdown, a press skips the rest of it instead of changing speed.
            breakCoroutine = true;
            runningCor = false;
        }
        else
        {
            // Otherwise, speeds up to 0.28 s per tile with the fast walk sound.
            duration = 0.28f;
            #region Audio
            GFM.AM.PlayBunnySound(true);
            #endregion
        }
    }

    // make slower release method
    public void FasterReleased()
    {
        // Slows to 2 s per tile.
        duration = 2f;
        #region Audio
        GFM.AM.PlayBunnySound(false);
        #endregion
    }

    IEnumerator Timer(float time)
    {
        timeText.transform.position = spline.GetPoint(0.75f, 0);
        float i = 0;
        // Any given time becomes 6 s. The countdown ticks every 0.1 s and shows the remaining
        // seconds rounded, so 5.6 shows "6".
        if (time != 6f)
            time = 6f;
        while (i < time)
        {
            if (breakCoroutine)
            {
                breakCoroutine = false;
                // Cleared here so that the next countdown isn't cut short.
                break;
            }
            // Also ends the countdown if the ball was started some other way.
            if (moving)
                break;
            timeText.text = (time - i).ToString("F0");
            i += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        timeText.text = string.Empty;
        runningCor = false;

        yield return null;
    }

    public IEnumerator StartBall()
    {
        // Stops a second walk from running at the same time.
        if (moving)
        { yield break; }

        moving = true;

        yield return StartCoroutine(Move());

        yield break;
    }


    void OnTriggerEnter2D(Collider2D col)
    {
        // Hint colliders are ignored. Carrot colliders are ignored while moving; when not moving
        // they add nothing either, because the last branch needs moving.
        if (col.tag == mrkvaTag && moving)
        {
        }
        else if (col.tag == hintTag)
        {
        }
        else if (!touchingTiles.Contains(col.GetComponent<Tiles>()) && moving)
        {
            // Contacts are ignored while the ball is within 0.2 of the t = 0 point of the last
            // path tile.
            if (spline.direction[spline.direction.Count - 1])
            {
                if (Vector2.Distance(tr.position, spline.tilesCreatingSpline[spline.tilesCreatingSpline.Count - 1].forSpline[0].transform.position) < 0.2f)
                {
                    return;
                }
            }
            else if (!spline.direction[spline.direction.Count - 1])
            {
                if (Vector2.Distance(tr.position, spline.tilesCreatingSpline[spline.tilesCreatingSpline.Count - 1].forSpline[3].transform.position) < 0.2f)
                {
                    return;
                }
            }
           
            // Recorded as touching even if the tile does not join the path.
            touchingTiles.Add(col.gameObject.GetComponent<Tiles>());
            if (CheckIfExitIsNear(col.gameObject.GetComponent<Tiles>()))
            {
                // A tile already in the path is removed first, and tileProgress is decremented to
                // offset the shift. It is then appended again, with a direction worked out from
                // the current last tile.
                if (spline.tilesCreatingSpline.Contains(col.gameObject.GetComponent<Tiles>()))
                {
                    spline.RemoveTileAndDirection(col.gameObject.GetComponent<Tiles>());
                    tileProgress--;
                }
                spline.AddToCurve(col.gameObject.GetComponent<Tiles>());
            }


        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag != mrkvaTag && col.tag != hintTag)
        {
            touchingTiles.Remove(col.gameObject.GetComponent<Tiles>());
            // Tiles left before the ball reached them (index past tileProgress) are dropped from
            // the path; tiles already walked stay.
            if (spline.tilesCreatingSpline.Contains(col.gameObject.GetComponent<Tiles>()) && spline.tilesCreatingSpline.IndexOf(col.gameObject.GetComponent<Tiles>()) > tileProgress)
            {
                spline.RemoveTileAndDirection(col.gameObject.GetComponent<Tiles>());
            }
        }
    }

    bool CheckIfExitIsNear(Tiles t)
    {
        // Tiles tagged "empty" never join; other tiles join only when the ball is within 0.3 of
        // one of their end points.
        if (t.gameObject.tag == "empty")
        {
            return false;
        }

        if (Vector2.Distance(tr.position, t.forSpline[0].transform.position) < 0.3f || Vector2.Distance(tr.position, t.forSpline[3].transform.position) < 0.3f)
        {
            return true;
        }


        return false;
    }

    IEnumerator WhenMovingCheckIfComplete()
    {
        // The result checks apply only to moving-mode levels.
        if (GFM.GM.typeOfThisLevel != LevelManager.everythingKindOfModes.moving)
            yield break;

        // The local position must stay between -0.3 and sizeOfGame - 1 + 0.3 on both axes; with
        // sizeOfGame 4, that is -0.3 to 3.3.
        if (tr.localPosition.x < -0.3f || tr.localPosition.x > GFM.LLM.sizeOfGame - 1 + 0.3f || tr.localPosition.y < -0.3f || tr.localPosition.y > GFM.LLM.sizeOfGame - 1 + 0.3f)
        {
            GFM.revertMoveInMovingMode = true;
            GFM.GM.playing = false;
            GFM.GM.ImmobilizeEveryTile();
            yield return StartCoroutine(ExplosionOfTheBall());
            GFM.GM.LevelFailed();
        }
        else if (spline.tilesCreatingSpline.Count > 0 && touchingTiles.Count == 2 && touchingTiles[1].gameObject.tag != endTag)
        {
            // Exactly two touching tiles, where the second is not the end tile, also make the ball
            // explode.
            GFM.revertMoveInMovingMode = true;
            GFM.GM.playing = false;
            GFM.GM.ImmobilizeEveryTile();
            yield return StartCoroutine(ExplosionOfTheBall());
            GFM.GM.LevelFailed();
        }
        else if ((spline.tilesCreatingSpline.Count > 0 && spline.tilesCreatingSpline[spline.tilesCreatingSpline.Count - 1].gameObject.tag != endTag))
        {
            // A path whose last tile isn't tagged end makes the ball fall instead; a path ending
            // on the end tile triggers nothing here.
            GFM.revertMoveInMovingMode = true;
            GFM.GM.playing = false;
            GFM.GM.ImmobilizeEveryTile();
            yield return StartCoroutine(FallOfTheBall());
            GFM.GM.LevelFailed();
        }
        yield break;
    }

    // Fall to death animations
    IEnumerator FallOfTheBall()
    {
        #region Audio
        // stopping bunny and playing failing sound
        GFM.AM.StopBunnySound();
        GFM.AM.PlayFailSound(true);
        #endregion

        moving = false;
        // Hands the ball to physics with an upward impulse, waits until it drops below world y -5,
        // then freezes it again.
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(1f, 2f), ForceMode2D.Impulse);
        while (tr.position.y > -5f)
        {
            yield return null;
        }
        GetComponent<Rigidbody2D>().isKinematic = true;
        yield break;
    }

    // explosion animations
    IEnumerator ExplosionOfTheBall()
    {
        #region Audio
        // stopping bunny and playing failing sound
        GFM.AM.PlayFailSound(false);
        GFM.AM.StopBunnySound();
        #endregion

        moving = false;
        piecesParent.SetActive(true);
        // Makes the whole ball transparent while the pieces fly.
        GetComponent<SpriteRenderer>().color = new Color(1,1,1,0f);
        pieces[0].GetComponent<Rigidbody2D>().isKinematic = false;
        // The int overload of Random.Range excludes its maximum, so these impulses run from -3 to
        // 2; piece 2 gets an upward 1.5 to 5, and piece 3 a non-negative x.
        pieces[0].GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(-3, 3)), ForceMode2D.Impulse);
        pieces[1].GetComponent<Rigidbody2D>().isKinematic = false;
        pieces[1].GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(-3, 3)), ForceMode2D.Impulse);
        pieces[2].GetComponent<Rigidbody2D>().isKinematic = false;
        pieces[2].GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(1.5f, 5f)), ForceMode2D.Impulse);
        pieces[3].GetComponent<Rigidbody2D>().isKinematic = false;
        pieces[3].GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(0, 3), UnityEngine.Random.Range(-3, 3)), ForceMode2D.Impulse);

        // One spin rate per piece, from -5 to 4 degrees per frame.
        float[] rand = new float[] {UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5), UnityEngine.Random.Range(-5, 5) };

        // Only piece 2's height ends the animation.
        while (pieces[2].transform.position.y > -5f)
        {
            pieces[0].transform.Rotate(Vector3.forward * rand[0]);
            pieces[1].transform.Rotate(Vector3.forward * rand[1]);
            pieces[2].transform.Rotate(Vector3.forward * rand[2]);
            pieces[3].transform.Rotate(Vector3.forward * rand[3]);

            yield return null;
        }

        int i = 0;

        while (i < 4)
        {
            pieces[i].GetComponent<Rigidbody2D>().isKinematic = true;
            i++;
        }

        // Restores the pieces and hides their parent for the next attempt.
        InitPiecesOfBall();

        yield break;
    }

    // if we press level again in timePassing - refreshPositionOfTheBall
    public void RefreshPositionOnTile()
    {
        // Centre of the current tile (t = 0.5).
        tr.position = spline.GetPoint(0.5f, tileProgress);
    }
}
