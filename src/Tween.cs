/*
 * Static coroutine helpers that move, rotate, scale, shake or recolour a transform or tk2dSprite,
 * yielding once per rendered frame through WaitForEndOfFrame. The finite ones set the exact
 * target, or restore the start for SimpleShake, on exit, while the Bounce helpers and
 * ConstantRotation2D loop until the object is inactive. The time sources differ by helper.
 * MoveToLocalPositionFuckedUp, MoveToLocalPositionLinear, both RotateToLocalRotation overloads,
 * SimpleShake and ColorLerp count unscaled time, so they advance while timeScale is zero. The
 * scale, overshoot and bounce helpers step by fixedDeltaTime per frame, and ConstantRotation2D and
 * the second phase of ScaleToLocalScaleWithOvershoot use deltaTime.
 */
using UnityEngine;
using System.Collections;

public class Tween : MonoBehaviour
{
	public static IEnumerator MoveToLocalPositionFuckedUp (Transform tr, Vector3 newPosition, float time)
	{
		if (tr == null)
			yield break;

		float elapsedTime = 0;
		
		while (elapsedTime < time) {
			// This lerps from the current position rather than a fixed start, so each frame covers
			// elapsed/time of the remaining distance. The path is therefore not linear, and it
			// closes fast near the end before the snap.
			tr.localPosition = Vector3.Lerp (tr.localPosition, newPosition, (elapsedTime / time));
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame ();
		}
		tr.localPosition = newPosition;
	}
	public static IEnumerator MoveToLocalPositionLinear (Transform tr, Vector3 newPosition, float time)
	{
		if (tr == null)
			yield break;
		
		float elapsedTime = 0;
		// The start is captured once, which makes the path linear. The loop also stops early if
		// the object is deactivated, and the target is still set afterward.
		Vector3 oldPosition = tr.localPosition;
		while (elapsedTime < time && tr.gameObject.activeInHierarchy) {
			tr.localPosition = Vector3.Lerp (oldPosition, newPosition, (elapsedTime / time));
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame ();
		}
		tr.localPosition = newPosition;
	}
	public static IEnumerator MoveToLocalPositionWithOvershoot (Transform tr, Vector3 newPosition, float speed, float sizeOfOvershoot)
	{
		if (tr == null)
			yield break;
		
		// The approach direction is kept for the overshoot. If the start equals the target,
		// Normalize yields a zero vector, and the overshoot leaves the object at the target.
		Vector3 direction = newPosition - tr.localPosition;
		direction.Normalize ();
		float step = speed * Time.fixedDeltaTime;
		float time = 0;

		while ((Vector3.Distance (tr.localPosition, newPosition)) > 0.1f) {
			tr.localPosition = Vector3.MoveTowards (tr.localPosition, newPosition, step);
			yield return new WaitForEndOfFrame ();
		}
		
		tr.localPosition = newPosition;
		// The overshoot is half a sine wave past the target and back, lasting 1/(4*step) of fixed
		// time. For example, speed 10 with fixedDeltaTime 0.02 gives a step of 0.2, so time runs
		// to 1.25 and PI*time*0.8 goes from 0 to PI.
		while (time < 1/(step*4)) {
			tr.localPosition = newPosition + direction*Mathf.Sin (Mathf.PI * (time * step*4)) * sizeOfOvershoot;
			time += Time.fixedDeltaTime;
			yield return new WaitForEndOfFrame ();
		}
		tr.localPosition = newPosition;
	}
	
	/// <summary>
	/// This overload takes Euler angles and converts them with Quaternion.Euler; the Quaternion
	/// overload below works the same way.
	/// </summary>
	public static IEnumerator RotateToLocalRotation (Transform tr, Vector3 newRotation, float time)
	{
		if (tr == null)
			yield break;
		
		float elapsedTime = 0;
		Quaternion old = tr.localRotation;

		while (elapsedTime < time) {
			tr.localRotation = Quaternion.Lerp (old, Quaternion.Euler (newRotation), (elapsedTime / time));
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame ();
		}
		tr.localRotation = Quaternion.Euler (newRotation);
	}
	public static IEnumerator RotateToLocalRotation (Transform tr, Quaternion newRotation, float time)
	{
		if (tr == null)
			yield break;
		
		float elapsedTime = 0;
		Quaternion old = tr.localRotation;
		
		while (elapsedTime < time) {
			tr.localRotation = Quaternion.Lerp (old, newRotation, (elapsedTime / time));
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame ();
		}
		tr.localRotation = (newRotation);
	}
	public static IEnumerator ScaleToLocalScale (Transform tr, Vector3 newScale, float time)
	{
		if (tr == null)
			yield break;
		
		float elapsedTime = 0;
		
		while (elapsedTime < time) {
			// This lerps from the current scale, as MoveToLocalPositionFuckedUp does for position,
			// and counts fixedDeltaTime per frame. With fixedDeltaTime 0.02, a time of 1 takes 50
			// frames, about 0.83 s at 60 fps.
			tr.localScale = Vector3.Lerp (tr.localScale, newScale, (elapsedTime / time));
			elapsedTime += Time.fixedDeltaTime;
			yield return new WaitForEndOfFrame ();
		}
		tr.localScale = (newScale);
	}
	
