/*
 * Creates in code the objects, components and references the game's scripts expect. All managers
 * sit on one object and are wired to each other; the board gets its tile pools, start and end
 * tiles, lily pads, spline, character and target; then come the audio sources with silent clips
 * and the menus, panels and buttons. BuildAll wires the managers, then builds audio, game and UI,
 * and sets the localization keys last. Order matters inside the UI: BuildMainMenu creates
 * UIM.menuObjects, which the later menus add to, and BuildWonPanel must run before the pause
 * panel, which reads UI_Levels[0].
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds in code the scene that Unity would load: every object the scripts reference, with the
/// references between them and the values the scene holds. Nothing here runs until Host.LoadScene.
/// </summary>
public class Scene
{
    /// <summary>
    /// Cell spacing, equal to the numbers LoadedLevelManager.PlaceTile multiplies by and
    /// GameManager.PathFinder and SwipeManager divide by. Tile colliders use it too, so
    /// neighbouring cells touch.
    /// </summary>
    public const float CellWidth = 2.05f;
    public const float CellHeight = 1.85f;

    public GameFlowManager GFM;
    public ButtonsManager BM;
    public Transform board;
    public GameObject splash;
    /// <summary>
    /// Every tk2dUIItem made by Button and LevelButton is collected, so a caller can reach each
    /// clickable item.
    /// </summary>
    public readonly List<tk2dUIItem> buttons = new List<tk2dUIItem>();
    /// <summary>
    /// Every panel made by Panel, each on screen when its local position is zero.
    /// </summary>
    public readonly List<Transform> slidingPanels = new List<Transform>();

    /// <summary>
    /// Home-button texts gathered from each menu. BuildWonPanel adds the last one and turns the
    /// list into LcM.UI_HomeBtn, so any menu that adds one must be built before it.
    /// </summary>
    private readonly List<TextMeshPro> homeTexts = new List<TextMeshPro>();

    public static Scene Build()
    {
        var scene = new Scene();
        scene.BuildAll();
        return scene;
    }

    private void BuildAll()
    {
        GameObject camera = Obj("Main Camera", null, 0f, 0f);
        // The tag lets Camera.main find this camera, which SwipeManager uses to turn screen points
        // into world points.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        // An orthographic size of 10 shows 20 world units from bottom to top. The z of -10 keeps
        // everything at z 0 in front of the camera.
        Add<Camera>(camera).orthographicSize = 10f;

        GameObject managers = Obj("Managers", null, 0f, 0f);
        // All manager components share one GameObject, and GFM holds the hub references the others
        // reach through.
        GFM = Add<GameFlowManager>(managers);
        GFM.LM = Add<LevelManager>(managers);
        GFM.HM = Add<HintsManager>(managers);
        GFM.UIM = Add<UIManager>(managers);
        GFM.GM = Add<GameManager>(managers);
        GFM.LcM = Add<LocalizationManager>(managers);
        GFM.RM = Add<ResolutionManager>(managers);
        GFM.AM = Add<AudioManager>(managers);
        GFM.SM = Add<SwipeManager>(managers);
        GFM.LLM = Add<LoadedLevelManager>(managers);
        GFM.CLM = Add<ClassicLevelManager>(managers);
        GFM.YLM = Add<YummyLevelManager>(managers);
        GFM.MLM = Add<MovingLevelManager>(managers);
        BM = Add<ButtonsManager>(managers);
        GFM.starsForClassicMode = 6;
        GFM.starsForMovingMode = 12;

        UIManager UIM = GFM.UIM;
        GameManager GM = GFM.GM;
        // Each manager gets the references its fields need here, before any of them runs; a field
        // left unset would stay null.
        GFM.HM.GFM = GFM;
        UIM.GFM = GFM;
        GM.GFM = GFM;
        GM.UIM = UIM;
        GM.LLM = GFM.LLM;
        GFM.LcM.GFM = GFM;
        GFM.RM.UIM = UIM;
        GFM.AM.GFM = GFM;
        GFM.SM.GFM = GFM;
        GFM.LLM.GM = GM;
        GFM.CLM.GFM = GFM;
        GFM.YLM.GFM = GFM;
        GFM.MLM.GFM = GFM;
        BM.UIM = UIM;
        BM.GFM = GFM;
        BM.AM = GFM.AM;

        // Audio and game come before UI because BuildUI reads objects created earlier. Keys are
        // set last, once LcM's fields are all assigned.
        BuildAudio(managers.transform);
        BuildGame();
        BuildUI();
        SetLocalizationKeys();
    }

    // ---------------------------------------------------------------- the board and the character

    private void BuildGame()
    {
        GameManager GM = GFM.GM;
        GameObject game = Obj("Game", null, 0f, 0f);
        GameObject background = Obj("GameBackground", game.transform, 0f, 0f);
        Add<tk2dSprite>(background);
        // The same background object serves as UIM.gameBackground and as the ResolutionManager's
        // game area.
        GFM.UIM.gameBackground = background;
        GFM.RM.gameArea = background.transform;

        GameObject gameParent = Obj("GameParent", game.transform, 0f, 0f);
        GFM.gameParent = gameParent;
        GFM.RM.gameParent = gameParent.transform;
        // The board sits under GameParent through a fixed offset. Tile local positions from
        // LoadedLevelManager are in Board space, which SwipeManager reaches through
        // start.transform.parent.
        GameObject offset = Obj("BoardOffset", gameParent.transform, -3.075f, -3.2f);
        board = Obj("Board", offset.transform, 0f, 0f).transform;
        SizeManager sizeManager = Add<SizeManager>(board.gameObject);
        // The SizeManager is placed on the board and points at the board itself, so SetSize scales
        // the object that holds the tiles.
        sizeManager.GameParent = board;
        GFM.LLM.sizeManager = sizeManager;

        GameObject pools = Obj("Pools", game.transform, 0f, 0f);
        GM.empty = Add<Emptys>(pools);
        GM.straight = Add<Straights>(pools);
        GM.corner = Add<Corners>(pools);
        GM.empty.dispenserParent = board.gameObject;
        GM.straight.dispenserParent = board.gameObject;
        GM.corner.dispenserParent = board.gameObject;
        GM.empty.emptyTiles = new List<GameObject>();
        GM.straight.straightTiles = new List<GameObject>();
        GM.corner.cornerTiles = new List<GameObject>();
        // Each pool holds 25 tiles, enough for every cell of a 5×5 board to be the same type.
        for (int i = 1; i <= 25; i++)
        {
            GM.empty.emptyTiles.Add(Tile("Block " + i, "empty", 1).gameObject);
            GM.straight.straightTiles.Add(Tile("Straight " + i, "straight", 4).gameObject);
            GM.corner.cornerTiles.Add(Tile("Corner " + i, "corner", 5).gameObject);
        }
        // Start and end are single objects, not pooled; LoadedLevelManager moves and reactivates
        // them for each level.
        GM.start = Tile("Start", "start", 2).gameObject;
        GM.end = Tile("End", "end", 3).gameObject;

        Waterlily waterlily = Add<Waterlily>(pools);
        // Fifteen lily pads under the board, each with its own sprite, handed to Waterlily.
        waterlily.leknos = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            waterlily.leknos[i] = Obj("Lily " + (i + 1), board, 0f, 0f);
            Add<tk2dSprite>(waterlily.leknos[i]);
        }
        GFM.LLM.waterlily = waterlily;

        GameObject spline = Obj("Spline", null, 0f, 0f);
        BezierSpline bezier = Add<BezierSpline>(spline);
        // The spline's lists start empty but not null, so the character's curve code can add to
        // them from the first level on.
        bezier.tilesCreatingSpline = new List<Tiles>();
        bezier.direction = new List<bool>();
        // The spline is built before the character because BuildBunny stores it in the Bunny.
        BuildBunny(bezier);

        // The target is placed under the board so it shares tile coordinates;
        // GameManager.RestartLevel moves it onto the end tile.
        GameObject target = Obj("Target", board, 0f, 0f);
        Add<CircleCollider2D>(target).radius = 0.5f;
        GM.target = Add<TargetScript>(target);
        GM.target.mainSprite = Obj("TargetSprite", target.transform, 0f, 0f).transform;
        Add<tk2dSprite>(GM.target.mainSprite.gameObject);
        GM.target.shadow = Obj("TargetShadow", target.transform, 0f, 0f).transform;
        Add<tk2dSprite>(GM.target.shadow.gameObject);
    }

    /// <summary>
    /// A pooled tile. Its collider spans from exit to exit, so the border between two tiles is where
    /// their exits meet; the spline points sit on the rotated child, their ends placed by the tile.
    /// </summary>
    private Tiles Tile(string name, string tag, int id)
    {
        // Tiles start inactive and stay hidden until a level places them.
        GameObject go = Obj(name, board, 0f, 0f, false);
        go.tag = tag;
        BoxCollider2D box = Add<BoxCollider2D>(go);
        // The collider is exactly one cell, 2.05 by 1.85.
        box.size = new Vector2(CellWidth, CellHeight);
        box.offset = new Vector2(0f, -0.075f);
        Tiles tile = Add<Tiles>(go);
        tile.thisSprite = Add<tk2dSprite>(go);
        tile.shadowSprite = Add<tk2dSprite>(Obj("Shadow", go.transform, 0f, -0.1f));
        tile.psTrail = Add<ParticleSystem>(Obj("Trail", go.transform, 0f, 0f));
        // Sprite ids come from the tile id. For example, a straight (id 4) uses 40 to 43 unlocked
        // and 44 to 47 locked; ids are 10 apart per type, so types never share a sprite.
        tile.idsOfUnlockedSprites = new[] { id * 10, id * 10 + 1, id * 10 + 2, id * 10 + 3 };
        tile.idsOfLockedSprites = new[] { id * 10 + 4, id * 10 + 5, id * 10 + 6, id * 10 + 7 };
        // Empty tiles stop here: they get no child, spline points, present or hint icon.
        if (id == 1)
            return tile;

        tile.child = Obj("Child", go.transform, 0f, 0f);
        Vector2[] points;
        // Half a cell width is 1.025, so ±1.025 lies on the left and right edges. Start runs from
        // centre to right edge, end from left edge to centre, a straight crosses edge to edge, and
        // a corner goes from the left edge down to (0, -1).
        if (id == 2)
            points = new[] { new Vector2(0f, 0f), new Vector2(0.35f, 0f), new Vector2(0.7f, 0f), new Vector2(1.025f, 0f) };
        else if (id == 3)
            points = new[] { new Vector2(-1.025f, 0f), new Vector2(-0.7f, 0f), new Vector2(-0.35f, 0f), new Vector2(0f, 0f) };
        else if (id == 4)
            points = new[] { new Vector2(-1.025f, 0f), new Vector2(-0.341667f, 0f), new Vector2(0.341667f, 0f), new Vector2(1.025f, 0f) };
        else // a corner bends towards the centre
            points = new[] { new Vector2(-1.025f, 0f), new Vector2(-0.4f, 0f), new Vector2(0f, -0.4f), new Vector2(0f, -1f) };
        // The points are children of Child, so they turn with whatever rotation the tile gives
        // Child.
        for (int i = 0; i < 4; i++)
            tile.forSpline[i] = Obj("Spline" + i, tile.child.transform, points[i].x, points[i].y);

        // Only straights and corners can carry a present. It starts inactive with the "mrkva" tag,
        // and Mrkva picks its look each time it is enabled.
        if (id == 4 || id == 5)
        {
            GameObject present = Obj("Present", go.transform, 0f, 0f, false);
            present.tag = "mrkva";
            Add<CircleCollider2D>(present).radius = 0.45f;
            Add<Mrkva>(present);
            tile.mrkvaObj = present;
            tile.mrkvaSprite = Add<tk2dSprite>(present);
            tile.mrkvaShadowSprite = Add<tk2dSprite>(Obj("PresentShadow", present.transform, 0f, -0.1f));
        }
        // Only the end tile gets a hint icon, inactive until LoadedLevelManager.FinishLevel sets
        // the hint and calls DetermineHint.
        if (id == 3)
        {
            tile.hintObj = Obj("HintIcon", go.transform, 0f, 0f, false);
            Add<tk2dSprite>(tile.hintObj);
        }
        return tile;
    }

    /// <summary>
    /// The character's collider is small, so it first touches the next tile right at that tile's
    /// exit; its MrkvaEater child meets the presents and the target.
    /// </summary>
    private void BuildBunny(BezierSpline spline)
    {
        GameObject go = Obj("Bunny", board, 0f, 0f);
        // The body collider (0.15) is half the radius of the MrkvaEater child (0.3) built below.
        Add<CircleCollider2D>(go).radius = 0.15f;
        Bunny bunny = Add<Bunny>(go);
        bunny.GFM = GFM;
        bunny.spline = spline;
        bunny.touchingTiles = new List<Tiles>();
        bunny._santaAnim = Add<Animator>(go);
        // The sprite sits 0.3 above the body's centre, and both shadows sit 0.2 below it.
        GameObject sprite = Obj("BunnySprite", go.transform, 0f, 0.3f);
        Add<tk2dSprite>(sprite);
        bunny.bunnySprite = Add<tk2dSpriteAnimator>(sprite);
        bunny.bunnyShadow = Add<tk2dSprite>(Obj("BunnyShadow", go.transform, 0f, -0.2f));
        bunny.santaFallenShadow = Add<tk2dSprite>(Obj("FallenShadow", go.transform, 0f, -0.2f));
        // The countdown text floats above the character; GameManager.StopPlaying clears it.
        bunny.timeText = Text("Countdown", go.transform, 0f, 1.2f);
        bunny.bunnyText = Obj("BunnyBubble", go.transform, 0f, 1.5f).transform;
        Add<tk2dSprite>(bunny.bunnyText.gameObject);
        bunny.blinkingAnimation = Obj("Blink", sprite.transform, 0f, 0f);
        GameObject eater = Obj("MrkvaEater", go.transform, 0f, 0f);
        Add<CircleCollider2D>(eater).radius = 0.3f;
        // The eater keeps a reference back to its Bunny in zajko.
        Add<MrkvaEater>(eater).zajko = bunny;
        GFM.GM.bunny = go;
    }

    // ---------------------------------------------------------------- sounds

    private void BuildAudio(Transform parent)
    {
        AudioManager AM = GFM.AM;
        GameObject audio = Obj("Audio", parent, 0f, 0f);
        // Seven separate sources: one for music, four general sound sources, one for the character
        // and one for buttons.
        AM.musicSource = Add<AudioSource>(audio);
        AM.soundSource1 = Add<AudioSource>(audio);
        AM.soundSource2 = Add<AudioSource>(audio);
        AM.soundSource3 = Add<AudioSource>(audio);
        AM.soundSource4 = Add<AudioSource>(audio);
        AM.bunnySoundSource = Add<AudioSource>(audio);
        AM.buttonsSource = Add<AudioSource>(audio);
        AM.buttonsSource.clip = Clip("button", 0.2f);
        AM.musicClips = new[] { Clip("music 1", 95f), Clip("music 2", 80f) };
        // audioClips is filled in this order, so a clip's position in this list is its index in
        // the array.
        string[] names =
        {
            "walk 1", "walk 2", "present 1", "present 2", "present 3", "unused", "water 1", "water 2",
            "tile creation", "tile move 1", "tile move 2", "tile move 3", "star 1", "star 2", "star 3",
            "tile fall", "won", "lost"
        };
        AM.audioClips = new AudioClip[names.Length];
        for (int i = 0; i < names.Length; i++)
            AM.audioClips[i] = Clip(names[i], i < 2 ? 0.6f : 1f);
    }

    private static AudioClip Clip(string name, float seconds)
    {
        // A silent mono clip at 44100 Hz. For example, 0.2 seconds gives 8820 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    // ---------------------------------------------------------------- menus, panels and buttons

    private void BuildUI()
    {
        UIManager UIM = GFM.UIM;
        LocalizationManager LcM = GFM.LcM;
        ResolutionManager RM = GFM.RM;
        GameObject ui = Obj("UI", null, 0f, 0f);

        splash = Obj("Splash", ui.transform, 0f, 0f);
        Add<tk2dSprite>(splash);
        GFM.splashScreen = splash;
        // The bar is a child of the splash, 6 units below it, so hiding the splash hides the bar
        // too.
        GFM.splashBar = Obj("SplashBar", splash.transform, 0f, -6f);
        Add<tk2dSprite>(GFM.splashBar);

        UIM.musicOnOffSprites = new[] { 60, 61 };
        // Scale goes 1 to 1.25 at the midpoint and back to 1, a bounce. The won stars share this
        // same curve.
        UIM._bounceCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 1.25f), new Keyframe(1f, 1f));
        // Rises from 0 past 1 to 1.1 at 0.7 and settles at 1, so buttons overshoot as they appear.
        UIM._buttonShow = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.7f, 1.1f), new Keyframe(1f, 1f));
        UIM.fontMaterials = new[] { new Material("MovesWhite"), new Material("MovesOrange"), new Material("MovesRed") };

        // The main menu comes first because it creates UIM.menuObjects, which each later menu adds
        // to.
        BuildMainMenu(ui.transform);
        BuildLevelMenu(ui.transform, 0, "ClassicMenu");
        BuildLevelMenu(ui.transform, 1, "YummyMenu");
        BuildLevelMenu(ui.transform, 2, "MovingMenu");
        // This can only be set after the three level menus exist, since each one creates its
        // scroll script and area.
        RM.scrollableAreas = new[] { GFM.CSS.yummyScrollableArea.transform, GFM.YSS.yummyScrollableArea.transform, GFM.MSS.yummyScrollableArea.transform };
        BuildSettings(ui.transform);
        BuildInfo(ui.transform);
        BuildLockPanels(ui.transform);
        BuildGameUI(ui.transform);

        UIM.quitScreenBackground = Panel("QuitScreenBackground", ui.transform);
        UIM.quitScreen = Panel("QuitScreen", ui.transform);
        LcM.UI_ReallyQuit = Text("ReallyQuitText", UIM.quitScreen, 0f, 1.5f);
        // The quit screen's two buttons sit side by side, 2 units either side of centre.
        Button("QuitQuit", UIM.quitScreen, -2f, -1f, BM.QuitQuit);
        Button("HideQuit", UIM.quitScreen, 2f, -1f, BM.HideQuit);
    }

    private void BuildMainMenu(Transform ui)
    {
        UIManager UIM = GFM.UIM;
        LocalizationManager LcM = GFM.LcM;
        GameObject main = Obj("MainMenu", ui, 0f, 0f);
        // The main menu is the first entry in menuObjects; the level, settings and info menus
        // follow in build order.
        UIM.menuObjects = new List<GameObject> { main };
        UIM._menuAnim = Add<Animator>(main);
        // The logo and its shadow are separate objects, the shadow 0.2 lower.
        GFM.RM.titleLogo = new[] { Obj("TitleLogo", main.transform, 0f, 6f).transform, Obj("TitleLogoShadow", main.transform, 0f, 5.8f).transform };
        Transform buttonsParent = Obj("MainMenuButtons", main.transform, 0f, 0f).transform;
        GFM.RM.mainMenuButtonsParent = buttonsParent;

        LcM.UI_YummyMode = Text("YummyModeText", Button("ShowYummyLevels", buttonsParent, 0f, 2.5f, BM.ShowYummyLevels), 0f, 0f);
        GFM.YLM.mrkvasInMainMenu = Text("YummyStarsText", buttonsParent, 3f, 2.5f);
        GFM.YLM.badge = Obj("YummyBadge", buttonsParent, -3f, 2.5f);

        Transform classic = Button("ShowClassicLevels", buttonsParent, 0f, 0.5f, BM.ShowClassicLevels);
        LcM.UI_ClassicMode = Text("ClassicModeText", classic, 0f, 0f);
        GFM.CLM.mrkvasInMainMenu = Text("ClassicStarsText", buttonsParent, 3f, 0.5f);
        GFM.CLM.badge = Obj("ClassicBadge", buttonsParent, -3f, 0.5f);
        // The classic and moving buttons get lock visuals whose parts are shared with their level
        // managers; the yummy button gets none.
        UIM.classicLock = Lock(classic, "Classic");
        GFM.CLM.lockPanel = UIM.classicLock.locked;
        GFM.CLM.unlockPanel = UIM.classicLock.unlocked;
        GFM.CLM.mrkvasOnLock = UIM.classicLock.lockedText;

        Transform moving = Button("ShowMovingLevels", buttonsParent, 0f, -1.5f, BM.ShowMovingLevels);
        LcM.UI_MovingMode = Text("MovingModeText", moving, 0f, 0f);
        GFM.MLM.mrkvasInMainMenu = Text("MovingStarsText", buttonsParent, 3f, -1.5f);
        GFM.MLM.badge = Obj("MovingBadge", buttonsParent, -3f, -1.5f);
        UIM.movingLock = Lock(moving, "Moving");
        GFM.MLM.lockPanel = UIM.movingLock.locked;
        GFM.MLM.unlockPanel = UIM.movingLock.unlocked;
        GFM.MLM.mrkvasOnLock = UIM.movingLock.lockedText;

        // The second slot stays null here until BuildSettings fills it with the settings title.
        LcM.UI_Settings = new[] { Text("SettingsText", Button("ShowSettings", buttonsParent, -2f, -3.5f, BM.ShowSettings), 0f, 0f), null };
        LcM.UI_Info = Text("InfoText", Button("ShowInfo", buttonsParent, 2f, -3.5f, BM.ShowInfo), 0f, 0f);
        LcM.UI_Quit = Text("QuitText", Button("ShowQuit", buttonsParent, 0f, -5.5f, BM.ShowQuit), 0f, 0f);

        // The fluff object starts inactive, with its controller and animator on the same object.
        GameObject fluff = Obj("MainMenuFluff", main.transform, 0f, -8f, false);
        Add<MainMenuFluffController>(fluff)._fluffAnim = Add<Animator>(fluff);
        UIM.mainMenuFluffStuff = fluff;
        GameObject snow = Obj("Snow", main.transform, 0f, 0f);
        Add<ParticleSystem>(snow);
        // PowerCheck goes on the managers object and is given the snow particles.
        PowerCheck powerCheck = Add<PowerCheck>(GFM.gameObject);
        powerCheck.snowParticles = snow;
        powerCheck.GFM = GFM;
    }

    /// <summary>The locked look of a mode's button, with the unlocked one beside it.</summary>
    private LockUnlocking Lock(Transform button, string mode)
    {
        // The lock visuals live on the button itself, with the locked and unlocked objects as its
        // children.
        LockUnlocking lockUnlocking = Add<LockUnlocking>(button.gameObject);
        lockUnlocking.locked = Obj(mode + "Locked", button, 0f, 0f);
        lockUnlocking.unlocked = Obj(mode + "Unlocked", button, 0f, 0f);
        lockUnlocking.lockedLock = Obj(mode + "Padlock", lockUnlocking.locked.transform, 0f, 0f);
        lockUnlocking.lockedLockSprite = Add<tk2dSprite>(lockUnlocking.lockedLock);
        lockUnlocking.lockedText = Text(mode + "LockStarsText", lockUnlocking.locked.transform, 0f, -0.6f);
        return lockUnlocking;
    }

    /// <summary>60 rows of four level buttons in a scrollable area.</summary>
    private void BuildLevelMenu(Transform ui, int mode, string name)
    {
        LocalizationManager LcM = GFM.LcM;
        GameObject levelMenu = Obj(name, ui, 0f, 0f);
        GFM.UIM.menuObjects.Add(levelMenu);
        homeTexts.Add(Text("HomeText", Button("ShowHome", levelMenu.transform, -3.5f, 8.5f, BM.ShowHome), 0f, 0f));
        TextMeshPro title = Text(name + "Title", levelMenu.transform, 0f, 8.5f);
        TextMeshPro stars = Text(name + "StarsText", levelMenu.transform, 3.5f, 8.5f);

        GameObject area = Obj(name + "ScrollArea", levelMenu.transform, -5f, 6f);
        Add<BoxCollider>(area);
        tk2dUIScrollableArea scrollableArea = Add<tk2dUIScrollableArea>(area);
        // 60 rows of 4 make 240 buttons per mode. Row index 2 sits at y = -1.2 - 5 = -6.2; the
        // row's x of 5 cancels the area's -5, so buttons fall at x -3.3, -1.1, 1.1 and 3.3 around
        // the menu centre.
        Row[] rows = new Row[60];
        for (int r = 0; r < 60; r++)
        {
            GameObject row = Obj("Row " + (r + 1), area.transform, 5f, -1.2f - r * 2.5f);
            rows[r] = Add<Row>(row);
            rows[r].fourButtonsInRow = new LevelSelectionButton[4];
            for (int b = 0; b < 4; b++)
                rows[r].fourButtonsInRow[b] = LevelButton(row.transform, mode, -3.3f + b * 2.2f);
        }

        // Mode 0 is classic and 1 is yummy; any other value builds the moving menu.
        switch (mode)
        {
            case 0:
                GFM.CLM.soManyRows = rows;
                GFM.CLM.mrkvasInMenu = stars;
                LcM.UI_ClassicModeSmall = new[] { title };
                GFM.CSS = Add<ClassicScrollScript>(levelMenu);
                // Each scroll script keeps its area in a field named yummyScrollableArea,
                // whichever mode it serves.
                GFM.CSS.yummyScrollableArea = scrollableArea;
                break;
            case 1:
                GFM.YLM.soManyRows = rows;
                GFM.YLM.mrkvasInMenu = stars;
                LcM.UI_YummyModeSmall = new[] { title };
                GFM.YSS = Add<YummyScrollScript>(levelMenu);
                GFM.YSS.yummyScrollableArea = scrollableArea;
                break;
            default:
                GFM.MLM.soManyRows = rows;
                GFM.MLM.mrkvasInMenu = stars;
                LcM.UI_MovingModeSmall = new[] { title };
                GFM.MSS = Add<MovingScrollScript>(levelMenu);
                GFM.MSS.yummyScrollableArea = scrollableArea;
                break;
        }
    }

    /// <summary>
    /// Two materials shared by every level button of every mode.
    /// </summary>
    private static readonly Material unlockedFont = new Material("LevelUnlocked");
    private static readonly Material lockedFont = new Material("LevelLocked");

    private LevelSelectionButton LevelButton(Transform row, int mode, float x)
    {
        GameObject go = Obj("Level", row, x, 0f);
        LevelSelectionButton button = Add<LevelSelectionButton>(go);
        button.mode = mode;
        button.col = Add<BoxCollider>(go);
        button.buttonSprite = Add<tk2dSprite>(go);
        tk2dUIItem item = Add<tk2dUIItem>(go);
        // OnClickUIItem passes the clicked item, so one handler serves all level buttons.
        item.OnClickUIItem += BM.LevelsLoadLevel;
        buttons.Add(item);
        button.levelName = Text("LevelNumber", go.transform, 0f, 0.2f);
        button.mrkvas = Obj("Stars", go.transform, 0f, -0.6f);
        button.eachMrkva = new tk2dSprite[3];
        for (int i = 0; i < 3; i++)
            button.eachMrkva[i] = Add<tk2dSprite>(Obj("Star " + (i + 1), button.mrkvas.transform, -0.5f + i * 0.5f, 0f));
        button.lockSprite = Obj("Lock", go.transform, 0f, 0f);
        Add<tk2dSprite>(button.lockSprite);
        button.unlockedFont = unlockedFont;
        button.lockedFont = lockedFont;
        return button;
    }

    private void BuildSettings(Transform ui)
    {
        UIManager UIM = GFM.UIM;
        LocalizationManager LcM = GFM.LcM;
        GameObject settings = Obj("SettingsMenu", ui, 0f, 0f);
        UIM.menuObjects.Add(settings);
        homeTexts.Add(Text("HomeText", Button("ShowHome", settings.transform, -3.5f, 8.5f, BM.ShowHome), 0f, 0f));
        LcM.UI_Settings[1] = Text("SettingsTitle", settings.transform, 0f, 8.5f);

        Transform music = Obj("MusicButtons", settings.transform, 0f, 4f).transform;
        GFM.RM.musicButtons = music;
        Transform all = Button("GameAllSounds", music, 0f, 2f, BM.GameAllSounds);
        Transform musicButton = Button("MusicTrigger", music, -2f, 0f, BM.MusicTrigger);
        Transform soundsButton = Button("SoundsTrigger", music, 2f, 0f, BM.SoundsTrigger);
        // Order is all sounds, music, then sounds. The sprite comes from the tk2dSprite that
        // Button added.
        UIM.musicButtons = new[] { all.GetComponent<tk2dSprite>(), musicButton.GetComponent<tk2dSprite>(), soundsButton.GetComponent<tk2dSprite>() };
        LcM.UI_Music = Text("MusicText", musicButton, 0f, 0.6f);
        LcM.UI_Sounds = Text("SoundsText", soundsButton, 0f, 0.6f);
        UIM.musicTextOnOff = new[] { Text("MusicOnOffText", musicButton, 0f, -0.2f), Text("SoundsOnOffText", soundsButton, 0f, -0.2f) };
        // UIM and LcM hold the same array, so both see the same two texts.
        LcM.UI_MusicSoundOnOff = UIM.musicTextOnOff;

        Transform languages = Obj("LanguageButtons", settings.transform, 0f, -1f).transform;
        GFM.RM.languageButtons = languages;
        // The two arrays are parallel. The order English, German, Spanish, French, Italian,
        // Portuguese follows LanguageConstants codes 1 to 6.
        Action[] changes = { BM.ChangeLanguageEn, BM.ChangeLanguageDe, BM.ChangeLanguageEs, BM.ChangeLanguageFr, BM.ChangeLanguageIt, BM.ChangeLanguageBrPt };
        string[] names = { "ChangeLanguageEn", "ChangeLanguageDe", "ChangeLanguageEs", "ChangeLanguageFr", "ChangeLanguageIt", "ChangeLanguageBrPt" };
        GFM.RM.moreLanguageButtons = new Transform[6];
        for (int i = 0; i < 6; i++)
            GFM.RM.moreLanguageButtons[i] = Button(names[i], languages, i % 2 == 0 ? -2.5f : 2.5f, -(i / 2) * 1.8f, changes[i]);
    }

    private void BuildInfo(Transform ui)
    {
        GameObject info = Obj("InfoMenu", ui, 0f, 0f);
        GFM.UIM.menuObjects.Add(info);
        homeTexts.Add(Text("HomeText", Button("ShowHome", info.transform, -3.5f, 8.5f, BM.ShowHome), 0f, 0f));
        GameObject area = Obj("InfoScrollArea", info.transform, -5f, 7f);
        Add<tk2dUIScrollableArea>(area);
        GFM.RM.infoScrollableArea = area.transform;
        // The info text sits inside the scrollable area, so scrolling moves it.
        GFM.LcM.UI_InfoText = Text("InfoTextBody", area.transform, 5f, -3f);
    }

    private void BuildLockPanels(Transform ui)
    {
        UIManager UIM = GFM.UIM;
        UIM.classicLockPanel = Obj("ClassicLockPanel", ui, 0f, 0f);
        UIM.animClassicLockPanel = Add<Animator>(UIM.classicLockPanel);
        OnClickDisableParent classic = Add<OnClickDisableParent>(UIM.classicLockPanel);
        GFM.LcM.UI_ClassicUnlock = Text("ClassicUnlockText", UIM.classicLockPanel.transform, 0f, 1f);
        // The combined delegate calls the ButtonsManager handler first, then the panel's own
        // Disable.
        Button("HideClassicLockPanel", UIM.classicLockPanel.transform, 0f, -2f, (Action)BM.HideClassicLockPanel + classic.Disable);

        UIM.movingLockPanel = Obj("MovingLockPanel", ui, 0f, 0f);
        UIM.animMovingLockPanel = Add<Animator>(UIM.movingLockPanel);
        OnClickDisableParent moving = Add<OnClickDisableParent>(UIM.movingLockPanel);
        GFM.LcM.UI_MovingUnlock = Text("MovingUnlockText", UIM.movingLockPanel.transform, 0f, 1f);
        Button("HideMovingLockPanel", UIM.movingLockPanel.transform, 0f, -2f, (Action)BM.HideMovingLockPanel + moving.Disable);
    }

    private void BuildGameUI(Transform ui)
    {
        UIManager UIM = GFM.UIM;
        LocalizationManager LcM = GFM.LcM;
        GameObject gameUI = Obj("GameUI", ui, 0f, 0f);
        UIM.gameUI = gameUI;
        Transform top = gameUI.transform;

        // Three top panels at one spot, plus the yummy head and the moves block at the same
        // height.
        UIM.topPanels = new[] { Obj("TopPanelClassic", top, 0f, 8.5f), Obj("TopPanelYummy", top, 0f, 8.5f), Obj("TopPanelMoving", top, 0f, 8.5f) };
        UIM.topPanelYummyHead = Obj("YummyHead", top, 0f, 8.5f);
        UIM.topPanelMovesAndStuff = Obj("MovesAndStuff", top, 0f, 8.5f);
        Transform moves = UIM.topPanelMovesAndStuff.transform;
        LcM.UI_Move = Text("MoveLabel", moves, -3f, 0.5f);
        UIM.movesCountText = Text("MovesCount", moves, -3f, -0.3f);
        LcM.UI_Target = Text("TargetLabel", moves, 3f, 0.5f);
        UIM.targetMovesText = Text("TargetMoves", moves, 3f, -0.3f);
        LcM.UI_Best = Text("BestLabel", moves, 4.5f, 0.5f);
        UIM.bestMovesText = Text("BestMoves", moves, 4.5f, -0.3f);
        LcM.UI_Level = Text("LevelLabel", top, -4.5f, 9.3f);
        UIM.levelNumText = Text("LevelNumber", top, -4.5f, 8.5f);

        UIM.topMrkvas = new GameObject[3];
        UIM.topPresentForCollection = new Transform[3];
        UIM.topPresentsPS = new ParticleSystem[3];
        for (int i = 0; i < 3; i++)
        {
            // The top stars and their sparkles share x positions -1.15, 0 and 1.15.
            UIM.topMrkvas[i] = Obj("TopStar " + (i + 1), top, -1.15f + i * 1.15f, 8.5f);
            Add<tk2dSprite>(UIM.topMrkvas[i]);
            UIM.topPresentForCollection[i] = Obj("CollectedPresent " + (i + 1), UIM.topPanelYummyHead.transform, 0f, 0f).transform;
            Add<tk2dSprite>(Obj("PresentSprite", UIM.topPresentForCollection[i], 0f, 0f));
            UIM.topPresentsPS[i] = Add<ParticleSystem>(Obj("PresentSparkle " + (i + 1), top, -1.15f + i * 1.15f, 8.5f));
        }

        Transform back = Button("GameBack", top, -4f, -8.5f, BM.GameBack);
        LcM.UI_Back = Text("BackText", back, 0f, 0f);
        Transform restart = Button("GameRestart", top, -2f, -8.5f, BM.GameRestart);
        UIM.restartGameBtn = restart.GetComponent<BoxCollider>();
        UIM.restartGameSpr = restart.GetComponent<tk2dSprite>();
        LcM.UI_Restart = Text("RestartText", restart, 0f, 0f);
        Transform hint = Button("GameHint", top, 0f, -8.5f, BM.GameHint);
        UIM.hintsGameBtn = hint.GetComponent<BoxCollider>();
        UIM.hintsGameSpr = hint.GetComponent<tk2dSprite>();
        UIM.hintsGameText = Text("HintText", hint, 0f, 0f);
        GFM.HM.timerText = Text("NextHintTimer", top, 0f, -9.5f);
        // This button has no click handler; holding it is tracked through its down and up events
        // instead.
        Transform faster = Button("GameFaster", top, 2f, -8.5f, null);
        faster.GetComponent<tk2dUIItem>().OnDown += BM.GameFasterDown;
        faster.GetComponent<tk2dUIItem>().OnUp += BM.GameFasterUp;
        UIM.fasterBtn = faster.GetComponent<BoxCollider>();
        UIM.fasterSpr = faster.GetComponent<tk2dSprite>();
        LcM.UI_Faster = Text("FasterText", faster, 0f, 0f);
        Transform undo = Button("GameUndo", top, 2f, -8.5f, BM.GameUndo);
        UIM.stepBackBtn = undo.GetComponent<BoxCollider>();
        UIM.stepBackSpr = undo.GetComponent<tk2dSprite>();
        LcM.UI_Undo = Text("UndoText", undo, 0f, 0f);
        Button("GamePause", top, 4f, -8.5f, BM.GamePause);

        UIM.startPlayingText = Obj("StartPlaying", top, 0f, 0f).transform;
        LcM.UI_StartPlaying = Text("StartPlayingText", UIM.startPlayingText, 0f, 0f);
        UIM.pathCompleteText = Obj("PathComplete", top, 0f, 0f).transform;
        LcM.UI_PathComplete = Text("PathCompleteText", UIM.pathCompleteText, 0f, 0f);

        GameObject hand = Obj("Hand", top, 0f, 0f, false);
        Add<tk2dSprite>(hand);
        GFM.GM.hand = hand;
        // The blocker starts inactive; GameManager.WinLevel turns it on.
        GFM.GM.panelBlockingButtons = Obj("PanelBlockingButtons", top, 0f, 0f, false);
        UIM.buttonsBlocker = Obj("ButtonsBlocker", top, 0f, 0f);
        // The overlay starts active, and SwipeManager ignores presses while it is active in the
        // hierarchy.
        UIM.overlyOverlayingImage = Add<BoxCollider>(Obj("Overlay", top, 0f, 0f));

        // The won panel is built first because it creates LcM.UI_Levels, whose first entry the
        // pause menu reads below.
        BuildWonPanel(top);

        UIM.pauseGameBackground = Panel("PauseGameBackground", top);
        UIM.pauseGame = Panel("PauseGame", top);
        LcM.UI_GamePaused = Text("GamePausedText", UIM.pauseGame, 0f, 2f);
        // An empty array, so any loop over the paused texts does nothing.
        LcM.UI_PausedTexts = new TextMeshPro[0];
        LcM.UI_Resume = Text("ResumeText", Button("PauseUnpause", UIM.pauseGame, 0f, 0f, BM.PauseUnpause), 0f, 0f);
        Transform pauseLevels = Button("GameBack", UIM.pauseGame, 0f, -2f, BM.GameBack);
        // Keeps the won panel's levels text at index 0 and adds the pause menu's at index 1.
        LcM.UI_Levels = new[] { LcM.UI_Levels[0], Text("LevelsText", pauseLevels, 0f, 0f) };
    }

    private void BuildWonPanel(Transform top)
    {
        UIManager UIM = GFM.UIM;
        LocalizationManager LcM = GFM.LcM;
        UIM.gameWonBackground = Panel("GameWonBackground", top);
        UIM.gameWon = Panel("GameWon", top);
        Transform won = UIM.gameWon;
        // One text object assigned to both fields, so UIManager and LocalizationManager change the
        // same header.
        UIM.wonPanelHeader = LcM.UI_HeaderWonLost = Text("WonHeader", won, 0f, 4f);
        UIM.solvedInText = LcM.UI_SolvedInMoves = Text("SolvedInText", won, 0f, 0.3f);
        UIM.targetBestText = LcM.UI_TargetBestHint = Text("TargetBestText", won, 0f, -0.6f);

        UIM.wonMrkvas = new CompleteMrkva[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject star = Obj("WonStar " + (i + 1), won, 0f, 0f, false);
            Add<Rigidbody2D>(star);
            Add<tk2dSprite>(star);
            CompleteMrkva complete = Add<CompleteMrkva>(star);
            complete.ps = Add<ParticleSystem>(Obj("Sparkle", star.transform, 0f, 0f));
            // The stars rest at x -1.6, 0 and 1.6; the middle one sits at y 2 and the sides 0.3
            // lower.
            complete.oldPosition = new Vector3(-1.6f + i * 1.6f, 2f - (i == 1 ? 0f : 0.3f), 0f);
            complete._bounceCurve = UIM._bounceCurve;
            UIM.wonMrkvas[i] = complete;
        }

        Transform levels = Button("WinLevels", won, -2.55f, -3f, BM.WinLevels);
        UIM.levels = levels.GetComponent<BoxCollider>();
        UIM.levelsSpr = levels.GetComponent<tk2dSprite>();
        Transform home = Button("WinHome", won, 2.55f, -3f, BM.WinHome);
        UIM.home = home.GetComponent<BoxCollider>();
        UIM.homeSpr = home.GetComponent<tk2dSprite>();
        Transform restart = Button("GameRestart", won, 0f, -3f, BM.GameRestart);
        UIM.restart = restart.GetComponent<BoxCollider>();
        UIM.restartSpr = restart.GetComponent<tk2dSprite>();
        Transform next = Button("WinNext", won, 2.55f, -3f, BM.WinNext);
        UIM.next = next.GetComponent<BoxCollider>();
        UIM.nextSpr = next.GetComponent<tk2dSprite>();
        Transform hint = Button("GameHint", won, 2.55f, -3f, BM.GameHint);
        UIM.hintsWonPanel = hint.GetComponent<BoxCollider>();
        UIM.hintsTextWonPanel = Text("HintText", hint, 0f, 0f);
        // UIM.hintsGameText was created in BuildGameUI before this call, so both hint texts are
        // already there.
        LcM.UI_Hint = new[] { UIM.hintsGameText, UIM.hintsTextWonPanel };
        LcM.UI_Levels = new[] { Text("LevelsText", levels, 0f, 0f) };
        homeTexts.Add(Text("HomeText", home, 0f, 0f));
        // The array is taken after the won panel adds its home text, the last one to be added.
        LcM.UI_HomeBtn = homeTexts.ToArray();
        LcM.UI_Replay = Text("ReplayText", restart, 0f, 0f);
        LcM.UI_Next = Text("NextText", next, 0f, 0f);

        UIM.cursor = Obj("Cursor", won, 0f, 0f, false);
        Add<tk2dSprite>(UIM.cursor);
    }

    /// <summary>Each …Key field names its own key: UI text keys are the field names without "Key".</summary>
    private void SetLocalizationKeys()
    {
        // Any public string field whose name ends in "Key", matched with exact case, gets its own
        // name minus those three letters as its value.
        foreach (FieldInfo field in typeof(LocalizationManager).GetFields())
            if (field.FieldType == typeof(string) && field.Name.EndsWith("Key", StringComparison.Ordinal))
                field.SetValue(GFM.LcM, field.Name.Substring(0, field.Name.Length - 3));
    }

    // ---------------------------------------------------------------- helpers

    private static GameObject Obj(string name, Transform parent, float x, float y, bool active = true)
    {
        var go = new GameObject(name);
        // The parent is set before the local position, so the position is relative to that parent,
        // or to the scene root when the parent is null.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0f);
        // Activity is set last; objects created inactive, such as pooled tiles, stay hidden until
        // code enables them.
        go.SetActive(active);
        return go;
    }

    private static T Add<T>(GameObject go) where T : Component, new()
    {
        return go.AddComponent<T>();
    }

    private static TextMeshPro Text(string name, Transform parent, float x, float y)
    {
        return Add<TextMeshPro>(Obj(name, parent, x, y));
    }

    /// <summary>A panel that slides in and out; it is on screen at local position zero.</summary>
    private Transform Panel(string name, Transform parent)
    {
        // The panel is at local zero when built, which is its on-screen spot.
        Transform panel = Obj(name, parent, 0f, 0f).transform;
        Add<tk2dSprite>(panel.gameObject);
        slidingPanels.Add(panel);
        return panel;
    }

    /// <summary>A button: a BoxCollider and a tk2dUIItem whose click calls the method it is named after.</summary>
    private Transform Button(string name, Transform parent, float x, float y, Action onClick)
    {
        GameObject go = Obj(name, parent, x, y);
        // Every button gets the same 1.8 by 1.2 collider.
        go.AddComponent<BoxCollider>().size = new Vector3(1.8f, 1.2f, 0.2f);
        Add<tk2dSprite>(go);
        tk2dUIItem item = Add<tk2dUIItem>(go);
        // A null action adds no click handler, for buttons that use other events instead.
        if (onClick != null)
            item.OnClick += onClick;
        buttons.Add(item);
        return go.transform;
    }
}
