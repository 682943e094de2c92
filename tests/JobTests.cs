/*
 * Drives whole game sessions through Run, which types commands into the start program's session
 * and asserts on substrings of the text that show prints. Each test starts a fresh Run, usually
 * passes the splash with ToMenu, then chains taps, swipes, waits and keys through Do, which also
 * fails the test if any script threw. Progress and settings live in each run's own data folder, so
 * Restart and WithProgress start a new session on the same saved state. Tests run one at a time
 * because the engine and game keep static state.
 */
using UnityEngine;
using Xunit;

/// <summary>One test for each of the player's jobs, through the start program's commands.</summary>
public class JobTests
{
    [Fact]
    public void StartShowsTheSplashThenTheMainMenu()
    {
        using var run = new Run();
        // Waiting a single Host.FrameTime stays short of the three seconds ToMenu waits, so the
        // splash is still up.
        run.Session.Wait(Host.FrameTime);
        Assert.Contains("screen: Splash", run.Session.Show());

        string menu = run.ToMenu().Do();
        // The trailing newline makes sure no overlay, such as a lock panel or the quit screen,
        // follows the screen name on the same line.
        Assert.Contains("screen: MainMenu\n", menu);
        Assert.Contains("YummyModeText: Yummy", menu);
        // A fresh save has no stars yet, so the classic lock shows zero against its threshold of
        // six.
        Assert.Contains("ClassicLockStarsText: 0 / 6", menu);
    }

    [Fact]
    public void MenusOpenAndGoHome()
    {
        using var run = new Run().ToMenu();
        // The session carries over between Do calls, so each call starts from the screen the
        // previous one left.
        Assert.Contains("screen: YummyMenu", run.Do("tap ShowYummyLevels"));
        Assert.Contains("screen: MainMenu\n", run.Do("tap ShowHome"));
        Assert.Contains("screen: SettingsMenu", run.Do("tap ShowSettings"));
        Assert.Contains("InfoTextBody: Slide the tiles", run.Do("tap ShowHome", "tap ShowInfo"));

        // Classic is still locked on a fresh save, so its button opens the lock panel over the
        // main menu instead of the level list.
        string locked = run.Do("tap ShowHome", "tap ShowClassicLevels");
        Assert.Contains("screen: MainMenu, ClassicLockPanel", locked);
        Assert.Contains("ClassicUnlockText: Collect more stars", locked);
        Assert.Contains("screen: MainMenu\n", run.Do("tap HideClassicLockPanel"));
        Assert.Contains("screen: MainMenu, MovingLockPanel", run.Do("tap ShowMovingLevels"));
    }

    [Fact]
    public void QuitDialogClosesOrQuits()
    {
        using var run = new Run().ToMenu();
        // Tapping a button that is not on screen throws nothing, so Do passes; it is only noted in
        // the log and the session keeps running.
        run.Do("tap QuitQuit");
        Assert.Contains("no button QuitQuit on screen", run.Log);
        Assert.False(run.Session.Ended);
        Assert.Contains("ReallyQuitText: Do you really want to quit?", run.Do("tap ShowQuit"));
        Assert.Contains("screen: MainMenu\n", run.Do("tap HideQuit"));
        run.Do("tap ShowQuit", "tap QuitQuit");
        Assert.True(run.Session.Ended);
    }

    [Fact]
    public void SoundTogglesAreKeptAcrossRuns()
    {
        // No using here, because Restart disposes this run before starting the next one on the
        // same data.
        var run = new Run().ToMenu();
        // Turning music off leaves the all toggle on while sounds stay on.
        Assert.Contains("sound: all on, music off, sounds on", run.Do("tap ShowSettings", "tap MusicTrigger"));
        Assert.True(run.GFM.AM.musicSource.mute);

        var next = run.Restart();
        string settings = next.Do("tap ShowSettings");
        Assert.Contains("sound: all on, music off, sounds on", settings);
        Assert.Contains("MusicOnOffText: Off", settings);
        Assert.True(next.GFM.AM.musicSource.mute);

        // The first tap on the all toggle turns everything off and the second turns music and
        // sounds both on, so the earlier music off choice is not brought back.
        Assert.Contains("sound: all on, music on, sounds on", next.Do("tap GameAllSounds", "tap GameAllSounds"));
        using var third = next.Restart();
        Assert.Contains("sound: all on, music on, sounds on", third.Do("tap ShowSettings"));
    }

