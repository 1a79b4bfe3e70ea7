/*
 * Registers each KTG screen with Host under a scene name, then boots. Booting builds a persistent
 * GameManager root carrying audio, one AudioManager and a sound bank, and then loads the main
 * menu. Each menu builder makes a widget root raised above the floor, adds a menu component and
 * wires its fields to widgets made through Kit. Its buttons forward taps to the menu object as
 * named messages, many carrying an index such as OptionSelected(i), so the order in which buttons
 * are built fixes what each index means. Scene names are plain strings, so a name registered here
 * must match the one a menu field is given.
 */
using System.Reflection;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The KTG game: its boot objects and the scenes its code names, built in code. The menu scenes
    /// are here; the two gameplay scenes are in KTGGameplayScene.
    /// </summary>
    public static class KTGScenes
    {
        // The scene names the code does not name: the inspector strings of the menus' scene fields.
        public const string GameModeScene = "KTG_GameModeMenu";
        public const string HowToPlayScene = "KTG_HowToPlay";
        public const string HighScoresScene = "KTG_HighScores";
        public const string OptionsScene = "KTG_Options";

        /// <summary>Where the menus' widgets sit: above the floor, so their colliders meet no trigger.</summary>
        static readonly Vector3 UIPosition = new Vector3(0f, 100f, 0f);

        /// <summary>Builds the boot objects and loads the first screen.</summary>
        public static void Start()
        {
            // "KTG_MainMenu" is written out here, in the Boot call and in three builders below, so
            // renaming the scene means changing every copy.
            Host.AddScene("KTG_MainMenu", BuildMainMenu);
            Host.AddScene(GameModeScene, BuildGameModeMenu);
            Host.AddScene(HowToPlayScene, BuildHowToPlay);
            Host.AddScene(HighScoresScene, BuildHighScores);
            Host.AddScene(OptionsScene, BuildOptions);
            Host.AddScene("KTG_Gameplay", KTGGameplayScene.BuildClassic);
            Host.AddScene("KTG_GameplaySuper", KTGGameplayScene.BuildSuper);
            // All AddScene calls come first; Kit.Boot builds the boot objects, runs a frame, then
            // loads KTG_MainMenu by the name registered above.
            Kit.Boot(BuildBoot, "KTG_MainMenu");
        }

        // ---- boot ----

        static void BuildBoot()
        {
            // The project's layer collision matrix: projectiles meet guys on the Enemy and Faded
            // layers, never a guy still spawning (Default layer).
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Projectile"), LayerMask.NameToLayer("Default"));

            // No parent makes this a root object, which DontDestroyOnLoad at the end of the method
            // requires.
            GameObject root = Kit.Obj("GameManager");
            GameManager gm = root.AddComponent<GameManager>();
            gm.audioUtility = root.AddComponent<AudioUtility>();
            AudioSource music = root.AddComponent<AudioSource>();
            music.loop = true;
            gm.settingsFile = "KTG_Settings.bin";
            gm.loadingScene = "";

            // A child of root, so it survives loads with it; it gets its own AudioSource on the
            // next line.
            AudioManager audio = Kit.Add<AudioManager>("AudioManager", root);
            audio.gameObject.AddComponent<AudioSource>();
            // The only entry in managers, so it is the only manager GameManager's start-up sees.
            gm.managers = new Manager[] { audio };

            KTG_SoundBank bank = Kit.Add<KTG_SoundBank>("SoundBank", root);
            // Kit.Clip gives a named, silent clip of the given length in seconds; that length is
            // what AudioUtility.PlayOneShot uses to time the destruction of its temporary object.
            bank.confirmSelect = Kit.Clip("confirmSelect", 0.3f);
            bank.changeSelect = Kit.Clip("changeSelect", 0.2f);
            bank.titleMusic = Kit.Clip("titleMusic", 60f);
            bank.knifeSlash = Kit.Clip("knifeSlash", 0.3f);
            bank.shockwaveKill = Kit.Clip("shockwaveKill", 0.5f);
            bank.yinYangKill = Kit.Clip("yinYangKill", 0.5f);
            bank.spawnSound = Kit.Clip("spawnSound", 0.3f);
            // Kit.Clips appends the index, giving bloodSpray0, bloodSpray1 and bloodSpray2, each
            // 0.6 s long.
            bank.bloodSprays = Kit.Clips("bloodSpray", 3, 0.6f);
            bank.bloodSpraysShort = Kit.Clips("bloodSprayShort", 3, 0.3f);

            // Kept across loads, as the boot scene's objects are.
            Object.DontDestroyOnLoad(root);
        }

        // ---- shared pieces ----

        /// <summary>The root of a screen's widgets.</summary>
        static GameObject UIRoot(string name)
        {
            // Parentless, so its local position is its world position, (0, 100, 0).
            return Kit.Obj(name, null, UIPosition);
        }

        /// <summary>A menu's option buttons, one under the other, each sending OptionSelected(i) to the
        /// menu; the menu's optionObjects and cursor are set to them.</summary>
        static GameObject[] Options(MenuBase menu, GameObject parent, params string[] namesAndTexts)
        {
            // namesAndTexts is read as pairs of object name then label text; the integer division
            // drops an odd trailing entry, so 10 strings give 5 buttons.
            GameObject[] options = new GameObject[namesAndTexts.Length / 2];
            for (int i = 0; i < options.Length; i++)
            {
                // Button i sends OptionSelected(i), so the menu acts on a button's position in the
                // list; reordering the pairs changes which action each button triggers.
                options[i] = Kit.IntButton(namesAndTexts[2 * i], parent, menu.gameObject, "OptionSelected", i, namesAndTexts[2 * i + 1]);
                // Stacked 2 units apart: y = 0, -2, -4 and so on.
                options[i].transform.localPosition = new Vector3(0f, -2f * i, 0f);
            }
            menu.optionObjects = options;
            // A single cursor sprite is made for the whole list, not one per option.
            menu.cursor = Kit.Sprite("Cursor", parent, "Cursor").gameObject;
            return options;
        }

        /// <summary>A mute button: a tap sends MutePressed to target and flips its two faces.</summary>
        static ToggleLabel MuteButton(GameObject parent, GameObject target)
        {
            // No text is passed, so the button gets no Label child; its visible faces are the two
            // labels added below.
            GameObject button = Kit.Button("Mute", parent, target, "MutePressed");
            ToggleLabel toggle = button.AddComponent<ToggleLabel>();
            // Index 0 is the "SOUND ON" face and index 1 the "MUTED" face.
            toggle.labels = new GameObject[]
            {
                Kit.Label("SoundOn", button, "SOUND ON").gameObject,
                Kit.Label("SoundOff", button, "MUTED").gameObject,
            };
            return toggle;
        }

        /// <summary>Four trigger walls on the Boundary layer around a square floor, each facing in
        /// (its forward is the normal a guy bounces off).</summary>
        public static void Boundaries(GameObject parent, float half)
        {
            // For half 20 the north wall is centred at z 21 with a depth of 2, so its inner face
            // lies at z 20, the floor's edge, and its 44-unit length reaches 2 units past each
            // side.
            Wall(parent, "NorthWall", new Vector3(0f, 0f, half + 1f), new Vector3(2f * half + 4f, 2f, 2f), Vector3.back);
            Wall(parent, "SouthWall", new Vector3(0f, 0f, -half - 1f), new Vector3(2f * half + 4f, 2f, 2f), Vector3.forward);
            Wall(parent, "EastWall", new Vector3(half + 1f, 0f, 0f), new Vector3(2f, 2f, 2f * half + 4f), Vector3.left);
            Wall(parent, "WestWall", new Vector3(-half - 1f, 0f, 0f), new Vector3(2f, 2f, 2f * half + 4f), Vector3.right);
        }

        static void Wall(GameObject parent, string name, Vector3 position, Vector3 size, Vector3 inward)
        {
            GameObject wall = Kit.Obj(name, parent, position);
            wall.layer = LayerMask.NameToLayer("Boundary");
            // LookRotation turns the wall so its forward axis is the inward vector; that forward
            // axis is the normal that guys bounce off.
            wall.transform.rotation = Quaternion.LookRotation(inward, Vector3.up);
            BoxCollider box = wall.AddComponent<BoxCollider>();
            box.size = size;
            // As a trigger it reports contact instead of stopping bodies physically.
            box.isTrigger = true;
        }

        /// <summary>This Guy: a walker with a body, a round collider and his walk sprite.</summary>
        public static KTG_ThisGuy ThisGuy(GameObject parent, Vector3 position, Vector3 heading, Camera camera)
        {
            GameObject go = Kit.Obj("ThisGuy", parent, position);
            // Put on the Player layer, apart from the Boundary walls and the Projectile layer set
            // up at boot.
            go.layer = LayerMask.NameToLayer("Player");
            // heading sets his starting facing; the main menu passes Vector3.forward.
            go.transform.rotation = Quaternion.LookRotation(heading, Vector3.up);
            KTG_ThisGuy guy = go.AddComponent<KTG_ThisGuy>();
            guy.animPrefix = "ThisGuy";
            guy.startingSpeed = 5f;
            guy.maxSpeed = 10f;
            guy.accelerationRate = 5f;
            guy.maxRotation = 180f;
            guy.startingRotation = 30f;
            guy.rotationAccelRate = 120f;
            go.AddComponent<Rigidbody>();
            go.AddComponent<SphereCollider>().radius = 1f;
            // Starts on the frames named ThisGuyUpWalk; the first frame shown is ThisGuyUpWalk0.
            WalkSprite(go, "ThisGuyUpWalk", camera);
            return guy;
        }

        /// <summary>A guy's sprite child: the animated walk sprite, turned to the camera, with the
        /// facing that picks its walk frames.</summary>
        public static GameObject WalkSprite(GameObject guy, string firstPrefix, Camera camera)
        {
            // The initial sprite is the prefix's frame 0, and the animation below steps through
            // the prefix's frames at 8 per second.
            UISprite sprite = Kit.Sprite("Sprite", guy, firstPrefix + "0");
            UISpriteAnimation anim = sprite.gameObject.AddComponent<UISpriteAnimation>();
            anim.namePrefix = firstPrefix;
            anim.framesPerSecond = 8f;
            sprite.gameObject.AddComponent<DirectionAnimState>();
            // camera may be null, as the main menu passes; Billboard then returns without turning,
            // so the sprite keeps its parent's rotation.
            sprite.gameObject.AddComponent<Billboard>().m_Camera = camera;
            return sprite.gameObject;
        }

        // ---- main menu ----

        static void BuildMainMenu()
        {
            GameObject ui = UIRoot("MainMenuUI");
            KTG_MainMenu menu = Kit.Add<KTG_MainMenu>("MainMenu", ui);
            menu.gameObject.AddComponent<AudioSource>();
            // Start leads to the game mode menu, not straight to gameplay.
            menu.mainGameScene = GameModeScene;
            menu.howToPlayScene = HowToPlayScene;
            menu.highScoresScene = HighScoresScene;
            // The credits field points at the options scene, which holds both the options and the
            // credits.
            menu.creditsScene = OptionsScene;
            // These pairs give OptionSelected indices Start 0, HowToPlay 1, HighScores 2, Credits
            // 3 and Exit 4.
            Options(menu, menu.gameObject,
                "Start", "START",
                "HowToPlay", "HOW TO PLAY",
                "HighScores", "HIGH SCORES",
                "Credits", "OPTIONS & CREDITS",
                "Exit", "EXIT");
            // Parented to the widget root rather than the menu object, but its taps still go to
            // the menu object.
            menu.muteButton = MuteButton(ui, menu.gameObject);
            menu.titleEffect = Kit.Sprite("TitleEffect", ui, "TitleLogo").gameObject;
            Kit.Label("Title", ui, "KTG");

            // The intro: once it has played, the title effect is shown (KTG_MainMenu.ActivateEffect).
            TimedActivation intro = Kit.Add<TimedActivation>("Intro", ui);
            intro.timeDelay = 2f;
            intro.setActive = false;
            intro.target = menu.gameObject;
            intro.message = "ActivateEffect";

            // This Guy walks the floor behind the menu, inside its walls.
            GameObject arena = Kit.Obj("Arena");
            // The arena is a root object at the origin, so its walls sit at ±21 on the floor, well
            // below the widgets at y 100.
            Boundaries(arena, 20f);
            // The null camera leaves his sprite's facing untouched by Billboard.
            menu.thisGuy = ThisGuy(arena, Vector3.zero, Vector3.forward, null);
        }

        // ---- game mode menu ----

        static void BuildGameModeMenu()
        {
            GameObject ui = UIRoot("GameModeUI");
            KTG_GameModeMenu menu = Kit.Add<KTG_GameModeMenu>("GameModeMenu", ui);
            menu.gameObject.AddComponent<AudioSource>();
            // One scene per page, in the pages' order, then the main menu last.
            menu.loadScenes = new string[] { "KTG_Gameplay", "KTG_GameplaySuper", "KTG_MainMenu" };
            // Page 0, Classic, is built active and Sharpened inactive, so the first scene in
            // loadScenes matches the page shown first.
            ActivationSelector pages = menu.gameObject.AddComponent<ActivationSelector>();
            GameObject classic = Kit.Obj("Classic", ui);
            Kit.Label("Name", classic, "CLASSIC");
            Kit.Label("About", classic, "THAT GUY MAKES THIS GUY FASTER");
            GameObject sharpened = Kit.Obj("Sharpened", ui, false);
            Kit.Label("Name", sharpened, "SHARPENED");
            Kit.Label("About", sharpened, "SWARMS AND BOSSES");
            pages.selectionObjects = new GameObject[] { classic, sharpened };
            // Play is OptionSelected(0) and MainMenu is OptionSelected(1).
            Options(menu, ui, "Play", "PLAY", "MainMenu", "MAIN MENU");
            Kit.Button("Next", ui, menu.gameObject, "Next", ">");
            Kit.Button("Back", ui, menu.gameObject, "Back", "<");
        }

        // ---- how to play ----

        // Placeholder page texts: the real pages are art that is not here.
        static readonly string[][] Topics =
        {
            new[] { "Controls", "CONTROLS", "CONTROLS PAGE", "CONTROLS PAGE" },
            new[] { "Powerups", "POWERUPS", "POWERUPS PAGE", "POWERUPS PAGE" },
            new[] { "Guys", "GUYS", "GUYS PAGE", "GUYS PAGE", "GUYS PAGE" },
            new[] { "SpecialGuys", "SPECIAL GUYS", "SPECIAL GUYS PAGE", "SPECIAL GUYS PAGE", "SPECIAL GUYS PAGE" },
        };

        /// <summary>
        /// Builds a list of four topics plus an exit option; each topic is a hidden page menu of
        /// its own.
        /// </summary>
        static void BuildHowToPlay()
        {
            GameObject ui = UIRoot("HowToPlayUI");
            KTG_HowToPlayMenu menu = Kit.Add<KTG_HowToPlayMenu>("HowToPlayMenu", ui);
            menu.gameObject.AddComponent<AudioSource>();
            menu.mainMenuScene = "KTG_MainMenu";
            menu.title = Kit.Label("Title", menu.gameObject, "HOW TO PLAY");
            ActivationSelector topicSelector = menu.gameObject.AddComponent<ActivationSelector>();

            // The list of topics, then exit (KTG_HowToPlayMenu.HowToPlayPages order).
            string[] options = new string[2 * (Topics.Length + 1)];
            // With four topics, options holds 10 strings: pairs 0 to 3 are the topics and the last
            // pair is Exit, which becomes OptionSelected(4).
            GameObject[] topics = new GameObject[Topics.Length];
            for (int i = 0; i < Topics.Length; i++)
            {
                options[2 * i] = Topics[i][0];
                options[2 * i + 1] = Topics[i][1];
                // Topic receives the whole row: its name, its title and then its page texts.
                topics[i] = Topic(ui, Topics[i]);
            }
            options[options.Length - 2] = "Exit";
            options[options.Length - 1] = "MAIN MENU";
            Options(menu, menu.gameObject, options);
            // The selector's index i is the same topic as option i, and every topic starts hidden.
            topicSelector.selectionObjects = topics;
        }

        /// <summary>A topic: a page menu (hidden until opened) whose pages are its children; a tap on
        /// Return goes back to the list.</summary>
        static GameObject Topic(GameObject parent, string[] topic)
        {
            // Built inactive, so nothing of the topic shows until it is selected.
            GameObject go = Kit.Obj(topic[0] + "Topic", parent, false);
            PageMenu pages = go.AddComponent<PageMenu>();
            ActivationSelector selector = go.AddComponent<ActivationSelector>();
            Kit.Label("Title", go, topic[1]);
            // Rows hold a name, a title and then the page texts, so Controls (4 entries) has 2
            // pages and Guys (5 entries) has 3.
            selector.selectionObjects = new GameObject[topic.Length - 2];
            for (int p = 2; p < topic.Length; p++)
            {
                // Pages are numbered from 1, and only the first page (p == 2) starts active.
                GameObject page = Kit.Obj("Page" + (p - 1), go, p == 2);
                Kit.Label("Text", page, topic[p]);
                // Shows the page's place among all pages, e.g. "1 / 3" for the first Guys page.
                Kit.Label("Number", page, (p - 1) + " / " + (topic.Length - 2));
                selector.selectionObjects[p - 2] = page;
            }
            Kit.Button("Next", go, go, "Next", ">");
            Kit.Button("Back", go, go, "Back", "<");
            // Return sends OptionSelected(0) to the topic's own object, not to the how-to-play
            // menu.
            Kit.IntButton("Return", go, go, "OptionSelected", 0, "BACK");
            return go;
        }

        // ---- high scores and stats ----

        static readonly string[] DefaultNames = { "ANNA", "BERT", "CLEO", "DOUG", "EDNA", "FRED", "GWEN", "HANK", "IRIS", "JACK" };

        /// <summary>
        /// Sets up two score tables on one page and a stats page; the Next, Back and PlayAgain taps
        /// go to the pages object, while Exit goes to the menu.
        /// </summary>
        static void BuildHighScores()
        {
            GameObject ui = UIRoot("HighScoresUI");
            UICamera uiCamera = Kit.Add<UICamera>("UICamera", ui);
            uiCamera.gameObject.AddComponent<Camera>();

            KTG_HighScoreMenu menu = Kit.Add<KTG_HighScoreMenu>("HighScoreMenu", ui);
            menu.gameObject.AddComponent<AudioSource>();
            menu.mainMenuScene = "KTG_MainMenu";
            menu.highScoresFile = "KTG_HighScores.bin";
            // Rows 0-9 are Classic and 10-19 Sharpened (KTG_HighScoreMenu.NewScore).
            menu.scoresDisplayed = 20;
            // Two game types with ten rows each fill the 20 displayed rows.
            menu.numGameTypes = 2;
            ActivationSelector tables = menu.gameObject.AddComponent<ActivationSelector>();

            KTG_HighScorePages pages = Kit.Add<KTG_HighScorePages>("Pages", ui);
            pages.gameObject.AddComponent<AudioSource>();
            ActivationSelector pageSelector = pages.gameObject.AddComponent<ActivationSelector>();
            pages.highScoreMenu = menu;
            // Sharpened, Classic, then the stats page.
            pages.numPages = 3;
            menu.pages = pages;

            GameObject tablesPage = Kit.Obj("TablesPage", ui);
            menu.titleLabel = Kit.Label("Title", tablesPage, "SHARPENED");
            // The three 20-slot arrays are indexed by row, and the two Table calls below fill
            // slots 10–19 and 0–9.
            menu.nameLabels = new UILabel[20];
            menu.scoreLabels = new UILabel[20];
            menu.scoreObjects = new GameObject[20];
            // Sharpened comes first in the selector, matching the title's initial "SHARPENED".
            GameObject sharpened = Table(tablesPage, "SharpenedTable", "S", 10, menu);
            GameObject classic = Table(tablesPage, "ClassicTable", "C", 0, menu);
            tables.selectionObjects = new GameObject[] { sharpened, classic };

            // The stats page starts hidden; pageSelector's index 0 is the tables page and index 1
            // is the stats page.
            GameObject statsPage = Kit.Obj("StatsPage", ui, false);
            menu.statsMenu = StatsMenu(statsPage);
            pageSelector.selectionObjects = new GameObject[] { tablesPage, statsPage };

            // The arrow buttons have no text; each one's face is an arrow sprite child.
            menu.nextButton = Kit.Button("Next", ui, pages.gameObject, "Next");
            Kit.Sprite("Arrow", menu.nextButton, "ArrowRight");
            menu.backButton = Kit.Button("Back", ui, pages.gameObject, "Back");
            Kit.Sprite("Arrow", menu.backButton, "ArrowLeft");
            // Exit sends OptionSelected(0) to the menu, while PlayAgain sends OptionSelected(1) to
            // the pages object; pages.optionObjects lists only Exit.
            menu.mainMenuOption = Kit.IntButton("Exit", ui, menu.gameObject, "OptionSelected", 0, "EXIT");
            menu.playAgainOption = Kit.IntButton("PlayAgain", ui, pages.gameObject, "OptionSelected", 1, "PLAY AGAIN");
            pages.optionObjects = new GameObject[] { menu.mainMenuOption };
            pages.cursor = Kit.Sprite("Arrows", ui, "Arrows").gameObject;

            // The menu object receives the name input's events.
            UIInput input = Kit.Add<UIInput>("NameInput", ui);
            input.eventReceiver = menu.gameObject;
            menu.input = input;
            menu.upperBlackout = Kit.Sprite("UpperBlackout", ui, "Black").gameObject;
            menu.lowerBlackout = Kit.Sprite("LowerBlackout", ui, "Black").gameObject;
        }

        /// <summary>One mode's table: ten rows, best first, of the menu's rows first..first+9 (a block
        /// rises in score from its first row). Each row's name label holds the default name.</summary>
        static GameObject Table(GameObject parent, string name, string prefix, int first, KTG_HighScoreMenu menu)
        {
            GameObject table = Kit.Obj(name, parent);
            for (int rank = 1; rank <= 10; rank++)
            {
                // With first 10, rank 1 maps to row 19 and rank 10 to row 10, so a block's best
                // score sits at its highest index.
                int i = first + 10 - rank;
                GameObject row = Kit.Obj(prefix + rank, table, new Vector3(0f, -rank, 0f));
                menu.nameLabels[i] = Kit.Label("Name", row, DefaultNames[rank - 1]);
                menu.scoreLabels[i] = Kit.Label("Score", row, "0");
                menu.scoreObjects[i] = row;
            }
            return table;
        }

        /// <summary>The stats page: a label for each of KTG_StatsMenu's label fields, named after it.</summary>
        static KTG_StatsMenu StatsMenu(GameObject page)
        {
            KTG_StatsMenu stats = Kit.Add<KTG_StatsMenu>("Stats", page);
            stats.gameObject.AddComponent<AudioSource>();
            // Only public instance fields declared on KTG_StatsMenu itself are read, so inherited
            // fields are skipped; each UILabel field gets a new label named after it, starting at
            // "0".
            foreach (FieldInfo f in typeof(KTG_StatsMenu).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (f.FieldType == typeof(UILabel)) f.SetValue(stats, Kit.Label(f.Name, stats.gameObject, "0"));
            }
            // Parented to the page, but it sends OptionSelected(1) to the stats object.
            Kit.IntButton("Play", page, stats.gameObject, "OptionSelected", 1, "PLAY CLASSIC");
            return stats;
        }

        // ---- options and credits ----

        static void BuildOptions()
        {
            GameObject ui = UIRoot("OptionsUI");
            KTG_Options options = Kit.Add<KTG_Options>("OptionsScreen", ui);
            ActivationSelector checkBoxes = options.gameObject.AddComponent<ActivationSelector>();

            GameObject panel = Kit.Obj("OptionsPanel", ui);
            options.options = panel;
            Kit.Label("Title", panel, "OPTIONS");
            // KTG_Options.Controls order.
            string[] controls = { "ClassicControls", "CLASSIC", "LeftJoystick", "JOYSTICK LEFT", "RightJoystick", "JOYSTICK RIGHT" };
            // One check sprite for each of the three controls buttons; button i sends
            // ControlsButtonPressed(i) in the order classic, left joystick, right joystick.
            checkBoxes.selectionObjects = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject button = Kit.IntButton(controls[2 * i], panel, options.gameObject, "ControlsButtonPressed", i, controls[2 * i + 1]);
                checkBoxes.selectionObjects[i] = Kit.Sprite("Check", button, "Checked").gameObject;
            }
            // Checkbox 0 is classic and checkbox 1 is the left joystick; the third, right
            // joystick, is reachable only through the selector.
            options.classicCheckbox = checkBoxes.selectionObjects[0];
            options.joystickCheckbox = checkBoxes.selectionObjects[1];
            options.muteButton = MuteButton(panel, options.gameObject);
            Kit.Button("CreditsButton", panel, options.gameObject, "CreditsPressed", "CREDITS");
            Kit.Button("Back", panel, options.gameObject, "ReturnPressed", "MAIN MENU");

            GameObject credits = Kit.Obj("Credits", ui);
            AudioSource creditsMusic = credits.AddComponent<AudioSource>();
            creditsMusic.clip = Kit.Clip("creditsMusic", 60f);
            // Keeps the credits music from starting when the scene is built.
            creditsMusic.playOnAwake = false;
            Kit.Label("Heading", credits, "CREDITS");
            Kit.Label("Made", credits, "A GAME BY ITS MAKERS");
            options.credits = credits;
            // Parented to the widget root rather than the panel, and it sends the same
            // ReturnPressed message as the panel's MAIN MENU button.
            options.returnButton = Kit.Button("Return", ui, options.gameObject, "ReturnPressed", "RETURN");
        }
    }
}
