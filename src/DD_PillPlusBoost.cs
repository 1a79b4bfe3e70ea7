/*
 * Switches on the basic game mode's superPillPlus flag when applied.
 */
using UnityEngine;

public class DD_PillPlusBoost : DD_Item 
{
	public override void ApplyEffect()
	{
		DD_GameModeBasic mode = (DD_GameModeBasic) DD_GameplayManager.Mode;

		mode.superPillPlus = true;
	}
}
