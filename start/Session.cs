/*
 * Drives one headless run of the game from text commands and reports what the player would see.
 * The constructor resets the shared static Host, clears the static level lists, then builds and
 * loads the scene, so it must run before Execute or Show. Execute splits a command line and hands
 * it to Touch, TapLevel or Swipe, or sends Host messages directly. Input commands then run one
 * second of frames. Touch, TapLevel and Show rely on Front and Visible to decide which buttons and
 * labels count as on screen. Show turns menus, buttons, labels, level rows and the board into
 * plain text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using TMPro;
using UnityEngine;

/// <summary>
/// One run of the game: loads the built scene and runs its frames, taking the player's commands
/// (tap, swipe, hold, release, key, background, foreground, wait, show, quit).
/// </summary>
public class Session
{
    /// <summary>
    /// Built once in the constructor; its buttons, slidingPanels, board and cell size are what
    /// Touch, Swipe and Show look up.
    /// </summary>
    public readonly Scene Scene;
    private readonly TextWriter output;

    /// <summary>
    /// Host is reset and given its screen size and seed before Scene.Build and Host.LoadScene run,
    /// so the scene is built and loaded against these fresh settings.
    /// </summary>
    public Session(string dataFolder, int screenWidth, int screenHeight, int seed, TextWriter output)
    {
        this.output = output;
        Host.Reset(AppContext.BaseDirectory, dataFolder);
        Host.LogOutput = output;
        Host.SetScreenSize(screenWidth, screenHeight);
        Host.Seed(seed);
        // The levels lists are static and filled at each start, as in a new run of the program.
        LevelManager.classicLevelsList.Clear();
        LevelManager.yummyLevelsList.Clear();
        LevelManager.movingLevelsList.Clear();
        Scene = Scene.Build();
        Host.LoadScene();
    }

    public GameFlowManager GFM => Scene.GFM;

    /// <summary>
    /// Only reads Host's quit flag; Session never clears it.
    /// </summary>
    public bool Ended => Host.QuitRequested;

    public void Wait(float seconds)
    {
        Host.RunSeconds(seconds);
    }

    /// <summary>The end of the program: PlayerPrefs are written.</summary>
    public void End()
    {
        Host.Shutdown();
    }

    /// <summary>Runs one command; an input command is followed by one second of frames.</summary>
    public void Execute(string line)
    {
        // Empty entries are dropped, so extra spaces are ignored. A blank line returns before any
        // frames run.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "tap":
                // Only the exact three-word form "tap level 12" goes to TapLevel(12). "tap Play
                // Again" joins the words after the verb into the button name "Play Again".
                if (words.Length == 3 && words[1] == "level")
                    TapLevel(int.Parse(words[2], CultureInfo.InvariantCulture));
                else
                    Touch(words, true, item => item.SimulateTap());
                break;
            case "hold":
                Touch(words, false, item => item.SimulateDown());
                break;
            case "release":
                Touch(words, false, item => item.SimulateUp());
                break;
            case "swipe":
                // Expects x, y and a direction word; a direction other than up, down, left or
                // right gives a zero drag.
                Swipe(int.Parse(words[1], CultureInfo.InvariantCulture), int.Parse(words[2], CultureInfo.InvariantCulture), words[3]);
                break;
            // Only "key escape" matches here; any other key command falls to default and is
            // reported as unknown.
            case "key" when words.Length == 2 && words[1] == "escape":
                Input.PressKey(KeyCode.Escape);
                break;
            case "background":
                // Pause is sent before focus loss when going to the background; foreground sends
                // them in the reverse order.
                Host.SendToAll("OnApplicationPause", true);
                Host.SendToAll("OnApplicationFocus", false);
                break;
            case "foreground":
                Host.SendToAll("OnApplicationPause", false);
                Host.SendToAll("OnApplicationFocus", true);
                break;
            // wait, show, quit and unknown commands return early and skip the extra second; the
            // input cases break out of the switch to reach it.
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "show":
                output.Write(Show());
                return;
            case "quit":
                Application.Quit();
                return;
            default:
                output.WriteLine("unknown command: " + line);
                return;
        }
        Wait(1f);
    }

    // ---------------------------------------------------------------- input

    /// <summary>
    /// What stands in front: an open dialog or panel takes the touches meant for what lies behind it.
    /// </summary>
    private Transform Front()
    {
        UIManager UIM = GFM.UIM;
        // The first of quitScreen, pauseGame and gameWon that is on screen wins; the lock panels
        // are checked only after these three, and null means nothing is in front.
        foreach (Transform panel in new[] { UIM.quitScreen, UIM.pauseGame, UIM.gameWon })
            if (OnScreen(panel))
                return panel;
        if (UIM.classicLockPanel.activeInHierarchy)
            return UIM.classicLockPanel.transform;
        if (UIM.movingLockPanel.activeInHierarchy)
            return UIM.movingLockPanel.transform;
        return null;
    }

    private bool Blocked()
    {
        // Any one of the three active blockers is enough to refuse a tap.
        return GFM.UIM.overlyOverlayingImage.gameObject.activeInHierarchy || GFM.UIM.buttonsBlocker.activeInHierarchy
            || GFM.GM.panelBlockingButtons.activeInHierarchy;
    }

    /// <summary>A tap does nothing while a blocker is up; a hold or release is not blocked.</summary>
    private void Touch(string[] words, bool tap, Func<tk2dUIItem, bool> touch)
    {
        string name = string.Join(" ", words, 1, words.Length - 1);
        Transform front = Front();
        tk2dUIItem found = null;
        // Buttons are searched in Scene.buttons order, so when two visible buttons share a name
        // the earlier one is used.
        foreach (tk2dUIItem item in Scene.buttons)
            if (item.name == name && Visible(item.transform, front))
            {
                found = item;
                break;
            }
        if (found == null)
            output.WriteLine("no button " + name + " on screen");
        else if (tap && Blocked())
            output.WriteLine("the screen takes no touch now");
        else if (!touch(found))
            output.WriteLine(name + " does nothing");
    }

    private void TapLevel(int number)
    {
        // Menus 1 to 3 hold the level lists, searched only while no panel is in front. The first
        // button with a matching id ends the search, whether or not the tap took effect.
        for (int menu = 1; menu <= 3; menu++)
            if (GFM.UIM.menuObjects[menu].activeInHierarchy && Front() == null)
                foreach (LevelSelectionButton button in GFM.UIM.menuObjects[menu].GetComponentInChildren<tk2dUIScrollableArea>().GetComponentsInChildren<LevelSelectionButton>())
                    if (button.id == number)
                    {
                        if (!button.GetComponent<tk2dUIItem>().SimulateTap())
                            output.WriteLine("level " + number + " is locked");
                        return;
                    }
        output.WriteLine("no level " + number + " on screen");
    }

    /// <summary>Presses on the tile at cell (x, y) and drags one cell that way, in screen pixels.</summary>
    private void Swipe(int x, int y, string direction)
    {
        // For example, "swipe 2 3 up" gives dx 0 and dy 1. It presses at board point (2·CellWidth,
        // 3·CellHeight) and releases at (2·CellWidth, 4·CellHeight), each mapped through the board
        // transform and the main camera to screen pixels.
        int dx = direction == "right" ? 1 : direction == "left" ? -1 : 0;
        int dy = direction == "up" ? 1 : direction == "down" ? -1 : 0;
        Camera camera = Camera.main;
        Vector3 from = camera.WorldToScreenPoint(Scene.board.TransformPoint(new Vector3(x * Scene.CellWidth, y * Scene.CellHeight)));
        Vector3 to = camera.WorldToScreenPoint(Scene.board.TransformPoint(new Vector3((x + dx) * Scene.CellWidth, (y + dy) * Scene.CellHeight)));
        // Press and release each get their own frame, so the game sees the button down at the
        // start point before it sees it up at the end point.
        Input.SetMouseButton(true, from);
        Host.RunFrame();
        Input.SetMouseButton(false, to);
        Host.RunFrame();
    }

    // ---------------------------------------------------------------- what the player sees

    private static bool OnScreen(Transform panel)
    {
        // Panels are hidden by sliding them away, so one counts as shown only when it is active
        // and sits exactly at local zero.
        return panel.gameObject.activeInHierarchy && panel.localPosition == Vector3.zero;
    }

    private static bool Under(Transform t, Transform ancestor)
    {
        // The walk starts at t itself, so a transform counts as under itself.
        for (; t != null; t = t.parent)
            if (t == ancestor)
                return true;
        return false;
    }

    /// <summary>Active, not on a panel that has slid off the screen, and not behind the panel in front.</summary>
    private bool Visible(Transform t, Transform front)
    {
        if (!t.gameObject.activeInHierarchy || (front != null && !Under(t, front)))
            return false;
        foreach (Transform panel in Scene.slidingPanels)
            if (Under(t, panel) && !OnScreen(panel))
                return false;
        return true;
    }

    public string Show()
    {
        var text = new StringBuilder();
        UIManager UIM = GFM.UIM;
        // The header gives game time to one decimal, e.g. "== 12.3 s ==".
        text.AppendLine("== " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s ==");
        if (Scene.splash.activeInHierarchy)
        {
            text.AppendLine("screen: Splash");
            return text.ToString();
        }

        var screens = new List<string>();
        foreach (GameObject menu in UIM.menuObjects)
            if (menu.activeInHierarchy)
                screens.Add(menu.name);
        if (UIM.gameUI.activeInHierarchy)
            screens.Add(UIM.gameUI.name);
        foreach (GameObject panel in new[] { UIM.classicLockPanel, UIM.movingLockPanel })
            if (panel.activeInHierarchy)
                screens.Add(panel.name);
        foreach (Transform panel in new[] { UIM.gameWon, UIM.pauseGame, UIM.quitScreen })
            if (OnScreen(panel))
                screens.Add(panel.name);
        text.AppendLine("screen: " + string.Join(", ", screens));

        Transform front = Front();
        var buttons = new List<string>();
        foreach (tk2dUIItem item in Scene.buttons)
            if (item.GetComponent<LevelSelectionButton>() == null && Visible(item.transform, front))
                buttons.Add(item.name + (item.GetComponent<BoxCollider>().enabled ? "" : " (grey)"));
        text.AppendLine("buttons: " + string.Join(", ", buttons));

        foreach (GameObject go in Host.Objects)
        {
            TextMeshPro label = go.GetComponent<TextMeshPro>();
            // Labels with empty text, or whose parent is a level button, are skipped. Line breaks
            // are shown as " / " to keep each label on one line.
            if (label != null && label.text != string.Empty && go.transform.parent.GetComponent<LevelSelectionButton>() == null && Visible(go.transform, front))
                text.AppendLine("  " + go.name + ": " + label.text.Replace("\n", " / "));
        }

        // menuObjects[4] is the sound menu. OnOff reports "on" only when a button shows the first
        // sprite of musicOnOffSprites.
        if (UIM.menuObjects[4].activeInHierarchy)
            text.AppendLine("sound: all " + OnOff(UIM.musicButtons[0]) + ", music " + OnOff(UIM.musicButtons[1]) + ", sounds " + OnOff(UIM.musicButtons[2]));
        for (int menu = 1; menu <= 3; menu++)
            if (UIM.menuObjects[menu].activeInHierarchy)
                AppendLevels(text, UIM.menuObjects[menu]);
        if (UIM.gameUI.activeInHierarchy)
            AppendGame(text);
        return text.ToString();
    }

    private string OnOff(tk2dSprite button)
    {
        return button.spriteId == GFM.UIM.musicOnOffSprites[0] ? "on" : "off";
    }

    /// <summary>The rows the list is scrolled to: number, a * a star, L when locked.</summary>
    private static void AppendLevels(StringBuilder text, GameObject menu)
    {
        tk2dUIScrollableArea area = menu.GetComponentInChildren<tk2dUIScrollableArea>();
        // The scroll value is scaled to a row number. Rows whose startingIndex falls in
        // (firstRow·4, (firstRow+5)·4] are listed, so Value 0 gives indices 1 to 20 and Value 0.5
        // gives 121 to 140.
        int firstRow = Mathf.RoundToInt(area.Value * 60f);
        var levels = new List<string>();
        foreach (Row row in area.GetComponentsInChildren<Row>())
            if (row.startingIndex > firstRow * 4 && row.startingIndex <= (firstRow + 5) * 4)
                foreach (LevelSelectionButton button in row.fourButtonsInRow)
                    levels.Add(button.levelName.text + new string('*', button.locked ? 0 : button.numberOfMrkvas) + (button.locked ? "L" : ""));
        text.AppendLine("levels: " + string.Join(" ", levels));
    }

    /// <summary>The board, top row first: kind (S start, E end, I straight, L corner, B block),
    /// rotation, then * a present, ? a hint, # fixed; and the character's cell.</summary>
    private void AppendGame(StringBuilder text)
    {
        GameManager GM = GFM.GM;
        int stars = 0;
        foreach (GameObject star in GFM.UIM.topMrkvas)
            if (star.activeInHierarchy && star.transform.localScale.x > 0.5f)
                stars++;
        text.AppendLine("stars on top: " + stars);
        if (OnScreen(GFM.UIM.gameWon))
        {
            int won = 0;
            foreach (CompleteMrkva star in GFM.UIM.wonMrkvas)
                if (star.gameObject.activeInHierarchy)
                    won++;
            text.AppendLine("stars won: " + won);
        }
        // Without a board only the star lines are written.
        if (GM.gameTiles == null)
            return;
        // The first dimension is used for both axes, so the board is read as square. Rows run from
        // y = size−1 down to 0 and each cell is padded to five characters.
        int size = GM.gameTiles.GetLength(0);
        text.AppendLine("board:");
        for (int y = size - 1; y >= 0; y--)
        {
            var row = new StringBuilder("  y" + y + " ");
            for (int x = 0; x < size; x++)
                row.Append(Cell(GM.gameTiles[x, y]).PadRight(5));
            text.AppendLine(row.ToString().TrimEnd());
        }
        var columns = new StringBuilder("     ");
        for (int x = 0; x < size; x++)
            columns.Append(("x" + x).PadRight(5));
        text.AppendLine(columns.ToString().TrimEnd());

        if (GM.hand.activeInHierarchy)
        {
            Vector3 hand = Scene.board.InverseTransformPoint(GM.hand.transform.position);
            string[] directions = { "up", "left", "down", "right" };
            // The z angle is rounded to quarter turns and wrapped by % 4, so 90 gives left, 270
            // gives right, and 359.9 rounds to 4 and wraps to 0, giving up.
            int turn = Mathf.RoundToInt(GM.hand.transform.rotation.eulerAngles.z / 90f) % 4;
            text.AppendLine("hand: " + Mathf.RoundToInt(hand.x / Scene.CellWidth) + "," + Mathf.RoundToInt(hand.y / Scene.CellHeight) + " " + directions[turn]);
        }
        Transform bunny = GM.bunny.transform;
        // The character is reported only while its x scale is not zero. Its local position is
        // divided by the cell size and rounded to a cell.
        if (bunny.localScale.x != 0f)
            text.AppendLine("character: " + Mathf.RoundToInt(bunny.localPosition.x / Scene.CellWidth) + "," + Mathf.RoundToInt(bunny.localPosition.y / Scene.CellHeight));
    }

    private static string Cell(GameObject tile)
    {
        if (tile == null)
            return ".";
        Tiles t = tile.GetComponent<Tiles>();
        string kinds = "?BSEIL";
        // The id indexes "?BSEIL", so id 5 is L and id 1 is B, and the rotation number follows. A
        // movable corner with rotation 2 and an active present prints "L2*", and a hint or a fixed
        // tile adds ? or #.
        string cell = kinds[t.id].ToString() + t.rotation;
        if (t.mrkvaObj != null && t.mrkvaObj.activeSelf)
            cell += "*";
        if (t.hint)
            cell += "?";
        if (!t.movable)
            cell += "#";
        return cell;
    }
}
