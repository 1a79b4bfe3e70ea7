using UnityEngine;

/// <summary>
/// Patient state with low mood and high energy; only a happy downer cures it in one pill.
/// </summary>
public class DD_MadState : DD_PatientState {

	public DD_MadState()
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
		return StateType.MAD;
	}

	public override void PillEffect(DD_Pill pill)
	{
		// Both effects must hold together; either alone just moves one axis.
		if(pill.IsDowner() && pill.IsHappy())
		{
			ChangeState(StateType.NEUTRAL, DD_Patient.StateChange.PILL);
		}
		else
		{
			if(pill.IsDowner())
			{
				ChangeState(StateType.SAD, DD_Patient.StateChange.PILL);
				// Moving one step toward neutral cancels any countdown in progress.
				patient.StopDying();
			}
			if(pill.IsHappy())
			{
				ChangeState(StateType.HYPER, DD_Patient.StateChange.PILL);
				patient.StopDying();
			}
		}
		
		
		// Only a pill that changed no state above starts dying, so a sad downer just moves to SAD.
		if((pill.IsUpper() || pill.IsSad()) && patient.curState == this)
		{
			patient.StartDying();
		}

		
	}

	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsDowner() && pill.IsHappy())
		{
			return ChangeType.NEUTRAL;
		}
		else
		{
			if(pill.IsDowner())
			{
				return ChangeType.SAD;
			}
			if(pill.IsHappy())
			{
				return ChangeType.HYPER;
			}
		}
		
		
		if(pill.IsUpper() || pill.IsSad())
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
