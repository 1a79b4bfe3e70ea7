using UnityEngine;
using System.Collections.Generic;

public class DD_GameModeBasic : DD_GameMode
{
#region Flatline_Variables
	
	private int flatlineScore;
	private float flatlineMulti;
	public int bonusPointsPerPatient;			// Bonus points per neutralized paitent when using bonus pill
	public int[] bonusPoints;
	private float flatlineMaxMulti;
	private float flatlinePointsPerPatient;
	private int flatlineStreakReward;
	public int multiStagePillWasted;
	private int flatlineMultiStageNeutralized;
	private int flatlineMultiStageKilled;
	private int flatlineMultiStageDecay;
	private float flatlineTime;
	private int flatlineStreak;
	private int flatlineStreakIndex;
	private bool flatlineGameOver;
	
	public int pointsPerPatient = 100;				// How many points per patient are earned
	public int bonusStreakMulti = 1;				// Bonus multiplier when using single-use streak bonus
	
	public int[] levelThreshold;					// Level completion score thresholds
	private int levelIncrement;						// Current increment between score levels
	public int levelIncrementIncrease = 2500;		// Added to the level threshold to determine the next score level
	public int afterMaxLevel;						// Level which the combo-break chance stops increasing ( -1 means never stop increase mod )
	public int extremeStatesLevelMod;				// Added to the extreme state spawn weights per level
	public float multiPerStage = 1.0f;				// How much to increase or decrease the multi by per stage change
	public float multiBaseDecay = 10.0f;			// Base time between stages
	public float multiDecayPerStage = 0.1f;			// How much to increase the time-per-stage by per Multi Stage
	public float multiStart = 1.0f;					// Start multi by this amount
	public float multiMinDecay = 3.0f;				// Minimum decay time allowed ( 3 secs = each stage lasts 3 seconds; 0 = to infinity!)
	public int multiStageNeutralized = 1;			// Multi stages gained per patient neutralized
	public int multiStageKilled = -1;				// Multi stages changed per patient killed
	public int multiStageDecay = -1;				// Multi stages changed per decay
	public float minDeathTime = 0.5f;				// Minimum possible time until a patient dies ( this number should really not go below 0.5 )
	public float patientDeathLevelMod = 0.0f;		// Change in patient death time per level ( + increase, - decrease )
	public float patientDeathTimeMod = 0.0f;		// Change in the time remaining per patient killed
	public float minMulti = 1.0f;					// Combo cannot break below this value
	public float maxMulti = 99.0f;					// Combo cannot go above this limit
	public float comboDelay = 2.0f;					// Time used to normalize the combo timer
	public float startDelay = 3.0f;					// Time before game unpaused at start of game
	public float endDelay = 3.0f;					// Time before the menus are closed and game paused at the end of game
	public float levelBonus = 1.0f;					// Time added to the timed game mode counter per level completion
	public float levelTimeBonus = 0;
	public float neutralizedFiveDelay = 0.25f;		// How long before Five Effect begins ( to synch sounds correctly )
	public bool allowPowerups = true;				// Are powerups allowed here?
	public bool allowPillPlus = true;				// Does this mode do the Pill Plus function?
	
	private float multi = 1.0f;						// The current Multi
	
	private int multiStage;							// The current Multi phase
	private int score;								// The current score
	
	// Patterns changing score and Multi based on patient flow
	private int curStreak = 0;						// Count the current streak for bonus points
	private int curStreakIndex = 1;					// Track how many times we've gotten streak bonus
	public int streakReward = 1000;					// Currency reward for making a streak
	public int streakInterval = 10;					// How many patients in a row before a streak happens
	public int maxStreakReward = 0;				// Max money from progressive combo/streak
	
	private int neutralizedThisFrame;
	private int neutralizedByPillsThisFrame;
	private int neutralizedLevelsThisFrame;
	private int killedThisFrame;
	private int startDyingThisFrame;
	private int stoppedDyingThisFrame;
	
	private float multiTimer;						// Timer for the multi wait time
	private float comboTimer;						// Timer for how long you have to make combos
	
	public float deathMod = 1.0f;					// Overall modifier for patient death time
	
	public int nextLevelGoal = 0;					// When the player is at this score, the level has gained a level
	public int curLevel = 0;						// 0 = level 1		1 = level 2		2 = level 3
	