    [Fact]
    public void FirstRunFollowsTheSystemLanguageAndTheChoiceIsKept()
    {
        // The first run has no saved language, so German comes from the UI culture.
        var run = new Run(culture: "de-DE").ToMenu();
        Assert.Contains("YummyModeText: Lecker", run.Do());
        string french = run.Do("tap ShowSettings", "tap ChangeLanguageFr");
        Assert.Contains("SettingsTitle: Réglages", french);
        Assert.Contains("MusicText: Musique:", french);

        // Restart builds the next run with the invariant culture, so French showing there can only
        // come from the saved choice.
        using var next = run.Restart();
        Assert.Contains("YummyModeText: Gourmand", next.Do());
    }

    [Fact]
    public void EachModeIsPlayedToAWin()
    {
        // WithAllModes saves twelve yummy stars, so classic and moving are open from the start.
        using var run = Run.WithAllModes();
        run.Do("tap ShowYummyLevels", "tap level 1");
        // Solve swipes the stored hint moves, and the wait then lets the win play out before the
        // panel is read.
        run.Solve();
        string yummy = run.Do("wait 6");
        Assert.Contains("WonHeader: Level 1 completed", yummy);
        Assert.Contains("stars won: 3", yummy);

        run.Do("tap WinLevels", "tap ShowHome", "tap ShowClassicLevels", "tap level 1");
        run.Solve();
        string classic = run.Do("wait 6");
        Assert.Contains("SolvedInText: Solved in 1 moves", classic);
        Assert.Contains("stars won: 3", classic);

        run.Do("tap WinLevels", "tap ShowHome", "tap ShowMovingLevels", "tap level 1");
        run.Solve();
        Assert.Contains("WonHeader: Level 1 completed", run.Do("wait 20"));

        // Each mode's next level went from 1 to 2; the yummy total is the twelve seeded stars plus
        // the three just won, 12 + 3 = 15, while the other modes start from zero.
        Save save = SaveManager.ReturnSaveFile();
        Assert.Equal(new[] { 2, 2, 2 }, new[] { save.nextStarLevel, save.nextClassicLevel, save.nextMovingLevel });
        Assert.Equal(new[] { 15, 3, 3 }, new[] { save.totalYummyMrkvas, save.totalClassicMrkvas, save.totalMovingMrkvas });
    }

    [Fact]
    public void RunningOffThePathInAMovingLevelShowsTheLostPanel()
    {
        using var run = Run.WithAllModes();
        run.Do("tap ShowMovingLevels", "tap level 1");
        // With no swipe made, the lost panel is up after fourteen seconds; it reuses the won
        // panel's texts and offers a hint in place of the next level.
        string lost = run.Do("wait 14");
        Assert.Contains("WonHeader: Oh no!", lost);
        Assert.Contains("SolvedInText: Try again", lost);
        Assert.Contains("buttons: WinLevels, GameRestart, GameHint", lost);
    }

    [Fact]
    public void UndoTakesBackTheLastMoveAndTheCount()
    {
        using var run = Run.WithAllModes();
        // Board cuts the board lines out of the shown text, so boards can be compared as strings.
        string before = Run.Board(run.Do("tap ShowClassicLevels", "tap level 1"));
        Assert.Contains("MovesCount: 1", run.Do("swipe 2 1 right"));
        string undone = run.Do("tap GameUndo");
        Assert.Contains("MovesCount: 0", undone);
        Assert.Equal(before, Run.Board(undone));
    }

