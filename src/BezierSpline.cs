/*
 * Builds the ball's path as a chain of cubic Bezier curves, one per tile, using each tile's four
 * forSpline points. tilesCreatingSpline and direction are parallel lists that are added to and
 * removed from together. Each direction entry says which way that tile's curve runs.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Bezier
{
    public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        // Clamping keeps overshooting callers on the curve's end points.
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        // Bernstein form; for example, t = 0.5 gives (p0 + 3·p1 + 3·p2 + p3) / 8.
        return
            oneMinusT * oneMinusT * oneMinusT * p0 +
            3f * oneMinusT * oneMinusT * t * p1 +
            3f * oneMinusT * t * t * p2 +
            t * t * t * p3;
    }
}

public class BezierSpline : MonoBehaviour
{
    // tiles that contain the tiles in what we are traveling
    // Best to remove tile if backtrack with ball
    public List<Tiles> tilesCreatingSpline;
    /// <summary>
    /// direction[i] true means tile i runs from forSpline[0] to forSpline[3]; false means the
    /// reverse, so t = 0 is the entry either way.
    /// </summary>
    public List<bool> direction;

    public Vector3 GetPoint(float t, int tile)
    {
        // first point to last point evaluation
        if (direction[tile])
            return Bezier.GetPoint(tilesCreatingSpline[tile].forSpline[0].transform.position, tilesCreatingSpline[tile].forSpline[1].transform.position, tilesCreatingSpline[tile].forSpline[2].transform.position, tilesCreatingSpline[tile].forSpline[3].transform.position, t);
        else // last point to first point evaluation   
            return Bezier.GetPoint(tilesCreatingSpline[tile].forSpline[3].transform.position, tilesCreatingSpline[tile].forSpline[2].transform.position, tilesCreatingSpline[tile].forSpline[1].transform.position, tilesCreatingSpline[tile].forSpline[0].transform.position, t);
    }

    public void AddToCurve(Tiles tile)
    {
        // return if passing tile to start
        if (tile.gameObject.tag == "start")
            return;

        // Defaults to reversed, then becomes forward if the new tile's forSpline[0] is nearer than
        // its forSpline[3] to the last tile's forSpline[3].
        direction.Add(false);

        // last tile is more close to first point
        if (Vector2.Distance(tilesCreatingSpline[tilesCreatingSpline.Count - 1].forSpline[3].transform.position, tile.forSpline[0].transform.position) < Vector2.Distance(tilesCreatingSpline[tilesCreatingSpline.Count - 1].forSpline[3].transform.position, tile.forSpline[3].transform.position))
        {
            direction[direction.Count - 1] = true;
        }
        tilesCreatingSpline.Add(tile);
    }
    
    public void RemoveTileAndDirection(Tiles tile)
    {
        // The index is taken before removal so the matching direction entry goes too; the tile
        // must be present, since IndexOf returns -1 otherwise and RemoveAt then throws.
        int givenTileIndex = tilesCreatingSpline.IndexOf(tile);
        tilesCreatingSpline.Remove(tile);

        direction.RemoveAt(givenTileIndex);
    }

    public void InitCurve(Tiles start)
    {
        direction.Clear();
        // The path restarts with only the start tile, running forward.
        direction.Add(true);

        tilesCreatingSpline.Clear();
        tilesCreatingSpline.Add(start);
    }

    public int ReturnCount()
    {
        return tilesCreatingSpline.Count;
    }
}