	public float timeLimit;							// Time limit on the game
	
	private float gameTimer = 0;					// Time alloted for the current game
	public float GameTimer { get { return gameTimer; } }
	
	public int killLimit;							// This many patients must die in this game mode
	private int killCountdown = 0;					// Keep track of how many kills have gone by
	
	private float lastKillTimer = 0;
	public float lastKillDelay = 0.15f;
	private int killStreak = 0;
	
	private int lastSecondTicked;					// The last second on the timer we played a tick sound for
	private bool pillDispensed = false;				// Flip this flag if a pill was dispensed this frame
	
	private List<DD_Patient> curNeutralized;		// Holds the list of currently neutralized patients
	
	private bool firstPatientKilled = false;			// achievement tracker
	
#endregion Flatline_Variables
	
#region NeutralizedFive_Variables
	
	private float neutralizedFiveTimer = 0;			// the time until it is time to activate neutralizedFive effect
	private DD_PatientState neutralizedFiveState;	// the state of the neutralized patients to trigger NeutralizedFive
	
	public GameObject pointPopup;					// Pattern for the work point popup
	public GameObject pillPlusPopup;				// Prefab for the pill plus notifier
	public bool superPillPlus;						// Should the pill plus be in super mode all the time?
	
#endregion NeutralizedFive_Variables
	
