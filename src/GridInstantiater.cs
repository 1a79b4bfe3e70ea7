using UnityEngine;

/// Lays out clones of elementPrefab in a grid under this object (columns per row, cellSize
/// apart, rows going down).
public class GridInstantiater : MonoBehaviour
{
	public GameObject elementPrefab;
	public int columns = 1;
	public Vector3 cellSize = new Vector3(100f, 100f, 0f);

	private GameObject[] gridInstances = new GameObject[0];

	/// The clones made by the last InstantiateElements, in order.
	public GameObject[] GridInstances
	{
		get { return gridInstances; }
	}

	/// Replaces the earlier clones with count new ones.
	public void InstantiateElements(int count)
	{
		for (int i = 0; i < gridInstances.Length; i++)
		{
			if (gridInstances[i] != null)
				Destroy(gridInstances[i]);
		}

		int perRow = columns > 0 ? columns : 1;
		gridInstances = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			GameObject obj = Instantiate(elementPrefab) as GameObject;
			obj.name = elementPrefab.name + i;
			obj.transform.parent = transform;
			obj.transform.localScale = elementPrefab.transform.localScale;
			obj.transform.localPosition = new Vector3((i % perRow) * cellSize.x, -(i / perRow) * cellSize.y, 0f);
			gridInstances[i] = obj;
		}
	}
}
