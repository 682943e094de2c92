/*
 * Animates a lock opening: the lock spins and drops while its label grows, then the lock and label
 * fade out as the unlocked object scales up from zero, and finally the locked group is hidden.
 * UnlockMe is a coroutine for a caller to start. It advances by Time.fixedDeltaTime once per
 * rendered frame, so its pace follows frame count rather than elapsed seconds.
 */
using UnityEngine;
using System.Collections;
using TMPro;


public class LockUnlocking : MonoBehaviour
{

	public GameObject 	locked;
	public GameObject	unlocked;
	public GameObject   lockedLock;
	public tk2dSprite	lockedLockSprite;
	public TextMeshPro	lockedText;

	public IEnumerator UnlockMe()
	{
		//start shining
		unlocked.transform.localScale = Vector3.zero;
		unlocked.SetActive (true);
		//unlock lock
		while (lockedLock.transform.localPosition.y > -1)
		{
			lockedLock.transform.localRotation  = Quaternion.Euler(new Vector3 (0, 0, lockedLock.transform.localRotation.eulerAngles.z - Time.fixedDeltaTime * 300f));
			lockedLock.transform.localPosition += Vector3.down * Time.fixedDeltaTime * 4;
			lockedText.fontSize += Time.fixedDeltaTime*5;
			yield return new WaitForEndOfFrame ();
		}
		// The second phase covers the 2 units from -1 to -3, which is 0.5 of fixed time at 4 per
		// unit. In that span, alpha falls by 1 from full and the unlocked scale grows by 1 from
		// zero, so the snap to one afterward is small.
		while (lockedLock.transform.localPosition.y > -3)
		{
			lockedLock.transform.localRotation  = Quaternion.Euler(new Vector3 (0, 0, lockedLock.transform.localRotation.eulerAngles.z - Time.fixedDeltaTime * 300f));
			lockedLock.transform.localPosition += Vector3.down * Time.fixedDeltaTime * 4;
			lockedLockSprite.color -= new Color (0, 0, 0, Time.fixedDeltaTime*2);
			lockedText.fontSize += Time.fixedDeltaTime*5;
			lockedText.color -= new Color (0, 0, 0, Time.fixedDeltaTime * 2);
			unlocked.transform.localScale += Vector3.one * Time.fixedDeltaTime * 2;
			yield return new WaitForEndOfFrame ();
		}
		unlocked.transform.localScale = Vector3.one;
		locked.SetActive (false);
		yield return null;
	}

}
