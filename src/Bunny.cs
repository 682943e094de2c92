/*
 * Moves a sprite along a BezierSpline one segment at a time. progress runs from 0 to 1 within the
 * segment numbered tileProgress. Init grows the sprite in at the spline start and leaves it idling
 * in WaitingOnStart. StartBunny, called directly or after the Timer countdown started by
 * Init(float), runs Move, which walks segments until tileProgress reaches the spline's tile count;
 * the trigger callbacks add and remove spline tiles during the walk, so that count can change. The
 * flags moving, waiting, runningCor and breakCoroutine pass state between these coroutines, and in
 * moving-mode levels the walk ends in WhenMovingCheckIfComplete, which can play a fall and fail
 * the level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bunny : MonoBehaviour {
	[Header("Santa movement")]
	public BezierSpline spline;
	public GameFlowManager GFM;
	/// <summary>
	/// Tiles the sprite currently overlaps. OnTriggerEnter2D adds them and OnTriggerExit2D removes
	/// them; WhenMovingCheckIfComplete reads the count and the second entry.
	/// </summary>
	public List<Tiles> touchingTiles;
	private string mrkvaTag = "mrkva";
	private string endTag = "end";
	private string hintTag = "hint";
	/// <summary>
	/// Seconds to cross one segment, since each frame adds Time.deltaTime / duration to progress:
	/// at 0.25 a segment takes a quarter second. Values below 0.18 pick the fast sound in Move.
	/// </summary>
	public float duration = 0.25f;
	/// <summary>
	/// Position within the current segment, 0 at its start and 1 at its end. It can pass 1 by one
	/// frame's step and is reset when the next step begins.
	/// </summary>
	private float progress;
	public bool moving;
	/// <summary>
	/// Index of the segment being walked. OnTriggerEnter2D lowers it by one when it removes a tile
	/// already in the spline.
	/// </summary>
	public int tileProgress = 0;

	[Header("Santa sprites")]
	public tk2dSpriteAnimator bunnySprite;
	public tk2dSprite bunnyShadow, santaFallenShadow;
	private string bunnyUp = "Santa_WalkUp";
	private string bunnyDown = "Santa_WalkDown";
	private string bunnySide = "Santa_WalkSide";
	private string bunnyFallDown = "Santa_FallDown";
	private string bunnyFallUp = "Santa_FallUp";
	public TMPro.TextMeshPro timeText;
	public Transform bunnyText;
	public Animator _santaAnim;
	public GameObject blinkingAnimation;

	/// <summary>
	/// runningCor is true while the start countdown runs; a press of FasterPressed during it sets
	/// breakCoroutine, which Timer clears as it ends the countdown.
	/// </summary>
	private bool runningCor;
	private bool breakCoroutine;
	private Transform tr;
	private Vector3 tempVector;
	/// <summary>
	/// Target scale chosen by RotateBunnyOnStart, with x of -1 when facing left. ShowBunny halves
	/// it and ShowFullSizedBunny doubles it back.
	/// </summary>
	private Vector3 desiredScale;
	/// <summary>
	/// Keeps WaitingOnStart looping; Move clears it when walking begins.
	/// </summary>
	private bool waiting;
	/// <summary>
	/// Facing code: 0 up, 1 right, 2 down, 3 left, taken from the position difference to a point
	/// ahead on the spline.
	/// </summary>
	private int directionOfBunny;

	private void Awake() {
		tr = transform;
		tempVector = Vector3.zero;
	}

	private void Start() {
		moving = false;
		// Zero scale keeps the sprite invisible until Init grows it.
		tr.localScale = Vector2.zero;
	}

	public IEnumerator Init() {
		moving = false;

		bunnyText.localScale = Vector3.zero;
		bunnySprite.StopAndResetFrame();

		progress = 0f;
		tr.localScale = new Vector3(0f, 0f);
		tr.position = spline.GetPoint(progress, 0);

		// Looks 0.2 along segment 0 to pick a facing. Horizontal differences win over vertical
		// ones, and if no axis differs by more than 0.1 the previous facing stays. Example: at (0,
		// 0) with the ahead point at (0.5, 0.05), x differs by -0.5, so the code is 1.
		tempVector = spline.GetPoint(0.2f, 0);

		if(tr.position.x - tempVector.x < -0.1f) {
			directionOfBunny = 1;
		}else if(tr.position.x - tempVector.x > 0.1f) {
			directionOfBunny = 3;
		}else if(tr.position.y - tempVector.y < -0.1) {
			directionOfBunny = 0;
		}else if(tr.position.y - tempVector.y > 0.1) {
			directionOfBunny = 2;
		}

		// Only desiredScale is set here, because the scale must stay zero for ShowBunny to grow
		// from.
		RotateBunnyOnStart();
		
		yield return new WaitForEndOfFrame();
		// Waits until the object is active in the hierarchy before starting ShowBunny on it.
		while(!gameObject.activeInHierarchy) {
			yield return new WaitForEndOfFrame();
		}

		yield return StartCoroutine(ShowBunny());
		// Resets the walk counters after the grow-in so Move starts from segment 0.
		progress = 0f;
		tileProgress = 0;
		tr.position = spline.GetPoint(progress, 0);

		yield return null;
	}

	private IEnumerator ShowBunny() {
		timeText.text = string.Empty;
		// Grows to half size. desiredScale (±1, 1, 1) becomes (±0.5, 0.5, 0.5), and each frame
		// adds desiredScale * fixedDeltaTime * 10. With fixedDeltaTime at 0.02 the scale rises 0.1
		// per frame and passes 0.45 in five frames. Mathf.Abs keeps the loop working for a
		// negative x, and the final assignment snaps any overshoot.
		desiredScale /= 2f;

		while(Mathf.Abs(tr.localScale.x) < 0.45) {
			tr.localScale += new Vector3(desiredScale.x * Time.fixedDeltaTime * 10f, desiredScale.y * Time.fixedDeltaTime * 10f, desiredScale.z * Time.fixedDeltaTime * 10f);
			yield return null;
		}

		tr.localScale = desiredScale;
		waiting = true;
		// Not awaited, so the idle loop keeps running until Move clears waiting.
		StartCoroutine(WaitingOnStart());
		yield return null;
	}

	private IEnumerator WaitingOnStart() {
		float time = 0f;
		bool textCanChange = true;
		// Kept in a variable so the same instance can be stopped after the loop.
		IEnumerator bouncing = Tween.BounceLocalScale(tr, 0.02f, 0.25f);
		StartCoroutine(bouncing);

		while(waiting) {
			time += Time.deltaTime;
			// Non-moving levels pop bunnyText in after 15 s and out after 23 s; moving levels use
			// 3 s and 6 s. time does not advance while a yielded tween runs, and resetting time to
			// 0 repeats the cycle.
			if(GFM.GM.typeOfThisLevel != LevelManager.everythingKindOfModes.moving) {
				if(time > 15f && textCanChange) {
					textCanChange = false;
					yield return StartCoroutine(Tween.ScaleToLocalScaleWithOvershoot(bunnyText, Vector3.one, 7f, 3f));
				}

				if(time > 23f && !textCanChange) {
					textCanChange = true;
					time = 0f;
					yield return StartCoroutine(Tween.ScaleToLocalScale(bunnyText, Vector3.zero, 0.25f));
				}
			} else {
				if(time > 3f && textCanChange) {
					textCanChange = false;
					yield return StartCoroutine(Tween.ScaleToLocalScaleWithOvershoot(bunnyText, Vector3.one, 7f, 3f));
				}

				if(time > 6f && !textCanChange) {
					textCanChange = true;
					time = 0f;
					yield return StartCoroutine(Tween.ScaleToLocalScale(bunnyText, Vector3.zero, 0.25f));
				}
			}
			yield return new WaitForEndOfFrame();
		}
		// Stops the pulse and quickly hides the text in case it is showing.
		StopCoroutine(bouncing);
		StartCoroutine(Tween.ScaleToLocalScale(bunnyText, Vector3.zero, 0.05f));
	}

	private IEnumerator ShowFullSizedBunny() {
		// Doubles desiredScale back to ±1, so it must follow ShowBunny's halving. At
		// fixedDeltaTime 0.02 each frame adds 0.1, taking the scale from 0.5 past 0.95 in five
		// frames before the snap.
		desiredScale *= 2f;

		while(Mathf.Abs(tr.localScale.x) < 0.95) {
			tr.localScale += new Vector3(desiredScale.x * Time.fixedDeltaTime * 5f, desiredScale.y * Time.fixedDeltaTime * 5f, desiredScale.z * Time.fixedDeltaTime * 5f);
			yield return null;
		}

		tr.localScale = desiredScale;
	}

	public void Init(float timeToStart) {
		moving = false;

		// A start time of zero or less leaves the sprite in place with no countdown.
		if(timeToStart <= 0) {
			return;
		}

		progress = 0f;
		tr.position = spline.GetPoint(progress, 0);

		StartCoroutine(MovingBunnyMovement(timeToStart));
	}

	private IEnumerator Move() {
		// Ends WaitingOnStart's idle loop.
		waiting = false;
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(ShowFullSizedBunny());
		bool speed;
		if(duration < 0.18f) {
			speed = true;
		} else {
			speed = false;
		}
		GFM.AM.PlayBunnySound(speed);
		
		// The bound is read again for every segment, because the trigger callbacks change the
		// spline's tiles during the walk.
		while(tileProgress < spline.tilesCreatingSpline.Count) {
			yield return StartCoroutine(MoveBunny());

			// Hides GFM.GM.target within two segments of GFM.GM.pathCount. This happens only when
			// GFM.GM.playing is false, the target is active and containsHint is false.
			if(!GFM.GM.playing && GFM.GM.target.gameObject.activeInHierarchy && tileProgress >= GFM.GM.pathCount - 2 && !GFM.GM.containsHint) {
				StartCoroutine(GFM.GM.target.HideTarget());
			}
		}
		
		moving = false;

		// Stop is repeated each frame until the animator no longer reports playing; frame 1 is
		// then shown as the still pose.
		while(bunnySprite.Playing) {
			bunnySprite.Stop();
			yield return null;
		}
		bunnySprite.SetFrame(1);
		GFM.AM.StopBunnySound();

		// Ends with the moving-mode checks; for other level types that coroutine returns at once.
		StartCoroutine(WhenMovingCheckIfComplete());
	}

	private IEnumerator MoveBunny() {
		// Progress left at or past 1 by the previous segment restarts at 0 here.
		if(progress >= 1f) {
			progress = 0f;
		}

		tempVector = spline.GetPoint(0.2f, tileProgress);

		if(tr.position.x - tempVector.x < -0.1f) {
			directionOfBunny = 1;
		} else if(tr.position.x - tempVector.x > 0.1f) {
			directionOfBunny = 3;
		} else if(tr.position.y - tempVector.y < -0.1) {
			directionOfBunny = 0;
		} else if(tr.position.y - tempVector.y > 0.1) {
			directionOfBunny = 2;
		}

		StartCoroutine(RotateBunny());
		
		while(progress < 1f) {
			progress += Time.deltaTime / duration;

			// Between 0.5 and 0.7 the facing is taken again from the point at 0.9, so a curved
			// segment turns the sprite halfway through. RotateBunny is restarted on every frame in
			// that window.
			if(progress >= 0.5 && progress < 0.7) {
				tempVector = spline.GetPoint(0.9f, tileProgress);

				if(tr.position.x - tempVector.x < -0.1f) {
					directionOfBunny = 1;
				} else if(tr.position.x - tempVector.x > 0.1f) {
					directionOfBunny = 3;
				} else if(tr.position.y - tempVector.y < -0.1) {
					directionOfBunny = 0;
				} else if(tr.position.y - tempVector.y > 0.1) {
					directionOfBunny = 2;
				}

				StartCoroutine(RotateBunny());
			}
			tr.position = spline.GetPoint(progress, tileProgress);
	
			yield return null;
		}
		// Advances only after progress reaches 1, so Move's loop counts one more finished segment.
		tileProgress++;
	}

	/// <summary>
	/// Same mapping as RotateBunny, but it writes desiredScale instead of the scale and stops the
	/// animation at frame 1, giving a still pose while the sprite scales in. Only facing down (2)
	/// enables blinkingAnimation.
	/// </summary>
	private void RotateBunnyOnStart() {
		switch(directionOfBunny) {
			case 0:
				desiredScale = new Vector3(1f, 1f, 1f);
				blinkingAnimation.SetActive(false);

				bunnySprite.Play(bunnyUp);
				break;
			case 1:
				desiredScale = new Vector3(1f, 1f, 1f);
				blinkingAnimation.SetActive(false);

				bunnySprite.Play(bunnySide);
				break;
			case 2:
				desiredScale = new Vector3(1f, 1f, 1f);
				blinkingAnimation.SetActive(true);

				bunnySprite.Play(bunnyDown);
				break;
			case 3:
				desiredScale = new Vector3(-1f, 1f, 1f);
				blinkingAnimation.SetActive(false);

				bunnySprite.Play(bunnySide);
				break;
		}
		bunnySprite.Stop();
		bunnySprite.SetFrame(1);
	}

	/// <summary>
	/// Applies directionOfBunny at full size. Codes 0 to 2 use an x scale of 1, and code 3 mirrors
	/// with -1 so the side walk faces left; the walk animation keeps playing.
	/// </summary>
	private IEnumerator RotateBunny() {
		switch(directionOfBunny) {
			case 0:
				tr.localScale = new Vector3(1f, 1f, 1f);
				blinkingAnimation.SetActive(false);

				bunnySprite.Play(bunnyUp);
				break;
			case 1:
				tr.localScale = new Vector3(1f, 1f, 1f);
				blinkingAnimation.SetActive(false);
				
				bunnySprite.Play(bunnySide);
				break;
			case 2:
				tr.localScale = new Vector3(1f, 1f, 1f);
				blinkingAnimation.SetActive(true);
				
				bunnySprite.Play(bunnyDown);
				break;
			case 3:
				tr.localScale = new Vector3(-1f, 1f, 1f);
				blinkingAnimation.SetActive(false);

				bunnySprite.Play(bunnySide);
				break;
		}
		yield return null;
	}

	/// <summary>
	/// Fires the Animator trigger and passes the current world position and sprite index to
	/// GFM.UIM.CollectPresent.
	/// </summary>
	private void CollectPresentAnim(int presentSpr) {
		_santaAnim.SetTrigger("CollectPresent");
		GFM.UIM.CollectPresent(tr.position, presentSpr);
	}

	/// <summary>
	/// Polls each frame until bunnySprite stops, then applies the facing again.
	/// </summary>
	private IEnumerator CheckingAnimation() {
		while(true) {
			if(!bunnySprite.Playing) {
				break;
			}
			yield return null;
		}
		StartCoroutine(RotateBunny());
		yield return null;
	}

	/// <summary>
	/// Moves one tile in moving mode, from the middle of one segment to the middle of the next. It
	/// finishes the current segment to 1, then walks the next one from 0 to 0.5. Progress is left
	/// near 0.5, below 0.9, so the next call resumes mid-segment instead of resetting. Only on the
	/// last segment does progress stay at 1 and get reset next time.
	/// </summary>
	private IEnumerator MoveMovingBunny() {
		if(progress >= 0.9f) {
			progress = 0f;
		}

		while(progress < 1f) {
			progress += Time.deltaTime / duration;
			tr.position = spline.GetPoint(progress, tileProgress);

			yield return null;
		}

		// Skipped on the last segment, which leaves the sprite at its end.
		if(spline.tilesCreatingSpline.Count > tileProgress + 1) {
			progress = 0f;
			while(progress < 0.5f) {
				progress += Time.deltaTime / duration;
				tr.position = spline.GetPoint(progress, tileProgress + 1);

				yield return null;
			}
		}
	}

	public IEnumerator MoveBunnySomeTiles(int numberOfTiles) {
		moving = true;

		// Each step waits for the move, calls GFM.GM.PathFinder, then advances tileProgress.
		// moving stays true for the whole run, so StartBunny and Timer see the sprite as busy.
		for(int i = 0; i < numberOfTiles; i++) {
			yield return StartCoroutine(MoveMovingBunny());
			GFM.GM.PathFinder();
			tileProgress++;
		}
		moving = false;
	}

	IEnumerator MovingBunnyMovement(float time) {
		runningCor = true;
		yield return StartCoroutine(Timer(time));
		// The start tile is recorded as touched before walking, so OnTriggerEnter2D's Contains
		// check skips it.
		touchingTiles.Add(GFM.GM.start.GetComponent<Tiles>());
		yield return StartCoroutine(StartBunny());
		yield return null;
	}

	public void FasterPressed() {
		// A press during the countdown cuts it short. Later presses set 0.28 s per segment and the
		// fast sound, and silence the sound again when not walking.
		if(runningCor) {
			breakCoroutine = true;
			runningCor = false;
		} else {
			duration = 0.28f;
			GFM.AM.PlayBunnySound(true);
			if(!moving) {
				GFM.AM.StopBunnySound();
			}
		}
	}

	public void FasterReleased() {
		// Release sets 2 s per segment and the slow sound, silenced again when not walking.
		duration = 2f;
		GFM.AM.PlayBunnySound(false);
		if(!moving) {
			GFM.AM.StopBunnySound();
		}
	}

	IEnumerator Timer(float time) {
		float i = 0f;

		// The countdown always runs from 6 seconds.
		if(time != 6f) {
			time = 6f;
		}
		// timeText's x scale follows the sign of tr's x scale.
		if(tr.localScale.x < 0f) {
			timeText.transform.localScale = new Vector3(-1f, 1f);
		} else {
			timeText.transform.localScale = new Vector3(1f, 1f);
		}

		// Ticks every 0.1 s and shows the remaining seconds rounded by F0, so 5.9 left shows "6".
		// It stops early when breakCoroutine is set or once moving is true.
		while(i < time) {
			if(breakCoroutine) {
				breakCoroutine = false;
				break;
			}

			if(moving) {
				break;
			}

			timeText.text = (time - i).ToString("F0");
			i += 0.1f;
			yield return new WaitForSeconds(0.1f);
		}

		timeText.text = string.Empty;
		runningCor = false;

		yield return null;
	}

	public IEnumerator StartBunny() {
		// Guards against a second start while already walking.
		if(moving) {
			timeText.text = string.Empty;
			yield break;
		}

		moving = true;
		timeText.text = string.Empty;
		yield return StartCoroutine(Move());
	}

	void OnTriggerEnter2D(Collider2D col) {
		// Reacts only to colliders not tagged mrkva or hint, not already touched, and only while
		// walking.
		if(col.tag != mrkvaTag && col.tag != hintTag && !touchingTiles.Contains(col.GetComponent<Tiles>()) && moving) {
			// Ignores entries while the sprite sits within 0.1 of the last spline tile's endpoint:
			// forSpline[0] when the last direction flag is true, otherwise forSpline[3].
			if(spline.direction[spline.direction.Count - 1]) {
				if(Vector2.Distance(tr.position, spline.tilesCreatingSpline[spline.tilesCreatingSpline.Count - 1].forSpline[0].transform.position) < 0.1f) {
					return;
				}
			} else if(!spline.direction[spline.direction.Count - 1]) {
				if(Vector2.Distance(tr.position, spline.tilesCreatingSpline[spline.tilesCreatingSpline.Count - 1].forSpline[3].transform.position) < 0.1f) {
					return;
				}
			}

			touchingTiles.Add(col.gameObject.GetComponent<Tiles>());

			// When the sprite is near an end of the entered tile, any existing spline entry for it
			// is removed first, with tileProgress reduced by one to offset the removal. The tile
			// is then passed to AddToCurve.
			if(CheckIfExitIsNear(col.gameObject.GetComponent<Tiles>())) {
				if(spline.tilesCreatingSpline.Contains(col.gameObject.GetComponent<Tiles>())) {
					spline.RemoveTileAndDirection(col.gameObject.GetComponent<Tiles>());
					tileProgress--;
				}
				spline.AddToCurve(col.gameObject.GetComponent<Tiles>());
			}
		}
	}

	public void TriggerEnteredFromBox(Collider2D col) {
		// Reached through MrkvaEater's trigger. The sprite index is read before the object is
		// destroyed, and Random.Range(2, 5) on ints picks a clip index from 2 to 4.
		if(col.tag == mrkvaTag && moving) {
			int presentSprite = col.gameObject.GetComponent<Mrkva>().selectedSprite;
			col.gameObject.GetComponent<Mrkva>().DestroyThisGameObject();
			GFM.GM.collectedStars += 1;
			GFM.AM.PlayAudioClip(UnityEngine.Random.Range(2, 5));

			CollectPresentAnim(presentSprite);
		} else if(col.tag == hintTag) {
			StartCoroutine(col.gameObject.GetComponent<TargetScript>().HideTarget());
			GFM.GM.end.GetComponent<Tiles>().hint = false;
			GFM.HM.AddHintIfTenthLevel();
		}
	}

	void OnTriggerExit2D(Collider2D col) {
		if(col.tag != mrkvaTag && col.tag != hintTag) {
			// Only tiles ahead of the current segment (index above tileProgress) leave the spline
			// on exit; tiles already walked or in progress stay.
			touchingTiles.Remove(col.gameObject.GetComponent<Tiles>());
			if(spline.tilesCreatingSpline.Contains(col.gameObject.GetComponent<Tiles>())) {
				if(spline.tilesCreatingSpline.IndexOf(col.gameObject.GetComponent<Tiles>()) > tileProgress) {
					spline.RemoveTileAndDirection(col.gameObject.GetComponent<Tiles>());
				}
			}
		}
	}

	/// <summary>
	/// True for a non-null tile not tagged "empty" when the sprite is within 0.3 of either end,
	/// forSpline[0] or forSpline[3].
	/// </summary>
	bool CheckIfExitIsNear(Tiles t) {
		if(t == null) {
			return false;
		}
		if(t.gameObject.tag == "empty") {
			return false;
		}
		if(Vector2.Distance(tr.position, t.forSpline[0].transform.position) < 0.3f || Vector2.Distance(tr.position, t.forSpline[3].transform.position) < 0.3f) {
			return true;
		} else {
			return false;
		}
	}
	
	IEnumerator WhenMovingCheckIfComplete() {
		if(GFM.GM.typeOfThisLevel != LevelManager.everythingKindOfModes.moving) {
			yield break;
		}

		//if going outside tile not in game bounds
		if(tr.localPosition.x < -0.3f || tr.localPosition.x > (GFM.LLM.sizeOfGame - 1) * 2.05f + 0.3f || tr.localPosition.y < -0.3f || tr.localPosition.y > (GFM.LLM.sizeOfGame - 1) * 1.85f + 0.3f) {
			// The bounds assume cells 2.05 apart in x and 1.85 apart in y, with a 0.3 margin. For
			// sizeOfGame 4, x must lie within -0.3 to 6.45 and y within -0.3 to 5.85.
			GFM.revertMoveInMovingMode = true;
			GFM.GM.playing = false;
			GFM.GM.ImmobilizeEveryTile();
			yield return StartCoroutine(ExplosionOfTheBunny(false));
			GFM.GM.LevelFailed();
		} else if(spline.tilesCreatingSpline.Count > 0 && touchingTiles.Count == 2 && touchingTiles[1] != null && touchingTiles[1].gameObject.tag != endTag) {
			GFM.revertMoveInMovingMode = true;
			GFM.GM.playing = false;
			GFM.GM.ImmobilizeEveryTile();
			yield return StartCoroutine(ExplosionOfTheBunny(false));
			GFM.GM.LevelFailed();
		} else if(spline.tilesCreatingSpline.Count > 0 && spline.tilesCreatingSpline[spline.tilesCreatingSpline.Count - 1].gameObject.tag != endTag) {
			GFM.revertMoveInMovingMode = true;
			GFM.GM.playing = false;
			GFM.GM.ImmobilizeEveryTile();
			yield return StartCoroutine(ExplosionOfTheBunny(true));
			GFM.GM.LevelFailed();
		}
	}
	
	/// <summary>
	/// Plays the fall for the current facing. true selects the FallSide, FallBack and FallDown
	/// triggers and false their Ground variants, with a pause of 0.3 to 0.5 s. Facing up with true
	/// also shifts the sprite up by 0.15.
	/// </summary>
	IEnumerator ExplosionOfTheBunny(bool waterOrTile) {
		GFM.UIM.EnableDisablingOverlay(true);
		GFM.AM.StopBunnySound();
		GFM.AM.PlayFailSound(waterOrTile);
		moving = false;
		
		float waitTime = -1f;

		if(directionOfBunny == 1 || directionOfBunny == 3) {
			if(waterOrTile) {
				_santaAnim.SetTrigger("FallSide");
				waitTime = 0.3f;
			} else {
				_santaAnim.SetTrigger("FallSideGround");
				waitTime = 0.5f;
			}
		} else if(directionOfBunny == 0) {
			if(waterOrTile) {
				tr.localPosition += Vector3.up * 0.15f;
				_santaAnim.SetTrigger("FallBack");
				bunnySprite.Play(bunnyFallUp);
				waitTime = 0.3f;
			} else {
				_santaAnim.SetTrigger("FallBackGround");
				bunnySprite.Play(bunnyFallUp);
				waitTime = 0.3f;
			}

		} else if(directionOfBunny == 2) {
			if(waterOrTile) {
				_santaAnim.SetTrigger("FallDown");
				bunnySprite.Play(bunnyFallDown);
				waitTime = 0.3f;
			} else {
				_santaAnim.SetTrigger("FallDownGround");
				bunnySprite.Play(bunnyFallDown);
				waitTime = 0.4f;
			}
		}
		
		float t = 0f;
		// Subtracting deltaTime / 0.2 each frame removes about 1 of alpha over 0.2 s, fading the
		// shadow. The later loop does the same over 0.32 s for the sprite and the fallen shadow.
		while(t < 0.2f) {
			bunnyShadow.color -= new Color(0f, 0f, 0f, Time.deltaTime / 0.2f);
			t += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(waitTime);

		float time = 0f;
		while(time < 0.32f) {
			bunnySprite.Sprite.color -= new Color(0f, 0f, 0f, Time.deltaTime / 0.32f);
			santaFallenShadow.color -= new Color(0f, 0f, 0f, Time.deltaTime / 0.32f);
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		yield return null;
	}

	public void RefreshPositionOnTile() {
		// Snaps to the middle (t = 0.5) of the current segment.
		tr.position = spline.GetPoint(.5f, tileProgress);
	}
}
