using UnityEngine;

/// <summary>
/// A press on a board tile and its release slide that tile the way the finger went; not while paused.
/// </summary>
public class SwipeManager : MonoBehaviour
{
    public GameFlowManager GFM;

    private Tiles pressedTile;
    private Vector3 pressPoint;

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && Time.timeScale > 0f && !GFM.UIM.overlyOverlayingImage.gameObject.activeInHierarchy)
        {
            pressPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pressedTile = TileAt(pressPoint);
        }

        if (Input.GetMouseButtonUp(0) && pressedTile != null)
        {
            Vector3 releasePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pressedTile.MoveMe(releasePoint - pressPoint, false, GFM.GM);
            pressedTile = null;
        }
    }

    /// <summary>
    /// The board cell under a world point, by the arithmetic of Tiles.SetTile.
    /// </summary>
    private Tiles TileAt(Vector3 worldPoint)
    {
        GameObject[,] tiles = GFM.GM.gameTiles;
        if (tiles == null)
        {
            return null;
        }

        Vector3 onBoard = GFM.GM.start.transform.parent.InverseTransformPoint(worldPoint);
        int x = Mathf.RoundToInt(onBoard.x / 2.05f);
        int y = Mathf.RoundToInt(onBoard.y / 1.85f);
        if (x < 0 || y < 0 || x >= tiles.GetLength(0) || y >= tiles.GetLength(1) || tiles[x, y] == null)
        {
            return null;
        }
        return tiles[x, y].GetComponent<Tiles>();
    }
}