	public static IEnumerator ScaleToLocalScaleWithOvershoot (Transform tr, Vector3 newScale, float speed, float sizeOfOverShoot)
	{
		if (tr == null)
			yield break;
		
		float step = speed * Time.fixedDeltaTime;
		float time = 0;

		Vector3 direction = newScale - tr.localScale;
		direction.Normalize ();

		
		while ((Vector3.Distance (tr.localScale, newScale)) > 0.1) {
			tr.localScale = Vector3.MoveTowards (tr.localScale, newScale, step);
			yield return new WaitForEndOfFrame ();
		}
		
		// The scale overshoot uses the same half sine as the position version, but it has no snap
		// before it and is timed with deltaTime.
		while (time < 1/(step*4)) {
			tr.localScale = newScale + direction*Mathf.Sin (Mathf.PI * (time * step*4)) * sizeOfOverShoot;
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		tr.localScale = newScale;
	}
	
	
	public static IEnumerator BouncePositionUpwards (Transform tr, float distance, float speed)
	{
		if (tr == null)
			yield break;
		
		Vector3 defaultPosition = tr.localPosition;
		float time = 0;

		while (tr.gameObject.activeInHierarchy) {
			// The position swings around the captured start by distance*sin(PI*time*speed), so one
			// full cycle takes 2/speed of fixed time; for example, speed 1 gives a period of 2.
			tr.localPosition = defaultPosition + Vector3.up * distance * Mathf.Sin (Mathf.PI * (time * speed));
			time += Time.fixedDeltaTime;
			yield return new WaitForEndOfFrame ();
		}
	}
	
	public static IEnumerator BouncePositionSideways (Transform tr, float distance, float speed)
	{
		if (tr == null)
			yield break;
		
		Vector3 defaultPosition = tr.localPosition;
		float time = 0;

		while (tr.gameObject.activeInHierarchy) {
			tr.localPosition = defaultPosition + Vector3.right * distance * Mathf.Sin (Mathf.PI * (time * speed));
			time += Time.fixedDeltaTime;
			yield return new WaitForEndOfFrame ();
		}
	}
	
	public static IEnumerator BounceLocalScale (Transform tr, float maxChange, float speed)
	{
		if (tr == null)
			yield break;
		
		Vector3 defaultScale = tr.localScale;
		float time = 0;
		
		while (tr.gameObject.activeInHierarchy) {
			tr.localScale = defaultScale + Vector3.one * maxChange * Mathf.Sin (Mathf.PI * (time * speed));
			time += Time.fixedDeltaTime;
			yield return new WaitForEndOfFrame ();
		}
	}
	public static IEnumerator BounceRotation2D (Transform tr, float maxChange, float speed)
	{
		if (tr == null)
			yield break;
		
		Vector3 defaultRotation = tr.localRotation.eulerAngles;
		float time = 0;
		
		while (tr.gameObject.activeInHierarchy) {
			// Only the z angle swings, by up to maxChange degrees either side of the starting
			// angle.
			tr.localRotation = Quaternion.Euler (defaultRotation + Vector3.forward * (maxChange) * Mathf.Sin (Mathf.PI * (time * speed)));
			time += Time.fixedDeltaTime;
			yield return new WaitForEndOfFrame ();
		}
	}
	
	public static IEnumerator ConstantRotation2D (Transform tr, float speedAndDirection)
	{
		if (tr == null)
			yield break;

		while (tr.gameObject.activeInHierarchy) {
			// Rotate applies speedAndDirection degrees per second around local z, and its sign
			// picks the direction.
			tr.Rotate (Vector3.forward * Time.deltaTime * speedAndDirection);
			yield return new WaitForEndOfFrame ();
		}
	}

	public static float AbsRange (float min, float max)
	{
		var number = Random.Range (min, max);
		// The float Random.Range returns a value in [min, max], and the coin flip negates it half
		// the time, giving that magnitude with a random sign.
		return ((Random.value < 0.5) ? number : -number);
	}
	
	public static IEnumerator SimpleShake (Transform tr, float shakeAmount, float time)
	{
		float elapsedTime = 0;
		var oldPosition = tr.localPosition;
		
		while (elapsedTime < time) {
			// Each frame jumps to a new random xy offset within shakeAmount of the captured start,
			// and that start is restored when time runs out.
			tr.localPosition = oldPosition + (Vector3)(Random.insideUnitCircle * shakeAmount);
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame ();
		}
		tr.localPosition = oldPosition;
	}
	public static IEnumerator ColorLerp(tk2dSprite componentWithColor, Color oldColor, Color newColor, float time)
	{
		float elapsedTime = 0;
		
		// The blend starts from the given oldColor rather than the sprite's current colour. It
		// stops early if the object goes inactive, and newColor is still applied afterward.
		while (elapsedTime <time && componentWithColor.gameObject.activeInHierarchy) {
			componentWithColor.color = Color.Lerp (oldColor, newColor, (elapsedTime / time));
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame ();
		}

		componentWithColor.color = newColor;
		yield return null;
	}

}
