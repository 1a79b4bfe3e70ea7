/*
 * Builds the gameplay scene's objects in code and wires their references together, starting from
 * Build. Build first reuses or remakes the shared prefab set and then creates, in order, the
 * camera, the manager and its modes, the playfield cells with their neighbour links, the factory
 * and cache, the pill conveyor and the click preview. It then hands the manager to BuildHud and
 * BuildEndScreen. The per-state lookup tables, indexed in StateType order, feed PatientPrefab.
 * Mode takes each mode's menu configuration, sets shared gameplay values, and then applies the
 * random sets and overrides for its type.
 */
using System;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The DD_Gameplay scene, built in code as its scene file would hold it: the gameplay manager
    /// with one game mode per entry of the mode menu's conveyor (same order: the menu passes the
    /// conveyor index), the playfield grid with as many spawner rows above it as it has rows, the
    /// pill conveyor, the factory with the patient cache, the HUD (DD_UI), the click preview and the
    /// end screen; and the prefabs the scripts clone: patients, pills, effects and popups.
    /// </summary>
    public static class DDGameplayScene
    {
        /// <summary>The grid the player sees. Each column also has Height spawner cells above it:
        /// a column keeps the number of patients it starts with (one spawns for each one that
        /// leaves), so the spawners hold a full column at the start and it falls into place.</summary>
        public const int Width = 6, Height = 6;
        /// <summary>
        /// Spacing between cell centres; cell and patient colliders, preview offsets and fall speed
        /// all scale with it.
        /// </summary>
        public const float CellSize = 1f;

        // Per StateType (enum order): object name, face sprite, colour name, energy, mood, hint.
        static readonly string[] StateNames = { "Neutral", "Mad", "Hyper", "Manic", "Sad", "Happy", "Depressed", "Tired", "Stoned" };
        /// <summary>
        /// All per-state tables and both state-type arrays have nine entries in the same order;
        /// PatientPrefab reads them by one shared index i.
        /// </summary>
        static readonly string[] Faces = { "NeutralFace", "MadFace", "HyperFaceMagenta", "ManicFaceOrange", "SadFace", "HappyFace", "DepressedFace", "TiredFace", "StonedFace" };
        static readonly string[] ColorNames = { "Green", "Red", "Magenta", "Orange", "Blue", "Yellow", "Purple", "Gray", "Teal" };
        static readonly Color[] StateColors =
        {
            new Color(0.3f, 0.9f, 0.3f), new Color(0.9f, 0.2f, 0.2f), new Color(0.9f, 0.2f, 0.9f),
            new Color(1f, 0.6f, 0.1f), new Color(0.2f, 0.4f, 1f), new Color(1f, 0.9f, 0.2f),
            new Color(0.5f, 0.2f, 0.7f), new Color(0.6f, 0.6f, 0.6f), new Color(0.2f, 0.8f, 0.8f),
        };
        /// <summary>
        /// Energy and Mood are read together by index, e.g. Depressed (index 6) starts at energy
        /// -1, mood -1, and Hyper (index 2) at energy 1, mood 0.
        /// </summary>
        static readonly int[] Energy = { 0, 1, 1, 1, 0, 0, -1, -1, -1 };
        static readonly int[] Mood = { 0, -1, 0, 1, -1, 1, -1, 0, 1 };

        // The one-axis states (the patient set of most modes) and the two-axis ones (Experimental).
        static readonly Type[] SimpleStates =
        {
            typeof(DD_NeutralState), typeof(DD_MadSimpleState), typeof(DD_HyperSimpleState), typeof(DD_ManicSimpleState),
            typeof(DD_SadSimpleState), typeof(DD_HappySimpleState), typeof(DD_DepressedSimpleState), typeof(DD_TiredStateSimple),
            typeof(DD_StonedSimpleState),
        };
        /// <summary>
        /// Same nine-entry order as SimpleStates; both start with DD_NeutralState.
        /// </summary>
        static readonly Type[] FullStates =
        {
            typeof(DD_NeutralState), typeof(DD_MadState), typeof(DD_HyperState), typeof(DD_ManicState), typeof(DD_SadState),
            typeof(DD_HappyState), typeof(DD_DepressedState), typeof(DD_TiredState), typeof(DD_StonedState),
        };
        // The pill each one-axis state wants (its hint): Mad, Hyper want a downer; Tired, Stoned an upper...
        static readonly string[] SimpleHints = { null, "Downer", "Downer", "Sad", "Happy", "Sad", "Happy", "Upper", "Upper" };
        /// <summary>
        /// Two-axis hints name two pills, e.g. Mad (index 1) gets the hint sprite
        /// "HintDowner+Happy"; index 0 is null, so Neutral gets no hint.
        /// </summary>
        static readonly string[] FullHints = { null, "Downer+Happy", "Downer", "Downer+Sad", "Happy", "Sad", "Upper+Happy", "Upper", "Upper+Sad" };

        /// <summary>
        /// Short aliases for StateType values, used by Mode as indices into a patient's states
        /// array; Neutral has no alias and appears in none of the random sets.
        /// </summary>
        const int H = (int)DD_PatientState.StateType.HAPPY, S = (int)DD_PatientState.StateType.SAD,
            MN = (int)DD_PatientState.StateType.MANIC, D = (int)DD_PatientState.StateType.DEPRESSED,
            HY = (int)DD_PatientState.StateType.HYPER, T = (int)DD_PatientState.StateType.TIRED,
            MD = (int)DD_PatientState.StateType.MAD, ST = (int)DD_PatientState.StateType.STONED;

        /// <summary>The prefabs (assets: made once per run, cloned by every load of the scene).</summary>
        sealed class Prefabs
        {
            public GameObject patient, patientFull;
            public GameObject pillHappy, pillSad, pillUpper, pillDowner, pillSuper;
            /// <summary>
            /// The Alt pills are separate prefabs with the same type and modifiers as the defaults
            /// but their own sprite names.
            /// </summary>
            public GameObject pillHappyAlt, pillSadAlt, pillUpperAlt, pillDownerAlt, pillSuperAlt;
            public GameObject contact, explosion, ghost, neutralized, pointPopup, pillPlusPopup, coin;
        }

        /// <summary>
        /// Static, so it outlives scene loads; Build reuses it while its patient prefab still
        /// exists.
        /// </summary>
        static Prefabs s_Prefabs;

        public static void Build()
        {
            // A host reset destroys the previous run's prefabs; they are made again then.
            if (s_Prefabs == null || !s_Prefabs.patient) s_Prefabs = MakePrefabs();
            Prefabs fx = s_Prefabs;

            // The camera sits at z -20, in front of the HUD (z -10), the preview (z 4) and the
            // playfield (z 5); the MainCamera tag is what Camera.main looks up.
            Camera camera = Kit.Add<Camera>("GameCamera");
            camera.transform.position = new Vector3(0f, 0f, -20f);
            camera.gameObject.tag = "MainCamera";

            GameObject managerGo = Kit.Obj("GameplayManager");
            DD_GameplayManager manager = managerGo.AddComponent<DD_GameplayManager>();

            // ---- the modes, in the mode menu's order ----
            GameObject modesGo = Kit.Obj("Modes", managerGo);
            // Mode i is built from ModeOrder[i], so the conveyor index the menu passes selects the
            // matching mode.
            manager.modes = new DD_GameMode[DDScenes.ModeOrder.Length];
            for (int i = 0; i < manager.modes.Length; i++)
            {
                manager.modes[i] = Mode(modesGo, DDScenes.ModeOrder[i], fx);
            }

            // ---- the playfield: Width x Height cells, spawner rows above ----
            GameObject playfieldGo = Kit.Obj("Playfield", null, new Vector3(0f, 0f, 5f));
            DD_Playfield playfield = playfieldGo.AddComponent<DD_Playfield>();
            manager.playfield = playfield;
            SquareGraph graph = Kit.Add<SquareGraph>("Grid", playfieldGo);
            playfield.grid = graph;
            // Rows 0 to Height-1 are the visible grid; rows Height to 2*Height-1 are spawners
            // stacked above it.
            DD_Cell[,] cells = new DD_Cell[Width, 2 * Height];
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < 2 * Height; y++)
                {
                    // Centres the visible grid on the origin: with Width 6, x runs from -2.5 to
                    // 2.5, and y=0 sits at -2.5, y=5 at 2.5, and the spawner rows y=6 to 11 at 3.5
                    // to 8.5.
                    Vector3 at = new Vector3((x - (Width - 1) / 2f) * CellSize, (y - (Height - 1) / 2f) * CellSize, 0f);
                    GameObject c = Kit.Obj("GridCell_" + x + ", " + y, graph.gameObject, at);
                    c.layer = LayerMask.NameToLayer("Cell");
                    BoxCollider box = c.AddComponent<BoxCollider>();
                    box.isTrigger = true;
                    // At 0.7 of a cell, neighbouring trigger boxes leave a gap and do not overlap.
                    box.size = new Vector3(0.7f, 0.7f, 1f) * CellSize;
                    cells[x, y] = c.AddComponent<DD_Cell>();
                    cells[x, y].playfield = playfield;
                    cells[x, y].spawner = y >= Height;
                }
            }
            // A second pass is needed because every cell must exist before it can be linked; edge
            // cells get null entries, e.g. the top spawner row has no up neighbour.
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < 2 * Height; y++)
                {
                    // UP, RIGHT, DOWN, LEFT (SquareNode.Adjacency)
                    DD_Cell[] n =
                    {
                        y + 1 < 2 * Height ? cells[x, y + 1] : null,
                        x + 1 < Width ? cells[x + 1, y] : null,
                        y > 0 ? cells[x, y - 1] : null,
                        x > 0 ? cells[x - 1, y] : null,
                    };
                    // Both fields receive the same array instance.
                    cells[x, y].neighborCells = n;
                    cells[x, y].neighbors = n;
                }
            }
            // The bottom-left visible cell.
            graph.generationNode = cells[0, 0];

            // ---- the factory and the patient cache (the manager sets its prefab and initializes it) ----
            Factory factory = Kit.Add<Factory>("Factory");
            factory.initializeOnAwake = false;
            manager.factory = factory;
            manager.patientCache = Kit.Add<ObjectCache>("PatientCache", factory.gameObject);
            // 6*6 + 2*6 = 48 cached patients.
            manager.patientCache.cacheSize = Width * Height + 2 * Width;
            factory.caches = new ObjectCache[] { manager.patientCache };

            // ---- the pills: A and B on the conveyor, the next pill beside them ----
            GameObject pills = Kit.Obj("PillConveyor", null, new Vector3(0f, -5f, -10f));
            ObjectConveyor conveyor = pills.AddComponent<ObjectConveyor>();
            manager.pillConveyor = conveyor;
            // All three slots start as copies of the happy pill prefab through CopyPill.
            manager.curPill = Pill("PillA", pills, fx.pillHappy);
            manager.curPillB = Pill("PillB", pills, fx.pillHappy);
            manager.nextPill = Pill("NextPill", pills, fx.pillHappy);
            manager.nextPill.transform.localPosition = new Vector3(2f, 0f, 0f);
            // Only PillA and PillB are moved by the conveyor; NextPill sits apart at x 2.
            conveyor.selectionObjects = new GameObject[] { manager.curPill.gameObject, manager.curPillB.gameObject };
            conveyor.shiftTime = 0.15f;
            // The slot anchors are 1.5 units apart, and a shift between them takes 0.15 seconds.
            conveyor.centerPosition = Kit.Obj("SlotCenter", pills, Vector3.zero).transform;
            conveyor.backPosition = Kit.Obj("SlotBack", pills, new Vector3(-1.5f, 0f, 0f)).transform;
            conveyor.forwardPosition = Kit.Obj("SlotForward", pills, new Vector3(1.5f, 0f, 0f)).transform;

            // ---- the click preview: the pill and what it would do to the patient and its neighbours ----
            GameObject previewGo = Kit.Obj("ClickPreview", null, new Vector3(0f, 0f, 4f));
            DD_ClickPreview preview = previewGo.AddComponent<DD_ClickPreview>();
            manager.clickPreview = preview;
            preview.pillSprite = Kit.Sprite("PreviewPill", previewGo);
            // The cross of sprites matches the cell neighbour order: one cell up, right, down and
            // left of the middle.
            preview.middleSprite = PreviewSprite("PreviewMiddle", previewGo, Vector3.zero);
            preview.upSprite = PreviewSprite("PreviewUp", previewGo, Vector3.up * CellSize);
            preview.rightSprite = PreviewSprite("PreviewRight", previewGo, Vector3.right * CellSize);
            preview.downSprite = PreviewSprite("PreviewDown", previewGo, Vector3.down * CellSize);
            preview.leftSprite = PreviewSprite("PreviewLeft", previewGo, Vector3.left * CellSize);

            BuildHud(manager);
            BuildEndScreen(manager, camera, fx);
        }

        // ---- HUD ----

        static void BuildHud(DD_GameplayManager manager)
        {
            GameObject hud = Kit.Obj("HUD", null, new Vector3(0f, 0f, -10f));
            DD_UI ui = hud.AddComponent<DD_UI>();
            ui.scoreLabel = Kit.Label("Score", hud, "0");
            ui.multiLabel = Kit.Label("Multi", hud, "x1");
            ui.multiFill = Kit.Add<UIFilledSprite>("MultiFill", hud);
            ui.multiFill.spriteName = "MultiFill";
            ui.timeLabel = Kit.Label("Time", hud);
            // A single ping-pong pulse to 1.3 times size over 0.2 seconds.
            TweenScaleTo pulse = ui.timeLabel.gameObject.AddComponent<TweenScaleTo>();
            pulse.scale = new Vector3(1.3f, 1.3f, 1f);
            pulse.time = 0.2f;
            pulse.loopType = iTween.LoopType.pingPong;
            pulse.oneShot = true;
            ui.bodycountLabel = Kit.Label("Bodycount", hud);
            ui.levelLabel = Popup("LevelPopup", hud, 2f);
            ui.levelPopup = ui.levelLabel.gameObject;
            ui.streakLabel = Popup("StreakPopup", hud, 2f);
            ui.streakPopup = ui.streakLabel.gameObject;
            ui.patientsKilledLabel = Popup("KillPopup", hud, 1.5f);

            ui.startupObject = Kit.Label("Startup", hud, "Get Ready!").gameObject;
            // Both tip labels are children of the startup object, so they show and hide with it.
            manager.defaultTips = Kit.Label("Tips", ui.startupObject, "Tip: a sad pill calms a happy patient, a happy pill cheers a sad one.").gameObject;
            manager.altTips = Kit.Label("TipsAlt", ui.startupObject, "Tip: a downer calms a hyper patient, an upper wakes a tired one.").gameObject;
            // The startup and wrap-up banners start inactive.
            ui.startupObject.SetActive(false);
            ui.wrapupObject = Kit.Label("Wrapup", hud, "Time's Up!").gameObject;
            ui.wrapupObject.SetActive(false);

            ui.toolSprite = Kit.Sprite("ToolIcon", hud);
            ui.toolObject = Kit.Obj("ToolSlot", hud, new Vector3(4f, -5f, 0f));
        }

        /// <summary>A popup label that hides itself after its time (DD_UI re-activates it to show it).</summary>
        static UILabel Popup(string name, GameObject parent, float time)
        {
            // The label starts inactive; after timeDelay seconds its TimedActivation sets it
            // inactive again.
            UILabel label = Kit.Label(name, parent);
            TimedActivation hide = label.gameObject.AddComponent<TimedActivation>();
            hide.timeDelay = time;
            hide.setActive = false;
            label.gameObject.SetActive(false);
            return label;
        }

        // ---- end screen ----

        static void BuildEndScreen(DD_GameplayManager manager, Camera camera, Prefabs fx)
        {
            GameObject root = Kit.Obj("EndGame", null, new Vector3(0f, 0f, -10f));
            DD_EndGameUI end = root.AddComponent<DD_EndGameUI>();
            manager.endGameUI = end;
            Kit.Label("EndTitle", root, "Shift Over");
            end.scoreLabel = Kit.Label("EndScore", root);
            end.coinsLabel = Kit.Label("EndCoins", root);
            end.totalCoinsLabel = Kit.Label("EndTotalCoins", root);
            end.coinBonusLabel = Kit.Label("EndCoinBonus", root);
            end.newBest = Kit.Label("NewBest", root, "New Best!").gameObject;

            end.flatlineObject = Kit.Obj("Flatline", root);
            end.flatlineScore = Kit.Label("FlatlineScore", end.flatlineObject);
            // Each button is given a message name ("FlatlineScoreInfoPressed", "IGetItPressed")
            // with root as its third argument, where DD_EndGameUI lives.
            Kit.Button("FlatlineInfo", end.flatlineObject, root, "FlatlineScoreInfoPressed", "?");
            end.flatlineInfoObject = Kit.Label("FlatlineInfoPanel", root, "Flatline: the score you would have made without boosts and tools.").gameObject;
            Kit.Button("IGetIt", end.flatlineInfoObject, root, "IGetItPressed", "I get it");

            // All three option buttons send "OptionSelected" with their Options value as an int,
            // so one handler can tell them apart by that number.
            end.optionObjects = new GameObject[]
            {
                Kit.IntButton("PlayAgain", root, root, "OptionSelected", (int)DD_EndGameUI.Options.PLAY_AGAIN, "Play Again"),
                Kit.IntButton("Leaderboards", root, root, "OptionSelected", (int)DD_EndGameUI.Options.LEADERBOARDS, "Leaderboards"),
                Kit.IntButton("Exit", root, root, "OptionSelected", (int)DD_EndGameUI.Options.EXIT, "Main Menu"),
            };
            end.cursor = Kit.Sprite("Cursor", root, "Cursor").gameObject;

            // Coins rain down, one per coin earned.
            DD_FallingPillEffect coins = Kit.Add<DD_FallingPillEffect>("CoinRain", root);
            end.coinEffect = coins;
            coins.fallingPillPrefab = fx.coin;
            coins.randomPoint = Kit.Add<RandomPointInBounds>("CoinArea", coins.gameObject);
            // Coins start at random points in an area 8 units wide and 1 unit tall.
            coins.randomPoint.size = new Vector3(8f, 1f, 0f);
            coins.camera = camera;
            coins.disableOnEnd = true;
        }

        // ---- game modes ----

        /// <summary>One game mode: the menu's rules (DDScenes.ConfigureMode) and this scene's
        /// gameplay values and random sets.</summary>
        static DD_GameModeBasic Mode(GameObject parent, DD_GameMode.GameType type, Prefabs fx)
        {
            // The object name is the mode's display name with its spaces removed.
            GameObject go = Kit.Obj(DDScenes.ModeName(type).Replace(" ", ""), parent);
            DD_GameModeBasic m = go.AddComponent<DD_GameModeBasic>();
            // The assignments below run after ConfigureMode, so any field set in both places takes
            // the value below.
            DDScenes.ConfigureMode(m, type);
            // Only the mode the manager picks runs.
            m.enabled = false;

            // Shared values for every mode; the switch further down overrides some of them by
            // type.
            m.pointsPerPatient = 100;
            m.bonusPoints = new int[] { 0, 100, 300, 600, 1000 };
            m.levelThreshold = new int[] { 3000 };
            m.levelIncrementIncrease = 2500;
            m.extremeStatesLevelMod = 2;
            m.multiPerStage = 0.1f;
            m.multiStageNeutralized = 1;
            m.multiStageKilled = -5;
            m.multiStagePillWasted = -1;
            m.minMulti = 1f;
            m.maxMulti = 10f;
            m.streakInterval = 10;
            m.streakReward = 1000;
            m.lastKillDelay = 0.3f;
            m.startDelay = 3f;
            m.endDelay = 3f;
            m.timeLimit = 60f;
            m.levelTimeBonus = 5f;
            m.deathDestructionTime = 5f;
            m.pointPopup = fx.pointPopup;
            m.pillPlusPopup = fx.pillPlusPopup;

            bool full = type == DD_GameMode.GameType.EXPERIMENTAL;
            m.patientPrefab = full ? fx.patientFull : fx.patient;
            int[] stateTypes, stateWeights, altTypes, altWeights;
            GameObject[] pills, altPills;
            int[] pillWeights;
            if (full)
            {
                // Both axes at once: the one-axis states and the corners, single-axis pills.
                stateTypes = altTypes = new int[] { H, S, MN, D, HY, T, MD, ST };
                stateWeights = altWeights = new int[] { 15, 15, 5, 5, 15, 15, 5, 5 };
                // The two-axis mode has no super pill; its four pills are equally weighted.
                pills = new GameObject[] { fx.pillHappy, fx.pillSad, fx.pillUpper, fx.pillDowner };
                altPills = new GameObject[] { fx.pillHappyAlt, fx.pillSadAlt, fx.pillUpperAlt, fx.pillDownerAlt };
                pillWeights = new int[] { 25, 25, 25, 25 };
            }
            else
            {
                // The default set is the mood axis, the alternate one the energy axis; slots 2 and 3
                // are the extreme states that levels make more likely.
                stateTypes = new int[] { H, S, MN, D };
                altTypes = new int[] { HY, T, MD, ST };
                // SIMPLE gives the extreme slots weight 0, HARDCORE gives them 20 each, and every
                // other one-axis mode gives them 10 each.
                stateWeights = altWeights = type == DD_GameMode.GameType.SIMPLE ? new int[] { 50, 50, 0, 0 }
                    : type == DD_GameMode.GameType.HARDCORE ? new int[] { 30, 30, 20, 20 } : new int[] { 40, 40, 10, 10 };
                // The super pill has weight 10 against 45 each for the two axis pills, in both
                // sets.
                pills = new GameObject[] { fx.pillHappy, fx.pillSad, fx.pillSuper };
                altPills = new GameObject[] { fx.pillUpperAlt, fx.pillDownerAlt, fx.pillSuperAlt };
                pillWeights = new int[] { 45, 45, 10 };
            }

            switch (type)
            {
                case DD_GameMode.GameType.BODYCOUNT:
                case DD_GameMode.GameType.BODYCOUNT_FLATLINE:
                    // The body-count modes get a kill limit of 10, and levelling up adds no time.
                    m.killLimit = 10;
                    m.levelTimeBonus = 0f;
                    break;
                case DD_GameMode.GameType.SIMPLE:
                    // Pairs with SIMPLE's zero weights for the extreme slots.
                    m.extremeStatesLevelMod = 0;
                    break;
                case DD_GameMode.GameType.SURVIVAL:
                case DD_GameMode.GameType.SURVIVAL_FLATLINE:
                    // Short clock: levels give time back, deaths take it away.
                    m.timeLimit = 30f;
                    m.levelTimeBonus = 10f;
                    m.patientDeathTimeMod = -5f;
                    break;
                case DD_GameMode.GameType.HARDCORE:
                    // Hardcore has a longer clock, and patients are destroyed sooner after death
                    // (3 seconds rather than 5).
                    m.timeLimit = 90f;
                    m.deathDestructionTime = 3f;
                    m.patientDeathLevelMod = -0.25f;
                    m.minDeathTime = 1f;
                    break;
            }

            // A one-item set with weight 1 always yields this mode's patient prefab.
            m.randomPatient = RandomSet("Patients", go, new GameObject[] { m.patientPrefab }, new int[] { 1 });
            m.randomState = RandomSet("States", go, StatesOf(m.patientPrefab, stateTypes), stateWeights);
            m.randomStateAlt = RandomSet("StatesAlt", go, StatesOf(m.patientPrefab, altTypes), altWeights);
            m.randomPill = RandomSet("Pills", go, pills, pillWeights);
            m.randomPillAlt = RandomSet("PillsAlt", go, altPills, pillWeights);
            return m;
        }

        static RandomObject RandomSet(string name, GameObject parent, GameObject[] set, int[] weights)
        {
            RandomObject r = Kit.Add<RandomObject>(name, parent);
            r.objectSet = set;
            // Cloned because Mode passes the same weight array to two sets.
            r.weights = (int[])weights.Clone();
            return r;
        }

        /// <summary>The state objects of a patient prefab (a random state set lists them).</summary>
        static GameObject[] StatesOf(GameObject patient, int[] types)
        {
            DD_Patient p = patient.GetComponent<DD_Patient>();
            GameObject[] r = new GameObject[types.Length];
            // Indexes states by StateType value, which works because PatientPrefab fills states in
            // enum order; e.g. H picks states[H].
            for (int i = 0; i < types.Length; i++) r[i] = p.states[types[i]].gameObject;
            return r;
        }

        // ---- scene pieces ----

        /// <summary>A pill slot of the conveyor, looking like the given pill.</summary>
        static DD_Pill Pill(string name, GameObject parent, GameObject like)
        {
            GameObject go = Kit.Obj(name, parent);
            DD_Pill pill = go.AddComponent<DD_Pill>();
            // Each slot gets its own sprite and a dispense sound that does not play on creation.
            pill.sprite = go.AddComponent<UISprite>();
            pill.CopyPill(like.GetComponent<DD_Pill>());
            AudioSource sound = go.AddComponent<AudioSource>();
            sound.playOnAwake = false;
            sound.clip = Kit.Clip("pillDispensed", 0.3f);
            return pill;
        }

        static UISprite PreviewSprite(string name, GameObject parent, Vector3 at)
        {
            UISprite s = Kit.Sprite(name, parent);
            s.transform.localPosition = at;
            // Spin is limited to the z axis, up to 90.
            s.gameObject.AddComponent<RandomSpin>().maxSpin = new Vector3(0f, 0f, 90f);
            return s;
        }

        // ---- prefabs ----

        static Prefabs MakePrefabs()
        {
            Prefabs fx = new Prefabs();

            // The contact effect flies from the tapped patient to each neighbour.
            fx.contact = Kit.Prefab("ContactEffect");
            Kit.Sprite("Particle", fx.contact, "ContactParticle");
            TweenMoveTo fly = fx.contact.AddComponent<TweenMoveTo>();
            // The effect expires at 0.3 seconds, just after its 0.2-second flight ends.
            fly.time = 0.2f;
            fx.contact.AddComponent<TweenColor>();
            Expire(fx.contact, 0.3f);

            fx.explosion = Kit.Effect("Explosion", "ExplosionSprite", "Explosion", 0.5f);
            fx.ghost = Kit.Effect("Ghost", "GhostSprite", "Ghost", 1f);
            AudioSource ghostSound = fx.ghost.AddComponent<AudioSource>();
            ghostSound.clip = Kit.Clip("ghost", 1f);
            fx.neutralized = Kit.Effect("NeutralizedEffect", "NeutralizedEffectSprite", "Sparkle", 0.5f);

            fx.pointPopup = Kit.Prefab("PointPopup");
            fx.pointPopup.AddComponent<UILabel>();
            Expire(fx.pointPopup, 1f);
            fx.pillPlusPopup = Kit.Prefab("PillPlusPopup");
            fx.pillPlusPopup.AddComponent<UILabel>();
            Kit.Sprite("Burst", fx.pillPlusPopup, "PillPlusBurst");
            Expire(fx.pillPlusPopup, 1.5f);

            fx.coin = Kit.Prefab("Coin");
            DD_FallingPill coin = fx.coin.AddComponent<DD_FallingPill>();
            coin.sprite = fx.coin.AddComponent<UISprite>();
            coin.sprite.spriteName = "Coin";
            coin.spriteNames = new string[] { "Coin" };
            // The coin uses a single sprite name and faces the camera; it is removed after 1.5
            // seconds.
            fx.coin.AddComponent<Billboard>();
            Expire(fx.coin, 1.5f);

            // The arguments are energy then mood: Happy is (0, +1), Upper is (+1, 0) and Super is
            // (0, 0), which relies on cureAll instead.
            fx.pillHappy = PillPrefab("PillHappy", DD_Pill.PillType.HAPPY, 0f, 1f, fx.contact);
            fx.pillSad = PillPrefab("PillSad", DD_Pill.PillType.SAD, 0f, -1f, fx.contact);
            fx.pillUpper = PillPrefab("PillUpper", DD_Pill.PillType.UPPER, 1f, 0f, fx.contact);
            fx.pillDowner = PillPrefab("PillDowner", DD_Pill.PillType.DOWNER, -1f, 0f, fx.contact);
            fx.pillSuper = PillPrefab("PillSuper", DD_Pill.PillType.SUPER, 0f, 0f, fx.contact);
            fx.pillSuper.GetComponent<DD_Pill>().cureAll = true;
            fx.pillHappyAlt = PillPrefab("PillHappyAlt", DD_Pill.PillType.HAPPY, 0f, 1f, fx.contact);
            fx.pillSadAlt = PillPrefab("PillSadAlt", DD_Pill.PillType.SAD, 0f, -1f, fx.contact);
            fx.pillUpperAlt = PillPrefab("PillUpperAlt", DD_Pill.PillType.UPPER, 1f, 0f, fx.contact);
            fx.pillDownerAlt = PillPrefab("PillDownerAlt", DD_Pill.PillType.DOWNER, -1f, 0f, fx.contact);
            fx.pillSuperAlt = PillPrefab("PillSuperAlt", DD_Pill.PillType.SUPER, 0f, 0f, fx.contact);
            fx.pillSuperAlt.GetComponent<DD_Pill>().cureAll = true;

            fx.patient = PatientPrefab("Patient", SimpleStates, SimpleHints, fx);
            fx.patientFull = PatientPrefab("PatientFull", FullStates, FullHints, fx);
            return fx;
        }

        static GameObject PillPrefab(string name, DD_Pill.PillType type, float energy, float mood, GameObject contact)
        {
            GameObject go = Kit.Prefab(name);
            DD_Pill pill = go.AddComponent<DD_Pill>();
            pill.sprite = go.AddComponent<UISprite>();
            pill.sprite.spriteName = name;
            pill.pillType = type;
            pill.energyMod = energy;
            pill.moodMod = mood;
            pill.contactEffect = contact;
            return go;
        }

        static void Expire(GameObject go, float time)
        {
            // Removes the instance delayTime seconds after it is made.
            go.AddComponent<TimedFactoryDestruction>().delayTime = time;
        }

        /// <summary>The patient: a collider on layer Patient, one state per StateType (enum order),
        /// and its body (the sprite activator, which sends SpriteDeactivated to the patient when its
        /// time runs out) holding the face, shine, neutral fill and level label.</summary>
        static GameObject PatientPrefab(string name, Type[] stateTypes, string[] hints, Prefabs fx)
        {
            // The root's trigger box matches a cell's 0.7 size.
            GameObject root = Kit.Prefab(name);
            root.layer = LayerMask.NameToLayer("Patient");
            BoxCollider box = root.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(0.7f, 0.7f, 1f) * CellSize;
            DD_Patient p = root.AddComponent<DD_Patient>();
            // Falls at 6 cells per second in the negative y direction.
            p.fallSpeed = -6f * CellSize;
            p.destructor = root.AddComponent<TimedFactoryDestruction>();
            p.destructor.delayTime = 0.1f;
            p.blink = root.AddComponent<SpriteColorBlink>();
            // Blinks red and white in 0.15-second halves, keeping the sprite's own alpha.
            p.blink.onPeriod = p.blink.offPeriod = 0.15f;
            p.blink.onColor = new Color(1f, 0.3f, 0.3f, 1f);
            p.blink.offColor = Color.white;
            p.blink.preserveAlpha = true;
            p.explosionPrefab = fx.explosion;
            p.ghostPrefab = fx.ghost;
            p.neutralizedEffect = fx.neutralized;

            GameObject body = Kit.Obj("Body", root);
            p.spriteActivator = body.AddComponent<TimedActivation>();
            p.spriteActivator.setActive = false;
            // Targets the root, where DD_Patient receives the message.
            p.spriteActivator.target = root;
            p.spriteActivator.message = "SpriteDeactivated";
            p.scaleTo = body.AddComponent<TweenScaleTo>();
            p.scaleTo.scale = new Vector3(1.2f, 1.2f, 1f);
            p.scaleTo.time = 0.1f;
            p.scaleTo.loopType = iTween.LoopType.pingPong;
            p.scaleTo.oneShot = true;

            // The face starts with the Neutral sprite.
            p.sprite = Kit.Sprite("Face", body, Faces[0]);
            GameObject face = p.sprite.gameObject;
            p.billboard = face.AddComponent<Billboard>();
            p.spin = face.AddComponent<RandomSpin>();
            p.spin.loop = true;
            p.spin.localSpace = true;
            p.shake = face.AddComponent<Shake>();
            p.shake.local = true;
            p.shake.shakeSpeed = 1f;
            p.shine = Kit.Add<ShineEffect>("Shine", body);
            p.shine.sprite = p.shine.gameObject.AddComponent<UISprite>();
            p.shine.sprite.spriteName = "Shine";
            p.neutralFill = Kit.Add<UIFilledSprite>("NeutralFill", body);
            p.neutralFill.spriteName = "NeutralFill";
            p.neutralFill.fillAmount = 0f;
            // An empty fill draws nothing.
            p.neutralFill.enabled = false;
            Kit.Label("Level", body, "0");

            GameObject states = Kit.Obj("States", root);
            // One state per entry of stateTypes (nine in both arrays); the loop reads the
            // per-state tables at the same index.
            p.states = new DD_PatientState[stateTypes.Length];
            for (int i = 0; i < stateTypes.Length; i++)
            {
                // AddComponent(Type) returns Component, so each listed type must derive from
                // DD_PatientState for the cast.
                DD_PatientState s = (DD_PatientState)Kit.Obj(StateNames[i], states).AddComponent(stateTypes[i]);
                s.patient = p;
                s.spriteName = Faces[i];
                s.color = ColorNames[i];
                s.stateColor = StateColors[i];
                s.borderColor = StateColors[i];
                s.startingEnergy = Energy[i];
                s.startingMood = Mood[i];
                // Each state has its own entry sound, e.g. "enterMad".
                s.enterStateClip = Kit.Clip("enter" + StateNames[i], 0.3f);
                if (hints[i] != null)
                {
                    // The hint sprite's name is "Hint" plus the hint, e.g. "HintDowner"; it stays
                    // hidden until something activates it.
                    s.hintObject = Kit.Sprite("Hint", s.gameObject, "Hint" + hints[i]).gameObject;
                    s.hintObject.SetActive(false);
                }
                p.states[i] = s;
            }
            return root;
        }
    }
}