	void Awake()
	{
		curNeutralized = new List<DD_Patient>();
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		// Handle the times and gameovers
		// Prestart
		if( DD_GameplayManager.State == DD_GameplayManager.GameState.PREGAME )
		{
			gameTimer -= Time.deltaTime;
			
			if( gameTimer <= 0 )
				DD_GameplayManager.StartGame();
		}
		
		// Wrapping the current round
		else if( DD_GameplayManager.State == DD_GameplayManager.GameState.WRAPUP )
		{
			gameTimer -= Time.deltaTime;
			
			if( gameTimer <= 0 )
				DD_GameplayManager.EndGame();
		}
		
		// Current playing
		else if( DD_GameplayManager.State == DD_GameplayManager.GameState.PLAYING )
		{
			// count down the Neutralized5 timer
			if( neutralizedFiveTimer > 0 )
			{
				neutralizedFiveTimer -= Time.deltaTime;
				
				if( neutralizedFiveTimer <= 0 )
					NeutralizedFiveEffect( neutralizedFiveState );
			}
			
			if( neutralizedThisFrame > 0 )
			{
				int curScoreGain = 0;
				int flatlineScoreGain = 0;
				
				// We should still earn points in the points-based games if we keep our streak going ( same as BodyCount game )
				if( neutralizedByPillsThisFrame > 0 )
				{
					if( !flatlineGameOver )
					{
						// Pill gain uses the flatline multi and per-patient rate copied in
						// PrepareGame. bonusPoints is indexed by the count minus one, so it must
						// have at least as many entries as patients one pill can cure; 5 cured
						// with flatlinePointsPerPatient 100, bonusPoints[4] 500 and flatlineMulti
						// 2 gives (500 + 500) * 2 = 2000.
						flatlineScoreGain = Mathf.RoundToInt( ( flatlinePointsPerPatient * neutralizedByPillsThisFrame + bonusPoints[ neutralizedByPillsThisFrame - 1 ] ) * flatlineMulti );
						flatlineStreak += neutralizedByPillsThisFrame;
						
						// The streak bonus fires once per interval crossed, growing by one reward
						// each time: with streakInterval 10 the first bonus comes at 10, the
						// second at 20 for twice the reward.
						if( flatlineStreak >= ( flatlineStreakIndex * streakInterval ) )
						{
							flatlineScoreGain += flatlineStreakIndex * flatlineStreakReward;
							flatlineStreakIndex++;
						}
					}
					
					// add the score from this pill use based on the current multi
					curScoreGain = Mathf.RoundToInt( ( ( pointsPerPatient + bonusPointsPerPatient ) * neutralizedByPillsThisFrame + bonusPoints[ neutralizedByPillsThisFrame - 1 ] ) * multi );
				
					// add to the current streak number
					curStreak += neutralizedByPillsThisFrame;
					if( curStreak >= DD_Achievements.instance.streakValue )
					{
						GoogleGamesManager.UnlockAchievement( DD_Achievements.instance.streak );
					}
				
					// check for streak bonus
					if( curStreak >= ( curStreakIndex * streakInterval ) )
					{
						AudioManager.PlayOneShot( DD_SoundBank.PatientStreak );
						
						// Determine score of streak bonus
						int streakScore = curStreakIndex * streakReward * bonusStreakMulti;
						// Zero means no cap; otherwise the progressive streak bonus is held to
						// maxStreakReward.
						if( maxStreakReward != 0 )
							streakScore = Mathf.Clamp( streakScore, 0, maxStreakReward );
						
						curScoreGain += streakScore;
						DD_UI.ShowStreakPopup( curStreakIndex * streakInterval, streakScore );
						
						curStreakIndex++;
					}
				}
				
				// Change the Score based on patient neutralize
				ChangeScore( curScoreGain );
				
				flatlineScore += flatlineScoreGain;
				
				// Change the Multi based on patient neutralize
				ChangeMulti( neutralizedThisFrame * multiStageNeutralized );

				// The flatline multi is only capped at the top here; its floor is applied in
				// PatientKilled.
				flatlineMulti += neutralizedThisFrame * flatlineMultiStageNeutralized * multiPerStage;
				if( flatlineMulti > flatlineMaxMulti )
					flatlineMulti = flatlineMaxMulti;
				
				// play neutralized sound
				if( neutralizedByPillsThisFrame > 0 )
				{
					AudioManager.PlayOneShot( DD_SoundBank.PatientNeutralized );
				
					// No pill plus
					if( ( neutralizedByPillsThisFrame < 5 ) || !allowPillPlus )
					{
						// display score near pill
						if( DD_GameplayManager.DispenseCell != null )
							DisplayPointPopup( curScoreGain, DD_GameplayManager.DispenseCell.transform );
					}
					
					// Pill Plus!
					else
					{
						// DispenseCell is not null-checked on this path, unlike the branch above.
						DisplayPillPlusPopup( curScoreGain, DD_GameplayManager.DispenseCell.transform, neutralizedFiveState );
					}
				}
				
				// reset this frame counter
				neutralizedThisFrame = 0;
				// Counters are cleared only after all scoring and popups for the frame have read
				// them.
				neutralizedByPillsThisFrame = 0;
				neutralizedLevelsThisFrame = 0;
			}
			// If no paits were neutralized and a pill was dispensed, it was wasted
			else if( pillDispensed )
			{
				// Only counts as wasted when nothing was neutralized this frame; the flag is
				// cleared every frame so one dispense is judged once.
				ChangeMulti( multiStagePillWasted );
			}
			
			pillDispensed = false;
			
			// Any killed patients
			if( killedThisFrame > 0 )
			{
				// play kill sound
				AudioManager.PlayOneShotPitch( DD_SoundBank.PatientDeath, true, 1.0f + 0.1f * ( killStreak - 1 ) );
				
				// reset this frame counter
				killedThisFrame = 0;
			}
			
			// Check for the killStreak decay and popup
			if( lastKillTimer > 0 )
			{
				// Kills within lastKillDelay of each other keep the streak going; the popup shows
				// once the gap runs out.
				lastKillTimer -= Time.deltaTime;
				
				if( lastKillTimer <= 0 )
				{
					if( killStreak > 0 )
						DD_UI.ShowPatientsKilled( killStreak );
					
					killStreak = 0;
				}
			}
			
			// Any patients who have started dying, play sound
			if( startDyingThisFrame > 0 )
			{
				AudioManager.PlayOneShot( DD_SoundBank.PatientStartDeath );
				
				// reset this frame counter
				startDyingThisFrame = 0;
			}
			
			// Any patients who have stopped dying play sound
			if( stoppedDyingThisFrame > 0 )
			{
				// play stop dying sound
				AudioManager.PlayOneShot( DD_SoundBank.PatientStopDying );
				
				// reset this frames counter
				stoppedDyingThisFrame = 0;
			}
			
			// Manage the multi decay
			if( multiStage >= 0 )
			{
				// if there are any Multi stages, figure out
				// when we're going to decay
				float multiStageDecayTimer = 1.0f + multiDecayPerStage * ( multiStage - 1 );
				
				if( multiMinDecay > 0 )
				if( multiStageDecayTimer > multiBaseDecay / multiMinDecay )
					multiStageDecayTimer = multiBaseDecay / multiMinDecay;
			}

			// Check for game over conditions
			switch(modeType)
			{
				// Timed Game Mode
				case ModeType.TIMED:
				{
					// Update the time
					gameTimer -= Time.deltaTime;
				
					// Play a blip sound for each of the last few seconds
					if( gameTimer <= 10 && lastSecondTicked != Mathf.CeilToInt( gameTimer ) )
					{
						DD_UI.TimeScale();
						lastSecondTicked = Mathf.CeilToInt( gameTimer );
					
						if( gameTimer > 0 )
							AudioManager.PlayOneShot( DD_SoundBank.TimeWarning );
					}
				
					// Once more than flatlineTime has elapsed, flatline scoring stops while the
					// normal score keeps running.
					if( gameTimer < (timeLimit - flatlineTime) )
						flatlineGameOver = true;
				
					// show the time
					if( gameTimer < 0 )
						gameTimer = 0;
				
					DD_UI.UpdateTime( gameTimer );
	
					// determine if game over
					if( gameTimer <= 0 )
					{
						DD_GameplayManager.WrapupGame();
					}
					break;
				}
			}
		}
	}
	
