/*
 * Wires UI button events to menu, game-flow, audio and language actions. Every handler except the
 * two lock-panel hiders first calls AM.PlayButtonSound and then forwards the press to UIM, GFM or
 * objects reached through GFM. The handlers keep no state of their own, so their order of calls is
 * set entirely by which buttons the player presses.
 */
using UnityEngine;


public class ButtonsManager :  MonoBehaviour {

	/// <summary>
	/// These references must be assigned in the inspector before any button is pressed, because the
	/// handlers dereference them without null checks.
	/// </summary>
	public UIManager 		UIM;
	public GameFlowManager	GFM;
	public AudioManager		AM;

    //in main menu
    public void ShowYummyLevels () {
		AM.PlayButtonSound ();
		UIM.ShowMenu (2);
    }

    public void ShowClassicLevels () {
		AM.PlayButtonSound ();
	    UIM.ShowMenu (1);
    }

	public void ShowMovingLevels () {
		AM.PlayButtonSound ();
		UIM.ShowMenu (3);
    }

	// hiding lock panels
	public void HideClassicLockPanel()
	{
		// Both lock panels go through this one UIM call, with true for the classic panel and false
		// for the moving one; unlike the other handlers, no button sound plays.
		UIM.HideLockPanel (true);
	}

	public void HideMovingLockPanel()
	{
		UIM.HideLockPanel (false);
	}

    public void ShowSettings () {
		AM.PlayButtonSound ();
	    UIM.ShowMenu (4);
    }

    public void ShowInfo () {
		AM.PlayButtonSound ();
	    UIM.ShowMenu (5);
    }


    public void ShowHome()
	{
		AM.PlayButtonSound ();
		UIM.ShowMenu(0);
    }
		
	public void ShowQuit()
	{
		AM.PlayButtonSound ();
		// ShowQuit and HideQuit share GFM.QuitButton, with the flag choosing show or hide, while
		// QuitQuit calls GFM.ExitApplication directly.
		GFM.QuitButton (true);
    }

	public void HideQuit()
	{
		AM.PlayButtonSound ();
		GFM.QuitButton (false);
    }

    public void QuitQuit()
	{
		AM.PlayButtonSound ();
		GFM.ExitApplication();
    }



	public void MusicTrigger()
	{
		AM.PlayButtonSound ();
		UIM.MusicTrigger ();
    }

	public void SoundsTrigger()
	{
		AM.PlayButtonSound ();
		UIM.SoundsTrigger ();
    }




    public void GameBack () {
		AM.PlayButtonSound ();
		// GameBack and WinLevels both end in GFM.ShowLevelsMenu, so the two buttons behave alike.
		GFM.ShowLevelsMenu ();
    }

    public void GameRestart () {
		AM.PlayButtonSound ();
		GFM.Restart ();
    }

    public void GameHint () {
		AM.PlayButtonSound ();
		GFM.ShowHint ();
    }


	public void GameFasterDown()
	{
		AM.PlayButtonSound ();
		// Press and release are split across two events, so holding the button calls FasterPressed
		// and letting go calls FasterReleased. The Bunny component is fetched from GFM.GM.bunny on
		// each press.
		GFM.GM.bunny.GetComponent<Bunny> ().FasterPressed ();
    }

	public void GameFasterUp()
	{
		AM.PlayButtonSound ();
		GFM.GM.bunny.GetComponent<Bunny> ().FasterReleased ();
    }

    public void GameUndo()
	{
		AM.PlayButtonSound ();
		GFM.GM.BackupFromMove ();
    }

    public void GamePause () {
		AM.PlayButtonSound ();
		// GamePause passes true and PauseUnpause passes false as the first PauseGame argument; the
		// second argument is false in both.
		GFM.PauseGame (true, false);
    }

	public void GameAllSounds()
	{
		AM.PlayButtonSound ();
		UIM.AllSoundsTrigger ();
	}

	public void PauseUnpause()
	{
		AM.PlayButtonSound ();
		GFM.PauseGame (false, false);
    }

    public void WinLevels()
	{
		AM.PlayButtonSound ();
		GFM.ShowLevelsMenu ();
    }

    public void WinNext()
	{
		AM.PlayButtonSound ();
		GFM.LoadNextLevel ();
    }

    public void WinHome()
	{
		AM.PlayButtonSound ();
		UIM.HideGameShowMenu ();
    }
    //in level selection:
	public void LevelsLoadLevel(tk2dUIItem btn)
	{
		AM.PlayButtonSound ();
		// The sender's GameObject must carry a LevelSelectionButton, because that component is
		// what GFM.LoadLevel receives.
		GFM.LoadLevel (btn.gameObject.GetComponent<LevelSelectionButton>());
    }

	/// <summary>
	/// Used in settings.
	/// </summary>
	public void ChangeLanguageEn()
	{
		// Each language handler differs only in the LanguageConstants.Language value it hands to
		// GFM.LcM.ChangeLanguageTo.
		AM.PlayButtonSound ();
		GFM.LcM.ChangeLanguageTo (LanguageConstants.Language.english);
	}

	public void ChangeLanguageDe()
	{
		AM.PlayButtonSound ();
		GFM.LcM.ChangeLanguageTo (LanguageConstants.Language.german);
	}

	public void ChangeLanguageEs()
	{
		AM.PlayButtonSound ();
		GFM.LcM.ChangeLanguageTo (LanguageConstants.Language.spanish);
	}

	public void ChangeLanguageFr()
	{
		AM.PlayButtonSound ();
		GFM.LcM.ChangeLanguageTo (LanguageConstants.Language.french);
	}

	public void ChangeLanguageIt()
	{
		AM.PlayButtonSound ();
		GFM.LcM.ChangeLanguageTo (LanguageConstants.Language.italian);
	}

	public void ChangeLanguageBrPt()
	{
		AM.PlayButtonSound ();
		GFM.LcM.ChangeLanguageTo (LanguageConstants.Language.portuguese );
	}
}
