using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, as one Unity player does: one run at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as a player runs it: the start program's session on a data folder of its own, the
/// commands the player types and what show prints.
/// </summary>
public sealed class Run : IDisposable
{
    public readonly string Data;
    public readonly Session Session;
    private readonly StringWriter log = new StringWriter();

    /// <param name="culture">The system's language; "" is the invariant culture of LANG=C.</param>
    public Run(string data = null, string culture = "", int width = 720, int height = 1280)
    {
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Data = data ?? Path.Combine(Path.GetTempPath(), "tile-puzzle-tests", Guid.NewGuid().ToString("N"));
        Session = new Session(Data, width, height, 1, log);
    }

    public GameFlowManager GFM => Session.GFM;
    public GameManager GM => Session.GFM.GM;
    public string Log => log.ToString();

    /// <summary>Past the splash to the main menu.</summary>
    public Run ToMenu()
    {
        Session.Wait(3f);
        return this;
    }

    /// <summary>Types the commands, then shows the screen; no script may have thrown.</summary>
    public string Do(params string[] commands)
    {
        foreach (string command in commands)
            Session.Execute(command);
        Assert.Empty(Host.Exceptions);
        return Session.Show();
    }

    /// <summary>Quits, as the end of input does, and starts again on the same data.</summary>
    public Run Restart()
    {
        Dispose();
        return new Run(Data).ToMenu();
    }

    public void Dispose()
    {
        Session.End();
    }

    /// <summary>A first run whose saved progress is then changed, started again.</summary>
    public static Run WithProgress(Action<Save> change)
    {
        var first = new Run().ToMenu();
        Save save = SaveManager.ReturnSaveFile();
        change(save);
        SaveManager.SaveSaveFile(save);
        return first.Restart();
    }

    /// <summary>Classic and moving open, as after twelve stars.</summary>
    public static Run WithAllModes(Action<Save> change = null)
    {
        return WithProgress(save =>
        {
            save.totalYummyMrkvas = 12;
            change?.Invoke(save);
        });
    }

    /// <summary>Opens the first levels of a mode, as winning them in turn does.</summary>
    public static void OpenLevels(List<OneSaveLevel> levels, int count, out int nextLevel)
    {
        for (int i = 0; i < count; i++)
            levels[i].locked = 0;
        nextLevel = count;
    }

    private static readonly string[] directions = { "up", "right", "down", "left" };

    /// <summary>Slides the tiles of the level's solution, where they stand now; walks are left out.</summary>
    public void Solve()
    {
        var steps = new List<(int id, int move)>();
        if (GM.typeOfThisLevel == 2)
            foreach (MovingMovesHistory step in GFM.HM.movingHints[GM.thisLevelID])
                steps.Add((step.id, step.move));
        else
            foreach (MovesHistory step in (GM.typeOfThisLevel == 0 ? GFM.HM.classicHints : GFM.HM.yummyHints)[GM.thisLevelID])
                steps.Add((step.id, step.move));
        foreach ((int id, int move) in steps)
            if (id != 42)
            {
                (int x, int y) = Cell(id);
                Session.Execute("swipe " + x + " " + y + " " + directions[move]);
            }
    }

    /// <summary>Slides as the hand of a hint shows, while it shows.</summary>
    public string FollowTheHand(string shown)
    {
        for (Match hand = Hand(shown); hand.Success; hand = Hand(shown))
            shown = Do("swipe " + hand.Groups[1] + " " + hand.Groups[2] + " " + hand.Groups[3]);
        return shown;
    }

    private static Match Hand(string shown)
    {
        return Regex.Match(shown, "hand: (\\d+),(\\d+) (\\w+)");
    }

    /// <summary>The cell of the tile with that gameId.</summary>
    public (int x, int y) Cell(int gameId)
    {
        for (int x = 0; x < GM.gameTiles.GetLength(0); x++)
            for (int y = 0; y < GM.gameTiles.GetLength(1); y++)
                if (GM.gameTiles[x, y] != null && GM.gameTiles[x, y].GetComponent<Tiles>().gameId == gameId)
                    return (x, y);
        throw new ArgumentException("no tile " + gameId);
    }

    public Tiles TileAt(int x, int y)
    {
        return GM.gameTiles[x, y].GetComponent<Tiles>();
    }

    /// <summary>The board lines of show.</summary>
    public static string Board(string shown)
    {
        return Regex.Match(shown, "board:\n(.*\n)*?     x0.*\n").Value;
    }
}