	public override void PrepareGame() 
	{
		// Flatline values are snapshotted before tools and boosts run, so their effects on the
		// live fields do not reach the flatline score.
		flatlineMulti = multi;
		flatlineMaxMulti = maxMulti;
		flatlineTime = timeLimit;
		flatlineScore = 0;
		flatlinePointsPerPatient = pointsPerPatient;
		flatlineStreakReward = streakReward;
		flatlineMultiStageNeutralized = multiStageNeutralized;
		flatlineMultiStageKilled = multiStageKilled;
		flatlineMultiStageDecay = multiStageDecay;
		flatlineStreakBuffer = streakBuffer;
		
		// if a tool was just used, check to see if it is in the dispenser
		DD_Inventory.GetCurToolFromStats() ;
		
		// Tools and boosts may change this mode's public fields, so they are applied before those
		// fields are read below.
		if( allowPowerups )
		{
			// cause a tool to apply any special rules it has
			if( DD_Inventory.CurTool )
				DD_Inventory.CurTool.ApplyEffect();
		
			// apply any Used boost effects
			for( int i = 0; i < DD_Inventory.BoostList.Count; i++ )
			{
				// A boost is applied and consumed only if it was last used and at least one is
				// still owned.
				if( DD_Stats.LastUsedBoost( DD_Inventory.BoostList[i].id ) && DD_Stats.AmountOwned( DD_Inventory.BoostList[i].id ) > 0 )
				{
					DD_Inventory.BoostList[i].ApplyEffect();
					DD_Stats.ItemUsed( DD_Inventory.BoostList[i].id );
				}
			}
		}
		
		// check for pay day
		if( DD_Stats.CoinMulti > 0 )
			coinMulti *= 2.0f;
		
		DD_UI.SetToolSprite();
		
		// apply the correct death modifiers
		// and spawn patients based on the playfield
		// configuration
		for( int i = 0; i < DD_GameplayManager.Playfield.Cells.Length; i++ )
		{
			// spawn in the designated spawn points
			if( DD_GameplayManager.Playfield.Cells[i].spawner == true )
			{
				DD_Patient p = DD_GameplayManager.SpawnPatient( DD_GameplayManager.Playfield.Cells[i] );
				p.deathDestructionTime *= deathMod;
				// Blinking starts two seconds before the patient's destruction time.
				p.blink.initialDelay = p.deathDestructionTime - 2.0f;
			}
		}
		
		// Reset after powerups so the multi always starts at multiStart, while the flatline multi
		// kept the earlier value.
		multi = multiStart;
		
		score = 0;
		DD_UI.SetScore( score );
		DD_UI.SetMulti( multi );
		DD_UI.UpdateMultiFill( 0.0f, 0 );
		
		// During PREGAME the game timer counts down the start delay; StartGame then replaces it
		// with timeLimit.
		gameTimer = startDelay;
		
		killCountdown = killLimit;
		
		if( modeType != ModeType.TIMED )
			DD_UI.DisableTime();
		else
			DD_UI.UpdateTime( timeLimit );
		
		if( modeType != ModeType.BODYCOUNT )
			DD_UI.DisableBodycount();
		else
			DD_UI.UpdateBodycount( killCountdown );
		
		if( levelThreshold.Length > 0 )
		{
			nextLevelGoal = levelThreshold[0];
			// The gap to the following level is the first threshold plus levelIncrementIncrease:
			// with levelThreshold[0] 5000 and increase 2500 the goals run 5000, 12500, 22500.
			levelIncrement = nextLevelGoal + levelIncrementIncrease;
		}
		
		DD_UI.ShowWrapup( false );
	}
	
