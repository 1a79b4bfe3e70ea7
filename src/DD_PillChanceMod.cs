/*
 * Rescales the random pill weights: the first SUPER entry's weight is multiplied by
 * weightMulti[0], and half its earlier weight is taken from every other entry.
 */
using UnityEngine;

public class DD_PillChanceMod : DD_Item 
{
	public DD_Pill.PillType[] pillTypes;
	public float[] weightMulti;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public override void ApplyEffect ()
	{
		for(int i = 0; i < DD_GameplayManager.RandomPill.objectSet.Length; ++i)
		{
			DD_Pill pill = DD_GameplayManager.RandomPill.objectSet[i].GetComponent<DD_Pill>();

			if(pill.pillType == DD_Pill.PillType.SUPER)
			{
				int superWeight = DD_GameplayManager.RandomPill.weights[i];

				DD_GameplayManager.RandomPill.weights[i] = (int)(DD_GameplayManager.RandomPill.weights[i] * weightMulti[0]);

				for(int j = 0; j < DD_GameplayManager.RandomPill.objectSet.Length; ++j)
				{
					pill = DD_GameplayManager.RandomPill.objectSet[j].GetComponent<DD_Pill>();
					
					if(pill.pillType != DD_Pill.PillType.SUPER)
					{
						// Example: SUPER weight 10 and multiplier 2 give SUPER 20 and lower each
						// other weight by 5, with integer division rounding the half down.
						DD_GameplayManager.RandomPill.weights[j] -= superWeight / 2;
					}
				}
				break;
			}
		}
	}
}
