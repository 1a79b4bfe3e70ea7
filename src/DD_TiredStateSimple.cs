/*
 * Handles pills in the simple tired state by energy alone. An upper settles the patient at
 * NEUTRAL, and a downer sinks them to STONED. Entering the state stops dying, and ImproveState
 * steps to NEUTRAL before the base scale effect.
 */
using UnityEngine;

public class DD_TiredStateSimple : DD_PatientState {
	
	
	public DD_TiredStateSimple()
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
		// A cureAll pill counts as an upper first, so it neutralizes.
		if(pill.IsUpper())
		{
			ChangeState(StateType.NEUTRAL, DD_Patient.StateChange.PILL);
		}
		else if(pill.IsDowner())
		{
			ChangeState(StateType.STONED, DD_Patient.StateChange.PILL);
		}
	}
	
	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsUpper())
		{
			return ChangeType.NEUTRAL;
		}
		else if(pill.IsDowner())
		{
			return ChangeType.STONED;
		}
		
		return ChangeType.DIE;
	}
	
	public override void	StartState()
	{
		patient.StopDying();
		base.StartState();
	}

	public override void ImproveState()
	{
		ChangeState(StateType.NEUTRAL, DD_Patient.StateChange.FIVE_EFFECT);
		base.ImproveState();
	}

}
