/*
 * Handles pills in the simple stoned state by energy alone. An upper lifts the patient to TIRED,
 * and a purely downer pill starts dying. PreviewChange mirrors this, and ImproveState steps to
 * TIRED before the base scale effect.
 */
using UnityEngine;

public class DD_StonedSimpleState : DD_PatientState {
	
	public DD_StonedSimpleState()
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
		return StateType.STONED;
	}
	
	public override void PillEffect(DD_Pill pill)
	{
		// A cureAll pill counts as an upper first, so it moves to TIRED.
		if(pill.IsUpper())
		{
			ChangeState(StateType.TIRED, DD_Patient.StateChange.PILL);
		}
		else if(pill.IsDowner())
		{
			patient.StartDying();
		}
	}
	
	public override ChangeType PreviewChange(DD_Pill pill)
	{
		if(pill.IsUpper())
		{
			return ChangeType.TIRED;
		}
		else if(pill.IsDowner())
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
		ChangeState(StateType.TIRED, DD_Patient.StateChange.FIVE_EFFECT);
		base.ImproveState();
	}

}
