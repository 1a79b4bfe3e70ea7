using UnityEngine;
using System.Collections.Generic; // I need this to use Lists

/// <summary>
/// Cell-based square grid strategy
/// </summary>
public class SquareGraph : Graph
{
    #region Public properties
    public int width;
    public int height;
    public SquareNode generationNode;

    private SquareNode[][] nodeArray;
    #endregion Public properties

    #region Unity Lifecycle
    // Use this for initialization
    void Start ()
    {
        // Walks the links from generationNode: neighbors[0] goes along a column (y) and
        // neighbors[1] goes to the next column (x); null ends each walk. Every cell needs at least
        // two neighbor entries.
        if (generationNode)
        {
            SquareNode curCell = generationNode;
            SquareNode cell = curCell;
            List<SquareNode[]> columns = new List<SquareNode[]>();
            for (int currentX = 0; curCell != null; currentX++)
            {
                List<SquareNode> list = new List<SquareNode>();
                while (cell != null)
                {
                    list.Add(cell);
                    cell.xCoord = currentX;
                    // Coordinates come from walk order; for example, the third cell of the second
                    // column gets (1, 2).
                    cell.yCoord = list.Count - 1;
                    cell.name = "GridCell_" + cell.xCoord + ", " + cell.yCoord;
                    cell = (SquareNode)cell.neighbors[0];
                }
                columns.Add(list.ToArray());
                // move over
                curCell = (SquareNode)curCell.neighbors[1];
                cell = curCell;
            }
            nodeArray = columns.ToArray();
            width = nodeArray.Length;
            // height comes from the first column only; other columns keep their own lengths.
            height = nodeArray[0].Length;
        }
    }
	
    // Update is called once per frame
	void Update ()
    {
	}
    #endregion Unity Lifecycle

    /// <summary>
    /// gets the square node corresponding to given coordinates
    /// </summary>
    /// <param name="x">x coordinate</param>
    /// <param name="y">y coordinate</param>
    /// <returns></returns>
    private SquareNode GetNode(int x, int y)
    {
        // No bounds check: x must be 0..width-1 and y must be within that column. nodeArray exists
        // only when generationNode was set.
        return nodeArray[x][y];
    }
}
