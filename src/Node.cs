using UnityEngine;

/// <summary>
/// basic node that can be used in pathfinding algorithms
/// 
/// Notes:
/// This class contains the neighbors of the node. You must connect them in the editor or at runtime
/// </summary>
public class Node : MonoBehaviour
{
    /// <summary>
    /// Links must be set in the editor or at runtime; ConnectNode here adds none, so subclasses
    /// override it to link.
    /// </summary>
    public Node[] neighbors;

    /// <summary>
    /// Whenever this node's state changes, its neighbors should all be informed
    /// </summary>
    public virtual void NodeUpdated()
    {
        // Every neighbor entry must be set; a null entry throws here.
        for (int i = 0; i < neighbors.Length; i++)
        {
            neighbors[i].NeighborUpdated(this);
        }
    }

    /// <summary>
    /// Whenever this node's neighbor changes, this method will respond
    /// </summary>
    public virtual void NeighborUpdated(Node other)
    {

    }

    /// <summary>
    /// connects node to given node in both directions
    /// </summary>
    /// <param name="other">obj to connect to</param>
    public virtual void ConnectNode(Node other)
    {
        // Defaults to linking both ways.
        ConnectNode(other, false);
    }

    /// <summary>
    /// connects node to given node bidirectionally
    /// </summary>
    /// <param name="other">node to connect to</param>
    /// <param name="oneWay">should this node connect only one way?</param>
    public virtual void ConnectNode(Node other, bool oneWay)
    {

    }
}
