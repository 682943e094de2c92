/*
 * Describes one tile by id, rotation and the movable and mrkva flags. The default marks the
 * numbers -1 and the flags false, and the int constructor treats only 1 as true.
 */
using UnityEngine;

public class YummyLevelTile {
	public int id;
	public int rotation;
	public bool movable;
	public bool mrkva;

	public YummyLevelTile() {
		id = -1;
		rotation = -1;
		movable = false;
		mrkva = false;
	}

	public YummyLevelTile(int id, int rotation, int movable, int mrkva) {
		this.id = id;
		this.rotation = rotation;
		if(movable == 1) {
			this.movable = true;
		} else {
			this.movable = false;
		}

		if(mrkva == 1) {
			this.mrkva = true;
		} else {
			this.mrkva = false;
		}
	}

	public YummyLevelTile(int id, int rotation, bool movable, bool mrkva) {
		this.id = id;
		this.rotation = rotation;
		this.movable = movable;
		this.mrkva = mrkva;
	}
}
