/*
 * Handles pills in the simple sad state by mood alone. A happy pill settles the patient at
 * NEUTRAL, and a sad pill sinks them to DEPRESSED. Entering the state stops dying, and
 * ImproveState steps to NEUTRAL before the base scale effect.
 */
using UnityEngine;

public class DD_SadSimpleState : DD_PatientState {
	
	public DD_SadSimpleState()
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
		// A cureAll pill counts as happy first, so it neutralizes.
		if(pill.IsHappy())
		{
			ChangeState(StateType.NEUTRAL, DD_Patient.StateChange.PILL);
		}
		else if(pill.IsSad())
		{
			ChangeState(StateType.DEPRESSED, DD_Patient.StateChange.PILL);
		}
	}
	
	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsHappy())
		{
			return ChangeType.NEUTRAL;
		}
		else if(pill.IsSad())
		{
			return ChangeType.DEPRESSED;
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
