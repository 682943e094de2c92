/*
 * Checks single rules of the menus and saved progress, either by setting fields on the live
 * managers of a started run and calling one method, or by parsing level strings directly. The lock
 * tests set totals, thresholds and the last win's stars before CheckLockAndBadge, then read the
 * panels, the unlock flags and the next level. Other tests go through Do commands or PlayerPrefs
 * to check the sound toggles, the language codes, the rows of level buttons and the escape key.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules of the menus and the saved progress: locks, level lists, level strings,
/// settings and the back key.</summary>
public class ProgressRules
{
    /// <summary>
    /// Below the threshold the mode stays locked and the lock shows total / required; at or above
    /// it, it unlocks. The unlock is flagged only in the row with three stars just won and no level
    /// opened yet, and the next level is raised to at least 1 whenever the mode is unlocked.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, 0, true, false, 0)]
    [InlineData(2, 3, 0, 0, true, false, 0)]
    [InlineData(3, 3, 3, 0, true, true, 1)]
    [InlineData(3, 3, 0, 0, false, false, 1)]
    [InlineData(4, 3, 3, 1, false, false, 1)]
    public void ClassicModeUnlocksAtItsStarThreshold(int total, int required, int lastWon, int next, bool locked, bool unlockNow, int nextAfter)
    {
        using var run = new Run().ToMenu();
        ClassicLevelManager CLM = run.GFM.CLM;
        CLM.totalMrkvas = total;
        CLM.requiredMrkvas = required;
        CLM.nextClassicLevel = next;
        run.GM.collectedStars = lastWon;
        CLM.CheckLockAndBadge();
        Assert.Equal(locked, CLM.lockPanel.activeSelf);
        Assert.Equal(!locked, CLM.unlockPanel.activeSelf);
        Assert.Equal(unlockNow, run.GFM.unlockClassicMode);
        Assert.Equal(nextAfter, CLM.nextClassicLevel);
        if (locked)
            Assert.Equal(total + " / " + required, CLM.mrkvasOnLock.text);
    }

    /// <summary>
    /// Total 7 with 3 just won means this win crossed the threshold of 6, since 7 - 3 = 4 is below
    /// it; the unlock is flagged and next set to 1, though the lock panel is still active.
    /// </summary>
    [Fact]
    public void MovingModeUnlocksWhenAWinCrossesItsThreshold()
    {
        using var run = new Run().ToMenu();
        MovingLevelManager MLM = run.GFM.MLM;
        MLM.totalMrkvas = 7;
        MLM.requiredMrkvas = 6;
        run.GM.collectedStars = 3;
        MLM.CheckLockAndBadge();
        Assert.True(MLM.lockPanel.activeSelf);
        Assert.True(run.GFM.unlockMovingMode);
        Assert.Equal(1, MLM.nextMovingLevel);
    }

    /// <summary>
    /// The asserts pin the fields each constructor reads from its string: size, start time and
    /// tiles for each mode, the move limits for classic and moving, and a mrkva flag on yummy
    /// tiles.
    /// </summary>
    [Fact]
    public void LevelStringsOfEachModeAreRead()
    {
        var classic = new OneClassicLevel("04030506231410501");
        Assert.Equal((4, 3, 5, 6), (classic.size, classic.movesForThreeMrkvas, classic.movesForTwoMrkvas, classic.timeToStart));
        Assert.Equal(3, classic.tiles.Count);
        Assert.Equal((2, 3, true), (classic.tiles[0].id, classic.tiles[0].rotation, classic.tiles[0].movable));
        Assert.Equal((4, 1, false), (classic.tiles[1].id, classic.tiles[1].rotation, classic.tiles[1].movable));

        var moving = new OneMovingLevel("25121406120511");
        Assert.Equal((5, 12, 14, 6), (moving.size, moving.movesForThreeMrkvas, moving.movesForTwoMrkvas, moving.timeToStart));
        Assert.Equal((1, 2, false), (moving.tiles[0].id, moving.tiles[0].rotation, moving.tiles[0].movable));
        Assert.Equal((5, 1, true), (moving.tiles[1].id, moving.tiles[1].rotation, moving.tiles[1].movable));

        var yummy = new OneYummyLevel("1400022400201411511");
        Assert.Equal((4, 0), (yummy.size, yummy.timeToStart));
        Assert.Equal(new[] { true, false, true }, yummy.tiles.ConvertAll(t => t.mrkva));
        Assert.Equal((5, 1, true), (yummy.tiles[2].id, yummy.tiles[2].rotation, yummy.tiles[2].movable));
    }

    /// <summary>
    /// Row 2 starts at level 9 and level 10 is the last one unlocked, so buttons 9 and 10 get
    /// enabled colliders, 11 and 12 show locks, and names are padded to two digits.
    /// </summary>
    [Fact]
    public void RowsLockTheirButtonsByLevelNumber()
    {
        using var run = new Run().ToMenu();
        Row row = run.GFM.YLM.soManyRows[2];
        row.fourButtonsInRow[1].numberOfMrkvas = 5;
        row.startingIndex = 9;
        row.lastUnlockedLevel = 10;
        row.Refresh();

        LevelSelectionButton[] buttons = row.fourButtonsInRow;
        Assert.Equal(new[] { "09", "10", "11", "12" }, System.Array.ConvertAll(buttons, b => b.levelName.text));
        Assert.Equal(new[] { true, true, false, false }, System.Array.ConvertAll(buttons, b => b.col.enabled));
        Assert.Equal(new[] { false, false, true, true }, System.Array.ConvertAll(buttons, b => b.lockSprite.activeSelf));
        // The preset five stars on button 10 are brought down to three.
        Assert.Equal(3, buttons[1].numberOfMrkvas);
        Assert.Equal(36, buttons[1].buttonSprite.spriteId);
        Assert.Equal(80, buttons[0].buttonSprite.spriteId);
        Assert.Equal(81, buttons[2].buttonSprite.spriteId);
    }

    [Fact]
    public void AMissingLevelsFileStopsTheStartOnTheSplash()
    {
        // The first run creates the data folder; once it is disposed, the levels file is deleted
        // so the next start on that folder fails.
        var run = new Run().ToMenu();
        run.Dispose();
        File.Delete(Path.Combine(run.Data, "localFiles", "BunLevels.dat"));
        using var next = new Run(run.Data);
        // Session.Wait is called directly because Do would fail on the expected exception.
        next.Session.Wait(3f);
        Assert.Equal("FILE CONTAINING LEVELS IS MISSING!", Assert.Single(Host.Exceptions).Message);
        Assert.Contains("screen: Splash", next.Session.Show());
    }

    [Fact]
    public void SoundTogglesTurnEachOtherOnAndOff()
    {
        using var run = new Run().ToMenu();
        run.Do("tap ShowSettings");
        // All off turns music and sounds off, either one turned on turns all back on, and turning
        // off the last one that is on turns all off.
        Assert.Contains("sound: all off, music off, sounds off", run.Do("tap GameAllSounds"));
        Assert.True(run.GFM.AM.soundSource1.mute);
        Assert.Contains("sound: all on, music on, sounds off", run.Do("tap MusicTrigger"));
        Assert.Contains("sound: all on, music on, sounds on", run.Do("tap SoundsTrigger"));
        Assert.False(run.GFM.AM.soundSource1.mute);
        Assert.Contains("sound: all on, music off, sounds on", run.Do("tap MusicTrigger"));
        Assert.Contains("sound: all off, music off, sounds off", run.Do("tap SoundsTrigger"));
        Assert.Contains("sound: all on, music on, sounds on", run.Do("tap GameAllSounds"));
        Assert.False(run.GFM.AM.musicSource.mute);
    }

    [Fact]
    public void LanguageCodesChooseTheirLanguageAndAreSaved()
    {
        using var run = new Run().ToMenu();
        string[] yummy = { "Yummy", "Lecker", "Delicioso", "Gourmand", "Goloso", "Gostoso" };
        // Codes 1 to 6 each pick a language and are stored under "language"; code 9 is stored as
        // given and shows the same text as code 6.
        for (int code = 1; code <= 6; code++)
        {
            run.GFM.LcM.ChangeLanguageTo(code);
            Assert.Equal(yummy[code - 1], run.GFM.LcM.UI_YummyMode.text);
            Assert.Equal(code, PlayerPrefs.GetInt("language"));
        }
        run.GFM.LcM.ChangeLanguageTo(9);
        Assert.Equal("Gostoso", run.GFM.LcM.UI_YummyMode.text);
        Assert.Equal(9, PlayerPrefs.GetInt("language"));
    }

    [Fact]
    public void EscapeGoesBackOneStepFromEachScreenButNotDuringTheWinWalk()
    {
        using var run = new Run().ToMenu();
        Assert.Contains("screen: MainMenu\n", run.Do("tap ShowSettings", "key escape"));
        Assert.Contains("screen: YummyMenu", run.Do("tap ShowYummyLevels", "tap level 1", "key escape"));
        // Escape from a level goes back to the yummy list, so tapping level 1 there reopens it.
        Assert.Contains("screen: GameUI, PauseGame", run.Do("tap level 1", "tap GamePause"));
        Assert.Contains("screen: GameUI\n", run.Do("key escape"));
        run.Solve();
        // Escape is pressed during the win walk and again on the won panel, and the won panel
        // stays up.
        Assert.Contains("screen: GameUI, GameWon", run.Do("key escape", "wait 6", "key escape"));
    }
}
