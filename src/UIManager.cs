/*
 * Runs the menus, the in-level top bar, the end-of-level, pause and quit panels and the sound
 * toggles by switching objects on and off and starting coroutine tweens. Start parks each panel at
 * an off-screen rest position, and the focus and pause handlers later compare panel positions
 * against those rests to decide whether to pause. Per level, SetAllLevelTexts resets the two
 * present-lost flags, and RefreshMovesCount then sets them as the move count passes the star
 * targets. A win runs ShowGameWon, and HideGameShowMenu later closes it, returns to the main menu
 * and plays any pending mode unlocks.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public Animator _menuAnim;

    public GameObject mainMenuFluffStuff;

    public Transform quitScreenBackground;
    public Transform quitScreen;

    /// <summary>
    /// Lock objects whose UnlockMe coroutine UnlockModes plays after a win has set the matching
    /// unlock flag.
    /// </summary>
    public LockUnlocking classicLock;
    public LockUnlocking movingLock;

    public GameObject classicLockPanel;
    public GameObject movingLockPanel;

    public Animator animClassicLockPanel;
    public Animator animMovingLockPanel;

    /// <summary>
    /// Read by ShowLogoAndButtonsInMainMenu: while true, the main menu decorations stay hidden
    /// after the logo animation.
    /// </summary>
    public bool itIsFucked = false;

    [Header("MENU objects")]
    public List<GameObject> menuObjects = new List<GameObject>();

    [Header("SPRITES for changing")]
    public int[] musicOnOffSprites;

    [Header("BUTTONS for changing sprites, or other stuff")]
    public tk2dSprite[] musicButtons;
    public TextMeshPro[] musicTextOnOff;

    [Header("GAME related objects")]
    public GameObject gameUI;
    public GameObject gameBackground;

    public GameObject topPanelYummyHead;
    public GameObject topPanelMovesAndStuff;

    public Transform[] topPresentForCollection;
    public ParticleSystem[] topPresentsPS;
    /// <summary>
    /// The three star slots in the top bar, indexed by collected order; several arrays here are
    /// indexed in step with it, so they need the same length.
    /// </summary>
    public GameObject[] topMrkvas;
    public GameObject[] topPanels;

    public Transform gameWonBackground;
    public Transform gameWon;

    public Transform pauseGameBackground;
    public Transform pauseGame;

    public Transform startPlayingText;
    public Transform pathCompleteText;

    public BoxCollider restartGameBtn;
    public BoxCollider hintsGameBtn;
    public BoxCollider fasterBtn;
    public BoxCollider stepBackBtn;

    public tk2dSprite restartGameSpr;
    public tk2dSprite hintsGameSpr;
    public tk2dSprite fasterSpr;
    public tk2dSprite stepBackSpr;

    public TextMeshPro hintsGameText;

    public BoxCollider overlyOverlayingImage;

    [Header("MOVES FONT MATERIALS")]
    public Material[] fontMaterials;

    [Header("JUST FOR ANIMATING SOME BOUNCE")]
    public AnimationCurve _bounceCurve;
    public AnimationCurve _buttonShow;

    [Header("GAME Won / Lost objects")]
    public TextMeshPro wonPanelHeader;
    public TextMeshPro solvedInText;
    public TextMeshPro targetBestText;

    public CompleteMrkva[] wonMrkvas;

    public BoxCollider levels;
    public BoxCollider home;
    public BoxCollider restart;
    public BoxCollider next;

    public tk2dSprite levelsSpr;
    public tk2dSprite homeSpr;
    public tk2dSprite restartSpr;
    public tk2dSprite nextSpr;

    public BoxCollider hintsWonPanel;
    public TextMeshPro hintsTextWonPanel;

    public GameObject cursor;

    /// <summary>
    /// Active during the win sequence; while it is on, losing focus or pausing the app does not
    /// auto-pause the level.
    /// </summary>
    public GameObject buttonsBlocker;

    [Header("GAME texts")]
    public TextMeshPro movesCountText;
    public TextMeshPro targetMovesText;
    public TextMeshPro bestMovesText;
    public TextMeshPro levelNumText;

    [Header("Managers")]
    public GameFlowManager GFM;

    /// <summary>
    /// Indices used elsewhere: 0 is the placeholder "-", 1 and 2 are the brackets and 3 is the
    /// slash in the hint counter.
    /// </summary>
    readonly string[] stringsUsedInUI = { "-", "(", ")", "/" };

    /// <summary>
    /// Rest offsets for the slide panels. Each panel's background sits at one of these and its
    /// foreground at the negated value, so they slide in from opposite sides.
    /// </summary>
    Vector3 winPos = new Vector3(0f, 21f, 0f);
    Vector3 quitPos = new Vector3(-12f, 0f, 0f);
    Vector3 pausePos = new Vector3(0f, -21f, 0f);
    readonly Vector3[] upperPresentPositions = new Vector3[3];

    /// <summary>
    /// Set once a star slot has started falling away, so RefreshMovesCount does not restart the
    /// animation on every later move; cleared per level in SetAllLevelTexts.
    /// </summary>
    bool thirdPresentDestroyed;
    bool secondPresentDestroyed;

    // Start is called before the first frame update
    void Start()
    {
        // Decorations stay hidden until ShowLogoAndButtonsInMainMenu turns them on after the logo
        // animation.
        mainMenuFluffStuff.SetActive(false);
        classicLockPanel.SetActive(false);
        movingLockPanel.SetActive(false);

        HideMovingTexts();

        // Shows the first menu and hides the rest; menuObjects needs at least one entry or
        // indexing 0 throws.
        menuObjects[0].SetActive(true);
        for (int i = 1; i < menuObjects.Count; i++)
        {
            menuObjects[i].SetActive(false);
        }
        // gameUI is forced on so that TriggerGame sees it active and takes its hide branch,
        // stopping play and hiding the game UI and background.
        gameUI.SetActive(true);
        TriggerGame();
        // Each panel is deactivated, moved to its rest position and reactivated. The slide
        // coroutines return at once if their panel is not active in the hierarchy, so these panels
        // must be left active.
        gameWonBackground.gameObject.SetActive(false);
        gameWon.gameObject.SetActive(false);
        quitScreenBackground.gameObject.SetActive(false);
        quitScreen.gameObject.SetActive(false);
        pauseGameBackground.gameObject.SetActive(false);
        pauseGame.gameObject.SetActive(false);

        // Win background rests at (0,21) and the win panel at (0,-21); OnApplicationFocus checks
        // the panel's y of -21 to know it is closed.
        gameWonBackground.localPosition = winPos;
        gameWonBackground.gameObject.SetActive(true);
        gameWon.localPosition = -winPos;
        gameWon.gameObject.SetActive(true);

        buttonsBlocker.SetActive(false);

        quitScreenBackground.localPosition = new Vector2(0f, -21f);
        quitScreenBackground.gameObject.SetActive(true);
        quitScreen.localPosition = new Vector2(0f, 21f);
        quitScreen.gameObject.SetActive(true);

        // Pause background rests at (0,-21) and the pause panel at (0,21), matching the y of 21
        // that the focus and pause handlers test.
        pauseGameBackground.localPosition = pausePos;
        pauseGameBackground.gameObject.SetActive(true);
        pauseGame.localPosition = -pausePos;
        pauseGame.gameObject.SetActive(true);

        overlyOverlayingImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the world positions of the three top star slots; topMrkvas needs at least three
    /// entries.
    /// </summary>
    public void InitUpperStuff()
    {
        upperPresentPositions[0] = topMrkvas[0].transform.position;
        upperPresentPositions[1] = topMrkvas[1].transform.position;
        upperPresentPositions[2] = topMrkvas[2].transform.position;
    }

    /// <summary>
    /// Triggers the menu animator, waits 0.9 seconds and then shows the decorations unless
    /// itIsFucked has been set in the meantime.
    /// </summary>
    public IEnumerator ShowLogoAndButtonsInMainMenu()
    {
        _menuAnim.SetTrigger("Show");
        yield return new WaitForSeconds(0.9f);
        if (!itIsFucked)
        {
            mainMenuFluffStuff.SetActive(true);
        }
    }

    /// <summary>
    /// Parks both banner texts inactive at x = -12, the start point that AnimGoOrComplCoroutine
    /// slides them in from.
    /// </summary>
    void HideMovingTexts()
    {
        startPlayingText.gameObject.SetActive(false);
        pathCompleteText.gameObject.SetActive(false);
        startPlayingText.localPosition = new Vector3(-12f, 0f);
        pathCompleteText.localPosition = new Vector2(-12f, 0f);
    }

    /// <summary>
    /// Activates menuObjects[id] and hides the others; for example ShowMenu(2) shows only element
    /// 2, and an id outside the list hides every menu.
    /// </summary>
    public void ShowMenu(int id)
    {
        // Lock panels are closed first so a previous lock prompt does not stay up when another
        // menu is chosen.
        classicLockPanel.SetActive(false);
        movingLockPanel.SetActive(false);

        if (id == 1) // classic mode
        {
            // A next-level value of 0 for the mode shows the lock panel instead and returns,
            // leaving the current menu as it was.
            if (GFM.CLM.nextClassicLevel == 0)
            {
                classicLockPanel.SetActive(true);
                animClassicLockPanel.SetTrigger("Show");
                return;
            }
        }

        if (id == 3) // Moving mode
        {
            if (GFM.MLM.nextMovingLevel == 0)
            {
                movingLockPanel.SetActive(true);
                animMovingLockPanel.SetTrigger("Show");
                return;
            }
        }

        for (int i = 0; i < menuObjects.Count; i++)
        {
            if (i == id)
            {
                menuObjects[i].SetActive(true);
            }
            else
            {
                menuObjects[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// true plays the classic lock panel's hide trigger, false the moving one's; the panels stay
    /// active until the next ShowMenu call deactivates them.
    /// </summary>
    public void HideLockPanel(bool classicOrMoving)
    {
        if (classicOrMoving)
        {
            animClassicLockPanel.SetTrigger("Hide");
        }
        else
        {
            animMovingLockPanel.SetTrigger("Hide");
        }
    }

    public void HideMenus()
    {
        foreach (var menu in menuObjects)
        {
            menu.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles between gameplay and menu. Hiding stops play and hides the game UI and background;
    /// showing turns them on together with the win panel.
    /// </summary>
    public void TriggerGame()
    {
        if (gameUI.activeInHierarchy)
        {
            GFM.GM.StopPlaying();
            gameUI.SetActive(false);
            gameBackground.SetActive(false);
        }
        else
        {
            gameUI.SetActive(true);
            gameBackground.SetActive(true);
            gameWon.gameObject.SetActive(true);
        }

        // Reads x == 0 both when the pause panel is centred and at its (0,21) rest; only after a
        // slide-out to x = 12 is the call skipped.
        if (pauseGame.localPosition.x == 0f)
        {
            GFM.PauseGame(false, true);
        }
    }

    /// <summary>
    /// Redraws the sound buttons and labels from the saved flags. When allSounds is false, every
    /// button and label reads off, although the music and sounds flags keep their values.
    /// </summary>
    public void ReloadSoundStates()
    {
        if (GFM.music)
        {
            musicButtons[1].SetSprite(musicOnOffSprites[0]);
            musicTextOnOff[0].text = GFM.LcM.On;
        }
        else
        {
            musicButtons[1].SetSprite(musicOnOffSprites[1]);
            musicTextOnOff[0].text = GFM.LcM.Off;
        }

        if (GFM.sounds)
        {
            musicButtons[2].SetSprite(musicOnOffSprites[0]);
            musicTextOnOff[1].text = GFM.LcM.On;
        }
        else
        {
            musicButtons[2].SetSprite(musicOnOffSprites[1]);
            musicTextOnOff[1].text = GFM.LcM.Off;
        }

        if (GFM.allSounds)
        {
            musicButtons[0].SetSprite(musicOnOffSprites[0]);
        }
        else
        {
            musicButtons[0].SetSprite(musicOnOffSprites[1]);
            musicButtons[1].SetSprite(musicOnOffSprites[1]);
            musicButtons[2].SetSprite(musicOnOffSprites[1]);
            musicTextOnOff[0].text = GFM.LcM.Off;
            musicTextOnOff[1].text = GFM.LcM.Off;
        }

    }

    /// <summary>
    /// Master toggle. Turning it off mutes both channels and leaves the music and sounds flags as
    /// they were; turning it on forces both flags true and starts both channels.
    /// </summary>
    public void AllSoundsTrigger()
    {
        if (GFM.allSounds)        // if ON, TURN OFF
        {
            musicButtons[0].SetSprite(musicOnOffSprites[1]);
            musicButtons[1].SetSprite(musicOnOffSprites[1]);
            musicButtons[2].SetSprite(musicOnOffSprites[1]);
            musicTextOnOff[0].text = GFM.LcM.Off;
            musicTextOnOff[1].text = GFM.LcM.Off;
            GFM.allSounds = false;

            GFM.AM.StartOrStopMusic(false);
            GFM.AM.StartOrStopSounds(false);

        }
        else            // IF OFF  TURN ON
        {
            musicButtons[0].SetSprite(musicOnOffSprites[0]);
            GFM.allSounds = true;

            musicButtons[1].SetSprite(musicOnOffSprites[0]);
            musicTextOnOff[0].text = GFM.LcM.On;
            GFM.music = true;
            GFM.AM.StartOrStopMusic(true);

            musicButtons[2].SetSprite(musicOnOffSprites[0]);
            musicTextOnOff[1].text = GFM.LcM.On;
            GFM.sounds = true;
            GFM.AM.StartOrStopSounds(true);
        }
        // Each toggle saves the sound settings as it finishes, so the choice persists without a
        // full save.
        GFM.SaveOnlySound();
    }

    /// <summary>
    /// Three cases: with the master off, music alone is switched on and the master turned on;
    /// otherwise music flips, and turning it off while sounds are off also turns the master off, so
    /// the master never stays on with both channels off.
    /// </summary>
    public void MusicTrigger()
    {
        if (!GFM.allSounds)        // IF all sounds off, set everything on music
        {
            musicButtons[1].SetSprite(musicOnOffSprites[0]);
            musicTextOnOff[0].text = GFM.LcM.On;
            GFM.music = true;
            GFM.AM.StartOrStopMusic(true);

            musicButtons[0].SetSprite(musicOnOffSprites[0]);
            GFM.allSounds = true;

            // The sounds flag is cleared without calling StartOrStopSounds, and the sounds button
            // and label are not touched here.
            GFM.sounds = false;

        }
        else if (GFM.music)         // IF AllOn AND MusicOn TURN music off, AllOn remains
        {
            musicButtons[1].SetSprite(musicOnOffSprites[1]);
            musicTextOnOff[0].text = GFM.LcM.Off;
            GFM.music = false;
            GFM.AM.StartOrStopMusic(false);

            if (!GFM.sounds)
            {
                // if the sounds are off, then turn off all sounds
                musicButtons[0].SetSprite(musicOnOffSprites[1]);
                GFM.allSounds = false;
            }
        }
        else                        // IF AllOn and MusicOff TURN MUSIC ON
        {
            musicButtons[1].SetSprite(musicOnOffSprites[0]);
            musicTextOnOff[0].text = GFM.LcM.On;
            GFM.music = true;
            GFM.AM.StartOrStopMusic(true);
        }
        GFM.SaveOnlySound();
    }

    /// <summary>
    /// Mirror of MusicTrigger with the roles of music and sounds swapped: from master off it turns
    /// on sounds alone, and turning sounds off while music is off also clears the master.
    /// </summary>
    public void SoundsTrigger()
    {
        if (!GFM.allSounds)        // IF all sounds off, set everything on sounds
        {
            musicButtons[2].SetSprite(musicOnOffSprites[0]);
            musicTextOnOff[1].text = GFM.LcM.On;
            GFM.sounds = true;
            GFM.AM.StartOrStopSounds(true);

            musicButtons[0].SetSprite(musicOnOffSprites[0]);
            GFM.allSounds = true;

            GFM.music = false;

        }
        else if (GFM.sounds)         // IF AllOn AND SoundsOn TURN sounds off, AllOn remains
        {
            musicButtons[2].SetSprite(musicOnOffSprites[1]);
            musicTextOnOff[1].text = GFM.LcM.Off;
            GFM.sounds = false;
            GFM.AM.StartOrStopSounds(false);

            if (!GFM.music)
            {
                // if the music is off, then turn off all sounds
                musicButtons[0].SetSprite(musicOnOffSprites[1]);
                GFM.allSounds = false;
            }
        }
        else                        // IF AllOn and SoundsOff TURN SOUNDS ON
        {
            musicButtons[2].SetSprite(musicOnOffSprites[0]);
            musicTextOnOff[1].text = GFM.LcM.On;
            GFM.sounds = true;
            GFM.AM.StartOrStopSounds(true);
        }
        GFM.SaveOnlySound();
    }

    /// <summary>
    /// Shows or hides the overlay collider object that sits over the scene.
    /// </summary>
    public void EnableDisablingOverlay(bool enable)
    {
        overlyOverlayingImage.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Recolours and updates the move counter. For example, with movesForThreeStars = 10 and
    /// movesForTwoStars = 15, move 11 drops slot 2 and switches to material 1, and move 16 drops
    /// slot 1 and switches to material 2.
    /// </summary>
    public void RefreshMovesCount()
    {
        // Level type 1 has no move targets, so it never loses star slots here.
        if (GFM.GM.typeOfThisLevel != 1)
        {
            // Both ifs can fire in one call when the count passes both targets at once, starting
            // two drop animations.
            if (GFM.GM.movesHistory.Count > GFM.GM.LLM.movesForThreeStars && !thirdPresentDestroyed)
            {
                StartCoroutine(DestroyUpperPresent(2));
            }
            if (GFM.GM.movesHistory.Count > GFM.GM.LLM.movesForTwoStars && !secondPresentDestroyed)
            {
                StartCoroutine(DestroyUpperPresent(1));
            }
        }
        // The second-star check comes first because losing it implies the third is already lost,
        // so it must win the colour choice.
        if (secondPresentDestroyed)
        {
            if (movesCountText.fontMaterial != fontMaterials[2])
            {
                movesCountText.fontMaterial = fontMaterials[2];
            }
        }
        else if (thirdPresentDestroyed)
        {
            if (movesCountText.fontMaterial != fontMaterials[1])
            {
                movesCountText.fontMaterial = fontMaterials[1];
            }
        }
        else
        {
            if (movesCountText.fontMaterial != fontMaterials[0])
            {
                movesCountText.fontMaterial = fontMaterials[0];
            }
        }

        movesCountText.text = GFM.GM.movesHistory.Count.ToString();
        // The bounce restarts on every refresh; an earlier bounce still running also writes the
        // scale until its own time runs out.
        StartCoroutine(BounceMovesText(0.2f));
    }

    /// <summary>
    /// The flag is set before the first yield, so it is already true when StartCoroutine returns in
    /// RefreshMovesCount.
    /// </summary>
    IEnumerator DestroyUpperPresent(int id)
    {
        if (id == 2)
        {
            thirdPresentDestroyed = true;
        }
        else // == 1
        {
            secondPresentDestroyed = true;
        }
        // The resting local position is captured before the tween moves the slot, so it can be put
        // back at the end.
        Vector3 oldPos = topMrkvas[id].transform.localPosition;
        // Drops 4 to 8 units, drifts up to 3 units to either side and spins at a random rate of up
        // to 20 either way.
        StartCoroutine(Tween.MoveToLocalPositionLinear(topMrkvas[id].transform, topMrkvas[id].transform.localPosition + Vector3.down * Random.Range(4f, 8f) + Vector3.right * Random.Range(-3f, 3f), 2.0f));
        StartCoroutine(Tween.ConstantRotation2D(topMrkvas[id].transform, Random.Range(-1f, 1f)*20f));
        yield return new WaitForSeconds(0.9f);
        yield return StartCoroutine(Tween.ColorLerp(topMrkvas[id].GetComponent<tk2dSprite>(), Color.white, new Color(1, 1, 1, 0), 1f));
        yield return null;
        // If something else already hid the slot, the extra 0.3 second wait is skipped.
        if (topMrkvas[id].activeInHierarchy)
        {
            yield return new WaitForSeconds(0.3f);
            topMrkvas[id].SetActive(false);
        }
        // Position, rotation and colour are restored so the slot is ready when SetAllLevelTexts
        // reactivates it for the next level.
        topMrkvas[id].transform.localPosition = oldPos;
        topMrkvas[id].transform.localRotation = Quaternion.identity;
        topMrkvas[id].GetComponent<tk2dSprite>().color = Color.white;
    }

    /// <summary>
    /// Scales the move counter along _bounceCurve as t runs from 0 to time; the loop ends at the
    /// last sample taken below time.
    /// </summary>
    IEnumerator BounceMovesText(float time)
    {
        float t = 0;
        while (t < time)
        {
            movesCountText.transform.localScale = Vector3.one * _bounceCurve.Evaluate(t / time);
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// collectedStars must already count this star: the first star uses index 0, and values above
    /// the slot count overrun the arrays. presentSpr values of 0, 1 and 2 pick sprite ids 18, 108
    /// and 109; any other value keeps the current sprite.
    /// </summary>
    public void CollectPresent(Vector3 position, int presentSpr)
    {
        int collectedPresent = GFM.GM.collectedStars - 1;

        if (presentSpr == 0)
        {
            topPresentForCollection[collectedPresent].GetComponentInChildren<tk2dSprite>().SetSprite(18);
        }
        else if (presentSpr == 1)
        {
            topPresentForCollection[collectedPresent].GetComponentInChildren<tk2dSprite>().SetSprite(108);
        }
        else if (presentSpr == 2)
        {
            topPresentForCollection[collectedPresent].GetComponentInChildren<tk2dSprite>().SetSprite(109);
        }

        StartCoroutine(enCollectPresent(position));
    }

    IEnumerator enCollectPresent(Vector3 position)
    {
        // Recomputed here, and it matches the caller's index because StartCoroutine runs this body
        // at once, up to its first yield.
        int collectedPresent = GFM.GM.collectedStars - 1;
        topPresentForCollection[collectedPresent].position = position;
        topPresentForCollection[collectedPresent].localRotation = Quaternion.identity;
        topPresentForCollection[collectedPresent].gameObject.SetActive(true);

        topPresentForCollection[collectedPresent].localScale = Vector3.one;
        // The flying present heads for its slot: index 0 goes to x = -1.15, index 1 to the centre
        // and index 2 to x = 1.15.
        if (collectedPresent == 0)
        {
            StartCoroutine(Tween.MoveToLocalPositionLinear(topPresentForCollection[collectedPresent], Vector3.left * 1.15f, 0.25f));
        }
        else if (collectedPresent == 1)
        {
            StartCoroutine(Tween.MoveToLocalPositionLinear(topPresentForCollection[collectedPresent], Vector3.zero, 0.25f));
        }
        else if (collectedPresent == 2)
        {
            StartCoroutine(Tween.MoveToLocalPositionLinear(topPresentForCollection[collectedPresent], Vector3.right * 1.15f, 0.25f));
        }
        StartCoroutine(Tween.RotateToLocalRotation(topPresentForCollection[collectedPresent], Quaternion.Euler(0f, 0f, 10f), 0.1f));
        // Pops to double size in 0.1 and back to normal in 0.12 while it tilts 10 degrees, then
        // bursts the particles.
        yield return StartCoroutine(Tween.ScaleToLocalScale(topPresentForCollection[collectedPresent], Vector3.one*2f ,0.1f));
        yield return StartCoroutine(Tween.ScaleToLocalScale(topPresentForCollection[collectedPresent], Vector3.one, 0.12f));

        topPresentsPS[collectedPresent].Play();

        // The top slot grows from zero scale as the flying copy is hidden, so the star appears to
        // land in place.
        topMrkvas[collectedPresent].transform.localScale = Vector3.zero;
        topMrkvas[collectedPresent].SetActive(true);
        StartCoroutine(Tween.ScaleToLocalScale(topMrkvas[collectedPresent].transform, Vector3.one , 0.15f));

        topPresentForCollection[collectedPresent].gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Resets the top bar for a new level. It must run before moves are counted, because it clears
    /// the lost-star flags that RefreshMovesCount reads.
    /// </summary>
    public void SetAllLevelTexts()
    {
        restartGameBtn.enabled = true;
        restartGameSpr.color = Color.white;
        topPresentForCollection[0].gameObject.SetActive(false);
        topPresentForCollection[1].gameObject.SetActive(false);
        topPresentForCollection[2].gameObject.SetActive(false);

        thirdPresentDestroyed = false;
        secondPresentDestroyed = false;

        RefreshHintsCount();
        GFM.HM.UpdateTimerPublic();

        // Level types other than 1 show the moves panel with live target, best and level number;
        // type 1 shows its own panel with "-" placeholders and no star slots.
        if (GFM.GM.typeOfThisLevel != 1)
        {
            topPanelMovesAndStuff.SetActive(true);
            topPanelYummyHead.SetActive(false);
            RefreshMovesCount();
            targetMovesText.text = GFM.GM.LLM.movesForThreeStars.ToString();
            bestMovesText.text = GFM.GM.LLM.bestMoves.ToString();
            levelNumText.text = (GFM.GM.thisLevelID + 1).ToString();
            // The slots are turned off and back on within one call, leaving them active; the
            // off-on pair reruns any enable handlers on their components.
            for (int i = 0; i < 3; i++)
            {
                topMrkvas[i].SetActive(false);
            }
            for (int i = 0; i < 3; i++)
            {
                topMrkvas[i].SetActive(true);
            }
        }
        else
        {
            topPanelMovesAndStuff.SetActive(false);
            topPanelYummyHead.SetActive(true);
            movesCountText.text = stringsUsedInUI[0];
            targetMovesText.text = stringsUsedInUI[0];
            bestMovesText.text = stringsUsedInUI[0];
            levelNumText.text = (GFM.GM.thisLevelID + 1).ToString();
            for (int i = 0; i < 3; i++)
            {
                topMrkvas[i].SetActive(false);
            }
        }

        // Moving levels get the faster button in place of step back; every other type gets step
        // back.
        if (GFM.GM.typeOfThisLevel != LevelManager.everythingKindOfModes.moving)
        {
            fasterBtn.gameObject.SetActive(false);
            stepBackBtn.gameObject.SetActive(true);
        }
        else
        {
            fasterBtn.gameObject.SetActive(true);
            stepBackBtn.gameObject.SetActive(false);
        }

        // Type 0 is classic, 1 yummy and 2 moving; any other value leaves the three top panels as
        // they were.
        switch (GFM.GM.typeOfThisLevel)
        {
            case 0:
                topPanels[0].SetActive(true);
                topPanels[1].SetActive(false);
                topPanels[2].SetActive(false);
                break;
            case 1:
                topPanels[0].SetActive(false);
                topPanels[1].SetActive(true);
                topPanels[2].SetActive(false);
                break;
            case 2:
                topPanels[0].SetActive(false);
                topPanels[1].SetActive(false);
                topPanels[2].SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The hint button is disabled when no hints remain or when a hint is already showing. The step
    /// back button is disabled on moving levels.
    /// </summary>
    public void RefreshHintsCount()
    {
        if (GFM.HM.currentHintCount == 0)
        {
            hintsGameBtn.enabled = false;
            hintsGameSpr.color = Color.gray;
        }
        else
        {
            hintsGameBtn.enabled = true;
            hintsGameSpr.color = Color.white;
        }

        if (GFM.GM.typeOfThisLevel == LevelManager.everythingKindOfModes.moving)
        {
            stepBackBtn.enabled = false;
            stepBackSpr.color = Color.gray;
        }
        else
        {
            stepBackBtn.enabled = true;
            stepBackSpr.color = Color.white;
        }

        if (GFM.GM.enabledHint)
        {
            hintsGameBtn.enabled = false;
            hintsGameSpr.color = Color.gray;
        }
        // With 2 of 5 hints left, the game label ends in "(2/5)" and the win panel label ends in
        // "(2)".
        hintsGameText.text = GFM.LcM.Hint + stringsUsedInUI[1]
            + GFM.HM.currentHintCount.ToString() + stringsUsedInUI[3]
            + GFM.HM.maximumHintCount.ToString() + stringsUsedInUI[2];

        hintsTextWonPanel.text = GFM.LcM.Hint + stringsUsedInUI[1]
            + GFM.HM.currentHintCount.ToString() + stringsUsedInUI[2];
    }

    /// <summary>
    /// true slides the start banner and false the path-complete banner: in from x = -12 to the
    /// centre, hold 0.75 seconds, out to x = 12, then reset by HideMovingTexts.
    /// </summary>
    public IEnumerator AnimGoOrComplCoroutine(bool go)
    {
        if (go)
        {
            startPlayingText.gameObject.SetActive(true);
            yield return StartCoroutine(Tween.MoveToLocalPositionFuckedUp(startPlayingText, Vector3.zero, 0.30f));
            yield return new WaitForSeconds(0.75f);
            yield return StartCoroutine(Tween.MoveToLocalPositionFuckedUp(startPlayingText, new Vector3(12f, 0f), 0.30f));
            HideMovingTexts();
        }
        else
        {
            pathCompleteText.gameObject.SetActive(true);
            yield return StartCoroutine(Tween.MoveToLocalPositionFuckedUp(pathCompleteText, Vector3.zero, 0.30f));
            yield return new WaitForSeconds(0.75f);
            yield return StartCoroutine(Tween.MoveToLocalPositionFuckedUp(pathCompleteText, new Vector3(12f, 0f), 0.30f));
            HideMovingTexts();
        }
    }

    /// <summary>
    /// Loss screen on the shared end panel: next stays hidden, the hint button replaces it and the
    /// header and lines use the loss texts.
    /// </summary>
    public IEnumerator ShowGameLost()
    {
        next.gameObject.SetActive(false);
        hintsWonPanel.gameObject.SetActive(false);
        // A one-frame wait separates hiding these buttons from the rest of the setup.
        yield return null;

        GFM.GM.HideHint();


        home.gameObject.SetActive(false);
        levels.gameObject.SetActive(true);

        next.gameObject.SetActive(false);
        hintsWonPanel.gameObject.SetActive(true);

        restart.enabled = true;
        restartSpr.color = Color.white;

        // Buttons start at zero scale so ShowButtons can pop them in one after another.
        levels.transform.localScale = Vector3.zero;
        home.transform.localScale = Vector3.zero;
        restart.transform.localScale = Vector3.zero;
        next.transform.localScale = Vector3.zero;
        hintsWonPanel.transform.localScale = Vector3.zero;

        wonPanelHeader.text = GFM.LcM.GameLost;
        solvedInText.text = GFM.LcM.TryAgain;
        targetBestText.text = GFM.LcM.OrUseHint;

        // Music is lowered to 0.3 while the panel is up; SlideGameWon restores 0.65 when the panel
        // slides out.
        GFM.AM.musicSource.volume = 0.3f;
        GFM.AM.PlayAudioClip(17);

        EnableDisablingOverlay(false);

        // The panel slides in, any collected stars fly out, then the buttons appear; the blocking
        // panel is lifted only after all three finish.
        yield return StartCoroutine(SlideGameWon(true));
        yield return StartCoroutine(ShowMrkvas());
        yield return StartCoroutine(ShowButtons());
        GFM.GM.panelBlockingButtons.SetActive(false);
    }

    public IEnumerator ShowGameWon()
    {
        next.gameObject.SetActive(false);
        hintsWonPanel.gameObject.SetActive(false);
        yield return null;

        // The blocker stays on for the whole sequence, so auto-pause cannot fire while the panel
        // animates.
        buttonsBlocker.SetActive(true);

        home.gameObject.SetActive(false);
        home.transform.localPosition = new Vector3(2.55f, 0f);

        levels.gameObject.SetActive(true);

        next.enabled = true;
        nextSpr.color = Color.white;

        next.gameObject.SetActive(true);
        hintsWonPanel.gameObject.SetActive(false);

        restart.enabled = true;
        restartSpr.color = Color.white;

        // Moves, target and best are shown for level types other than 1; type 1 shows a star
        // counter that ShowMrkvas counts up from 0.
        if (GFM.GM.typeOfThisLevel != 1)
        {
            wonPanelHeader.text = GFM.LcM.Level + " " + (GFM.GM.thisLevelID + 1).ToString() + " " + GFM.LcM._completed;
            solvedInText.gameObject.SetActive(true);
            targetBestText.transform.localPosition = Vector3.down *0.6f;

            solvedInText.text = GFM.LcM.SolvedInMoves + " " + GFM.GM.movesHistory.Count.ToString() + " " + GFM.LcM._moves;
            targetBestText.text = GFM.LcM.Target + ": " + GFM.LLM.movesForThreeStars.ToString() + "\t" + GFM.LcM.Best + ": " + GFM.LLM.bestMoves.ToString();

        }
        else
        {
            wonPanelHeader.text = GFM.LcM.Level + " " + (GFM.GM.thisLevelID + 1).ToString() + " " + GFM.LcM._completed;
            solvedInText.gameObject.SetActive(false);
            targetBestText.transform.localPosition = Vector3.down *0.2f;
            targetBestText.text = GFM.LcM.CollectedStars + ": 0";
        }

        // On the last level of its mode there is no next level, so home replaces next.
        switch (GFM.GM.typeOfThisLevel)
        {
            case 0: // classic
                if (GFM.GM.thisLevelID == LevelManager.classicLevelsList.Count - 1)
                {
                    next.gameObject.SetActive(false);
                    home.gameObject.SetActive(true);
                }
                break;
            case 1: // yummy
                if (GFM.GM.thisLevelID == LevelManager.yummyLevelsList.Count - 1)
                {
                    next.gameObject.SetActive(false);
                    home.gameObject.SetActive(true);
                }
                break;
            case 2: // moving
                if (GFM.GM.thisLevelID == LevelManager.movingLevelsList.Count - 1)
                {
                    next.gameObject.SetActive(false);
                    home.gameObject.SetActive(true);
                }
                break;
            default:
                break;
        }

        levels.transform.localScale = Vector3.zero;
        home.transform.localScale = Vector3.zero;
        restart.transform.localScale = Vector3.zero;
        next.transform.localScale = Vector3.zero;
        hintsWonPanel.transform.localScale = Vector3.zero;

        // A pending mode unlock hides levels, moves home to x = -2.55 and greys out next and
        // restart, leaving home as the only enabled button. It runs after next and restart were
        // enabled above, so its changes win.
        if (GFM.unlockClassicMode || GFM.unlockMovingMode)
        {
            StartCoroutine(ForcePlayerToGoToMenuAndSeeSomeShit());
        }

        GFM.AM.musicSource.volume = 0.3f;
        GFM.AM.PlayAudioClip(16);

        yield return StartCoroutine(SlideGameWon(true));
        yield return StartCoroutine(ShowMrkvas());
        yield return StartCoroutine(ShowButtons());
        EnableDisablingOverlay(false);
        buttonsBlocker.SetActive(false);
        GFM.GM.panelBlockingButtons.SetActive(false);
        // With an unlock pending, the cursor animation then points at home until HideGameShowMenu
        // hides the cursor.
        if (GFM.unlockClassicMode || GFM.unlockMovingMode)
        {
            yield return StartCoroutine(MoveWithCursor());
        }
    }

    /// <summary>
    /// Pops the buttons in 0.15 seconds apart: home or levels first, restart second, then next or
    /// the hint button, whichever is active.
    /// </summary>
    IEnumerator ShowButtons()
    {
        if (GFM.unlockClassicMode || GFM.unlockMovingMode)
        {
            StartCoroutine(ShowOneBtn(home.transform, 0.30f));
        }
        else
        {
            StartCoroutine(ShowOneBtn(levels.transform, 0.30f));
        }
        yield return new WaitForSeconds(0.15f);
        StartCoroutine(ShowOneBtn(restart.transform, 0.30f));
        yield return new WaitForSeconds(0.15f);
        if (next.gameObject.activeInHierarchy)
        {
            StartCoroutine(ShowOneBtn(next.transform, 0.30f));
        }
        else if (hintsWonPanel.gameObject.activeInHierarchy)
        {
            StartCoroutine(ShowOneBtn(hintsWonPanel.transform, 0.30f));
        }
        yield return new WaitForSeconds(0.35f);

        // Next gets a bounce only when no unlock is pending, because in that case it is greyed
        // out.
        if (next.gameObject.activeInHierarchy && !GFM.unlockClassicMode && !GFM.unlockMovingMode)
        {
            StartCoroutine(Tween.BounceLocalScale(next.transform, 0.05f, 0.5f));
        }
        else if (hintsWonPanel.gameObject.activeInHierarchy)
        {
            StartCoroutine(Tween.BounceLocalScale(hintsWonPanel.transform, 0.05f, 0.5f));
        }
    }

    IEnumerator ShowOneBtn(Transform tr, float time)
    {
        float t = 0;
        while (t < time)
        {
            tr.localScale = Vector3.one * _buttonShow.Evaluate(t / time);
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // The final assignment pins the scale at exactly one, because the loop's last sample is
        // taken at some t below time.
        tr.localScale = Vector3.one;
    }

    IEnumerator ForcePlayerToGoToMenuAndSeeSomeShit()
    {
        home.transform.localPosition = new Vector3(-2.55f, 0f);
        home.gameObject.SetActive(true);
        levels.gameObject.SetActive(false);
        hintsWonPanel.gameObject.SetActive(false);
        next.enabled = false;
        nextSpr.color = Color.gray;
        restart.enabled = false;
        restartSpr.color = Color.gray;
        yield return null;
    }

    /// <summary>
    /// Moves the cursor back and forth between a point just below and right of home and a point 0.4
    /// further out. Each frame covers 7% of the remaining gap, so the roughly 0.57 distance takes
    /// about 56 frames to fall under 0.01 before snapping.
    /// </summary>
    IEnumerator MoveWithCursor()
    {
        Vector3 to = home.transform.position;
        to = to + new Vector3(0.4f, -0.4f);
        Vector3 from = new Vector3(to.x + 0.4f, to.y - 0.4f);
        cursor.transform.position = from;

        cursor.SetActive(true);
        cursor.GetComponent<tk2dSprite>().color = Color.white;
        cursor.GetComponent<tk2dSprite>().SortingOrder = 120;

        // The loop runs until the cursor is deactivated, which HideGameShowMenu does, and only
        // then is the sorting order restored to 80.
        while (cursor.activeInHierarchy)
        {
            while (Vector3.Distance(cursor.transform.position, to) > 0.01f)
            {
                cursor.transform.position = Vector3.Lerp(cursor.transform.position, to, 0.07f);
                yield return null;
            }

            cursor.transform.position = to;

            while (Vector3.Distance(cursor.transform.position, from) > 0.01f)
            {
                cursor.transform.position = Vector3.Lerp(cursor.transform.position, from, 0.070f);
                yield return null;
            }

            cursor.transform.position = from;

            yield return null;
        }

        cursor.GetComponent<tk2dSprite>().SortingOrder = 80;
    }

    /// <summary>
    /// The win panel slides out while the game UI is toggled off and the main menu (menu 0) is
    /// shown; pending unlocks then play over the menu.
    /// </summary>
    public void HideGameShowMenu()
    {
        StartCoroutine(HideGameWon());
        cursor.SetActive(false);
        TriggerGame();
        ShowMenu(0);

        if(GFM.unlockClassicMode || GFM.unlockMovingMode)
        {
            StartCoroutine(UnlockModes());
        }
    }

    /// <summary>
    /// Unlocks play one after the other, and each flag is cleared only after its animation
    /// finishes, so both stay set while earlier steps still read them.
    /// </summary>
    IEnumerator UnlockModes()
    {
        if (GFM.unlockClassicMode)
        {
            yield return StartCoroutine(classicLock.UnlockMe());
            GFM.unlockClassicMode = false;
        }
        if (GFM.unlockMovingMode)
        {
            yield return StartCoroutine(movingLock.UnlockMe());
            GFM.unlockMovingMode = false;
        }
    }

    public IEnumerator HideGameWon()
    {
        GFM.GM.HideHint();
        yield return StartCoroutine(SlideGameWon(false));
        // The flying stars are hidden only after the slide finishes, so they leave together with
        // the panel.
        foreach (var item in wonMrkvas)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// true resets both halves to their rest offsets and slides them to the centre; false slides
    /// the background to x = 12 and the panel to x = -12.
    /// </summary>
    IEnumerator SlideGameWon(bool inOut)
    {
        if (!gameWon.gameObject.activeInHierarchy)
        {
            yield break;
        }

        if (inOut)
        {
            gameWonBackground.gameObject.SetActive(false);
            gameWon.gameObject.SetActive(false);
            gameWonBackground.localPosition = winPos;
            gameWon.localPosition = -winPos;
            gameWonBackground.gameObject.SetActive(true);
            gameWon.gameObject.SetActive(true);

            StartCoroutine(Tween.MoveToLocalPositionFuckedUp(gameWonBackground, Vector3.zero, 0.5f));
            StartCoroutine(Tween.MoveToLocalPositionFuckedUp(gameWon, Vector3.zero, 0.5f));
        }
        else
        {
            StartCoroutine(Tween.MoveToLocalPositionFuckedUp(gameWonBackground, new Vector2(12f, 0f), 0.5f));
            StartCoroutine(Tween.MoveToLocalPositionFuckedUp(gameWon, new Vector2(-12f, 0f), 0.5f));
        }
        // The 0.4 second wait is shorter than the 0.5 given to the tweens, so callers resume
        // before the slide is over.
        yield return new WaitForSeconds(0.4f);

        if (!inOut)
        {
            GFM.AM.musicSource.volume = 0.65f;
        }
    }

    IEnumerator ShowMrkvas()
    {
        // Launches one star per collected star from its top slot with a random impulse of up to 1
        // on each axis plus a small spin; collectedStars must not exceed the number of star
        // objects or slots.
        for (int i = 0; i < GFM.GM.collectedStars; i++)
        {
            wonMrkvas[i].GetComponent<Rigidbody2D>().isKinematic = false;
            wonMrkvas[i].gameObject.SetActive(true);
            wonMrkvas[i].transform.position = topMrkvas[i].transform.position;
            wonMrkvas[i].ShowMrkva();
            yield return new WaitForSeconds(0.15f);
            wonMrkvas[i].GetComponent<Rigidbody2D>().AddForce((Vector3.up * Random.Range(-0.5f,0.5f) + Vector3.right * Random.Range(-0.5f, 0.5f)) * 2f,ForceMode2D.Impulse);
            wonMrkvas[i].GetComponent<Rigidbody2D>().AddTorque(Random.Range(-0.5f, 0.5f), ForceMode2D.Impulse);
        }

        // Second pass freezes the physics and sends each star on; every star plays clip 12, 13 or
        // 14 in order, raises the counter text and shakes the panel. The counter line replaces
        // whatever targetBestText held, including the target and best line.
        for (int i = 0; i < GFM.GM.collectedStars; i++)
        {
            wonMrkvas[i].GetComponent<Rigidbody2D>().isKinematic = true;
            StartCoroutine(wonMrkvas[i].enMoveMrkvaNshit());
            yield return new WaitForSeconds(0.15f);
            GFM.AM.PlayAudioClip(i + 12);
            yield return new WaitForSeconds(0.05f);
            targetBestText.text = GFM.LcM.CollectedStars + ": " + (i + 1).ToString("F0");
            StartCoroutine(BounceWonPresentsText(0.2f));
            StartCoroutine(Tween.SimpleShake(gameWon, 0.15f,0.2f));
            yield return new WaitForSeconds(0.20f);
        }
    }

    /// <summary>
    /// Same curve-driven bounce as the move counter, applied to the star counter text.
    /// </summary>
    IEnumerator BounceWonPresentsText(float time)
    {
        float t = 0;
        while (t < time)
        {
            targetBestText.transform.localScale = Vector3.one * _bounceCurve.Evaluate(t / time);
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Returns at once if the quit screen is inactive. Show slides it in from x = -12 and x = 12,
    /// and hide sends it back to its (0,-21) and (0,21) rest spots.
    /// </summary>
    public IEnumerator ShowHideQuitGame(bool showHide)
    {
        if (!quitScreen.gameObject.activeInHierarchy)
        {
            yield break;
        }

        if (showHide)
        {
            quitScreenBackground.gameObject.SetActive(false);
            quitScreen.gameObject.SetActive(false);
            quitScreenBackground.localPosition = quitPos;
            quitScreen.localPosition = -quitPos;
            quitScreenBackground.gameObject.SetActive(true);
            quitScreen.gameObject.SetActive(true);

            StartCoroutine(Tween.MoveToLocalPositionFuckedUp(quitScreenBackground, Vector3.zero, 0.5f));
            StartCoroutine(Tween.MoveToLocalPositionFuckedUp(quitScreen, Vector3.zero, 0.5f));
        }
        else
        {
            StartCoroutine(Tween.MoveToLocalPositionFuckedUp(quitScreenBackground, new Vector2(0f, -21f), 0.5f));
            StartCoroutine(Tween.MoveToLocalPositionFuckedUp(quitScreen, new Vector2(0f, 21f), 0.5f));
        }
    }

    /// <summary>
    /// Returns at once if the pause panel is inactive. Show resets both halves to their rest spots
    /// and waits a frame before tweening to the centre; hide slides them out to x = -12 and x = 12.
    /// </summary>
    public IEnumerator ShowHidePauseGame(bool showHide)
    {
        if (!pauseGame.gameObject.activeInHierarchy)
        {
            yield break;
        }

        if (showHide)
        {
            pauseGameBackground.gameObject.SetActive(false);
            pauseGame.gameObject.SetActive(false);
            pauseGameBackground.localPosition = pausePos;
            pauseGame.localPosition = -pausePos;
            pauseGameBackground.gameObject.SetActive(true);
            pauseGame.gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();

            StartCoroutine(Tween.MoveToLocalPositionFuckedUp(pauseGameBackground, Vector3.zero, 0.5f));
            StartCoroutine(Tween.MoveToLocalPositionFuckedUp(pauseGame, Vector3.zero, 0.5f));
        }
        else
        {
            StartCoroutine(Tween.MoveToLocalPositionFuckedUp(pauseGameBackground, new Vector2(-12f, 0f), 0.5f));
            StartCoroutine(Tween.MoveToLocalPositionFuckedUp(pauseGame, new Vector2(12f, 0f), 0.5f));
        }
        yield return new WaitForSeconds(0.4f);
    }

    /// <summary>
    /// Focus loss mutes whichever channels are on under the master switch, and focus return
    /// restarts them, so the channels that play match the saved flags.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (!GFM.gameStarted)
            return;

        if (!hasFocus)
        {
            if (GFM.allSounds)
            {
                if (GFM.sounds)
                {
                    GFM.AM.StartOrStopSounds(false);
                }
                if (GFM.music)
                {
                    GFM.AM.StartOrStopMusic(false);
                }
            }
            if (gameUI.activeInHierarchy)
            {
                // The level auto-pauses only when the pause panel is at its rest (y = 21) or slid
                // out (x = 12), the win panel is likewise closed (y = -21 or x = -12), the blocker
                // is off and play is running.
                if (pauseGame.localPosition.y == 21 || pauseGame.localPosition.x == 12)
                {
                    if (gameWon.localPosition.y == -21 || gameWon.localPosition.x == -12)
                    {
                        if (!buttonsBlocker.activeInHierarchy && GFM.GM.playing)
                        {
                            GFM.PauseGame(true, false);
                        }
                    }
                }
            }
        }
        else
        {
            if (GFM.allSounds)
            {
                if (GFM.sounds)
                {
                    GFM.AM.StartOrStopSounds(true);
                }
                if (GFM.music)
                {
                    GFM.AM.StartOrStopMusic(true);
                }
            }
        }
    }

    /// <summary>
    /// Same handling as OnApplicationFocus, driven by the app pause callback, so either event alone
    /// mutes the channels and pauses the level.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!GFM.gameStarted)
            return;

        if (pause)
        {
            if (GFM.allSounds)
            {
                if (GFM.sounds)
                {
                    GFM.AM.StartOrStopSounds(false);
                }
                if (GFM.music)
                {
                    GFM.AM.StartOrStopMusic(false);
                }
            }
            if (gameUI.activeInHierarchy)
            {
                if (pauseGame.localPosition.y == 21 || pauseGame.localPosition.x == 12)
                {
                    if (gameWon.localPosition.y == -21 || gameWon.localPosition.x == -12)
                    {
                        if (!buttonsBlocker.activeInHierarchy && GFM.GM.playing)
                        {
                            GFM.PauseGame(true, false);
                        }
                    }
                }
            }
        }
        else
        {
            if (GFM.allSounds)
            {
                if (GFM.sounds)
                {
                    GFM.AM.StartOrStopSounds(true);
                }
                if (GFM.music)
                {
                    GFM.AM.StartOrStopMusic(true);
                }
            }
        }
    }
}
