/*
 * Handles pills in the simple mad state by energy alone. A downer calms the patient to HYPER, and
 * an upper starts dying. PreviewChange mirrors this, and ImproveState steps to HYPER before the
 * base scale effect.
 */
using UnityEngine;

public class DD_MadSimpleState : DD_PatientState {
	
	public DD_MadSimpleState()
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
		// A cureAll pill counts as a downer first, so it moves to HYPER.
		if(pill.IsDowner())
		{
			ChangeState(StateType.HYPER, DD_Patient.StateChange.PILL);
		}
		else if(pill.IsUpper())
		{
			patient.StartDying();
		}
	}
	
	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsDowner())
		{
			return ChangeType.HYPER;
		}
		else if(pill.IsUpper())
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
		ChangeState(StateType.HYPER, DD_Patient.StateChange.FIVE_EFFECT);
		base.ImproveState();
	}

}
