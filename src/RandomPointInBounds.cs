using UnityEngine;

/// A box of the given size centred on this object, for picking random points.
public class RandomPointInBounds : MonoBehaviour
{
	public Vector3 size = Vector3.one;

	/// A random point inside the box.
	public Vector3 GetRandomPoint()
	{
		Vector3 offset = new Vector3(Random.Range(-0.5f, 0.5f) * size.x, Random.Range(-0.5f, 0.5f) * size.y, Random.Range(-0.5f, 0.5f) * size.z);
		return transform.position + offset;
	}
}
