/*
 * Plays levels through scripted taps, swipes and waits on a Run, then checks substrings of the
 * screen text that each Do call returns, the log and the save file. Each test builds its own Run.
 * Some tests start from the menu with a fresh save, and others first adjust the save in a callback
 * that sets hint counts or timers or opens levels. Boards before and after an action are compared
 * through Run.Board on two returned texts. The quit test ends one Run and continues from its
 * stored state in a second Run made by Restart.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules of a level: the path, the stars, swipes under the pause panel, the idle bubble, the hints and their timer.</summary>
public class BoardRules
{
    /// <summary>
    /// Classic level 1, solved: S(3,2) → corner (2,2) → corner (2,3) → corner (1,3) → straight (1,2)
    /// → end (1,1).
    /// </summary>
    [Fact]
    public void PathFinderJoinsOnlyTilesWhoseExitsFaceEachOther()
    {
        using var run = Run.WithAllModes();
        run.Do("tap ShowClassicLevels", "tap level 1");
        GameManager GM = run.GM;
        // The fresh level has no path. After Solve and six seconds PathFinder reports one, and
        // pathCount 6 matches the six tiles listed in the summary.
        Assert.False(GM.PathFinder());
        run.Solve();
        run.Do("wait 6");
        Assert.True(GM.PathFinder());
        Assert.Equal(6, GM.pathCount);

        // The straight tile at (1,2) completes the path at rotations 0 and 2, while each corner
        // and end checked here fits at one rotation only.
        AssertJoinsOnlyAt(run, run.TileAt(1, 2), 0, 2);
        AssertJoinsOnlyAt(run, run.TileAt(2, 2), 3);
        AssertJoinsOnlyAt(run, run.TileAt(1, 1), 2);
        AssertJoinsOnlyAt(run, run.TileAt(3, 2), 3);

        // Emptying one cell of the solved path must make PathFinder give false rather than fail on
        // the null.
        GM.gameTiles[1, 2] = null;
        Assert.False(GM.PathFinder());
    }

    private static void AssertJoinsOnlyAt(Run run, Tiles tile, params int[] joining)
    {
        // The rotation is saved so the board is left solved after trying all four. DetermineExits
        // is called after every rotation change so the exits match the rotation that PathFinder is
        // tested with.
        int kept = tile.rotation;
        for (int rotation = 0; rotation < 4; rotation++)
        {
            tile.rotation = rotation;
            tile.DetermineExits();
            // A path is expected exactly when the current rotation is one of the listed ones.
            Assert.Equal(System.Array.IndexOf(joining, rotation) >= 0, run.GM.PathFinder());
        }
        tile.rotation = kept;
        tile.DetermineExits();
    }

    /// <summary>Classic level 1 gives three stars within 1 move and two within 3; the save keeps
    /// the best moves with their stars.</summary>
    [Fact]
    public void ClassicStarsFollowTheMoveTargetsAndTheSaveKeepsTheBest()
    {
        using var run = Run.WithAllModes();
        run.Do("tap ShowClassicLevels", "tap level 1");
        OneSaveLevel saved = SaveManager.ReturnSaveFile().classicLevelsSave[0];

        // Four swipes that cancel out still count as moves, so Solve's one move brings the total
        // to 5. Trace: 4+1 = 5 moves gives 1 star, 2+1 = 3 gives 2, and Solve alone gives 1 move
        // and 3 stars.
        Assert.Contains("stars on top: 1", run.Do("swipe 2 1 right", "swipe 3 1 left", "swipe 2 1 right", "swipe 3 1 left", "wait 3"));
        run.Solve();
        Assert.Contains("stars won: 1", run.Do("wait 6"));
        // This record was read before play, and it still shows each later win, so wins update the
        // save's level entry in place.
        Assert.Equal((1, 5), (saved.mrkvas, saved.moves));

        run.Do("tap GameRestart", "wait 2", "swipe 2 1 right", "swipe 3 1 left");
        run.Solve();
        Assert.Contains("stars won: 2", run.Do("wait 6"));
        Assert.Equal((2, 3), (saved.mrkvas, saved.moves));

        run.Do("tap GameRestart", "wait 2");
        run.Solve();
        Assert.Contains("stars won: 3", run.Do("wait 6"));
        run.Do("tap GameRestart", "wait 2", "swipe 2 1 right", "swipe 3 1 left");
        run.Solve();
        // A worse run after a three-star win shows 2 collected stars but leaves the record at (3,
        // 1).
        string won = run.Do("wait 6");
        Assert.Contains("TargetBestText: Collected stars: 2", won);
        Assert.Equal((3, 1), (saved.mrkvas, saved.moves));
        // The total counts only the best stars per level: 3, not the 1+2+3+2 = 8 stars won over
        // the four runs.
        Assert.Equal(3, SaveManager.ReturnSaveFile().totalClassicMrkvas);
        Assert.Contains("BestMoves: 1", run.Do("tap GameRestart", "wait 2"));
    }

    [Fact]
    public void ASwipeUnderThePausePanelMovesNothingAndResumeStillWorks()
    {
        using var run = new Run().ToMenu();
        // The pause panel is open while the swipe below happens.
        string paused = run.Do("tap ShowYummyLevels", "tap level 1", "wait 2", "tap GamePause");
        string resumed = run.Do("swipe 1 0 up", "tap PauseUnpause");
        Assert.Contains("screen: GameUI\n", resumed);
        // Equal boards mean the swipe under the pause panel turned no tile, and resuming still
        // returns to GameUI.
        Assert.Equal(Run.Board(paused), Run.Board(resumed));
    }

    /// <summary>After 15 s idle the character's bubble swells past its size and settles at it.</summary>
    [Fact]
    public void AnIdleCharactersBubblePopsOutThenSettles()
    {
        using var run = new Run().ToMenu();
        // Fourteen seconds pass first, then 240 frames of 1/60 s cover the next four seconds,
        // which takes the run past the 15-second idle mark.
        run.Do("tap ShowYummyLevels", "tap level 1", "wait 14");
        Transform bubble = run.GM.bunny.GetComponent<Bunny>().bunnyText;
        float largest = 0f;
        for (int frame = 0; frame < 240; frame++)
        {
            run.Session.Wait(Host.FrameTime);
            largest = System.Math.Max(largest, bubble.localScale.x);
        }
        Assert.True(largest > 2f, "largest " + largest);
        // Assert.Equal uses exact Equals here, so the scale must end at exactly one, not just near
        // it.
        Assert.Equal(Vector3.one, bubble.localScale);
    }

    [Fact]
    public void HintOnLevelOneShowsTheHandWithoutUsingAHint()
    {
        using var run = new Run().ToMenu();
        run.Do("tap ShowYummyLevels", "tap level 1");
        string hinted = run.Do("tap GameHint");
        // The count stays 5/5 after the tap, because on level 1 the hint only shows the hand.
        Assert.Contains("HintText: Hint (5/5)", hinted);
        Assert.Contains("hand: 1,0 up", hinted);
    }

    [Fact]
    public void AWrongMoveDuringAHintIsTakenBack()
    {
        // The callback opens the yummy levels up to level 2, so level 2 can be tapped.
        using var run = Run.WithProgress(save => Run.OpenLevels(save.yummyLevelsSave, 2, out save.nextStarLevel));
        run.Do("tap ShowYummyLevels", "tap level 2");
        string before = run.Do("tap GameHint", "wait 2");
        string after = run.Do("swipe 2 2 left");
        // A swipe the hand does not point to is taken back: the board matches the one before it,
        // and the hand still points at 0,2 right.
        Assert.Equal(Run.Board(before), Run.Board(after));
        Assert.Contains("hand: 0,2 right", after);
    }

    [Fact]
    public void WithNoHintsLeftTheHintButtonIsGreyAndDoesNothing()
    {
        using var run = Run.WithProgress(save =>
        {
            save.numberOfHints = 0;
            Run.OpenLevels(save.yummyLevelsSave, 2, out save.nextStarLevel);
        });
        Assert.Contains("GameHint (grey)", run.Do("tap ShowYummyLevels", "tap level 2"));
        Assert.DoesNotContain("hand:", run.Do("tap GameHint"));
        // The tap is logged as doing nothing, and no hand appears on screen.
        Assert.Contains("GameHint does nothing", run.Log);
    }

    [Fact]
    public void AMovingLevelsHintWalksTheCharacterBeforeLeadingTheMoves()
    {
        using var run = Run.WithAllModes(save => Run.OpenLevels(save.movingLevelsSave, 4, out save.nextMovingLevel));
        run.Do("tap ShowMovingLevels", "tap level 4");
        string shown = run.Do("tap GameHint", "wait 8");
        // After eight seconds the character stands at 1,0, and only then does FollowTheHand play
        // the moves the hand shows.
        Assert.Contains("character: 1,0", shown);
        run.FollowTheHand(shown);
        Assert.Contains("WonHeader: Level 4 completed", run.Do("wait 12"));
    }

    [Fact]
    public void TheHintTimerCountsDownAndAddsAHint()
    {
        using var run = Run.WithProgress(save =>
        {
            save.numberOfHints = 4;
            save.hintsTimer = 290;
        });
        // With 290 already on the timer, waiting ten seconds adds the fifth hint. At 5/5 the timer
        // text is no longer shown.
        Assert.Contains("NextHintTimer: Next hint in 0:0", run.Do("tap ShowYummyLevels", "tap level 1"));
        string added = run.Do("wait 10");
        Assert.Contains("HintText: Hint (5/5)", added);
        Assert.DoesNotContain("NextHintTimer", added);
        Assert.Equal(5, SaveManager.ReturnSaveFile().numberOfHints);
    }

    [Fact]
    public void TheHintTimerGoesOnAfterQuittingAndStartingAgain()
    {
        var run = Run.WithProgress(save => save.numberOfHints = 4);
        // A hundred seconds of hint time pass before quitting through the menu.
        run.Do("wait 100", "tap ShowQuit", "tap QuitQuit");
        using var next = run.Restart();
        // More than 100 seconds on the new run's timer shows the time was kept across the quit and
        // restart.
        Assert.True(next.GFM.HM.timeFromStart > 100);
    }

    [Fact]
    public void TheTenthLevelGivesAHintTheFirstTimeOnly()
    {
        using var run = Run.WithAllModes(save =>
        {
            save.numberOfHints = 3;
            Run.OpenLevels(save.yummyLevelsSave, 10, out save.nextStarLevel);
        });
        // This string appears on the board only on a first visit to level 10.
        Assert.Contains("E2?#", run.Do("tap ShowYummyLevels", "tap level 10"));
        run.Solve();
        run.Do("wait 8");
        // The starting 3 hints plus the one from level 10 make 4, and the save records one
        // collected.
        Assert.Equal(4, run.GFM.HM.currentHintCount);
        Assert.Equal(1, SaveManager.ReturnSaveFile().yummyHintsCollected);
        // A restart shows no '?' on the board, so the hint is given only the first time.
        Assert.DoesNotContain("?", Run.Board(run.Do("tap GameRestart", "wait 2")));
    }
}
