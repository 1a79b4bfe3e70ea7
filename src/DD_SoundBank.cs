/*
 * Holds audio clips assigned in the Unity inspector and exposes them through static properties, so
 * other code can fetch a clip without a reference to this component. The first instance to wake
 * registers itself in a static field, and every static getter reads its clip from that registered
 * instance.
 */
using UnityEngine;

public class DD_SoundBank : MonoBehaviour {
	public AudioClip	optionConfirmed;
	public AudioClip	menuCycle;
	public AudioClip	patientDeath;
	public AudioClip	patientNeutralized;
	public AudioClip	endCombo;
	public AudioClip	multiDown;
	public AudioClip	timesUp;
	public AudioClip	timeWarning;
	public AudioClip	start;
	public AudioClip	patientStartDeath;
	public AudioClip	patientStopDying;
	public AudioClip	cantDoThat;
	public AudioClip	patientDrop;
	public AudioClip	patientPop;
	public AudioClip	neutralizeFive;
	public AudioClip	patientStreak;
	public AudioClip	levelUp;

	/// <summary>
	/// Music tracks sit beside the effect clips and are read through the same kind of getter.
	/// </summary>
	public AudioClip	titleMusic;
	public AudioClip	gameplayMusic;

	/// <summary>
	/// Set only in Awake; the getters dereference it, so reading any of them before an instance has
	/// woken throws a NullReferenceException.
	/// </summary>
	public static DD_SoundBank instance;

	static public AudioClip OptionConfirmed { get{ return instance.optionConfirmed; } }
	static public AudioClip MenuCycle { get{ return instance.menuCycle; } }
	static public AudioClip PatientDeath { get{ return instance.patientDeath; } }
	static public AudioClip PatientNeutralized { get{ return instance.patientNeutralized; } }
	static public AudioClip TitleMusic { get{ return instance.titleMusic; } }
	static public AudioClip GameplayMusic { get{ return instance.gameplayMusic; } }
	static public AudioClip EndCombo { get{ return instance.endCombo; } }
	static public AudioClip MultiDown { get{ return instance.multiDown; } }
	static public AudioClip TimesUp { get{ return instance.timesUp; } }
	/// <summary>
	/// Reads the field named start, not a field matching the property name.
	/// </summary>
	static public AudioClip StartSound { get{ return instance.start; } }
	static public AudioClip PatientStartDeath { get{ return instance.patientStartDeath; } }
	static public AudioClip PatientStopDying { get{ return instance.patientStopDying; } }
	static public AudioClip CantDoThat { get{ return instance.cantDoThat; } }
	static public AudioClip PatientDrop { get{ return instance.patientDrop; } }
	static public AudioClip PatientPop { get{ return instance.patientPop; } }
	static public AudioClip NeutralizeFive { get{ return instance.neutralizeFive; } }
	static public AudioClip PatientStreak { get{ return instance.patientStreak; } }
	static public AudioClip TimeWarning { get{ return instance.timeWarning; } }
	static public AudioClip LevelUp { get{ return instance.levelUp; } }

	void Awake () {
		// Later instances leave the registration untouched and are not destroyed.
		if ( instance == null ) {
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