    [Fact]
    public void RestartRebuildsTheLevel()
    {
        using var run = Run.WithAllModes();
        string before = Run.Board(run.Do("tap ShowClassicLevels", "tap level 1"));
        Assert.NotEqual(before, Run.Board(run.Do("swipe 2 1 right")));
        // The restart needs a wait before the rebuilt board can be read.
        string restarted = run.Do("tap GameRestart", "wait 2");
        Assert.Contains("MovesCount: 0", restarted);
        Assert.Equal(before, Run.Board(restarted));
    }

    [Fact]
    public void HintUsesOneAndTheHandLeadsEachMoveToTheWin()
    {
        // OpenLevels unlocks yummy levels one and two and sets the next yummy level to 2 before
        // the restart.
        using var run = Run.WithProgress(save => Run.OpenLevels(save.yummyLevelsSave, 2, out save.nextStarLevel));
        run.Do("tap ShowYummyLevels", "tap level 2");
        string shown = run.Do("tap GameHint", "wait 2");
        // One hint use takes the count from five down to four.
        Assert.Contains("HintText: Hint (4/5)", shown);
        Assert.Contains("hand: 0,2 right", shown);
        // FollowTheHand swipes wherever the hand points until no hand line is left in the shown
        // text.
        run.FollowTheHand(shown);
        Assert.Contains("WonHeader: Level 2 completed", run.Do("wait 6"));
    }

    [Fact]
    public void FasterSkipsTheCountdownAndSpeedsTheWalkWhileHeld()
    {
        using var run = Run.WithAllModes();
        Assert.Contains("Countdown: 5", run.Do("tap ShowMovingLevels", "tap level 1"));
        // Tapping Faster during the countdown ends it at once.
        Assert.DoesNotContain("Countdown", run.Do("tap GameFaster"));
        run.Solve();
        // While Faster is held, the walk finishes within four seconds.
        Assert.Contains("WonHeader: Level 1 completed", run.Do("hold GameFaster", "wait 4"));
    }

    [Fact]
    public void PauseHoldsTheLevelUntilResumed()
    {
        using var run = Run.WithAllModes();
        Assert.Contains("Countdown: 5", run.Do("tap ShowMovingLevels", "tap level 1"));
        // The seven-second pause is longer than the five-second countdown, yet the resumed
        // countdown reads 4, so it did not run while paused.
        Assert.Contains("screen: GameUI, PauseGame", run.Do("tap GamePause", "wait 7"));
        Assert.Contains("Countdown: 4", run.Do("tap PauseUnpause"));
    }

    [Fact]
    public void BackToTheLevelListStopsTheLevel()
    {
        using var run = Run.WithAllModes();
        run.Do("tap ShowMovingLevels", "tap level 1");
        // The bunny's position is kept so the test can show it did not move in the fourteen
        // seconds after leaving, a span in which an unstopped level ends lost.
        Vector3 standing = run.GM.bunny.transform.position;
        Assert.Contains("screen: MovingMenu", run.Do("tap GameBack", "wait 14"));
        Assert.Equal(standing, run.GM.bunny.transform.position);
        // Reopening the level starts its countdown again from five.
        Assert.Contains("Countdown: 5", run.Do("tap level 1"));
    }

    [Fact]
    public void GoingToTheBackgroundPausesTheLevelAndTheSound()
    {
        using var run = new Run().ToMenu();
        // The board is read after going to the background; a swipe after returning must leave it
        // unchanged, because the level is still paused.
        string before = Run.Board(run.Do("tap ShowYummyLevels", "tap level 1", "background"));
        Assert.True(run.GFM.AM.musicSource.mute);
        Assert.Contains("screen: GameUI, PauseGame", run.Do("foreground"));
        Assert.False(run.GFM.AM.musicSource.mute);
        Assert.Equal(before, Run.Board(run.Do("swipe 1 0 up")));
    }

