using UnityEngine;

public class DD_HintItem : DD_Item 
{


	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Each use switches hint mode on or off; nothing is used up.
	/// </summary>
	public override void ActivateItem()
	{
		DD_GameplayManager.ToggleHintMode();

	}
}
