/*
 * Holds one level's size, start time and tiles, read either from a digit string or from a grid of
 * created tile objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class OneYummyLevel {
	public int size;
	public int timeToStart;
	public List<YummyLevelTile> tiles = new List<YummyLevelTile>();

	public OneYummyLevel() {
		size = -1;
		timeToStart = -1;
	}

	public OneYummyLevel(string level) {
		//size (2 chars)
		size = System.Convert.ToInt32(level[1]) - 48;

		// Each character minus 48 turns a digit into its value, and two digits form a number, so
		// "07" gives 7. These three numbers are the indexes of the tile groups that get mrkva set.
		int presentX = (System.Convert.ToInt32(level[2]) - 48) * 10 + (System.Convert.ToInt32(level[3]) - 48);
		int presentY = (System.Convert.ToInt32(level[4]) - 48) * 10 + (System.Convert.ToInt32(level[5]) - 48);
		int presentZ = (System.Convert.ToInt32(level[6]) - 48) * 10 + (System.Convert.ToInt32(level[7]) - 48);

		timeToStart = (System.Convert.ToInt32(level[8]) - 48) * 10 + (System.Convert.ToInt32(level[9]) - 48);

		//adding tiles, 3 chars each (1 for id, 1 for rotation and 1 for movable)
		int it = 0;
		// From index 10, each group of three characters is id, rotation and movable. The body's i
		// += 2 plus the loop's i++ step 3, and the Length - 2 bound keeps i + 2 in range. it
		// counts groups, so presentX 7 marks the eighth group.
		for(int i = 10; i < level.Length - 2; i++) {
			if(it == presentX || it == presentY || it == presentZ) {
				tiles.Add(new YummyLevelTile(System.Convert.ToInt32(level[i]) - 48, System.Convert.ToInt32(level[i + 1]) - 48, System.Convert.ToInt32(level[i + 2]) - 48, 1));
			}else {
				tiles.Add(new YummyLevelTile(System.Convert.ToInt32(level[i]) - 48, System.Convert.ToInt32(level[i + 1]) - 48, System.Convert.ToInt32(level[i + 2]) - 48, 0));
			}
			i += 2;
			it++;
		}
	}

	public OneYummyLevel(int size, int timeToStart, GameObject[,] createdTiles) {
		this.size = size;
		this.timeToStart = timeToStart;

		// Rows are read from the top (y = size - 1) down to 0, left to right within a row; empty
		// cells become tile 0 with both flags false.
		for(int y = this.size - 1; y >= 0; y--) {
			for(int x = 0; x < this.size; x++) {
				if(createdTiles[x, y] == null) {
					tiles.Add(new YummyLevelTile(0, 0, 0, 0));
				} else {
					tiles.Add(new YummyLevelTile(createdTiles[x, y].GetComponent<Tiles>().id, createdTiles[x, y].GetComponent<Tiles>().rotation, createdTiles[x, y].GetComponent<Tiles>().movable, createdTiles[x, y].GetComponent<Tiles>().mrkva));
				}
			}
		}
	}

}
