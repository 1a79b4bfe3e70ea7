using UnityEngine;

public class DD_PointBoost : DD_Item 
{
	public int bonusPerPatient;
	public int bonusStreakMulti = 1;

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
		DD_GameModeBasic mode = (DD_GameModeBasic)DD_GameplayManager.Mode;

		// The per-patient bonus adds up over purchases; the streak multiplier compounds.
		mode.bonusPointsPerPatient += bonusPerPatient;
		mode.bonusStreakMulti *= bonusStreakMulti;
	}
}
