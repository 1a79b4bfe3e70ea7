/*
 * Handles pills in the simple happy state by mood alone. A sad pill settles the patient at
 * NEUTRAL, and a happy pill pushes them to MANIC. Entering the state stops any dying countdown,
 * and ImproveState steps down to NEUTRAL before the base scale effect.
 */
using UnityEngine;

public class DD_HappySimpleState : DD_PatientState {

	public DD_HappySimpleState()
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
	
	public override void PillEffect(DD_Pill pill)
	{
		// A cureAll pill is both sad and happy. The sad check comes first, so it neutralizes.
		if(pill.IsSad())
		{
			ChangeState(StateType.NEUTRAL, DD_Patient.StateChange.PILL);
		}
		else if(pill.IsHappy())
		{
			ChangeState(StateType.MANIC, DD_Patient.StateChange.PILL);
		}
	}
	
	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsSad())
		{
			return ChangeType.NEUTRAL;
		}
		else if(pill.IsHappy())
		{
			return ChangeType.MANIC;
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
