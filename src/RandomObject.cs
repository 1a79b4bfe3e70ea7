using UnityEngine;

/// Picks one of objectSet at random, weighted by weights (a negative weight counts as 0). The
/// total is recounted on each pick, so weights changed directly take effect.
public class RandomObject : MonoBehaviour
{
	public GameObject[] objectSet;
	public int[] weights;

	private int weightTotal;

	/// A weighted random pick from objectSet; a uniform pick when no weight is above 0.
	public GameObject GetRandomObject()
	{
		CalcWeightModTotal(false);
		if (weightTotal <= 0)
			return objectSet[Random.Range(0, objectSet.Length)];

		int pick = Random.Range(0, weightTotal);
		for (int i = 0; i < objectSet.Length; i++)
		{
			int w = Weight(i);
			if (pick < w)
				return objectSet[i];
			pick -= w;
		}
		return objectSet[objectSet.Length - 1];
	}

	/// Recounts the total of the weights; with log on, writes it to the log.
	public void CalcWeightModTotal(bool log)
	{
		weightTotal = 0;
		for (int i = 0; i < objectSet.Length; i++)
		{
			weightTotal += Weight(i);
		}
		if (log)
			Debug.Log(name + " weight total: " + weightTotal);
	}

	// The weight of entry i, 0 when missing or negative.
	private int Weight(int i)
	{
		if (weights == null || i >= weights.Length || weights[i] < 0)
			return 0;
		return weights[i];
	}
}
