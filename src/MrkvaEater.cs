/*
 * Forwards each 2D trigger entry on this object to zajko's TriggerEnteredFromBox.
 */
using UnityEngine;

public class MrkvaEater : MonoBehaviour {
	public Bunny zajko;

	void OnTriggerEnter2D(Collider2D col) {
		zajko.TriggerEnteredFromBox(col);
    }
}
