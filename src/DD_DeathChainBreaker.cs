/*
 * Turns off the game mode's deathChain flag when the item takes effect.
 */
using UnityEngine;

public class DD_DeathChainBreaker : DD_Item 
{
	public override void ApplyEffect ()
	{
		DD_GameplayManager.Mode.deathChain = false;
	}
}
