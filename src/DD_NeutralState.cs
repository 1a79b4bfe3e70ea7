/*
 * In the neutral state, pills do nothing and every preview is NEUTRAL. Entering the state notifies
 * the gameplay manager, stops dying, and arms the patient's sprite activator with
 * neutralDestructionTime.
 */
using UnityEngine;

public class DD_NeutralState : DD_PatientState {


	public DD_NeutralState()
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
		return StateType.NEUTRAL;
	}

	public override void CurStateUpdate()
	{

	}

	public override void PillEffect(DD_Pill pill)
	{
	}

	public override ChangeType PreviewChange(DD_Pill pill)
	{
		return ChangeType.NEUTRAL;
	}


	public override void	StartState()
	{
		base.StartState();
		// When entered through ChangeState, StateChangeEffect already holds the cause, either a
		// pill or FIVE_EFFECT.
		DD_GameplayManager.PatientNeutralized(patient, patient.StateChangeEffect);
		patient.StopDying();
		patient.spriteActivator.SetActivationTime(patient.neutralDestructionTime);
		patient.spriteActivator.enabled = true;

	}
}
