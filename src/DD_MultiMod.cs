/*
 * Adjusts the basic game mode's multiplier rules: stage values are multiplied, so the defaults of
 * 1 leave them unchanged.
 */
using UnityEngine;

public class DD_MultiMod : DD_Item 
{
	public int startMultiMod;
	public float minMulti;
	public float maxMulti;

	public int neutralizedMod = 1;
	public int killedMod = 1;
	public int decayMod = 1;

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
		DD_GameModeBasic mode = (DD_GameModeBasic) DD_GameplayManager.Mode;

		mode.multiStageNeutralized *= neutralizedMod;
		mode.multiStageKilled *= killedMod;
		mode.multiStageDecay *= decayMod;
		mode.multiStart += startMultiMod;

		// A zero or negative bound here leaves the mode's current bound as it is.
		if(maxMulti > 0) mode.maxMulti = maxMulti;
		if(minMulti > 0) mode.minMulti = minMulti;
	}
}