	public override void StartGame()
	{
		// initialize next pill
		GeneratePill();
		// Called twice so both the current and next pill slots are filled.
		GeneratePill();
		
		gameTimer = timeLimit;
		
		DD_UI.ShowStartup( false );
		
		// display the first level popup
		if( levelThreshold.Length > 0 )
			DD_UI.ShowLevelPopup( 1, false );
	}
		
	public override void WrapupGame()
	{
		// In WRAPUP the timer is reused to count the end delay before EndGame.
		gameTimer = endDelay;
		
		AudioManager.PlayOneShot( DD_SoundBank.TimesUp );
	}
	
	public override void EndGame() 
	{
		// Collect money
		DD_Stats.CollectCoins( GetCoins() , true);
		
		// check achievements
		DD_Achievements.EndGameCheckAchievements();
	}
	
	public override void PillDispensed()
	{
		pillDispensed = true;
	}
	
	// create the next pill
	public override DD_Pill GeneratePill()
	{
		GameObject g = DD_GameplayManager.RandomPill.GetRandomObject();
		DD_Pill p = g.GetComponentInChildren<DD_Pill>();
		
		if( DD_GameplayManager.UsePillA )
		{
			// Fields are copied one by one from the next-pill display into whichever current slot
			// is active, then refilled from the random prefab.
			DD_GameplayManager.CurPill.sprite.spriteName = DD_GameplayManager.NextPill.sprite.spriteName;
			DD_GameplayManager.CurPill.pillType = DD_GameplayManager.NextPill.pillType;
			DD_GameplayManager.CurPill.energyMod = DD_GameplayManager.NextPill.energyMod;
			DD_GameplayManager.CurPill.moodMod = DD_GameplayManager.NextPill.moodMod;
			DD_GameplayManager.CurPill.contactEffect = DD_GameplayManager.NextPill.contactEffect;
			DD_GameplayManager.CurPill.cureAll = DD_GameplayManager.NextPill.cureAll;
		}
		else
		{
			DD_GameplayManager.CurPillB.sprite.spriteName = DD_GameplayManager.NextPill.sprite.spriteName;
			DD_GameplayManager.CurPillB.pillType = DD_GameplayManager.NextPill.pillType;
			DD_GameplayManager.CurPillB.energyMod = DD_GameplayManager.NextPill.energyMod;
			DD_GameplayManager.CurPillB.moodMod = DD_GameplayManager.NextPill.moodMod;
			DD_GameplayManager.CurPillB.contactEffect = DD_GameplayManager.NextPill.contactEffect;
			DD_GameplayManager.CurPillB.cureAll = DD_GameplayManager.NextPill.cureAll;
		}

		DD_GameplayManager.NextPill.sprite.spriteName = p.sprite.spriteName;
		DD_GameplayManager.NextPill.pillType = p.pillType;
		DD_GameplayManager.NextPill.energyMod = p.energyMod;
		DD_GameplayManager.NextPill.moodMod = p.moodMod;
		DD_GameplayManager.NextPill.contactEffect = p.contactEffect;
		DD_GameplayManager.NextPill.cureAll = p.cureAll;
		
		return p.GetComponent<DD_Pill>();
	}
	
