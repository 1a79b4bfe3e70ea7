/*
 * Handles pills in the full tired state, using both axes of a pill. An upper goes to SAD, HAPPY or
 * NEUTRAL by its mood. A pill that is not an upper goes to STONED or DEPRESSED by its mood.
 * PreviewChange mirrors each branch and adds START_DYING or DIE for a downer that leaves the state
 * unchanged.
 */
using UnityEngine;

public class DD_TiredState : DD_PatientState {

	public DD_TiredState()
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
		return StateType.TIRED;
	}

	public override void PillEffect(DD_Pill pill)
	{
		// Example: energyMod +1 with moodMod -1 goes to SAD. A cureAll pill is an upper that also
		// counts as sad, and sad is checked before happy, so it lands on SAD too.
		if(pill.IsUpper())
		{
			if(pill.IsSad())
			{
				ChangeState(StateType.SAD, DD_Patient.StateChange.PILL);
			}
			else if(pill.IsHappy())
			{
				ChangeState(StateType.HAPPY, DD_Patient.StateChange.PILL);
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
				ChangeState(StateType.STONED, DD_Patient.StateChange.PILL);
			}
			// Both ifs could only fire for a happy and sad pill, which needs cureAll. Such a pill
			// already took the upper branch.
			if(pill.IsSad())
			{
				ChangeState(StateType.DEPRESSED, DD_Patient.StateChange.PILL);
			}
		}

		// A downer that changed no state above starts the dying countdown.
		if(pill.IsDowner() && patient.curState == this)
		{
			patient.StartDying();
		}

	}

	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsUpper())
		{
			if(pill.IsSad())
			{
				return ChangeType.SAD;
			}
			else if(pill.IsHappy())
			{
				return ChangeType.HAPPY;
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
				return ChangeType.STONED;
			}
			if(pill.IsSad())
			{
				return ChangeType.DEPRESSED;
			}
		}
		
		if(pill.IsDowner())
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
