using UnityEngine;

public class DD_CoinMulti : DD_Item 
{
	public float multiMod;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Multiplies, so buying it several times compounds; a multiMod of 0 wipes out coin gains.
	/// </summary>
	public override void ApplyEffect ()
	{
		DD_GameplayManager.Mode.coinMulti *= multiMod;
	}
}
