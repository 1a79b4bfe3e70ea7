/*
 * Abstract Unity component that concrete game modes extend: it holds the mode and game type, a
 * leaderboard ID, random sources for patients, pills and states, a patient prefab, and streak and
 * kill counters for subclasses to use. It declares the game lifecycle and the patient and pill
 * event hooks that every mode must implement. Score, coin and combo getters return zero and
 * SpawnPatient returns null unless a mode overrides them.
 */
using UnityEngine;

public abstract class DD_GameMode : MonoBehaviour
{
	public enum ModeType
	{
		TIMED,
		BODYCOUNT
	}
	
	public enum GameType
	{
		STANDARD,	
		BODYCOUNT,
		SIMPLE,
		STANDARD_FLATLINE,
		BODYCOUNT_FLATLINE,
		EXPERIMENTAL,
		SURVIVAL,
		SURVIVAL_FLATLINE,
		HARDCORE,
		MAX
	}
	
	public ModeType modeType;
	public GameType gameType;
	public string leaderboardID;
	
	public RandomObject randomPatient;
	public RandomObject randomPill;
	public RandomObject randomState;
	public RandomObject randomPillAlt;
	public RandomObject randomStateAlt;
	
	public GameObject patientPrefab;	
	public float deathDestructionTime = 5.0f;
	/// <summary>
	/// Virtual so a mode can compute its own delay; the base returns the field, 5.0 unless changed.
	/// </summary>
	public virtual float GetDeathDestructionTime ()
	{
		return this.deathDestructionTime;
	}
	
	public int streakBuffer = 0;
	protected int flatlineStreakBuffer = 0;
	
	protected int patientsKilledCounter = 0;
	protected int flatlineKilledCounter = 0;
	
	public bool deathChain = true;
	public float coinMulti = 1;
	
	public bool needsPass = false;
	
	/// <summary>
	/// Abstract, so each concrete mode builds its own pill.
	/// </summary>
	public abstract DD_Pill GeneratePill ();

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	/// <summary>
	/// The base does nothing here; only overriding modes react to this event.
	/// </summary>
	public virtual void NeutralizedFive (DD_Cell cell, DD_PatientState state)
	{
	}
	
	public abstract void PrepareGame ();
	public abstract void StartGame ();
	public abstract void WrapupGame ();
	public abstract void EndGame ();
	
	public abstract void PatientNeutralized (DD_Patient p, DD_Patient.StateChange s);
	public abstract void PatientKilled (DD_Patient p);
	public abstract void PatientStartDying (DD_Patient p);
	public abstract void PatientStopDying (DD_Patient p);
	public abstract void PillDispensed ();
	
	public virtual float GetComboTimeNorm ()
	{
		return 0;
	}
	
	public virtual int GetScore ()
	{
		return 0;
	}
	
	public virtual int GetFlatlineScore ()
	{
		return 0;
	}
	
	public virtual int GetCoins ()
	{
		return 0;
	}
	
	public virtual DD_Patient SpawnPatient (DD_Cell c)
	{
		return null;
	}
}
