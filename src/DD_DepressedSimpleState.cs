/*
 * Handles pills in the simple depressed state by mood alone. A happy pill lifts the patient to
 * SAD, and a purely sad pill starts the dying countdown. PreviewChange reports the same outcome
 * without applying it, and ImproveState steps up to SAD and then runs the base scale effect.
 */
using UnityEngine;

public class DD_DepressedSimpleState : DD_PatientState {

	public DD_DepressedSimpleState()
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
		return StateType.DEPRESSED;
	}
	
	public override void PillEffect(DD_Pill pill)
	{
		// A cureAll pill is both happy and sad, so this check runs first and moves it to SAD.
		if(pill.IsHappy())
		{
			ChangeState(StateType.SAD, DD_Patient.StateChange.PILL);
		}
		else if(pill.IsSad())
		{
			patient.StartDying();
		}
	}
	
	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsHappy())
		{
			return ChangeType.SAD;
		}
		else if(pill.IsSad())
		{
			// A sad pill is previewed as DIE once the patient is already dying.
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
		ChangeState(StateType.SAD, DD_Patient.StateChange.FIVE_EFFECT);
		base.ImproveState();
	}

}
