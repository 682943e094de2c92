/*
 * Shows and hides a target sprite and its shadow by scaling them between zero and full size while
 * sliding the sprite up or down. Two bounce tweens run while it is shown. ShowTarget creates the
 * enumerators that HideTarget stops, so HideTarget relies on ShowTarget having run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetScript : MonoBehaviour {
	public Transform mainSprite;
	public Transform shadow;
	private IEnumerator bouncePos, bounceSca;

	private void Start() {
		mainSprite.localScale = Vector3.zero;
		// Hidden pose: scale zero, 0.5 below the shown height of 0.15.
		mainSprite.localPosition = new Vector3(0f, -0.5f) + (Vector3.up * 0.15f);
		shadow.localScale = Vector3.zero;
	}

	public IEnumerator ShowTarget(bool hintOrNot) {
		// The hint tag lets Bunny.TriggerEnteredFromBox treat this target as a hint.
		if(hintOrNot) {
			mainSprite.gameObject.GetComponent<tk2dSprite>().SetSprite(28);
			gameObject.tag = "hint";
		} else {
			mainSprite.gameObject.GetComponent<tk2dSprite>().SetSprite(26);
			gameObject.tag = "Untagged";
		}

		bouncePos = Tween.BouncePositionUpwards(mainSprite, 0.2f, 1);
		bounceSca = Tween.BounceLocalScale(shadow, 0.15f, -1);

		// Each frame adds fixedDeltaTime * 3 to the scale and half that to the height, so the
		// sprite climbs back the 0.5 drop as its scale reaches 1. The shadow grows at 0.9 of the
		// rate.
		while(mainSprite.localScale.x < 1f) {
			mainSprite.localScale += Vector3.one * Time.fixedDeltaTime * 3f;
			shadow.localScale += Vector3.one * Time.fixedDeltaTime * 3f * 9/10;
			mainSprite.localPosition += new Vector3(0f, Time.fixedDeltaTime * 3f / 2);
			yield return new WaitForEndOfFrame();
		}

		mainSprite.localScale = Vector3.one;
		mainSprite.localPosition = Vector3.up * 0.15f;
		shadow.localScale = Vector3.one * 0.9f;
		yield return null;

		// Coroutines start only while the object is active.
		if(gameObject.activeInHierarchy) {
			StartCoroutine(bouncePos);
		}
		if(gameObject.activeInHierarchy) {
			StartCoroutine(bounceSca);
		}
		yield return null;
	}

	public IEnumerator HideTarget() {
		StopCoroutine(bouncePos);
		StopCoroutine(bounceSca);

		// Reverses ShowTarget's steps, then snaps back to the hidden pose set in Start.
		while(mainSprite.localScale.x > 0f) {
			mainSprite.localScale -= Vector3.one * Time.fixedDeltaTime * 3f;
			shadow.localScale -= Vector3.one * Time.fixedDeltaTime * 3f * 9/10;
			mainSprite.localPosition -= new Vector3(0f, Time.fixedDeltaTime * 3f / 2);
			yield return new WaitForEndOfFrame();
		}

		mainSprite.localScale = Vector3.zero;
		mainSprite.localPosition = new Vector3(0f, -0.5f) + (Vector3.up * 0.15f);
		shadow.localScale = Vector3.zero;
		yield return null;
	}
}
