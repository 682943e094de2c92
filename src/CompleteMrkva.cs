/*
 * Pops an object in from zero scale, moves it back to the stored oldPosition with a particle
 * burst, and then pulses its scale on a timer. Awake zeroes the scale and creates a single bounce
 * enumerator, and enMoveMrkvaNshit stops and restarts that same enumerator object.
 */
using UnityEngine;
using System.Collections;

public class CompleteMrkva : MonoBehaviour
{
	private Transform		tr;
	public ParticleSystem 	ps;
	public Vector3			oldPosition;
	public AnimationCurve	_bounceCurve;
	private IEnumerator		enBounce;


	void Awake()
	{
		tr = transform;
		tr.localScale = Vector3.zero;
		enBounce = SomeTimeyiBounce ();
	}


	public void ShowMrkva()
	{
		StopCoroutine (enBounce);
		if (gameObject.activeInHierarchy)
			tr.localScale = Vector3.zero;
		if(gameObject.activeInHierarchy)
			StartCoroutine (Resize ());
	}

	IEnumerator Resize()
	{
		// At 60 fps each frame adds about 0.083, so growing from zero takes about 11 frames,
		// roughly 0.18 s, before the snap to one.
		while (tr.localScale.x < 0.9)
		{
			tr.localScale += new Vector3 (Time.deltaTime*5, Time.deltaTime*5);
			yield return new WaitForEndOfFrame ();
		}
		tr.localScale = Vector3.one;
	}

	public IEnumerator enMoveMrkvaNshit()
	{
		StartCoroutine ( Tween.RotateToLocalRotation (tr, Quaternion.identity, 0.15f));
		// The rotation runs alongside but only the move is awaited, so the particles play once the
		// 0.18 s move ends.
		yield return StartCoroutine ( Tween.MoveToLocalPositionLinear (tr, oldPosition, 0.18f));
		ps.Play ();
		yield return null;
		StopCoroutine (enBounce);
		StartCoroutine (enBounce);

	}

	IEnumerator  SomeTimeyiBounce()
	{
		float t = 0;
		while (gameObject.activeInHierarchy)
		{
			// After each four-second wait, the bounce curve is played over t from 0 to 1 at twice
			// frame time, which takes about half a second, and then unit scale is restored. The
			// loop ends once the object is inactive.
			yield return new WaitForSeconds (4f);
			t = 0;
			while (t < 1)
			{
				
				tr.localScale = Vector3.one * _bounceCurve.Evaluate(t);
				t += Time.deltaTime*2f;
				yield return new WaitForEndOfFrame ();
			}
			tr.localScale = Vector3.one;
		}
	}


}
