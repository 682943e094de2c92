/*
 * Stores an id with either a move or a move count: id 42 puts the value in numberOfMoves, and move
 * stays -1.
 */
using UnityEngine;

public class MovingMovesHistory {
	public int id;
	public int move;
	public int numberOfMoves;

	public MovingMovesHistory() {
		id = -1;
		move = -1;
		numberOfMoves = -1;
	}

	public MovingMovesHistory(int id, int move) {
		this.id = id;
		if(this.id != 42) {
			this.move = move;
			numberOfMoves = -1;
		} else {
			numberOfMoves = move;
			this.move = -1;
		}
	}
}
