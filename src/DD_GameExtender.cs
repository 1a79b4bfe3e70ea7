using UnityEngine;

public class DD_GameExtender : DD_Item 
{
	public float timeBonus = 15.0f;
	public int bodycountBonus = 5;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public override void ApplyEffect()
	{
		// Only timed modes gain time; bodycountBonus is not used here.
		if(DD_GameplayManager.Mode.modeType == DD_GameMode.ModeType.TIMED)
		{
			DD_GameModeBasic mode = (DD_GameModeBasic) DD_GameplayManager.Mode;

			mode.timeLimit += timeBonus;
		}
	}
}
