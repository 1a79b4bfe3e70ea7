/*
 * Handles pills in the simple hyper state by energy alone. A downer settles the patient at
 * NEUTRAL, and an upper pushes them to MAD. Entering the state stops dying, and ImproveState steps
 * to NEUTRAL before the base scale effect.
 */
using UnityEngine;

public class DD_HyperSimpleState : DD_PatientState {
	public DD_HyperSimpleState()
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
		return StateType.HYPER;
	}
	
	public override void PillEffect(DD_Pill pill)
	{
		// A cureAll pill counts as a downer first, so it neutralizes.
		if(pill.IsDowner())
		{
			ChangeState(StateType.NEUTRAL, DD_Patient.StateChange.PILL);
		}
		else if(pill.IsUpper())
		{
			ChangeState(StateType.MAD, DD_Patient.StateChange.PILL);
		}
	}
	
	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsDowner())
		{
			return ChangeType.NEUTRAL;
		}
		else if(pill.IsUpper())
		{
			return ChangeType.MAD;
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
