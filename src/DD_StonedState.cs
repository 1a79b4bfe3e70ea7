using UnityEngine;

/// <summary>
/// Patient state with high mood and low energy; a sad upper cures it directly.
/// </summary>
public class DD_StonedState : DD_PatientState {

	public DD_StonedState()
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
		return StateType.STONED;
	}

	public override void PillEffect(DD_Pill pill)
	{
		if(pill.IsUpper() && pill.IsSad())
		{
			ChangeState(StateType.NEUTRAL, DD_Patient.StateChange.PILL);
		}
		else
		{
			// A single-axis correction moves one step inward and cancels any countdown.
			if(pill.IsUpper())
			{
				ChangeState(StateType.HAPPY, DD_Patient.StateChange.PILL);
				patient.StopDying();
			}
			if(pill.IsSad())
			{
				ChangeState(StateType.TIRED, DD_Patient.StateChange.PILL);
				patient.StopDying();
			}
		}
		
		// Only a pill that changed no state above starts dying, so a happy upper just moves to
		// HAPPY.
		if((pill.IsDowner() || pill.IsHappy()) && patient.curState == this)
		{
			patient.StartDying();
		}

	}

	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsUpper() && pill.IsSad())
		{
			return ChangeType.NEUTRAL;
		}
		else
		{
			if(pill.IsUpper())
			{
				return ChangeType.HAPPY;
			}
			if(pill.IsSad())
			{
				return ChangeType.TIRED;
			}
		}
		
		if(pill.IsDowner() || pill.IsHappy())
		{
			// When already dying, this falls through to DIE.
			if(!patient.IsDying)
			{
				return ChangeType.START_DYING;
			}
		}

		return ChangeType.DIE;
		
	}

	public override void	StartState()
	{
		base.StartState();
	}
}
