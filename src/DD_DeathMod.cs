using UnityEngine;

public class DD_DeathMod : DD_Item 
{
	public float deathMulti = 1;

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
		// This cast throws unless the mode is DD_GameModeBasic.
		DD_GameModeBasic mode = (DD_GameModeBasic) DD_GameplayManager.Mode;

		// Adds to the value, so several of these add up; the default of 1 raises deathMod by 1.
		mode.deathMod += deathMulti;
	}
}
