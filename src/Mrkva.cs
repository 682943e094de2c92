using UnityEngine;

/// <summary>
/// A present on a tile. Its look is picked each time it shows; the tile is pooled, so a collected
/// present is only hidden.
/// </summary>
public class Mrkva : MonoBehaviour
{
    public int selectedSprite;

    /// <summary>
    /// Sprite ids in the tk2d collection, the ones UIManager.CollectPresent shows for 0, 1 and 2.
    /// </summary>
    private readonly int[] presentSprites = { 18, 108, 109 };

    void OnEnable()
    {
        selectedSprite = Random.Range(0, 3);
        GetComponent<tk2dSprite>().SetSprite(presentSprites[selectedSprite]);
    }

    public void DestroyThisGameObject()
    {
        gameObject.SetActive(false);
    }
}
