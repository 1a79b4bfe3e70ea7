/*
 * Runs one gameplay session. Awake picks the game mode and patient set from the transfer and
 * settings tables, and Update counts down a one-second loading phase. During the pregame the music
 * fades in, and the session then moves through PLAYING, WRAPUP and POSTGAME as StartGame,
 * WrapupGame and EndGame are called. Static members forward to the single instance, so patients,
 * cells and the mode can report doses, spawns, deaths and neutralizations here. The manager passes
 * each report on to the active mode and keeps session counters, which are merged into the
 * persistent stats at wrap-up. Pausing saves the current state and restores it on resume.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DD_GameplayManager : MonoBehaviour
{
    public DD_Playfield playfield;

    public DD_GameMode mode;
    public DD_GameMode[] modes;

    /// <summary>
    /// Two current pills sit side by side. The conveyor selection decides which one DispensePill
    /// and CurrentlyUsedPill hand out: index 0 gives curPill, any other index gives curPillB.
    /// </summary>
    public DD_Pill curPill, curPillB, nextPill;
    public ObjectConveyor pillConveyor;

    private bool usePillA = true;

    /// <summary>
    /// Copied from the mode in Awake, using either the default or the alternate pill and state
    /// sources depending on the chosen patient set.
    /// </summary>
    public RandomObject randomPatient, randomPill, randomState;

    /// <summary>
    /// The cell that was dosed most recently. DispensePill sets it before telling the mode, and it
    /// is the start point of the pill effect drawn to each neighbour.
    /// </summary>
    private DD_Cell dispenseCell;

    private List<DD_Patient> patientList;
    /// <summary>
    /// Patients that have started dying and have not yet been stopped, neutralized or killed. Order
    /// matters: after a kill, the entry at index 0 is the one given the death-chain delay.
    /// </summary>
    private List<DD_Patient> dyingPatients, destroyedPatients;

    public float deathTimeSequenceDelay = 0.2f;

    private bool hintMode;

    /// <summary>
    /// These per-frame counters are reset to zero at the start of each PLAYING Update. This one
    /// counts destroyed patients that were not dying at the time.
    /// </summary>
    private int patientNeutralizedDestroyed;
    private bool boostsUsed;
    private int patientsDestroyedThisFrame;

    public DD_EndGameUI endGameUI;

    private bool paused;

    public float startingMusicVolume = 0.2f;
    public float lerpDuration = 1f;

    private int sadPatientsSpawned;
    private int happyPatientsSpawned;
    private int manicPatientsSpawned;
    private int depressedPatientSpawned;

    public Factory factory;

    /// <summary>
    /// The normal flow is LOADING, then PREGAME (EndLoading), PLAYING (StartGame), WRAPUP and
    /// POSTGAME. PAUSED can replace any of these, and the replaced state is kept in backupState.
    /// </summary>
    public enum GameState
    {
        LOADING, PREGAME, PLAYING, PAUSED, WRAPUP, POSTGAME
    }

    private GameState state, backupState;

    /// <summary>
    /// Dispense cooldown. DispensePill refuses while this is above zero and resets it to pillDelay.
    /// It only counts down in PLAYING frames, and scaled time stops while paused.
    /// </summary>
    private float pillTimer;
    public float pillDelay = 0.25f;
    public DD_FallingPillEffect fallingPills;

    /// <summary>
    /// The first manager to run Awake claims this slot, and every static member reads through it.
    /// </summary>
    public static DD_GameplayManager instance;
    public DD_ClickPreview clickPreview;
    private bool doubleClick;

    public ObjectCache patientCache;

    /// <summary>
    /// Session totals, added to DD_Stats and checked against achievement thresholds in WrapupGame.
    /// </summary>
    private int patientsNeutralized, patientsKilled, pillPluses, pillsDispensed;
    /// <summary>
    /// Number of patients that stopped falling this frame, so the drop sound plays once per frame
    /// however many land.
    /// </summary>
    private int patientFallStop;
    /// <summary>
    /// loadTimer holds the seconds left in the loading phase. statTimer adds up play time only
    /// during PLAYING frames, and becomes the game-time stats at wrap-up.
    /// </summary>
    private float loadTimer, statTimer;

    public static DD_Playfield Playfield
    {
        get { return instance.playfield; }
        set { instance.playfield = value; }
    }

    public static DD_GameMode Mode
    {
        get { return instance.mode; }
    }
    public static DD_Pill CurPill
    {
        get { return instance.curPill; }
        set { instance.curPill = value; }
    }
    public static DD_Pill CurPillB
    {
        get { return instance.curPillB; }
        set { instance.curPillB = value; }
    }
    public static bool UsePillA
    {
        get { return instance.pillConveyor.CurSelected == 0; }
    }
    public static DD_Pill NextPill
    {
        get { return instance.nextPill; }
        set { instance.nextPill = value; }
    }
    public static ObjectConveyor PillConveyor
    {
        get { return instance.pillConveyor; }
    }
    public static RandomObject RandomPatient
    {
        get { return instance.randomPatient; }
        set { instance.randomPatient = value; }
    }
    public static RandomObject RandomPill
    {
        get { return instance.randomPill; }
        set { instance.randomPill = value; }
    }
    public static RandomObject RandomState
    {
        get { return instance.randomState; }
        set { instance.randomState = value; }
    }

    public static DD_Cell DispenseCell
    {
        get { return instance.dispenseCell; }
        set { instance.dispenseCell = value; }
    }
    public static List<DD_Patient> PatientList
    {
        get { return instance.patientList; }
    }
    public static List<DD_Patient> DyingPatients
    {
        get { return instance.dyingPatients; }
    }
    public static List<DD_Patient> DestroyedPatients
    {
        get { return instance.destroyedPatients; }
    }

    public static bool BoostsUsed
    {
        get { return instance.boostsUsed; }
    }

    public static int PatientNeutralizedDestroyed
    {
        get { return instance.patientNeutralizedDestroyed; }
        set { instance.patientNeutralizedDestroyed = value; }
    }
    public static int PatientsDestroyedThisFrame
    {
        get { return instance.patientsDestroyedThisFrame; }
        set { instance.patientsDestroyedThisFrame = value; }
    }



    public static bool HintMode
    {
        get { return instance.hintMode; }
    }

    /// <summary>
    /// The active mode's game type, used to pick achievements in Start and to file the score in
    /// EndGame.
    /// </summary>
    public static DD_GameMode.GameType Type
    {
        get { return Mode.gameType; }
    }

    public static GameState State
    {
        get { return instance.state; }
    }

    public static DD_ClickPreview ClickPreview
    {
        get { return instance.clickPreview; }
        set { instance.clickPreview = value; }
    }

    public static bool DoubleClick
    {
        get { return instance.doubleClick; }
        set { instance.doubleClick = value; }
    }

    public GameObject defaultTips;
    public GameObject altTips;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        if (playfield == null)
        {
            playfield = (DD_Playfield)FindObjectOfType(typeof(DD_Playfield));
        }
        if (endGameUI == null)
        {
            endGameUI = (DD_EndGameUI)FindObjectOfType(typeof(DD_EndGameUI));
        }
        patientList = new List<DD_Patient>();
        dyingPatients = new List<DD_Patient>();

        // The stored GameMode value must be a valid index into modes. The patient cache then
        // builds that mode's patient prefab.
        mode = modes[(int)GameManager.TransferTable["GameMode"]];
        patientCache.prefab = mode.patientPrefab;

        // A missing PatientSet setting means set 0. Value 2 means random: the integer
        // Random.Range(0, 2) excludes its upper bound, so it yields 0 or 1. Any value other than 0
        // uses the alternate pill and state sources.
        int setNumber = 0;
        if (GameManager.SettingsTable.ContainsKey("PatientSet"))
        {
            setNumber = (int)GameManager.SettingsTable["PatientSet"];
        }
        if (setNumber == 2)
        {
            setNumber = UnityEngine.Random.Range(0, 2);
        }
        if (setNumber == 0)
        {
            randomPill = mode.randomPill;
            randomPatient = mode.randomPatient;
            randomState = mode.randomState;
        }
        else
        {
            randomPill = mode.randomPillAlt;
            randomPatient = mode.randomPatient;
            randomState = mode.randomStateAlt;
            // Playing with the alternate set unlocks an achievement.
            GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.altSprites);
        }

        Mode.enabled = true;

        factory.Initialize();

        state = GameState.LOADING;

        // The tips panel shown matches the chosen set, and the alternate panel is always the
        // opposite of the default one.
        defaultTips.SetActive(setNumber == 0);
        altTips.SetActive(!defaultTips.activeSelf);

        // The conveyor stays off until StartGame turns it on.
        PillConveyor.enabled = false;
    }
    void Start()
    {
        Mode.PrepareGame();
        endGameUI.gameObject.SetActive(false);
        // The current tool is moved under the UI tool object with a zero local position and unit
        // scale.
        if (DD_Inventory.CurTool != null)
        {
            DD_Inventory.CurTool.transform.parent = DD_UI.ToolObject.transform;
            DD_Inventory.CurTool.transform.localPosition = Vector3.zero;
            DD_Inventory.CurTool.transform.localScale = Vector3.one;
        }

        // Starting any of these four flatline game types unlocks an achievement.
        if (Mode.gameType == DD_GameMode.GameType.BODYCOUNT_FLATLINE ||
            Mode.gameType == DD_GameMode.GameType.STANDARD_FLATLINE ||
            Mode.gameType == DD_GameMode.GameType.HARDCORE ||
            Mode.gameType == DD_GameMode.GameType.SURVIVAL_FLATLINE)
        {
            GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.flatline);
        }

        // The pills stay hidden until StartGame shows them.
        nextPill.gameObject.SetActive(false);
        curPill.gameObject.SetActive(false);
        curPillB.gameObject.SetActive(false);

        // This sets timeScale to 1 and restores backupState. That is the enum's first member,
        // LOADING, which matches the state set in Awake, so loading proceeds.
        SetPause(false);

        clickPreview.gameObject.SetActive(false);
        // The double-click setting stored by the options screen decides how taps give pills.
        doubleClick = GameManager.IsDoubleClickOn();

        // boostsUsed becomes true if any boost in the list was last used. boughtAll stays true
        // only when every boost was, and also when the list is empty, which unlocks the
        // achievement.
        boostsUsed = false;
        bool boughtAll = true;
        for (int i = 0; i < DD_Inventory.BoostList.Count; i++)
        {
            if (DD_Stats.LastUsedBoost(DD_Inventory.BoostList[i].id))
            {
                boostsUsed = true;
            }
            else
            {
                boughtAll = false;
            }
        }
        if (boughtAll)
        {
            GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.useAllBoosts);
        }
        // One second of loading before EndLoading. The loading screen's audio listener is switched
        // off and the gameplay UI is hidden until then.
        loadTimer = 1;
        LoadingScreen ls = (LoadingScreen)FindObjectOfType(typeof(LoadingScreen));
        ls.GetComponentInChildren<AudioListener>().enabled = false;
        DD_UI.instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves to PREGAME, shows the startup UI and destroys the loading screen. Gameplay music then
    /// starts at startingMusicVolume times the music setting, and Update raises the volume during
    /// PREGAME.
    /// </summary>
    private void EndLoading()
    {
        state = GameState.PREGAME;
        DD_UI.ShowStartup(true);
        LoadingScreen ls = (LoadingScreen)FindObjectOfType(typeof(LoadingScreen));
        if (ls != null)
        {
            Destroy(ls.gameObject);
        }
        GameManager.Audio.volume = startingMusicVolume * AudioManager.MusicVolume;
        GameManager.Audio.clip = DD_SoundBank.GameplayMusic;
        GameManager.Audio.Play();
        DD_UI.instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each frame does the work of the current state only. Loading counts down, paused waits for
    /// Escape, pregame fades the music in, and playing resets the per-frame counters and advances
    /// the timers.
    /// </summary>
    void Update()
    {
        if (State == GameState.LOADING)
        {
            loadTimer -= Time.deltaTime;
            if (loadTimer <= 0)
            {
                EndLoading();
            }
        }
        else if (State == GameState.PAUSED)
        {
            // Audio is held paused for as long as the game is paused, and Escape resumes it.
            AudioListener.pause = true;
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SetPause(false);
            }
        }
        else if (State == GameState.PREGAME)
        {
            // The pregame fade assumes the active mode is a DD_GameModeBasic, because it reads
            // startDelay and GameTimer from it.
            DD_GameModeBasic m = (DD_GameModeBasic)Mode;
            float timeElapsed = m.startDelay - m.GameTimer;
            float goal = m.startDelay - lerpDuration;
            // GameTimer counts the start delay down, so timeElapsed is the time gone by and
            // lerpPercent runs from 0 up to 1 over the last lerpDuration seconds of the start
            // delay; Mathf.Lerp clamps it. Example: startDelay 3, lerpDuration 1, GameTimer 2.5
            // gives timeElapsed 0.5, goal 2, percent -1.5, clamped to 0, so the volume is still
            // the reduced start volume.
            float lerpPercent = (timeElapsed - goal) / lerpDuration;
            // Moving the clamped percent towards 1 lerps the volume from the reduced start volume
            // set in EndLoading up to AudioManager.MusicVolume.
            GameManager.Audio.volume = Mathf.Lerp(startingMusicVolume * AudioManager.MusicVolume, AudioManager.MusicVolume, lerpPercent);
        }
        else if (State == GameState.PLAYING)
        {
            pillTimer -= Time.deltaTime;
            // These are cleared at the start of each playing frame, so report calls made later in
            // the frame count up from zero.
            patientNeutralizedDestroyed = 0;
            patientsDestroyedThisFrame = 0;
            patientFallStop = 0;
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SetPause(true);
            }
            // Time spent paused, in pregame or in wrap-up is not counted.
            statTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Does nothing for an empty cell, outside PLAYING, or while the cooldown runs. Otherwise it
    /// doses the patient, gives a contact high to adjacent patients that are not neutral, advances
    /// the conveyor and has the mode make a new pill.
    /// </summary>
    public static void DispensePill(DD_Cell cell)
    {
        if (cell.patient == null)
        {
            return;
        }
        if (instance.state != GameState.PLAYING)
        {
            return;
        }
        if (instance.pillTimer > 0)
        {
            return;
        }
        instance.pillTimer = instance.pillDelay;

        // Captured before TakePill, so that NeutralizedFive receives the patient's state from
        // before the dose.
        DD_PatientState oldState = cell.patient.curState;

        DD_Pill pill = (UsePillA) ? CurPill : CurPillB;
        cell.patient.TakePill(pill);
        DispenseCell = cell;

        Mode.PillDispensed();
        int count = 0;

        // The dosed patient counts if the pill made it neutral. Example: the dosed patient plus
        // four neighbours turned neutral gives a count of 5. A patient left non-neutral plus four
        // neighbours gives only 4.
        if (cell.patient.curState.GetStateType() == DD_PatientState.StateType.NEUTRAL)
        {
            count++;
        }

        for (int i = 0; i < cell.neighborCells.Length; i++)
        {
            // Empty neighbour slots and spawner cells are skipped. Only active neighbours that are
            // not neutral get a contact high, so neighbours that were already neutral add nothing
            // to the count.
            if (cell.neighborCells[i] && !cell.neighborCells[i].spawner)
            {
                DD_Patient p = cell.neighborCells[i].patient;
                if (p && p.gameObject.activeSelf && p.curState.GetStateType() != DD_PatientState.StateType.NEUTRAL)
                {
                    p.ContactHigh(pill);
                    pill.PillEffect(DispenseCell.transform.position, cell.neighborCells[i].transform.position);
                    if (p.curState.GetStateType() == DD_PatientState.StateType.NEUTRAL)
                    {
                        count++;
                        // Tested only when the count rises, so NeutralizedFive is reported at
                        // most once per dose, at the moment the fifth patient turns neutral.
                        if (count == 5)
                        {
                            Mode.NeutralizedFive(DispenseCell, oldState);
                        }
                    }
                }
            }
        }

        AudioManager.PlayOneShot(pill.audio.clip, true);

        // The conveyor selection is shifted before the mode generates the next pill.
        PillConveyor.ShiftSelection(1);

        Mode.GeneratePill();

        instance.pillsDispensed++;
    }

    /// <summary>
    /// The mode hears of the neutralization first. The patient is then dropped from the dying list
    /// if it was in it.
    /// </summary>
    public static void PatientNeutralized(DD_Patient p, DD_Patient.StateChange s)
    {
        Mode.PatientNeutralized(p, s);
        if (instance.dyingPatients.Contains(p))
        {
            instance.dyingPatients.Remove(p);
        }
        instance.patientsNeutralized++;
    }

    /// <summary>
    /// Removes the patient from both lists. The mode is told only during PLAYING. With deathChain
    /// on, the next dying patient gets deathTimeSequenceDelay as its activation time, so deaths
    /// follow one another in sequence.
    /// </summary>
    public static void PatientKilled(DD_Patient p)
    {
        instance.dyingPatients.Remove(p);
        RemovePatient(p);
        // Counted before the mode hears of it: the kill that ends a bodycount game wraps it up,
        // and the wrap-up saves this count.
        instance.patientsKilled++;
        if (State == GameState.PLAYING)
        Mode.PatientKilled(p);

        if (instance.dyingPatients.Count > 0 && Mode.deathChain)
        {
            instance.dyingPatients[0].spriteActivator.SetActivationTime(instance.deathTimeSequenceDelay);
        }
    }

    public static void PillPlus()
    {
        instance.pillPluses++;
    }

    /// <summary>
    /// Every destroyed patient adds to the frame count, and those not dying also add to the
    /// neutralized-destroyed count.
    /// </summary>
    public static void PatientDestroyed(DD_Patient p)
    {
        PatientsDestroyedThisFrame++;
        if (!p.IsDying)
        {
            PatientNeutralizedDestroyed++;
        }
    }

    /// <summary>
    /// The patient joins the dying list in any state, but the mode is only told during PLAYING.
    /// </summary>
    public static void PatientStartDying(DD_Patient p)
    {
        if (State == GameState.PLAYING)
        {
            Mode.PatientStartDying(p);
        }
        instance.dyingPatients.Add(p);
    }

    public static void PatientStopDying(DD_Patient p)
    {
        if (State == GameState.PLAYING)
        {
            Mode.PatientStopDying(p);
        }
        instance.dyingPatients.Remove(p);
    }

    /// <summary>
    /// Shows the pills and turns the conveyor on before the mode starts its game.
    /// </summary>
    public static void StartGame()
    {
        instance.state = GameState.PLAYING;
        NextPill.gameObject.SetActive(true);
        CurPill.gameObject.SetActive(true);
        CurPillB.gameObject.SetActive(true);
        PillConveyor.enabled = true;
        Mode.StartGame();
    }

    /// <summary>
    /// The state becomes WRAPUP before the dying patients are stopped, so PatientStopDying no
    /// longer forwards to the mode. The loop ends only when each StopDying call takes the patient
    /// out of DyingPatients, as PatientStopDying does.
    /// </summary>
    public static void WrapupGame()
    {
        instance.state = GameState.WRAPUP;
        Mode.WrapupGame();
        while (DyingPatients.Count > 0)
        {
            DyingPatients[0].StopDying();
        }
        DD_UI.ShowWrapup(true);

        // An achievement is unlocked when this session killed more patients than it neutralized.
        if (instance.patientsKilled > instance.patientsNeutralized)
        {
            GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.moreKills);
        }

        DD_Stats.GamesPlayed++;
        if (DD_Stats.GamesPlayed >= DD_Achievements.instance.gameNumberValue)
        {
            GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.gameNumber);
        }

        if (instance.pillPluses >= DD_Achievements.instance.pillPlusValue)
        {
            GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.pillPlus);
        }

        // The session totals are added to the lifetime stats before the lifetime neutralized total
        // is checked against its threshold.
        DD_Stats.PatientsKilled += instance.patientsKilled;
        DD_Stats.PatientsNeutralized += instance.patientsNeutralized;
        DD_Stats.PillPluses += instance.pillPluses;
        DD_Stats.PillsDispensed += instance.pillsDispensed;

        if (DD_Stats.PatientsNeutralized >= DD_Achievements.instance.patientsNeutralizedValue)
        {
            GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.patientsNeutralized);
        }

        // This session's counts become the per-game records when they beat them.
        if (instance.patientsKilled > DD_Stats.MostPatientsKilled)
        {
            DD_Stats.MostPatientsKilled = instance.patientsKilled;
        }
        if (instance.patientsNeutralized > DD_Stats.MostPatientsNeutralized)
        {
            DD_Stats.MostPatientsNeutralized = instance.patientsNeutralized;
        }
        if (instance.statTimer > DD_Stats.LongestGameTime)
        {
            DD_Stats.LongestGameTime = instance.statTimer;
        }
        DD_Stats.TotalGameTime += instance.statTimer;
        DD_Stats.SaveStats(false);
    }

    /// <summary>
    /// Submits the mode's score to the leaderboard and stores it under the game type. An ad is
    /// shown only when there are no cash purchases and more than 10 minutes have passed since the
    /// last ad, and the last-ad time is then reset.
    /// </summary>
    public static void EndGame()
    {
        instance.state = GameState.POSTGAME;
        Mode.EndGame();
        instance.endGameUI.ShowEnd();
        GoogleGamesManager.SubmitScore(Mode.leaderboardID, Mode.GetScore());
        DD_Stats.NewScore(Mode.GetScore(), Type);

        TimeSpan sinceLastAd = DateTime.Now - GameManager.instance.lastAdTime;
        Debug.Log("Last Ad time was " + GameManager.instance.lastAdTime.ToString());
        Debug.Log("Ad Span total minutes is " + sinceLastAd.TotalMinutes.ToString());
        if (DD_Stats.CashPurchases == 0 && sinceLastAd.TotalMinutes > 10)
        {
            AdBuddizBinding.showAd();
            GameManager.instance.lastAdTime = DateTime.Now;
        }
    }

    /// <summary>
    /// The current tool is reset before the next level loads.
    /// </summary>
    public static void ExitGame(string levelToLoad)
    {
        if (DD_Inventory.CurTool != null)
        {
            DD_Inventory.CurTool.ResetItem();
        }
        GameManager.LoadLevel(levelToLoad,false);
    }

    /// <summary>
    /// The mode creates the patient, which gets the current hint mode and falls at once. It is then
    /// tallied by state type and listed, and the cell's spawn timer restarts. States other than the
    /// four listed are not tallied.
    /// </summary>
    public static DD_Patient SpawnPatient(DD_Cell c)
    {
        DD_Patient p = Mode.SpawnPatient(c);
        p.SetHintMode(HintMode);

        p.FallImmediate();

        switch (p.curState.GetStateType())
        {
            case DD_PatientState.StateType.HAPPY:
                instance.happyPatientsSpawned++;
                break;
            case DD_PatientState.StateType.SAD:
                instance.sadPatientsSpawned++;
                break;
            case DD_PatientState.StateType.MANIC:
                instance.manicPatientsSpawned++;
                break;
            case DD_PatientState.StateType.DEPRESSED:
                instance.depressedPatientSpawned++;
                break;
        }

        AddPatient(p);
        c.SetSpawnTimer();
        return p;
    }

    public static void TogglePause()
    {
        SetPause(!instance.paused);
    }

    /// <summary>
    /// A timeScale of 0 freezes every deltaTime-based timer here, including the pill cooldown,
    /// loadTimer and statTimer. Pausing saves the current state in backupState, and resuming
    /// restores it.
    /// </summary>
    public static void SetPause(bool p)
    {
        instance.paused = p;
        if (instance.paused)
        {
            Time.timeScale = 0;
            instance.backupState = instance.state;
            instance.state = GameState.PAUSED;
            AudioListener.pause = true;
        }
        else
        {
            Time.timeScale = 1;
            instance.state = instance.backupState;
            AudioListener.pause = false;
        }
    }

    public static int GetScore()
    {
        return Mode.GetScore();
    }

    public static int GetCoins()
    {
        return Mode.GetCoins();
    }

    public static void AddPatient(DD_Patient p)
    {
        instance.patientList.Add(p);
    }

    public static void RemovePatient(DD_Patient p)
    {
        instance.patientList.Remove(p);
    }

    /// <summary>
    /// Picks the pill the same way DispensePill does, by conveyor selection.
    /// </summary>
    public static DD_Pill CurrentlyUsedPill()
    {
        return (UsePillA) ? CurPill : CurPillB;
    }

    public static void ToggleHintMode()
    {
        SetHintMode(!HintMode);
    }

    /// <summary>
    /// Applies the setting to every listed patient. Patients spawned later get it in SpawnPatient.
    /// </summary>
    public static void SetHintMode(bool on)
    {
        instance.hintMode = on;
        for (int i = 0; i < PatientList.Count; i++)
        {
            PatientList[i].SetHintMode(on);
        }
    }

    /// <summary>
    /// The drop sound plays only for the first landing since the counter was last cleared. That
    /// clearing happens in PLAYING frames only.
    /// </summary>
    public static void PatientFallStop()
    {
        if (instance.patientFallStop == 0)
        {
            AudioManager.PlayOneShot(DD_SoundBank.PatientDrop,false);
        }
        instance.patientFallStop++;
    }
}
