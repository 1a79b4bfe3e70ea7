using UnityEngine;

/// <summary>
/// Patient state with high mood and high energy; a sad downer cures it directly.
/// </summary>
public class DD_ManicState : DD_PatientState {

	public DD_ManicState()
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
		return StateType.MANIC;
	}

	public override void PillEffect(DD_Pill pill)
	{
		if(pill.IsDowner() && pill.IsSad())
		{
			ChangeState(StateType.NEUTRAL, DD_Patient.StateChange.PILL);
		}
		else
		{
			// A single-axis correction moves one step inward and stops any countdown.
			if(pill.IsDowner())
			{
				ChangeState(StateType.HAPPY, DD_Patient.StateChange.PILL);
				patient.StopDying();
			}
			if(pill.IsSad())
			{
				ChangeState(StateType.HYPER, DD_Patient.StateChange.PILL);
				patient.StopDying();
			}
		}
		
		// Only a pill that changed no state above starts dying, so a happy downer just moves to
		// HAPPY, as the preview shows.
		if((pill.IsUpper() || pill.IsHappy()) && patient.curState == this)
		{
			patient.StartDying();
		}
		
	}

	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsDowner() && pill.IsSad())
		{
			return ChangeType.NEUTRAL;
		}
		else
		{
			if(pill.IsDowner())
			{
				return ChangeType.HAPPY;
			}
			if(pill.IsSad())
			{
				return ChangeType.HYPER;
			}
		}
		
		if(pill.IsUpper() || pill.IsHappy())
		{
			// When already dying, this falls through to DIE.
			if(pill.IsUpper() || pill.IsHappy())
			{
				if(!patient.IsDying)
				{
					return ChangeType.START_DYING;
				}
			}
		}

		return ChangeType.DIE;
		
	}

	public override void	StartState()
	{
		base.StartState();
	}
}
