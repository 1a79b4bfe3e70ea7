using UnityEngine;

/// <summary>
/// Patient state reached by raising mood; a sad pill that also shifts energy moves sideways instead
/// of curing.
/// </summary>
public class DD_HappyState : DD_PatientState {


	public DD_HappyState()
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
		return StateType.HAPPY;
	}

	/// <summary>
	/// Applies a pill's transition; a happy pill that moves the patient nowhere starts the dying
	/// countdown.
	/// </summary>
	public override void PillEffect(DD_Pill pill)
	{
		if(pill.IsSad())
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
				// Only a pill with negative mood and zero energy change brings this state to
				// neutral.
				ChangeState(StateType.NEUTRAL, DD_Patient.StateChange.PILL);
			}		
		}
		else
		{
			if(pill.IsUpper())
			{
				ChangeState(StateType.MANIC, DD_Patient.StateChange.PILL);
			}
			if(pill.IsDowner())
			{
				ChangeState(StateType.STONED, DD_Patient.StateChange.PILL);
			}
		}

		// Only when no transition above ran, so a happy upper just becomes MANIC.
		if(pill.IsHappy() && patient.curState == this)
		{
			patient.StartDying();
		}
		
	}

	/// <summary>
	/// Must mirror PillEffect branch for branch so the preview never disagrees with what the pill
	/// does.
	/// </summary>
	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsSad())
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
				return ChangeType.MANIC;
			}
			if(pill.IsDowner())
			{
				return ChangeType.STONED;
			}
		}
		
		if(pill.IsHappy())
		{
			// A second wrong pill while already dying is shown as death.
			return patient.IsDying ? ChangeType.DIE : ChangeType.START_DYING;
		}
		
		return ChangeType.DIE;
	}

	public override void	StartState()
	{
		// Entering HAPPY clears any dying countdown carried over from the previous state.
		patient.StopDying();
		base.StartState();

	}
}
