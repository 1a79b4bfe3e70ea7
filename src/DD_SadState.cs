/*
 * Handles pills in the full sad state, using both axes of a pill. A happy pill goes to HYPER,
 * TIRED or NEUTRAL by its energy. A pill that is not happy goes to MAD or DEPRESSED by its energy.
 * PreviewChange mirrors each branch and adds START_DYING or DIE for a sad pill that leaves the
 * state unchanged.
 */
using UnityEngine;

public class DD_SadState : DD_PatientState {

	public DD_SadState()
		: base()
	{
		
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public override StateType GetStateType()
	{
		return StateType.SAD;
	}

	public override void PillEffect(DD_Pill pill)
	{
		// Example: moodMod +1 with energyMod +1 is a happy upper and goes to HYPER. A cureAll pill
		// is a happy upper as well, so it also lands on HYPER.
		if(pill.IsHappy())
		{
			if(pill.IsUpper())
			{
				ChangeState(StateType.HYPER, DD_Patient.StateChange.PILL);
			}
			else if(pill.IsDowner())
			{
				ChangeState(StateType.TIRED, DD_Patient.StateChange.PILL);
			}
			else
			{
				ChangeState(StateType.NEUTRAL, DD_Patient.StateChange.PILL);
			}		
		}
		else
		{
			if(pill.IsUpper())
			{
				ChangeState(StateType.MAD, DD_Patient.StateChange.PILL);
			}
			// Both ifs could only fire for a pill that is an upper and a downer, which needs
			// cureAll. Such a pill already took the happy branch.
			if(pill.IsDowner())
			{
				ChangeState(StateType.DEPRESSED, DD_Patient.StateChange.PILL);
			}
		}

		// A sad pill that changed no state above starts the dying countdown.
		if(pill.IsSad() && patient.curState == this)
		{
			patient.StartDying();
		}

	}

	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsHappy())
		{
			if(pill.IsUpper())
			{
				return ChangeType.HYPER;
			}
			else if(pill.IsDowner())
			{
				return ChangeType.TIRED;
			}
			else
			{
				return ChangeType.NEUTRAL;
			}		
		}
		else
		{
			if(pill.IsUpper())
			{
				return ChangeType.MAD;
			}
			if(pill.IsDowner())
			{
				return ChangeType.DEPRESSED;
			}
		}
		
		if(pill.IsSad())
		{
			return patient.IsDying ? ChangeType.DIE : ChangeType.START_DYING;
		}
		
		return ChangeType.DIE;

	}

	public override void	StartState()
	{
		base.StartState();

	}
}
