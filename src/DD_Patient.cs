/*
 * Controls one patient on the cell grid: it tracks the DD_Cell it occupies, falls down its column
 * when the space below empties, and hands pills to its current DD_PatientState. LateUpdate moves a
 * falling patient by curSpeed each frame and lands it through StopFall, while trigger callbacks
 * keep its cell and speed current. Fall and FallImmediate pass a fall to the patient above, and
 * OnFactoryDestroy starts one for the column. Dying runs a countdown on spriteActivator that
 * scales spin and shake, and SpriteDeactivated ends the patient through Die or Neutralized, with
 * each step reported to DD_GameplayManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class DD_Patient : MonoBehaviour
{
	public enum StateChange
	{
		PILL,
		FIVE_EFFECT
	}

	public DD_PatientState curState;
	public float patientOffset = 0.12f;
	public UISprite sprite;
	public Billboard billboard;
	public DD_Cell cell;
	public GameObject explosionPrefab;
	public GameObject ghostPrefab;
	public UIFilledSprite neutralFill;
	public float energy;
	public float mood;
	public float neutralDestructionTime = 1.0f;
	public float deathDestructionTime = 5.0f;    
    public float startRotateTime = 0.4f;
    public float endRotateTime = 0.1f;

    public float startRotate = 8.0f;
    public float endRotate = 24.0f;

    public float startShake = 2.0f;
	public float endShake = 8.0f;

    public float startShakeTime = 0.5f;
	public float endShakeTime = 0.2f;

     
	public DD_PatientState[] states;
	public RandomSpin spin;
	public Shake shake;
	public ShineEffect shine;
	public TweenScaleTo scaleTo;
	public TweenScaleTo moodScale;
	public TimedFactoryDestruction destructor;
	public SpriteColorBlink blink;
	public TimedActivation spriteActivator;
    public GameObject neutralizedEffect;

	public bool isFalling = false;
	bool isDying = false;
	public float fallDelay = 0.25f;
	/// <summary>
	/// Delay left before a started fall moves; Update lowers it by the frame time.
	/// </summary>
	float fallTimer = 0;
	float movementTimer = 0;
	public float minMovementInterval = 5.0f;
	public float maxMovementInterval = 8.0f;

	/// <summary>
	/// Negative so that FallStep's Translate moves the patient down; curSpeed returns to this value
	/// when a fall starts or ends.
	/// </summary>
	public float fallSpeed = -1.0f;
	public float fallAccel = 0.0f;
	float curSpeed;

	StateChange stateChangeEffect;
 	bool stopFallQ = false;
	bool dieQ = false;

	public bool hintOn = false;
	public bool HintOn
	{
		get
		{
			return hintOn;
		}
	}

	public StateChange StateChangeEffect
	{
		get
		{
			return stateChangeEffect;
		}
		set
		{
			stateChangeEffect = value;
		}
	}

	int level = 0;
	int maxLevel = 0;
	UILabel levelLabel;

	List<DD_Patient> upperPatients;

	public bool CurrentlyFalling()
	{
		return isFalling && fallTimer <= 0;
	}

	/// <summary>
	/// Also true when the delay runs out within this frame, so LateUpdate does not land a patient
	/// on one about to drop.
	/// </summary>
	public bool WillBeFalling()
	{
		return isFalling && fallTimer <= Time.deltaTime;
	}

	public int Level
	{
		get
		{
			return level;
		}
	}

	public bool IsDying
	{
		get
		{
			return isDying;
		}
	}


	// Initialization
	void Awake()
	{ 
		// References left empty are looked up on this object or its children, taking the first
		// match.
		if(destructor == null)
		{
			destructor = GetComponent<TimedFactoryDestruction>();
		}

		if(spin == null)
		{
			spin = GetComponentInChildren<RandomSpin>();
		}

		if(sprite == null)
		{
			sprite = GetComponentInChildren<UISprite>();
		}

		if(billboard == null)
		{
			billboard = GetComponentInChildren<Billboard>();
		}

		if(levelLabel == null)
		{
			levelLabel = GetComponentInChildren<UILabel>();
		}

		if(scaleTo == null)
		{
			scaleTo = GetComponentInChildren<TweenScaleTo>();
		}

		if(shake == null)
		{
			shake = GetComponentInChildren<Shake>();
		}

		if(shine == null)
		{
			shine = GetComponentInChildren<ShineEffect>();
		}

		if(blink == null)
		{
			blink = GetComponentInChildren<SpriteColorBlink>();
		}

		isFalling = false;
		curSpeed = fallSpeed;
	}

	void Start()
	{
		destructor.enabled = false;
		spriteActivator.enabled = false;
	}

	void Update()
	{
		if(fallTimer > 0)
		{
			fallTimer -= Time.deltaTime;
		}

		curState.CurStateUpdate();
	}

	void LateUpdate()
	{
		if(DD_GameplayManager.State == DD_GameplayManager.GameState.POSTGAME)
		{
			return;
		}
		bool wasFalling = isFalling;
		float fallDistance = 0.0f;

		if(isFalling)
		{
			fallDistance = curSpeed * Time.deltaTime;

			if(cell)
			{
				// Reached or would pass the cell's height this frame: at curSpeed -1 and a 0.02 s
				// frame the step is 0.02, so a patient 0.015 above its cell is checked for
				// landing.
				if(transform.position.y - cell.transform.position.y <= Mathf.Abs(fallDistance))
				{
					DD_Cell below = null;

					if(cell)
					{
						below = cell.neighborCells[(int)SquareNode.Adjacency.DOWN];
					}

					// Lands when there is no active cell below, or when the patient below is
					// present, active and not falling this frame.
					if(below == null || !below.gameObject.activeSelf)
					{
						StopFall();
					}
					else if(CurrentlyFalling())
					{
						DD_Patient patientBelow = below.patient;

						if(patientBelow && !patientBelow.WillBeFalling() && patientBelow.gameObject.activeSelf)
						{
							StopFall();
						}
					}
				}
			}
		}

		// A patient at rest drops at once if the cell below is active and holds no active patient.
		if(!isFalling)
		{
			bool fellEarly = false;
			DD_Cell  cellBelow = cell.neighborCells[(int)SquareNode.Adjacency.DOWN];
			if(cell != null && cellBelow != null)
			{
				if(cellBelow.gameObject.activeSelf && (cellBelow.patient == null || !cellBelow.patient.gameObject.activeSelf))
				{
					Debug.Log(name + " stopped falling early");
					FallImmediate();
					fellEarly = true;
				}
			}

			// A fall that just ended is reported during play unless the patient sits in a spawner
			// cell, and any slower speed taken from another patient is reset.
			if(wasFalling && !fellEarly)
			{
				if(DD_GameplayManager.State == DD_GameplayManager.GameState.PLAYING)
				{
					if(!cell.spawner)
					{
						DD_GameplayManager.PatientFallStop();
					}
				}

				curSpeed = fallSpeed;
			}
		}


		// A patient that began falling in this frame moves nothing yet, since fallDistance was
		// only computed if it was already falling.
		if(isFalling && fallTimer <= 0)
		{
			FallStep(fallDistance);
		}

		if(isDying)
		{
			// t is 0 while the timer is 5 or more and 1 at 0; at 2.5 t is 0.5, giving a spin angle
			// of 16 with the defaults 8 and 24.
			float t = 1.0f - Mathf.Clamp01(spriteActivator.Timer/5.0f);

            spin.minSpinDuration = spin.maxSpinDuration = Mathf.Lerp(startRotateTime, endRotateTime, t);
			spin.minSpin.z = spin.maxSpin.z = Mathf.Lerp(startRotate, endRotate, t);
			shake.maxShakeBounds.y = Mathf.Lerp(startShake, endShake, t);
			shake.minShakeBounds.y = -shake.maxShakeBounds.y;
			shake.shakeIntervalTime = Mathf.Lerp(startShakeTime, endShakeTime, t);
		}
	}
	
	void OnTriggerStay(Collider other)    
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("Cell"))
		{
			DD_Cell cell = other.GetComponent<DD_Cell>();

			// Any overlapping cell below the patient becomes its cell, so the reference follows it
			// down during a fall.
			if(cell.transform.position.y < transform.position.y ) 
			{				
				SetCell(cell);
			}

			return;
		}

		if(other.gameObject.layer == LayerMask.NameToLayer("Patient") && isFalling)
		{
			DD_Patient pat = other.GetComponent<DD_Patient>();

			// Only the upper of two touching patients reacts: it slows to the lower one's speed if
			// that is slower, or lands if the lower one is at rest.
			if(transform.position.y < pat.transform.position.y)
			{
				return;
			}

			if(pat.isFalling)
			{
				float otherSpeed = pat.curSpeed;

				if(Mathf.Abs(otherSpeed) < Mathf.Abs(curSpeed))
				{
					curSpeed = otherSpeed;
				}
			}
			else
			{
				StopFall();
			}
		}
	}
    	 
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("Cell"))
		{
			if(isFalling)
			{
				DD_Cell cell = other.GetComponent<DD_Cell>();

				// Entering a cell held by an active patient at rest lands this patient at its
				// current cell instead of taking the occupied one.
				if(cell && cell.patient &&  cell.patient.gameObject.activeSelf && !cell.patient.isFalling)
				{
					StopFall();
				}
				else
				{
					SetCell(cell);
				}
			}	
		}

		if(other.gameObject.layer == LayerMask.NameToLayer("Patient") && isFalling)
		{
			Debug.Break();
			DD_Patient pat = other.GetComponent<DD_Patient>();

			if(transform.position.y < pat.transform.position.y)
			{
				return;
			}

			if(pat.isFalling)
			{
				float otherSpeed = pat.curSpeed;

				// Takes on the slower speed of the patient below, as in OnTriggerStay.
				if(Mathf.Abs(otherSpeed) < Mathf.Abs(curSpeed))
				{
					curSpeed = otherSpeed;
				}
			}
			else
			{
				StopFall();
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("Cell"))
		{
			DD_Cell targetCell = other.GetComponent<DD_Cell>();

			// Only clears a cell that still names this patient, so a cell another patient has
			// taken is not wiped.
			if(targetCell.patient == this)
			{
				targetCell.ClearCell();
			}
		}
	}

	void OnEnable()
	{
		// Resets fall, dying effects, fill and level on each enable, so a re-enabled patient
		// starts at rest and healthy.
		isFalling = false;
		isDying = false;

		destructor.enabled = false;
		spriteActivator.enabled = false;

		spin.Deactivate();
		shake.Deactivate();

		neutralFill.fillAmount = 0;
		
		movementTimer = Random.Range(minMovementInterval, maxMovementInterval);

		blink.Deactivate();

		SetLevel(0);
		spriteActivator.gameObject.SetActive(true);
	}

	// Public methods (use these to promote interop between levels)
	public void UpdateState()
	{
		curState.StartState();
	}

	public void TakePill(DD_Pill pill)
	{
		// Patients still in a spawner cell ignore pills; ContactHigh follows the same steps.
		if(cell.spawner)
		{
			return;
		}
		
		curState.PillEffect(pill);

	 	scaleTo.Activate();
	}

	public void ContactHigh(DD_Pill pill)
	{
		if(cell.spawner)
		{
			return;
		}

		curState.PillEffect(pill);
		
		scaleTo.Activate();
	}

	public void SetCellImmediate(DD_Cell c)
	{
		// Warns and pauses the editor when another active patient at rest holds the cell, but
		// assigns it anyway; unlike SetCell this also snaps the position.
		if(c.patient != null && c.patient != this && c.patient.gameObject.activeSelf && !c.patient.isFalling)
		{
			Debug.LogWarning("Patient " + name + " assigned to Cell " + c.name + " that already has a patient.");
			Debug.Break();
		}

		cell = c;
		c.patient = this;

		transform.position = cell.transform.position;

		cell.state = SquareNode.NodeState.FILLED;
		
		billboard.enabled = sprite.enabled;
	}


	public void SetCell(DD_Cell c)
	{
		if(cell == c)
		{
			return;
		}

		if(c.patient != null && c.patient != this && c.patient.gameObject.activeSelf && !c.patient.isFalling)
		{
			Debug.LogWarning("Patient " + name + " assigned to Cell " + c.name + " that already has a patient.");
		}

		// The previous cell is cleared only if it still points to this patient.
		if(cell != null && cell.patient == this)
		{
			cell.ClearCell();
		}

		cell = c;
		c.patient = this;

		cell.state = SquareNode.NodeState.FILLED;
		
		billboard.enabled = sprite.enabled;
	}

	public void SetState(DD_PatientState.StateType s)
	{
		// The type is cast to an index into states, so that array must follow StateType order;
		// asking for the current type again does not restart it.
		if(curState == null || curState.GetStateType() != s)
		{
			curState = states[(int)s];

			UpdateState();
		}
	}

	public void SetState(DD_PatientState s)
	{
		SetState(s.GetStateType());
	}

	public void Fall()
	{
		// Returning here stops the upward chain at a patient already falling.
		if(isFalling) return;

		enabled = true;
		isFalling = true;
		if(DD_GameplayManager.State == DD_GameplayManager.GameState.PLAYING)
		{
			// The delay only applies while playing; otherwise fallTimer keeps its value.
			fallTimer = fallDelay;
		}

		upperPatients = new List<DD_Patient>();

		// Tell the patient above to prepare to fall
		DD_Cell upperCell = cell.neighborCells[(int)SquareNode.Adjacency.UP];

		if(upperCell != null && upperCell.patient != null)
		{
		 	upperCell.patient.Fall();
		}

		// The collider is on only while falling, so triggers track cells and patients; StopFall
		// turns it off.
		collider.enabled = true;

		curSpeed = fallSpeed;
	}

	public void FallImmediate()
	{
		enabled = true;
		isFalling = true;
		fallTimer = 0;

		DD_Cell upperCell = cell.neighborCells[(int)SquareNode.Adjacency.UP];

		// Passes the fall only to an active patient at rest that truly sits in the cell above and
		// is not this one, which keeps the recursion from looping.
		if(upperCell != null
			&& upperCell.patient != null
			&& upperCell.patient.gameObject.activeSelf
			&& upperCell == upperCell.patient.cell
			&& upperCell.patient != this 
			&& !upperCell.patient.isFalling)
		{
		 	upperCell.patient.FallImmediate();
		}

		collider.enabled = true;
	}

	public void FallStep()
	{
		FallStep(curSpeed * Time.deltaTime);
	}

	void FallStep(float distance)
	{
		Vector3 delta = new Vector3(0, distance, 0);
		transform.Translate(delta);
	}

	public void StopFall()
	{
		isFalling = false;
		// Landing snaps the patient onto the cell it last took and marks it FILLED.
		SetCellImmediate(cell);
		collider.enabled = false;
		stopFallQ = false;
	}

	void EmergencyStop()
	{
		if(cell)
		{
			if(transform.position.y - cell.transform.position.y <= Mathf.Abs(curSpeed*Time.deltaTime))
			{
				StopFall();
			}
		}

		if(cell)
		{
			DD_Cell upperCell = cell.neighborCells[(int)SquareNode.Adjacency.UP];
			if(upperCell && !upperCell.spawner && upperCell.patient)
			{
				upperCell.patient.EmergencyStop();
			}
		}
	}

	public void StartDying()
	{
		// Starts the countdown only once; a later call, or one with the activator inactive, sets
		// the timer to 0 instead.
		if(!isDying && spriteActivator.gameObject.activeSelf)
		{
			// The length comes from the game mode, and the visuals are set at once to match what
			// LateUpdate computes.
			spriteActivator.SetActivationTime(DD_GameplayManager.Mode.GetDeathDestructionTime());
			spriteActivator.enabled = true;

			float t = 1.0f - Mathf.Clamp01(spriteActivator.Timer/5.0f);

			spin.minSpinDuration = spin.maxSpinDuration = Mathf.Lerp(startRotateTime, endRotateTime, t);
			spin.minSpin.z = spin.maxSpin.z = Mathf.Lerp(startRotate, endRotate, t);
			shake.maxShakeBounds.y = Mathf.Lerp(startShake, endShake, t);
			shake.minShakeBounds.y = -shake.maxShakeBounds.y;
			shake.shakeIntervalTime = Mathf.Lerp(startShakeTime, endShakeTime, t);

			isDying = true;
			spin.Activate();
			shake.shakeIntervalTime = startShakeTime;
			shake.Activate();

			DD_GameplayManager.PatientStartDying(this);

			Color curColor = shine.sprite.color;
			
			shine.sprite.color = new Color(0.09803922f, 0.09803922f, 0.09803922f, curColor.a);

			// The blink starts 2 seconds before the end: a 5 second timer waits 3 seconds, and a
			// timer under 2 blinks at once.
			blink.initialDelay = Mathf.Max(0, spriteActivator.Timer-2.0f);
			blink.Activate();

			shine.Activate();
		}
		else
		{
			spriteActivator.Timer = 0;
		}
	}

	public void StopDying()
	{
		// Only undoes a running countdown, restoring the light shine colour and reporting the
		// recovery.
		if(isDying && spriteActivator.gameObject.activeSelf)
		{
			spin.Deactivate();
			shake.Deactivate();
			spriteActivator.enabled = false;
			isDying = false;

			DD_GameplayManager.PatientStopDying(this);

			blink.Deactivate();
			
			Color curColor = shine.sprite.color;
			shine.sprite.color = new Color(0.9607843f, 0.9607843f, 0.9607843f, curColor.a);

			shine.Activate();
		}
	}

	public void OnFactoryDestroy()
	{
		if(cell == null)
		{
			Debug.Log("Patient is being destroyed without having a cell! This is a problem!");
		}

		// outside the playfield, check to see if it's time to spawn another patient
		
		DD_Cell nextcell = cell.neighborCells[(int)SquareNode.Adjacency.UP];
		// Walks up the column to the first empty, ready spawner cell and asks for one spawn there.
		while(nextcell != null)
		{
			if( nextcell.spawner && nextcell.patient == null && nextcell.SpawnReady)
			{
				DD_GameplayManager.SpawnPatient(nextcell);
				break;
			}

			nextcell = nextcell.neighborCells[(int)SquareNode.Adjacency.UP];
		}

		// See if there is a patient above that needs to fall down.
		nextcell = cell.neighborCells[(int)SquareNode.Adjacency.UP];
		// Then the nearest patient above falls, and Fall carries the fall on up the column.
		while(nextcell != null)
		{
			DD_Patient patient = nextcell.patient;

			if(patient != null)
			{
				patient.Fall();
				
				break;
			}

			nextcell = nextcell.neighborCells[(int)SquareNode.Adjacency.UP];	
		}
	

		cell.ClearCell();

		DD_GameplayManager.PatientDestroyed(this);
	
	}

	public void Die()
	{
		DD_GameplayManager.PatientKilled(this);

		// Die
		GameObject explosion = Factory.Instantiate(explosionPrefab, transform.position, Quaternion.identity);

		UISprite effectSprite = explosion.GetComponentInChildren<UISprite>();
		// The explosion sprite name is "Explosion" followed by the state's colour name.
		effectSprite.spriteName = "Explosion" + curState.color.ToString();

		Color temp = effectSprite.color;
		temp.a = 1.0f;
		effectSprite.color = temp;

		GameObject ghost = Factory.Instantiate(ghostPrefab, transform.position, Quaternion.identity);

		effectSprite = ghost.GetComponentInChildren<UISprite>();
		temp = curState.stateColor;
		temp.a = 0.8f;
		effectSprite.color = temp;

		ghost.audio.volume = AudioManager.SfxVolume;
	}

	public void ScaleMood(Vector3 scale)
	{
	}

	public void Neutralized()
	{
        Factory.Instantiate(neutralizedEffect, transform.position, Quaternion.identity);

        // The pop sound plays only while the manager's PatientNeutralizedDestroyed count is 0.
        if(DD_GameplayManager.PatientNeutralizedDestroyed == 0)
        {
        	AudioManager.PlayOneShot(DD_SoundBank.PatientPop, false);
        }
        
		DD_GameplayManager.RemovePatient(this);
	}

	void OnDrawGizmosSelected()
	{
		if(cell != null)	
		{
			Gizmos.DrawWireCube(cell.transform.position, new Vector3(1.0f,1.0f,1.0f));
		}	
	}

	public void SetLevel(int l)
	{
		if(levelLabel == null)
		{
			levelLabel = GetComponentInChildren<UILabel>();
		}

		// Clamped to 0 through maxLevel; the label is hidden at level 0.
		level = Mathf.Clamp(l, 0, maxLevel);

		levelLabel.text = level.ToString();

		levelLabel.enabled = level != 0;
	}

	public void SetHintMode(bool on)
	{
		if(curState && curState.hintObject)
		{
			curState.hintObject.SetActive(on);
		}

		hintOn = on;
	}

	public void PillPlusCrossEffect(int direction)
	{
		// Improves this patient, then passes the effect to the next patient in the same direction,
		// for example along a whole row, stopping at the grid edge, a spawner cell or a cell
		// without an enabled patient.
		curState.ImproveState();

		DD_Cell adjCell = cell.neighborCells[direction];
		
		if(adjCell != null)
		{
			if(adjCell.spawner)return;

			if(adjCell.patient && adjCell.patient.enabled)
			{
				adjCell.patient.PillPlusCrossEffect(direction);
			}
		}
	}

	public void PillPlusCrossEffect(SquareNode.Adjacency direction)
	{
		PillPlusCrossEffect((int)direction);
	}

	void SpriteDeactivated()
	{
		// A dying patient explodes and any other is neutralized; either way the destructor is
		// switched on.
		if(isDying)
		{
			Die();
		}
		else
		{
			Neutralized();       	
		}
		
		destructor.enabled = true;
	}
}
