/*
 * Shows the classic-mode level grid and its lock state. GameFlowManager fills in the counters and
 * the saved levels first. SetLevels then sets up each button in the grid, four to a row. Refresh
 * renumbers every row and rewrites the counter texts. CheckLockAndBadge picks the lock panel or
 * the unlock panel and sets the badge, then calls Refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
public class ClassicLevelManager : MonoBehaviour
{
	public Row[] soManyRows;
	public GameFlowManager GFM;
	public int totalClassicMrkvas;
	public int totalClassicLevels;
	public int nextClassicLevel;
	public int totalMrkvas, requiredMrkvas;
	public GameObject lockPanel, unlockPanel;
	public GameObject badge;
	public TextMeshPro mrkvasInMenu, mrkvasInMainMenu, mrkvasOnLock;

	public void Start ()
	{
		Init ();	
		Refresh ();
	}
	public void Init ()
	{
		for (int i = 0; i < soManyRows.Length; i++) {
			soManyRows [i].gameObject.SetActive (true);
		}
	}
	public void Refresh ()
	{ 
		for (int i = 0; i < 60  ; i++) {
			// Row i starts at level i*4+1, so row 0 starts at level 1 and row 2 at level 9.
			soManyRows [i].startingIndex = i * 4 + 1;
			soManyRows [i].lastUnlockedLevel = nextClassicLevel;
			soManyRows [i].Refresh ();
		}

		mrkvasInMenu.text = totalClassicMrkvas.ToString ();

		// The main-menu text divides the classic total by a fixed 720 (180 * 4).
		mrkvasInMainMenu.text = totalClassicMrkvas.ToString () + " / " + (180 * 4).ToString ();
	}
	public void CheckLockAndBadge ()
	{
		unlockPanel.SetActive (true);
		lockPanel.SetActive (false);
		// A total of zero always locks, even when requiredMrkvas is 0.
		if (totalMrkvas < requiredMrkvas || totalMrkvas == 0) {
			//pokud se jeste nic nechytlo, ale totalMrkvas je 0
			lockPanel.SetActive (true);
			unlockPanel.SetActive (false);
			mrkvasOnLock.text = totalMrkvas.ToString () + " / " + requiredMrkvas.ToString ();
		} else {

			// With the threshold met, the mode still stays locked if the total without
			// GFM.GM.collectedStars falls short and no classic level is unlocked yet; that case
			// also sets GFM.unlockClassicMode.
			if ((totalMrkvas - GFM.GM.collectedStars) < requiredMrkvas && nextClassicLevel == 0) {
				lockPanel.SetActive (true);
				unlockPanel.SetActive (false);
				mrkvasOnLock.text = totalMrkvas.ToString () + " / " + requiredMrkvas.ToString ();
				GFM.unlockClassicMode = true;
			} else {
				lockPanel.SetActive (false);
				unlockPanel.SetActive (true);
			}  
			// Raising 0 to 1 makes Refresh hand the rows at least level 1 as the last unlocked
			// level.
			if (nextClassicLevel == 0) {
				nextClassicLevel = 1;
			}
		}

		if (GFM.completedMovingLevels) {
			badge.SetActive (true);
		} 
		else {
			badge.SetActive (false);
		}
		Refresh ();
	}
	public void SetLevels (List<OneSaveLevel> savedLevels)
	{ 
		int rowIndex = 0;
		for (int i = 0; i < savedLevels.Count; i++) {
			// Every fourth entry starts a new row: i = 5 gives rowIndex 1 and button 5 - 4 = 1.
			if (i > 0 && (i % 4) == 0) {
				rowIndex++;
			}
			bool locked;
			if (savedLevels [i].locked == 1)
				locked = true;
			else
				locked = false;
			// The clamp to 3 is written back into the saved entry itself, not only into the
			// button.
			if (savedLevels [i].mrkvas > 3) {
				savedLevels [i].mrkvas = 3;
			}
			soManyRows [rowIndex].fourButtonsInRow [i - 4 * rowIndex].SetParameters (savedLevels [i].mrkvas, 0, locked);
		}
	}	 	
	
}
