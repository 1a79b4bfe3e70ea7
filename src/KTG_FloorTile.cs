using UnityEngine;

/// <summary>
/// Marks a floor collider as a floor tile; KTG_OtherGuy.Tile looks for it on the colliders under a
/// guy. It holds nothing.
/// </summary>
public class KTG_FloorTile : MonoBehaviour {
}
