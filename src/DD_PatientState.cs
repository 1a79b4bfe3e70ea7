/*
 * Base for all patient mood states. Subclasses map a pill to a transition in PillEffect and
 * predict it in PreviewChange. StartState copies this state's sprite name, energy, mood and mood
 * scale onto the shared patient, and shows the hint when hints are on. ChangeState plays the
 * current state's enter clip only for pill-caused changes, records the cause, hides this state's
 * hint and asks the patient to switch to the new state.
 */
using UnityEngine;

public abstract class DD_PatientState : MonoBehaviour {

	/// <summary>
	/// ChangeType repeats the StateType values and adds START_DYING and DIE, so a preview can show
	/// a fatal outcome.
	/// </summary>
	public enum ChangeType
	{
		NEUTRAL,
		MAD,
		HYPER,
		MANIC,
		SAD,
		HAPPY,
		DEPRESSED,
		TIRED,
		STONED,
		START_DYING,
		DIE
	};

	public enum StateType
	{
		NEUTRAL,
		MAD,
		HYPER,
		MANIC,
		SAD,
		HAPPY,
		DEPRESSED,
		TIRED,
		STONED
	};

	public float startingEnergy;
	public float startingMood;
	public Color stateColor;
	public Color borderColor;
	public string spriteName;
	public AudioClip enterStateClip;
	public string color;
	public Vector3 moodScale = Vector3.one;
	public GameObject hintObject;

	public DD_Patient patient;

	public abstract void PillEffect(DD_Pill pill);
	public abstract ChangeType PreviewChange(DD_Pill pill);
	public abstract StateType GetStateType();

	protected DD_PatientState()
	{
	}

	void Awake()
	{
		if(hintObject)
		{
			hintObject.SetActive(false);
		}

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public virtual void	EndState()
	{
		if(hintObject)
		{
			hintObject.SetActive(false);
		}

	}
	
	public virtual void	CurStateUpdate()
	{

	}

	public virtual void	StartState()
	{
		patient.sprite.spriteName = spriteName;
		patient.energy = startingEnergy;
		patient.mood = startingMood;
		patient.ScaleMood(moodScale);

		if(patient.HintOn && hintObject)
		{
			hintObject.SetActive(true);
		}

	}

	public virtual void	ChangeState(StateType newState, DD_Patient.StateChange s = DD_Patient.StateChange.PILL)
	{
		if(s == DD_Patient.StateChange.PILL && patient.curState.enterStateClip)
		{
			AudioManager.PlayOneShot(patient.curState.enterStateClip, false);
		}
		patient.StateChangeEffect = s;
		EndState();
		patient.SetState(newState);
	}

	public virtual void ImproveState()
	{
		patient.scaleTo.Activate();
	}
}