    [Fact]
    public void WonPanelLeadsToTheNextLevelTheLevelsAndHomeToUnlockAMode()
    {
        using var run = new Run().ToMenu();
        run.Do("tap ShowYummyLevels", "tap level 1");
        run.Solve();
        Assert.Contains("buttons: WinLevels, GameRestart, WinNext", run.Do("wait 6"));
        Assert.Contains("LevelNumber: 2", run.Do("tap WinNext", "wait 2"));
        run.Solve();
        // Two three-star wins make six stars, the classic threshold, so this panel leads home and
        // greys out restart and next.
        Assert.Contains("buttons: WinHome, GameRestart (grey), WinNext (grey)", run.Do("wait 6"));
        LockUnlocking classicLock = run.GFM.UIM.classicLock;
        Assert.True(classicLock.locked.activeSelf);
        // Going home plays the unlock: the locked object is hidden and the lock has dropped at
        // least three units.
        Assert.Contains("screen: MainMenu\n", run.Do("tap WinHome"));
        Assert.False(classicLock.locked.activeSelf);
        Assert.True(classicLock.lockedLock.transform.localPosition.y <= -3f);

        run.Do("tap ShowYummyLevels", "tap level 3");
        run.Solve();
        // With the unlock already done, level 3's won panel offers the level list again.
        Assert.Contains("screen: YummyMenu", run.Do("wait 6", "tap WinLevels"));
    }

    [Fact]
    public void EscapeOpensAndClosesTheQuitDialog()
    {
        using var run = new Run().ToMenu();
        Assert.Contains("screen: MainMenu, QuitScreen", run.Do("key escape"));
        Assert.Contains("screen: MainMenu\n", run.Do("key escape"));
    }

    [Fact]
    public void LevelListsShowSavedStarsLocksAndTotals()
    {
        var run = new Run().ToMenu();
        run.Do("tap ShowYummyLevels", "tap level 1");
        run.Solve();
        run.Do("wait 6");

        using var next = run.Restart();
        // The restarted main menu reads the three saved stars.
        Assert.Contains("YummyStarsText: 3 / 720", next.Do());
        string list = next.Do("tap ShowYummyLevels");
        // Three stars show on the won level 1, level 2 is open as the next to play, and the L
        // suffix marks levels 3 and 4 as locked.
        Assert.Contains("levels: 01*** 02 03L 04L", list);
        Assert.Contains("YummyMenuStarsText: 3", list);
    }

    [Theory]
    [InlineData(240, 320, 0.65f)]
    [InlineData(320, 480, 0.8f)]
    [InlineData(480, 800, 0.95f)]
    [InlineData(768, 1024, 0.65f)]
    [InlineData(800, 1280, 0.9f)]
    [InlineData(720, 1280, 1f)]
    public void EachScreenSizeGetsItsLayoutAndSwipesStillReachTheTiles(int width, int height, float boardScale)
    {
        // Each screen size maps to its own board scale, and the same swipe must still move the
        // same tile.
        using var run = new Run(width: width, height: height).ToMenu();
        Assert.Equal(boardScale, run.GFM.RM.gameParent.localScale.x);
        run.Do("tap ShowYummyLevels", "tap level 1");
        Assert.Contains("y1 L1#  L3", run.Do("swipe 1 0 up"));
    }

    [Theory]
    [InlineData(2, 2400, 8192, false)]
    [InlineData(8, 1000, 8192, false)]
    [InlineData(8, 2400, 512, false)]
    [InlineData(8, 2400, 8192, true)]
    public void AWeakDeviceGoesWithoutTheSnowAndTheMenuFluff(int cores, int megahertz, int memory, bool effects)
    {
        // The system values are set after the Run is built but before ToMenu lets the start run; a
        // shortfall in cores, clock or memory alone, such as 2 cores, 1000 MHz or 512 MB, turns
        // both effects off.
        using var run = new Run();
        SystemInfo.processorCount = cores;
        SystemInfo.processorFrequency = megahertz;
        SystemInfo.systemMemorySize = memory;
        run.ToMenu();
        Assert.Equal(effects, run.GFM.UIM.mainMenuFluffStuff.activeSelf);
        Assert.Equal(effects, run.GFM.GetComponent<PowerCheck>().snowParticles.activeSelf);
    }
}
