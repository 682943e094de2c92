/*
 * Runs start-up, saving and in-game flow. Start shows the splash screen and runs Initialization.
 * In order, it checks for a first run, sets the language and sound preferences, loads level and
 * hint data, loads the save file and reloads the three mode menus, then fades out the splash. All
 * saving goes through the one Save object returned by SaveManager. ReloadLevelMenus pushes it into
 * the classic, yummy and moving managers and works out the locks. SaveClassic, SaveStar and
 * SaveMoving each update one level's entry, the mode total and the next level's lock, then write
 * the Save back. Sound and language settings live in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
public class GameFlowManager : MonoBehaviour
{
	[Header ("Basic managers")]
	public LevelManager LM;
	public HintsManager HM;
	public UIManager UIM;
	public GameManager GM;
	public LocalizationManager LcM;
	public ResolutionManager RM;
	public AudioManager AM;
	public SwipeManager SM;

	[Header ("Level managers")]
	public LoadedLevelManager LLM;
	public ClassicLevelManager CLM;
	public YummyLevelManager YLM;
	public MovingLevelManager MLM;
	public ClassicScrollScript CSS;
	public YummyScrollScript YSS;
	public MovingScrollScript MSS;

	public GameObject splashScreen;
	public GameObject splashBar;
	public GameObject gameParent;
	public int starsForClassicMode;
	public int starsForMovingMode;
	public int totalStars;
	public bool completedClassicLevels;
	public bool completedStarLevels;
	public bool completedMovingLevels;
	public bool unlockClassicMode;
	public bool unlockMovingMode;
	public bool revertMoveInMovingMode;
	public bool gameStarted;
	/// <summary>
	/// CheckFirstRun compares this with the stored firstRunKey value, so raising it makes an
	/// existing install take the first-run path again.
	/// </summary>
	int version = 0;

	[Header ("Other stuff")]  
	public bool allSounds = true;
	public bool music = true;
	public bool sounds = true;
	string allSoundsKey = "allSounds";
	string musicKey = "music";
	string soundsKey = "sounds";
	string languageKey = "language";
	string firstRunKey = "firstRun";
	void Start ()
	{
		Application.targetFrameRate = 60;
		Input.multiTouchEnabled = false;
		splashScreen.SetActive (true);
		gameStarted = false;
		gameParent.SetActive (true);
		// Initialization runs as a coroutine, so the file copies and loads can span several frames
		// while the splash stays on screen.
		StartCoroutine (Initialization ());
	}
	public void LoadLevel (LevelSelectionButton btn)
	{
		UIM.HideMenus ();
		UIM.TriggerGame ();
		GM.InitiateLevel (btn.mode, btn.id);
		StartCoroutine (UIM.AnimGoOrComplCoroutine (true));
	}

	#region LOAD AND SAVE
	IEnumerator Initialization ()
	{
		// CheckFirstRun must come first because it writes the key; a second call in the same
		// session would return false.
		bool firstRun = CheckFirstRun ();
		yield return StartCoroutine (RM.CheckResolution ());
		LcM.Init ();
		CheckIfSoundExists ();
		// CheckIfLanguageExists stores English when the key is missing and returns false, so only
		// a fresh install goes through LcM.FirstStart.
		if (!CheckIfLanguageExists ()) {
			LcM.FirstStart ();
		} else {
			LoadLanguage ();      
		}
		// LoadLevels throws when the level file is missing, so on a first run LM.FirstStart has to
		// copy the file before LoadLevels parses it.
		if (firstRun) {
			
			yield return StartCoroutine (LM.FirstStart ());
			LM.LoadLevels ();
			yield return StartCoroutine (HM.FirstStart ());
			HM.LoadHints ();
		} else {
			LM.LoadLevels ();
			HM.LoadHints ();
		}
		// The save file is created, then loaded with the firstRun flag, and only then can
		// ReturnSaveFile supply the stored hint count and timer.
		yield return StartCoroutine (SaveManager.CreateSaveFile ());
		yield return StartCoroutine (SaveManager.LoadSaveFile (firstRun));
		Save temp = SaveManager.ReturnSaveFile ();
		HM.currentHintCount = temp.numberOfHints;
		HM.timeFromStart = temp.hintsTimer;  


		// This runs after CheckIfSoundExists, so a missing key has already defaulted to 1 (on).
		LoadSoundStates ();  
		StartCoroutine (HM.HintsTimer ());
		// gameStarted turns true only after the menus and audio are ready, and
		// SplashHideAfterGameLoading waits on that flag.
		yield return StartCoroutine (ReloadLevelMenus ());
		yield return StartCoroutine (AM.InitializeSoundsAndMusic ());
		gameStarted = true;
		Debug.Log ("Game fully loaded, time from start: " + Time.realtimeSinceStartup);
		StartCoroutine (SplashHideAfterGameLoading ());
	}
	private bool CheckFirstRun ()
	{
		// A missing key, or a stored value below version, stores version and reports a first run;
		// with version at 0, the usual trigger is an absent key.
		if (!PlayerPrefs.HasKey (firstRunKey)) {
			PlayerPrefs.SetInt (firstRunKey, version);
			return true;
		} else if (PlayerPrefs.GetInt (firstRunKey) < version) {
			PlayerPrefs.SetInt (firstRunKey, version);
			return true;
		} else
			return false;
	}
	IEnumerator SplashHideAfterGameLoading ()
	{
		while (!gameStarted)
			yield return null;
		float t = 0;
		// Alpha drops by 2 * delta each frame while t sums to 1; at 60 fps that is about 0.033 a
		// frame, so an opaque sprite is clear after about half a second.
		while (t < 1) {
			float delta = Time.deltaTime;
			splashScreen.GetComponent<tk2dSprite>().color -= new Color (0, 0, 0, delta * 2);
			splashBar.GetComponent<tk2dSprite>().color -= new Color (0, 0, 0, delta * 2);
			t += delta;
			yield return null;
		}
		splashScreen.SetActive (false);
		yield return StartCoroutine (UIM.ShowLogoAndButtonsInMainMenu ());
	}
	public IEnumerator ReloadLevelMenus ()
	{
		// All three loaders must run before CheckLocksAndBadges, because the locks add up the
		// classic, yummy and moving totals.
		Save tempSave = SaveManager.ReturnSaveFile ();
		LoadAndCheckYummyLevels (tempSave);
		LoadAndCheckClassicLevels (tempSave);
		LoadAndCheckMovingLevels (tempSave);
		SaveOnlySound ();
		// The hint count goes from the save into HM, while the timer goes the other way, from HM
		// into the save.
		HM.currentHintCount = tempSave.numberOfHints;
		tempSave.hintsTimer = HM.timeFromStart;
		yield return new WaitForEndOfFrame ();
		CheckLocksAndBadges ();
		yield return null;
		// The Save object is written back after the locks and badges are checked, one frame later.
		SaveManager.SaveSaveFile (tempSave);
	}
	private void LoadSoundStates ()
	{
		// Any stored value other than 1 counts as off, and the same holds for music and sounds.
		if (PlayerPrefs.GetInt (allSoundsKey) == 1)
			allSounds = true;
		else
			allSounds = false;        
		if (PlayerPrefs.GetInt (musicKey) == 1)
			music = true;
		else
			music = false;
		if (PlayerPrefs.GetInt (soundsKey) == 1)
			sounds = true;
		else
			sounds = false; 
		UIM.ReloadSoundStates ();
	}
	private void CheckIfSoundExists ()
	{
		if (!PlayerPrefs.HasKey (allSoundsKey))
			PlayerPrefs.SetInt (allSoundsKey, 1);         
		if (!PlayerPrefs.HasKey (musicKey))
			PlayerPrefs.SetInt (musicKey, 1);        
		if (!PlayerPrefs.HasKey (soundsKey))
			PlayerPrefs.SetInt (soundsKey, 1); 
	}

	/// <summary>
	/// Each flag is stored as 1 or 0 and written to disk by PlayerPrefs.Save at the end.
	/// </summary>
	public void SaveOnlySound ()
	{
		//----AllSounds---//
		if (allSounds)
            PlayerPrefs.SetInt(allSoundsKey, 1);        
        else
            PlayerPrefs.SetInt(allSoundsKey, 0);
        //----Music---//
        if (music)
            PlayerPrefs.SetInt(musicKey, 1);          
        else
            PlayerPrefs.SetInt(musicKey, 0);
        //----Sounds---//
        if (sounds)
            PlayerPrefs.SetInt(soundsKey, 1);        
        else
            PlayerPrefs.SetInt(soundsKey, 0);
        PlayerPrefs.Save ();
	}
	private void LoadLanguage ()
	{
		LcM.ChangeLanguageTo (PlayerPrefs.GetInt (languageKey));
	}
	public void SaveOnlyLanguage (int language)
	{
		// The language value is set here, but unlike SaveOnlySound this does not call
		// PlayerPrefs.Save.
		PlayerPrefs.SetInt (languageKey, language);
	}
	private bool CheckIfLanguageExists ()
	{
		if (!PlayerPrefs.HasKey (languageKey)) {
			PlayerPrefs.SetInt (languageKey, LanguageConstants.Language.english);	
			return false;
		}
		return true;
	}

	private void LoadAndCheckClassicLevels (Save tempSave)
	{
		int totalClassicLevels = LevelManager.classicLevelsList.Count;
		CLM.totalClassicLevels = totalClassicLevels;
		CLM.totalClassicMrkvas = tempSave.totalClassicMrkvas;
		CLM.nextClassicLevel = tempSave.nextClassicLevel;
		CLM.SetLevels (tempSave.classicLevelsSave);
		CLM.Init ();
		CLM.Refresh ();
		// A mode counts as complete only at exactly three mrkvas per level; for example, 60 levels
		// need a total of 180.
		if (totalClassicLevels * 3 == CLM.totalClassicMrkvas) {
			completedClassicLevels = true;
		}  
		// The classic scroll area is set from the next unlocked level number.
		CSS.SetAreaToLatestUnlockedLevel (CLM.nextClassicLevel);
	}
	private void LoadAndCheckYummyLevels (Save tempSave)
	{
		int totalYummyLevels = LevelManager.yummyLevelsList.Count;
		YLM.totalYummyLevels = totalYummyLevels;
		YLM.totalYummyMrkvas = tempSave.totalYummyMrkvas;
		YLM.nextYummyLevel = tempSave.nextStarLevel;
		YLM.SetLevels (tempSave.yummyLevelsSave);
		YLM.Init ();
		YLM.Refresh ();	
		if (totalYummyLevels * 3 == YLM.totalYummyMrkvas) {
			completedStarLevels = true;
		}    
		YSS.SetAreaToLatestUnlockedLevel (YLM.nextYummyLevel);
	}
	private void LoadAndCheckMovingLevels (Save tempSave)
	{ 
		int totalMovingLevels = LevelManager.movingLevelsList.Count;
		MLM.totalMovingLevels = totalMovingLevels;
		MLM.totalMovingMrkvas = tempSave.totalMovingMrkvas;
		MLM.nextMovingLevel = tempSave.nextMovingLevel;
		MLM.SetLevels (tempSave.movingLevelsSave);
		MLM.Init ();
		MLM.Refresh ();	
		if (totalMovingLevels * 3 == MLM.totalMovingMrkvas) {
			completedMovingLevels = true;
		} 
		MSS.SetAreaToLatestUnlockedLevel (MLM.nextMovingLevel);
	}	
	private void CheckLocksAndBadges ()
	{
		// Classic and moving both use the combined total of all three modes, but each checks it
		// against its own threshold; YLM is refreshed last.
		CLM.totalMrkvas = CLM.totalClassicMrkvas + YLM.totalYummyMrkvas + MLM.totalMovingMrkvas;
		CLM.requiredMrkvas = starsForClassicMode;
		CLM.CheckLockAndBadge ();
		MLM.totalMrkvas = CLM.totalClassicMrkvas + YLM.totalYummyMrkvas + MLM.totalMovingMrkvas;
		MLM.requiredMrkvas = starsForMovingMode;
		MLM.CheckLockAndBadge ();
		YLM.Refresh ();  
	}
	#endregion
	#region LEVELS/HINTS
	public void ShowLevelsMenu ()
	{
		// The game-won panel counts as shown when it sits at the local origin; Update and
		// RestartLevel use the same test.
		if (UIM.gameWon.localPosition == Vector3.zero)
			StartCoroutine (UIM.HideGameWon ());
		if (GM.enabledHint == true)
			GM.enabledHint = false; 
		// The menu index is the level type plus one, so type 0 (classic) opens menu 1.
		UIM.ShowMenu (GM.typeOfThisLevel + 1); 
		UIM.TriggerGame ();
	}

	public void Restart ()
	{
		UIM.EnableDisablingOverlay (true);
		StartCoroutine (RestartLevel ());    
	}

	public void ShowHint ()
	{
		if (GM.enabledHint == false) {
			// Level ID 0 can always show the hint: it uses no hint charge and skips the restart,
			// placing the hint objects straight away.
			if (HM.currentHintCount > 0 || GM.thisLevelID == 0) { //mozne hintovat v prvni level pro vysvetleni mrkvi
				LLM.timeToStart = 0;
				GM.enabledHint = true;
				if (GM.thisLevelID != 0) {
					// The lowered hint count is saved at once, before the hint coroutine starts.
					HM.currentHintCount--;
					SaveHintsCount ();
					StartCoroutine (Hint ()); 
				} else {
					StartCoroutine (GM.PositionHintObjects ());
				}
			} 
		} 
	}
	IEnumerator Hint ()
	{
		UIM.EnableDisablingOverlay (true);
		yield return StartCoroutine (RestartLevel ());
		// After the restart, the hint, restart and step-back buttons are disabled and greyed out,
		// and the overlay is cleared only at the end.
		UIM.hintsGameBtn.enabled = false;  
		UIM.hintsGameSpr.color = Color.gray;  
		UIM.restartGameBtn.enabled = false;
		UIM.restartGameSpr.color = Color.gray;
		UIM.stepBackBtn.enabled = false;  
		UIM.stepBackSpr.color = Color.gray; 
		StartCoroutine (GM.PositionHintObjects ());  
		UIM.EnableDisablingOverlay (false);
	}
	IEnumerator RestartLevel ()
	{
		// RestartLevel hides the three top indicators, stops play, destroys the level and rebuilds
		// it by typeOfThisLevel: 0 classic, 1 yummy, 2 moving.
		UIM.topMrkvas [0].SetActive (false);
		UIM.topMrkvas [1].SetActive (false);
		UIM.topMrkvas [2].SetActive (false); 
		GM.StopPlaying ();
		AM.StopBunnySound ();
		yield return new WaitForEndOfFrame ();
		yield return StartCoroutine (LLM.DestroyLevel (false)); 
		yield return new WaitForEndOfFrame (); 
		switch (GM.typeOfThisLevel) {
		case 0:
			LLM.CreateClassicLevel ();
			break;
		case 1:
			LLM.CreateYummyLevel ();
			break;
		case 2:
			LLM.CreateMovingLevel ();
			break;
		}   
		GM.RestartLevel ();
		yield return new WaitForEndOfFrame ();  
		if (UIM.gameWon.localPosition == Vector3.zero)
			yield return StartCoroutine (UIM.HideGameWon ());
		yield return StartCoroutine (UIM.AnimGoOrComplCoroutine (true));  
		UIM.EnableDisablingOverlay (false);       
		
	}

	#endregion

	#region LEVELS METAVANI

	public IEnumerator SaveClassic ()
	{
		Save temporarySave = SaveManager.ReturnSaveFile ();//nahraje sa save
		int thisLevelID = GM.thisLevelID;
		int tempMoves = GM.movesHistory.Count;
		// The old mrkvas value is read before any overwrite, so the total changes by the
		// difference: going from 2 to 3 gives -2 + 3 = +1.
		int previousStarsOnThisLevel = temporarySave.classicLevelsSave [GM.thisLevelID].mrkvas;
		// A stored move count of 0 means no record yet. Both moves and mrkvas follow the run that
		// sets the move record, whether its mrkvas count is higher or lower.
		if (temporarySave.classicLevelsSave [thisLevelID].moves == 0 || temporarySave.classicLevelsSave [thisLevelID].moves >= tempMoves) {
			temporarySave.classicLevelsSave [thisLevelID].moves = tempMoves;
			temporarySave.classicLevelsSave [thisLevelID].mrkvas = GM.collectedStars;
		}
		//moves vloz movehistycount pokud neni definovano nebo je mensi, mrkvas==colect
		temporarySave.totalClassicMrkvas -= previousStarsOnThisLevel;
		temporarySave.totalClassicMrkvas += temporarySave.classicLevelsSave [GM.thisLevelID].mrkvas;
		yield return null;
		// On the last level only completion is checked. Otherwise the next level is unlocked, and
		// nextClassicLevel becomes thisLevelID + 2; finishing ID 4 unlocks ID 5 and stores 6.
		if (temporarySave.classicLevelsSave.Count == thisLevelID + 1) {
			if (temporarySave.totalClassicMrkvas == temporarySave.classicLevelsSave.Count * 3) {
				completedClassicLevels = true;
			}
		} else {
			// Only a level that is still locked changes nextClassicLevel, so replaying an earlier
			// level never moves it back.
			if (temporarySave.classicLevelsSave [thisLevelID + 1].locked == 1) {	 
				temporarySave.classicLevelsSave [thisLevelID + 1].locked = 0;
				temporarySave.nextClassicLevel = thisLevelID + 2;
			}
		}//pokud jsou levely dokonceny

		yield return null;
		LLM.bestMoves = temporarySave.classicLevelsSave [thisLevelID].moves;
		// The hint count and timer are saved in the same write as the level result.
		temporarySave.numberOfHints = HM.currentHintCount;
		temporarySave.hintsTimer = HM.timeFromStart;
		SaveManager.SaveSaveFile (temporarySave);		
	}
	public IEnumerator SaveStar ()//yummy
	{
		Save temporarySave = SaveManager.ReturnSaveFile ();
		int thisLevelID = GM.thisLevelID;
		int tempMoves = GM.movesHistory.Count;
		int previousStarsOnThisLevel = temporarySave.yummyLevelsSave [GM.thisLevelID].mrkvas;
		// Unlike the classic and moving saves, this one tracks moves and mrkvas separately. The
		// mrkvas value only goes up; an equal value is written again.
		if (temporarySave.yummyLevelsSave [thisLevelID].moves == 0 || temporarySave.yummyLevelsSave [thisLevelID].moves >= tempMoves) {
			temporarySave.yummyLevelsSave [thisLevelID].moves = tempMoves;
		}
		if (temporarySave.yummyLevelsSave [thisLevelID].mrkvas <= GM.collectedStars) {
			temporarySave.yummyLevelsSave [thisLevelID].mrkvas = GM.collectedStars;
		}
		temporarySave.totalYummyMrkvas -= previousStarsOnThisLevel;
		temporarySave.totalYummyMrkvas += temporarySave.yummyLevelsSave [thisLevelID].mrkvas;
		yield return null;
		if (temporarySave.yummyLevelsSave.Count == thisLevelID + 1) {
			if (temporarySave.totalYummyMrkvas == temporarySave.yummyLevelsSave.Count * 3) {
				completedStarLevels = true;
			}
		} else {  
			if (temporarySave.yummyLevelsSave [thisLevelID + 1].locked == 1) {
				temporarySave.yummyLevelsSave [thisLevelID + 1].locked = 0;
				temporarySave.nextStarLevel = thisLevelID + 2;
			}
		}

		yield return null;
		LLM.bestMoves = temporarySave.yummyLevelsSave [thisLevelID].moves;
		temporarySave.numberOfHints = HM.currentHintCount;
		temporarySave.hintsTimer = HM.timeFromStart;
		SaveManager.SaveSaveFile (temporarySave);
	}

	public IEnumerator SaveMoving ()//moving
	{
		Save temporarySave = SaveManager.ReturnSaveFile ();
		int thisLevelID = GM.thisLevelID;
		int tempMoves = GM.movesHistory.Count;
		int previousStarsOnThisLevel = temporarySave.movingLevelsSave [GM.thisLevelID].mrkvas;

		// Same record rule as SaveClassic: moves and mrkvas are replaced together.
		if (temporarySave.movingLevelsSave [thisLevelID].moves == 0 || temporarySave.movingLevelsSave [thisLevelID].moves >= tempMoves) {
			temporarySave.movingLevelsSave [thisLevelID].moves = tempMoves;
			temporarySave.movingLevelsSave [thisLevelID].mrkvas = GM.collectedStars;
		}
		temporarySave.totalMovingMrkvas -= previousStarsOnThisLevel;
		temporarySave.totalMovingMrkvas += temporarySave.movingLevelsSave [thisLevelID].mrkvas;

		yield return null;
		if (temporarySave.movingLevelsSave.Count == thisLevelID + 1) {
			if (temporarySave.totalMovingMrkvas == temporarySave.movingLevelsSave.Count * 3) {
				completedMovingLevels = true;
			}
		} else {
			if (temporarySave.movingLevelsSave [thisLevelID + 1].locked == 1) {
				temporarySave.movingLevelsSave [thisLevelID + 1].locked = 0;
				temporarySave.nextMovingLevel = thisLevelID + 2;
			}
		}

		yield return null;

		LLM.bestMoves = temporarySave.movingLevelsSave [thisLevelID].moves;
		temporarySave.numberOfHints = HM.currentHintCount;
		temporarySave.hintsTimer = HM.timeFromStart;
		SaveManager.SaveSaveFile (temporarySave);
	}

	public void SaveHintsCount ()
	{
		// Writes only the hint count and timer into the current Save object.
		Save t = SaveManager.ReturnSaveFile ();
		t.numberOfHints = HM.currentHintCount;
		t.hintsTimer = HM.timeFromStart;
		SaveManager.SaveSaveFile (t);
	}

	public void LoadNextLevel ()//dalsi uroven
	{
		StartCoroutine (LoadNext ());
	}
	IEnumerator LoadNext ()
	{
		GM.StopPlaying ();
		yield return new WaitForEndOfFrame ();
		yield return StartCoroutine (LLM.DestroyLevel (false));
		yield return new WaitForEndOfFrame ();
		yield return StartCoroutine (UIM.HideGameWon ());
		// Passes thisLevelID + 2, the same offset the save methods use for the next level number.
		GM.InitiateLevel (GM.typeOfThisLevel, GM.thisLevelID + 2);
		yield return new WaitForEndOfFrame ();  
		yield return StartCoroutine (UIM.AnimGoOrComplCoroutine (true));        

	}
	#endregion

	#region Pause/Pokracovani a vykonani

	public void PauseGame (bool pauseUnpause, bool toMenu)
	{
		// The pause animation starts before timeScale changes. Time.timeScale 0 stops all
		// scaled-time motion.
		StartCoroutine (Pause (pauseUnpause));
		if (pauseUnpause) {
			AM.bunnySoundSource.Pause ();        
			Time.timeScale = 0;
		} else {         
			Time.timeScale = 1;
			// When leaving for the menu, the bunny sound stays paused.
			if (!toMenu)
				AM.bunnySoundSource.UnPause ();
		}
	}
	IEnumerator Pause (bool pauseUnpause)
	{
		yield return StartCoroutine(UIM.ShowHidePauseGame(pauseUnpause));
	}

	public void QuitButton (bool showHide)
	{
		StartCoroutine(UIM.ShowHideQuitGame(showHide));
	}

	public void ExitApplication ()
	{ 
		Save temp = SaveManager.ReturnSaveFile ();
		// The hint timer is saved right before Application.Quit.
		temp.hintsTimer = HM.timeFromStart;
		SaveManager.SaveSaveFile (temp);
		Application.Quit ();
	}
	void Update ()
	{
		// Only the first matching branch acts. The panels are told apart by their local positions:
		// the pause panel at the origin, the game-won panel at y -21 or x -12, and the quit screen
		// at the origin or at y 21.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if ((UIM.pauseGame.localPosition.x == 0) && (UIM.pauseGame.localPosition.y == 0)) { 
				PauseGame (false, false);
			} else if ((UIM.gameUI.activeInHierarchy && (!UIM.overlyOverlayingImage.gameObject.activeInHierarchy)) && ((UIM.gameWon.localPosition.y == -21) || (UIM.gameWon.localPosition.x == -12))) {
					ShowLevelsMenu ();
			} else if ((UIM.menuObjects [1].activeInHierarchy || UIM.menuObjects [2].activeInHierarchy || UIM.menuObjects [3].activeInHierarchy || UIM.menuObjects [4].activeInHierarchy || UIM.menuObjects [5].activeInHierarchy)) {
				UIM.ShowMenu (0);
			} else if ((UIM.quitScreen.localPosition.x == 0) && (UIM.quitScreen.localPosition.y == 0)) { 
				QuitButton (false);
			} else if (UIM.menuObjects [0].activeInHierarchy && (UIM.quitScreen.localPosition.y == 21)) { 
				QuitButton (true);
			} 
		}
	}
              
	#endregion
}
