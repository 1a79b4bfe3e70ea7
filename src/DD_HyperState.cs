/*
 * Handles pills in the full hyper state, using both axes of a pill. A downer lands on HAPPY, SAD
 * or NEUTRAL by its mood. A pill that is not a downer goes to MANIC or MAD by its mood.
 * PreviewChange mirrors each branch and adds START_DYING or DIE for an upper that leaves the state
 * unchanged.
 */
using UnityEngine;

public class DD_HyperState : DD_PatientState {

	public DD_HyperState()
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
		return StateType.HYPER;
	}

	public override void PillEffect(DD_Pill pill)
	{
		// Example: energyMod -1 with moodMod +1 is a happy downer and goes to HAPPY. A cureAll
		// pill also counts as a happy downer and lands there too.
		if(pill.IsDowner())
		{
			if(pill.IsHappy())
			{
				ChangeState(StateType.HAPPY, DD_Patient.StateChange.PILL);
			}
			else if(pill.IsSad())
			{
				ChangeState(StateType.SAD, DD_Patient.StateChange.PILL);
			}
			else
			{
				ChangeState(StateType.NEUTRAL, DD_Patient.StateChange.PILL);
			}		
		}
		else
		{
			if(pill.IsHappy())
			{
				ChangeState(StateType.MANIC, DD_Patient.StateChange.PILL);
			}
			// Both ifs could only fire for a pill that is happy and sad, which needs cureAll. Such
			// a pill already took the downer branch.
			if(pill.IsSad())
			{
				ChangeState(StateType.MAD, DD_Patient.StateChange.PILL);
			}
		}
		
		// An upper that changed no state above starts the dying countdown.
		if(pill.IsUpper() && patient.curState == this)
		{
			patient.StartDying();
		}
		
	}

	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsDowner())
		{
			if(pill.IsHappy())
			{
				return ChangeType.HAPPY;
			}
			else if(pill.IsSad())
			{
				return ChangeType.SAD;
			}
			else
			{
				return ChangeType.NEUTRAL;
			}		
		}
		else
		{
			if(pill.IsHappy())
			{
				return ChangeType.MANIC;
			}
			if(pill.IsSad())
			{
				return ChangeType.MAD;
			}
		}
		
		if(pill.IsUpper())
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
