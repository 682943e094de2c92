/*
 * Draws one level button from its id, lock flag and mrkvas count: a two-digit label, a locked or
 * unlocked sprite, font and collider, up to three filled markers, and a separate sprite for each
 * id divisible by ten. Callers set the fields through SetParameters or directly and then call
 * RefreshButton, which also runs on Start.
 */
using UnityEngine;
using TMPro;

public class LevelSelectionButton : MonoBehaviour {

   public int id;
   public int mode; // classic=0, yummy=1, moving=2
   public int numberOfMrkvas;
   public bool locked;

    public BoxCollider col;

    public GameObject mrkvas;
    public GameObject lockSprite;

    public TextMeshPro levelName;

    public tk2dSprite buttonSprite;
    public tk2dSprite[] eachMrkva;

    public Material unlockedFont;
    public Material lockedFont;

    /// <summary>
    /// Sprite ids passed to tk2dSprite.SetSprite for the button background and, below, for the
    /// markers.
    /// </summary>
    private int lockedLevel = 81;
    private int unlockedLevel = 80;
    private int specialLevel = 82;
    private int specialUnlockedLevel = 36;

    private int activeMrkva = 39;
    private int inactiveMrkva = 83;

    void Start()
    {
        RefreshButton();
    }

    public void RefreshButton()
    {
        // Capped at 3 because eachMrkva is indexed up to this count; a zero or negative count
        // leaves every marker inactive.
        if (numberOfMrkvas > 3)
            numberOfMrkvas = 3;

        // The "00" format pads to two digits, so 7 shows as 07 and 123 stays 123.
        levelName.text = id.ToString("00");      

        if (locked)
        {
            buttonSprite.SetSprite(lockedLevel);
            levelName.fontSharedMaterial = lockedFont;
            mrkvas.SetActive(false);
            lockSprite.SetActive(true);
            // With the collider off, a locked button gets no collider hits and so cannot be
            // pressed.
            col.enabled = false;
        }
        else
        {
            buttonSprite.SetSprite(unlockedLevel);
            levelName.fontSharedMaterial = unlockedFont;
            mrkvas.SetActive(true);
            lockSprite.SetActive(false);
            col.enabled = true;
        }

        // Reset all markers
        for (int i = 0; i < 3; i++)
        {
            eachMrkva[i].SetSprite(inactiveMrkva);
        }

        // Mark collected markers
        for (int i = 0; i < numberOfMrkvas; i++)
        {
            eachMrkva[i].SetSprite(activeMrkva);
        }

        // Runs last, so for special ids its sprite replaces the one chosen above.
        CheckIfSpecial();
    }

    /// <summary>
    /// Only stores the values; nothing is redrawn until RefreshButton runs.
    /// </summary>
    public void SetParameters(int numberOfMrkvas, int mode, bool locked)
    {
        this.numberOfMrkvas = numberOfMrkvas;
        this.mode = mode;
        this.locked = locked;
    }

    private void CheckIfSpecial()
    {
        // Ids 10, 20, 30 and so on, and also 0, get the special sprites.
        if (id % 10 == 0)
        {
            if (!locked)
                buttonSprite.SetSprite(specialUnlockedLevel);
            else
                buttonSprite.SetSprite(specialLevel);
        }
    }
}
