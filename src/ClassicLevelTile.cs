/*
 * Holds one tile's id, rotation and movable flag. The default marks both numbers -1, and the int
 * constructor treats only 1 as movable.
 */
using UnityEngine;

public class ClassicLevelTile {
	public int id;
	public int rotation;
	public bool movable;

	public ClassicLevelTile() {
		id = -1;
		rotation = -1;
		movable = false;
	}

	public ClassicLevelTile(int id, int rotation, int movable) {
		this.id = id;
		this.rotation = rotation;
		if(movable == 1) {
			this.movable = true;
		} else {
			this.movable = false;
		}
	}

	public ClassicLevelTile(int id, int rotation, bool movable) {
		this.id = id;
		this.rotation = rotation;
		this.movable = movable;
	}
}
