/*
 * Pill rules for a depressed patient: PillEffect moves the patient on according to the pill's
 * upper, happy, downer and sad traits, and PreviewChange reports the same outcome without applying
 * it.
 */
using UnityEngine;

public class DD_DepressedState : DD_PatientState 
{
	public override StateType GetStateType ()
	{
		return StateType.DEPRESSED;
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public override void PillEffect (DD_Pill pill)
	{
		if(pill.IsUpper() && pill.IsHappy())
		{
			ChangeState(StateType.NEUTRAL, DD_Patient.StateChange.PILL);
		}
		else
		{
			// At most one of these two branches runs, since an upper and happy pill took the first
			// branch; each also ends any dying countdown.
			if(pill.IsUpper())
			{
				ChangeState(StateType.SAD, DD_Patient.StateChange.PILL);

				patient.StopDying();
			}

			if(pill.IsHappy())
			{
				ChangeState(StateType.TIRED, DD_Patient.StateChange.PILL);

				patient.StopDying();
			}

		}
		
		// Only a pill that changed no state above starts death, as the preview shows.
		if((pill.IsDowner() || pill.IsSad()) && patient.curState == this)
		{
			patient.StartDying();
		}
	}


	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsUpper() && pill.IsHappy())
		{
			return ChangeType.NEUTRAL;
		}
		
		if(pill.IsUpper())
		{
			return ChangeType.SAD;
		}
		
		if(pill.IsHappy())
		{
			return ChangeType.TIRED;
		}

		// A downer or sad pill starts dying on a healthy patient and gives DIE on one already
		// dying; a pill with none of the four traits also gives DIE.
		if(pill.IsDowner() || pill.IsSad())
		{
			if(!patient.IsDying)
			{
				return ChangeType.START_DYING;
			}
		}

		return ChangeType.DIE;
	}

	public override void StartState ()
	{
		base.StartState ();
	}
}
