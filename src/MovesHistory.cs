/*
 * Pairs an id with a move value; the default sets both to -1.
 */
using UnityEngine;

public class MovesHistory {
	public int id;
	public int move;
    
	public MovesHistory() {
		id = -1;
		move = -1;
	}

	public MovesHistory(int id , int move) {
		this.id = id;
		this.move = move;
	}
}
