/*
 * Stashes a pill: the first activation copies the pill in use into storedPill, shifts the conveyor
 * and has the mode generate a pill; later activations swap stored and current pills.
 */
using UnityEngine;

public class DD_PillCache : DD_Item 
{
	public UISprite pillSprite;
	public AudioClip activationSound;

	public DD_Pill storedPill;

	// Use this for initialization
	void Start () 
	{
		storedPill.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public override void ActivateItem ()
	{
		AudioManager.PlayOneShot(activationSound);

		if(!storedPill.gameObject.activeSelf)
		{
			storedPill.CopyPill(DD_GameplayManager.CurrentlyUsedPill());
			DD_GameplayManager.PillConveyor.ShiftSelection(1);
			
			DD_GameplayManager.Mode.GeneratePill();
		}
		else
		{
			// The swap goes through a temporary copy so the stored values survive being
			// overwritten; the copy is destroyed after.
			GameObject nextPill = (GameObject) Instantiate(storedPill.gameObject);
			nextPill.GetComponentInChildren<DD_Pill>().CopyPill(storedPill);
			
			storedPill.CopyPill(DD_GameplayManager.CurrentlyUsedPill());
			
			DD_GameplayManager.CurrentlyUsedPill().CopyPill(nextPill.GetComponentInChildren<DD_Pill>());
			
			Destroy(nextPill);
		}
		
		storedPill.gameObject.SetActive(true);
		
	}

	public override void ResetItem ()
	{
		base.ResetItem ();
		storedPill.gameObject.SetActive(false);
	}

}
