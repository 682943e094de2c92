using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level with move targets, built from a digit string or from the editor grid.
/// </summary>
public class OneClassicLevel {
	public int size;
	public int movesForThreeMrkvas;
	public int movesForTwoMrkvas;
	public int timeToStart;
	public List<ClassicLevelTile> tiles = new List<ClassicLevelTile>();

	public OneClassicLevel() {
		size = -1;
		movesForThreeMrkvas = -1;
		movesForTwoMrkvas = -1;
		timeToStart = -1;
	}

	/// <summary>
	/// Index 0 is skipped; 1 is size; 2-3 and 4-5 are two-digit move targets; 6-7 is timeToStart.
	/// Tile triples start at 8. Subtracting 48 ('0') turns a digit character into its value, so
	/// "07" gives 7.
	/// </summary>
	public OneClassicLevel(string level) {
		// size (2 chars, 1 is counting from 0, so we call it 2 worst case scenario)
		size = System.Convert.ToInt32(level[1]) - 48;

		// move count (4 chars)
		movesForThreeMrkvas = (System.Convert.ToInt32(level[2]) - 48) * 10;
		movesForThreeMrkvas += System.Convert.ToInt32(level[3]) - 48;
		movesForTwoMrkvas = (System.Convert.ToInt32(level[4]) - 48) * 10;
		movesForTwoMrkvas += System.Convert.ToInt32(level[5]) - 48;

		// timeToStart (2 chars)
		timeToStart = (System.Convert.ToInt32(level[6]) - 48) * 10;
		timeToStart += System.Convert.ToInt32(level[7]) - 48;

		// adding tiles, 3 chars each (1 for id, 1 for rotation and 1 for movable)
		for(int i = 8; i < level.Length - 2; i += 3) {
			// A last group shorter than 3 chars is not read.
			tiles.Add(new ClassicLevelTile(System.Convert.ToInt32(level[i]) - 48, System.Convert.ToInt32(level[i + 1]) - 48, System.Convert.ToInt32(level[i + 2]) - 48));
		}
	}

	public OneClassicLevel(int size, int movesThree, int movesTwo, int timeToStart, GameObject[,] createdTiles) {
		this.size = size;
		movesForThreeMrkvas = movesThree;
		movesForTwoMrkvas = movesTwo;
		this.timeToStart = timeToStart;

		// Rows run top to bottom (y 3 down to 0), left to right, over a fixed 4 by 4 grid. An
		// empty cell becomes tile 0, rotation 0, fixed.
		for(int y = 3; y >= 0; y--) {
			for(int x = 0; x < 4; x++) {
				if(createdTiles[x, y] == null) {
					tiles.Add(new ClassicLevelTile(0, 0, 0));
				} else {
					tiles.Add(new ClassicLevelTile(createdTiles[x, y].GetComponent<Tiles>().id, createdTiles[x, y].GetComponent<Tiles>().rotation, createdTiles[x, y].GetComponent<Tiles>().movable));
				}
			}
		}			
	}

}
