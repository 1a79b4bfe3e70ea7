using UnityEngine;

/// A node of a square grid: neighbors[0] is up its column, [1] right (next column), [2] down,
/// [3] left; SquareGraph sets its coordinates.
public class SquareNode : Node
{
	public enum Adjacency
	{
		UP,
		RIGHT,
		DOWN,
		LEFT
	}

	public enum NodeState
	{
		EMPTY,
		FILLED
	}

	public NodeState state;
	public int xCoord;
	public int yCoord;
}