	public override void PatientNeutralized( DD_Patient p, DD_Patient.StateChange s )
	{
		// Kept until EndCombo or a kill clears it.
		curNeutralized.Add( p );
		
		neutralizedThisFrame++;
		flatlineKilledCounter = 0;
		// Any neutralize resets both kill counters, so kill streaks must be uninterrupted to break
		// scoring streaks.
		patientsKilledCounter = 0;			// A BodyCount streak breaker too
				
		switch( s )
		{
			case DD_Patient.StateChange.PILL:
				neutralizedByPillsThisFrame++;
				break;
			
			// When neutralized by a five effect, the multi bonus does not apply
			case DD_Patient.StateChange.FIVE_EFFECT:
				
				// Scored straight away with the live multi and without bonusPoints, and does not
				// add to neutralizedByPillsThisFrame, so no streak progress comes from it.
				int newScore = Mathf.RoundToInt( (pointsPerPatient + bonusPointsPerPatient) * multi );
				int flatlineScoreGain = 0;
				
				// We should still earn points in the points-based games if we keep our streak going ( same as BodyCount game )
				if( !flatlineGameOver )
					flatlineScoreGain = Mathf.RoundToInt( flatlinePointsPerPatient * flatlineMulti );
				
				// Flatline Score add
				flatlineScore += flatlineScoreGain;
				
				// Current Score Add
				ChangeScore( newScore );
				
				// display score near state-changed patient
				DisplayPointPopup( newScore , p.cell.transform );
				break;
		}
	}
	
	public override float GetComboTimeNorm()
	{
		return comboTimer / comboDelay;
	}
	
	public override float GetDeathDestructionTime()
	{
		// Each level adds patientDeathLevelMod before deathMod is applied, and the result never
		// drops below minDeathTime.
		return Mathf.Max( ( deathDestructionTime + curLevel * patientDeathLevelMod )  * deathMod, minDeathTime );
	}
	
	public void EndCombo()
	{
		if( curNeutralized.Count == 0 )
			return;
		
		comboTimer = 0;
		
		// tell the patients that they can no longer ignore death
		for( int i = 0; i < curNeutralized.Count; i++ )
		{
			curNeutralized[i].Neutralized();
		}
		
		// add the score for the neutralized patients
		int newScore = (int)( curNeutralized.Count * pointsPerPatient * multi );
		score += newScore;
		DD_UI.SetScore( score );
		
		// clear out the previous list of patients neutralized
		curNeutralized.Clear();
		
		// Play the combo sound
		AudioManager.PlayOneShot( DD_SoundBank.EndCombo );
	}
	
	public override void PatientKilled( DD_Patient p )
	{
		killedThisFrame++;
		killStreak++;
		patientsKilledCounter++;				// To buffer transitioning between killing and neutralizing
		flatlineKilledCounter++;
			
		// Streaks survive up to streakBuffer kills in a row; the next kill resets them to the
		// first interval.
		if( patientsKilledCounter > streakBuffer )
		{
			curStreak = 0;
			curStreakIndex = 1;
		}
		
		if( flatlineKilledCounter > flatlineStreakBuffer )
		{
			flatlineStreak = 0;
			flatlineStreakIndex = 1;
		}
			
		// add to the death multiplier
		lastKillTimer = lastKillDelay;
		
		ChangeMulti( multiStageKilled );
		
		flatlineMulti += flatlineMultiStageKilled * multiPerStage;
		// The flatline multi shares minMulti as its floor with the live multi.
		if( flatlineMulti < minMulti )
			flatlineMulti = minMulti;
		
		curNeutralized.Clear();
		
		// change the time remaining per patient killed
		ChangeTime( patientDeathTimeMod );
		// Only counts down when a kill limit was set; a zero limit leaves the count at zero and
		// never triggers wrapup here.
		if( killCountdown > 0 )
		{
			killCountdown--;
			DD_UI.UpdateBodycount( killCountdown );
			
			if( killCountdown <= 0 )
				DD_GameplayManager.WrapupGame();

		}
		
		// achievement tracker
		if( !firstPatientKilled )
		{
			firstPatientKilled = true;
			GoogleGamesManager.UnlockAchievement( DD_Achievements.instance.firstDeath );
		}
	}
	
	/* trigger the five funcion */
	public override void NeutralizedFive( DD_Cell cell, DD_PatientState state )
	{
		if( !allowPillPlus )
			return;
		
		// start the timer to activate the five effect
		neutralizedFiveTimer = neutralizedFiveDelay;
		
		// save the state for eventual NeutralizedFive generation
		neutralizedFiveState = state;
	}
	
