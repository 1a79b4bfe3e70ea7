/*
 * Adds this item's streakBuffer to the game mode's streak buffer when applied.
 */
using UnityEngine;

public class DD_StreakSaver : DD_Item 
{
	public int streakBuffer;

	public override void ApplyEffect ()
	{
		DD_GameplayManager.Mode.streakBuffer += streakBuffer;
	}
}
