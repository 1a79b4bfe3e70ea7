/*
 * Handles pills in the simple manic state by mood alone. A sad pill eases the patient to HAPPY,
 * and a purely happy pill starts dying. PreviewChange mirrors this, and ImproveState steps to
 * HAPPY before the base scale effect.
 */
using UnityEngine;

public class DD_ManicSimpleState : DD_PatientState {

	public DD_ManicSimpleState()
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
		// A cureAll pill counts as sad first, so it moves to HAPPY.
		if(pill.IsSad())
		{
			ChangeState(StateType.HAPPY, DD_Patient.StateChange.PILL);
		}
		else if(pill.IsHappy())
		{
			patient.StartDying();
		}
	}
	
	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsSad())
		{
			return ChangeType.HAPPY;
		}
		else if(pill.IsHappy())
		{
			return patient.IsDying ? ChangeType.DIE : ChangeType.START_DYING;
		}
		
		return ChangeType.DIE;
	}
	
	public override void	StartState()
	{
		base.StartState();
	}
	
	public override void ImproveState()
	{
		ChangeState(StateType.HAPPY, DD_Patient.StateChange.FIVE_EFFECT);
		base.ImproveState();
	}

}