	// generate the PillPlus cells
	private void NeutralizedFiveEffect( DD_PatientState state )
	{
		AudioManager.PlayOneShot( DD_SoundBank.NeutralizeFive );
		DD_GameplayManager.PillPlus();
		
		// Each of the four neighbor slots gets its direction index; missing neighbors at the grid
		// edge are skipped.
		for( int i = 0; i < 4; i++ )
		{
			// spawn another state-changed pill in this direction
			DD_Cell c = DD_GameplayManager.DispenseCell.neighborCells[i];
			if( c != null )
				c.PillPlusEffect( i, superPillPlus );
		}
	}
	
	public override void PatientStartDying( DD_Patient p )
	{
		startDyingThisFrame++;
	}
	
	public override void PatientStopDying( DD_Patient p )
	{
		stoppedDyingThisFrame++;
	}
	
	public override DD_Patient SpawnPatient( DD_Cell c )
	{
		// move a random patient from the reservoir to this spot
		GameObject g = Factory.Instantiate( DD_GameplayManager.RandomPatient.GetRandomObject() );
		DD_Patient r = g.GetComponent<DD_Patient>();
		
		// set a random state
		r.SetState( DD_GameplayManager.RandomState.GetRandomObject().GetComponent<DD_PatientState>() );
		
		// initialize it in the spot
		r.SetCellImmediate( c );
		
		return r;
	}
	
	// displays the score at point above point
	public void DisplayPointPopup( int points, Transform trans )
	{
		GameObject popup = Factory.Instantiate
		(
			pointPopup, 
			trans.position,
			Quaternion.identity
		);
		
		UILabel label = popup.GetComponentInChildren<UILabel>();
		
		Color c = label.color;
		// Alpha is forced to full so a reused prefab always starts visible.
		c.a = 1.0f;
		label.color = c;
		
		label.text = "+" + points.ToString();
	}
	
	private void DisplayPillPlusPopup( int points, Transform trans, DD_PatientState state )
	{
		GameObject popup = Factory.Instantiate
		(
			pillPlusPopup, 
			trans.position,
			Quaternion.identity
		);
		
		UILabel label = popup.GetComponentInChildren<UILabel>();
		
		label.text = "Pill Plus!\n+" + points.ToString();
		
		UISprite[] sprites = popup.GetComponentsInChildren<UISprite>();
		
		for( int i = 0; i < sprites.Length; i++ )
		{
			sprites[i].color = state.stateColor;
		}
	}

	// change the multi
	public void ChangeMulti( int change )
	{
		multi += change * multiPerStage;
		
		if( multi > maxMulti )
			multi = maxMulti;
		
		else if( multi < minMulti )
			multi = minMulti;
		
		DD_UI.SetMulti( multi );
	}
	
	// change the score and score multiplier
	public void ChangeScore( int change )
	{
		score += change;
		DD_UI.SetScore( score );
		
		// check for level score advance
		if( levelThreshold.Length > 0 )
		if( score >= nextLevelGoal )
		{
			curLevel++;
			
			if( curLevel == DD_Achievements.instance.endlessLevelValue )
			{
				GoogleGamesManager.UnlockAchievement( DD_Achievements.instance.endlessLevel );
			}
			
			DD_UI.ShowLevelPopup( curLevel + 1, modeType == ModeType.TIMED );
			
			nextLevelGoal += levelIncrement;
			levelIncrement += levelIncrementIncrease;
			
			// increase the chance of combo-breaker spawns
			{
				// Weight slots 2 and 3 of the state table grow by extremeStatesLevelMod each
				// level, and totals are recalculated afterwards.
				DD_GameplayManager.RandomState.weights[2] += extremeStatesLevelMod;
				DD_GameplayManager.RandomState.weights[3] += extremeStatesLevelMod;
				DD_GameplayManager.RandomState.CalcWeightModTotal( false );
			}
			ChangeTime( levelTimeBonus );
		}
	}
	
	// change the time remaining by this amount
	public void ChangeTime( float change )
	{
		gameTimer += change;
	}
	
	public override int GetScore()
	{
		return score;
	}
	
	public override int GetFlatlineScore()
	{
		return flatlineScore;
	}
	
	public override int GetCoins() 
	{
		// One coin per 2500 points plus 10, kept between 1 and 750, then times the truncated coin
		// multiplier; 50000 points gives 10 + 20 = 30, doubled to 60 on pay day.
		return ( Mathf.Clamp( 10 + Mathf.RoundToInt( score / 2500.0f ), 1, 750 ) ) * (int)( coinMulti ) ;
	}
}
