using UnityEngine;

/// <summary>
/// The base graph class useful in pathfinding algorithms.
/// 
/// Notes:
/// Extend this class to have specialized graphs, and the nodes will initialize automatically
/// </summary>
public class Graph : MonoBehaviour
{
    public Node[] nodes;

	// Use this for initialization
	void Awake ()
    {
        // Collects every active Node below this object, subclasses included, once at Awake.
        nodes = GetComponentsInChildren<Node>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
