/*
 * Sets up the game at start: fills the billing catalogue, registers a builder for each named
 * scene, then boots with a persistent manager object and the main menu. The boot object carries
 * the GameManager, its managers in start order, the item inventory and the sound bank. Menus later
 * find the inventory items built here by id through BootItem. ModeOrder and ModeNames are parallel
 * tables that fix each game type's index. The mode menu's conveyor, ConfigureMode's pass rule and
 * ModeName all index into them, and the leaderboard screen reuses them. The mode menu builds one
 * disabled DD_GameModeBasic per type, for display only.
 */
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The DD game: its boot objects and the scenes its code names, built in code. The boot and the
    /// path into gameplay (main menu, game mode menu, loading) are here; the other menu screens are
    /// in DDMenuScenes, the gameplay scene in DDGameplayScene.
    /// </summary>
    public static class DDScenes
    {
        /// <summary>
        /// This name is used both as the registered scene name and as the GameManager's
        /// loadingScene, so the two always match.
        /// </summary>
        public const string LoadingScene = "DD_Loading";

        /// <summary>The game types in the order of the mode menu's conveyor. The conveyor index is what
        /// the mode menu hands to the gameplay scene (GameManager.TransferTable["GameMode"]), so the
        /// gameplay scene's modes[] holds its modes in this same order.</summary>
        public static readonly DD_GameMode.GameType[] ModeOrder =
        {
            DD_GameMode.GameType.STANDARD,
            DD_GameMode.GameType.BODYCOUNT,
            DD_GameMode.GameType.SIMPLE,
            DD_GameMode.GameType.STANDARD_FLATLINE,
            DD_GameMode.GameType.BODYCOUNT_FLATLINE,
            DD_GameMode.GameType.EXPERIMENTAL,
            DD_GameMode.GameType.SURVIVAL,
            DD_GameMode.GameType.SURVIVAL_FLATLINE,
            DD_GameMode.GameType.HARDCORE,
        };

        /// <summary>
        /// Parallel to ModeOrder: ModeNames[i] is the display name of ModeOrder[i]. ModeName and
        /// the mode menu both index it that way, so a new type needs its name at the same position.
        /// </summary>
        static readonly string[] ModeNames =
        {
            "Standard", "Body Count", "Simple", "Standard Flatline", "Body Count Flatline",
            "Experimental", "Survival", "Survival Flatline", "Hardcore",
        };

        /// <summary>The item the daily reward gives (a boost that is not sold).</summary>
        public const string RewardItemId = "boost_coins";

        /// <summary>Builds the boot objects and loads the first screen.</summary>
        public static void Start()
        {
            // The catalogue is filled first, before any scene is registered and before the boot
            // builds the PurchaseManager.
            FillCatalogue();
            // Each scene name is paired with the method that builds it. The gameplay scene and the
            // other menu screens come from DDGameplayScene and DDMenuScenes.
            Host.AddScene("DD_MainMenu", BuildMainMenu);
            Host.AddScene("DD_GameModeMenu", BuildGameModeMenu);
            Host.AddScene(LoadingScene, BuildLoading);
            Host.AddScene("DD_Gameplay", DDGameplayScene.Build);
            Host.AddScene("DD_HowToPlay", DDMenuScenes.BuildHowToPlay);
            Host.AddScene("DD_Leaderboards", DDMenuScenes.BuildLeaderboards);
            Host.AddScene("DD_Store", DDMenuScenes.BuildStore);
            Host.AddScene("DD_Options", DDMenuScenes.BuildOptions);
            // Boot comes after all the registrations, with DD_MainMenu as the first screen, so
            // that screen already has its builder.
            Kit.Boot(BuildBoot, "DD_MainMenu");
        }

        /// <summary>The billing catalogue (what Unibill's inventory file would list).</summary>
        static void FillCatalogue()
        {
            // Five consumable coin products come first, then two non-consumables, the pass and the
            // multiplier. Each is given an id, a display name, a description and a purchase type.
            Unibiller.Catalogue.Add(new PurchasableItem("com.privonor.dailydose.coinssmall", "2,500 Coins", "A small bag of M.M.M. Coins.", PurchaseType.CONSUMABLE));
            Unibiller.Catalogue.Add(new PurchasableItem("com.privonor.dailydose.coinsmedium", "5,000 Coins", "A bag of M.M.M. Coins.", PurchaseType.CONSUMABLE));
            Unibiller.Catalogue.Add(new PurchasableItem("com.privonor.dailydose.coinslarge", "10,000 Coins", "A large bag of M.M.M. Coins.", PurchaseType.CONSUMABLE));
            Unibiller.Catalogue.Add(new PurchasableItem("com.privonor.dailydose.coinsextralarge", "20,000 Coins", "A crate of M.M.M. Coins.", PurchaseType.CONSUMABLE));
            Unibiller.Catalogue.Add(new PurchasableItem("com.privonor.dailydose.coinslargest", "40,000 Coins", "A vault of M.M.M. Coins.", PurchaseType.CONSUMABLE));
            Unibiller.Catalogue.Add(new PurchasableItem("com.privonor.dailydose.pass", "Maximum Clearance Pass", "Unlocks every game mode.", PurchaseType.NON_CONSUMABLE));
            Unibiller.Catalogue.Add(new PurchasableItem("com.privonor.dailydose.coinmulti", "Coin Multiplier", "Doubles the coins earned in every game.", PurchaseType.NON_CONSUMABLE));
        }

        // ---- boot ----

        static void BuildBoot()
        {
            GameObject root = Kit.Obj("GameManager");
            GameManager gm = root.AddComponent<GameManager>();
            gm.audioUtility = root.AddComponent<AudioUtility>();
            // A looping AudioSource sits on the root itself. The AudioManager gets its own
            // separate AudioSource on its child object.
            AudioSource music = root.AddComponent<AudioSource>();
            music.loop = true;
            // settingsFile is a file name, and loadingScene is the registered name of the loading
            // scene.
            gm.settingsFile = "settings.bin";
            gm.loadingScene = LoadingScene;

            AudioManager audio = Kit.Add<AudioManager>("AudioManager", root);
            audio.gameObject.AddComponent<AudioSource>();
            PurchaseManager purchases = Kit.Add<PurchaseManager>("PurchaseManager", root);
            GoogleGamesManager games = Kit.Add<GoogleGamesManager>("GoogleGamesManager", root);
            DD_Inventory inventory = Kit.Add<DD_Inventory>("Inventory", root);
            // BuildItems fills the inventory object with one child per item before the stats
            // manager is created.
            BuildItems(inventory.gameObject);
            DD_Stats stats = Kit.Add<DD_Stats>("Stats", root);
            stats.highScoresFile = "highscores.bin";
            // The stats manager gets three stats file names, plain, encrypted and decrypted, with
            // useEncryption on and scoresDisplayed at 2.
            stats.scoresDisplayed = 2;
            stats.useEncryption = true;
            stats.statsFile = "stats.bin";
            stats.encryptedStatsFile = "statsEncrypted.bin";
            stats.decryptedStatsFile = "statsDecrypted.bin";
            // DD_Stats reads the inventory and the billing counts when it loads, so it starts last.
            gm.managers = new Manager[] { audio, purchases, games, inventory, stats };

            // DD_Achievements and the sound bank are children of the root but not in the managers
            // array.
            Kit.Add<DD_Achievements>("AchievementIds", root);
            DD_SoundBank bank = Kit.Add<DD_SoundBank>("SoundBank", root);
            // Some clips pass Kit.Clip a second number and others pass only the clip name; the
            // music clips pass 60.
            bank.optionConfirmed = Kit.Clip("optionConfirmed", 0.3f);
            bank.menuCycle = Kit.Clip("menuCycle", 0.2f);
            bank.patientDeath = Kit.Clip("patientDeath");
            bank.patientNeutralized = Kit.Clip("patientNeutralized");
            bank.endCombo = Kit.Clip("endCombo");
            bank.multiDown = Kit.Clip("multiDown");
            bank.timesUp = Kit.Clip("timesUp");
            bank.timeWarning = Kit.Clip("timeWarning", 0.5f);
            bank.start = Kit.Clip("start");
            bank.patientStartDeath = Kit.Clip("patientStartDeath");
            bank.patientStopDying = Kit.Clip("patientStopDying");
            bank.cantDoThat = Kit.Clip("cantDoThat", 0.3f);
            bank.patientDrop = Kit.Clip("patientDrop", 0.3f);
            bank.patientPop = Kit.Clip("patientPop", 0.3f);
            bank.neutralizeFive = Kit.Clip("neutralizeFive");
            bank.patientStreak = Kit.Clip("patientStreak");
            bank.levelUp = Kit.Clip("levelUp");
            bank.titleMusic = Kit.Clip("titleMusic", 60f);
            bank.gameplayMusic = Kit.Clip("gameplayMusic", 60f);

            // Kept across loads, as the boot scene's objects are.
            Object.DontDestroyOnLoad(root);
        }

        /// <summary>One child of each DD_Item kind: tools (one free) and boosts, the reward boost not sold.
        /// A tool is a button that uses it (ActivateItem) once the gameplay HUD holds it.</summary>
        static void BuildItems(GameObject inventory)
        {
            // The stethoscope costs 0 and is the free tool. Tool costs rise in steps of 500, up to
            // 2500 for the prescription pad.
            Tool<DD_Item>(inventory, "Stethoscope", "tool_stethoscope", "Stethoscope", 0, DD_Item.ItemType.MULTI,
                "A doctor's basic kit. No special effect.");
            Tool<DD_HintItem>(inventory, "Magnifier", "tool_magnifier", "Magnifier", 500, DD_Item.ItemType.HINT,
                "Tap it to show or hide hints on the patients.");
            // The pill box needs a stored pill: a child object with its own DD_Pill, whose sprite
            // field is a UISprite added to that same child.
            DD_PillCache cache = Tool<DD_PillCache>(inventory, "PillBox", "tool_pillbox", "Pill Box", 1000, DD_Item.ItemType.STASH,
                "Tap it to stash the current pill, tap again to swap it back.");
            cache.activationSound = Kit.Clip("stash", 0.3f);
            GameObject stored = Kit.Obj("StoredPill", cache.gameObject);
            cache.storedPill = stored.AddComponent<DD_Pill>();
            cache.storedPill.sprite = stored.AddComponent<UISprite>();
            DD_MultiMod multi = Tool<DD_MultiMod>(inventory, "Clipboard", "tool_clipboard", "Clipboard", 1500, DD_Item.ItemType.MULTI_MOD,
                "Your multiplier starts one higher.");
            // startMultiMod of 1 matches its brief: the multiplier starts one higher.
            multi.startMultiMod = 1;
            DD_DeathMod death = Tool<DD_DeathMod>(inventory, "Defibrillator", "tool_defibrillator", "Defibrillator", 2000, DD_Item.ItemType.DEATH_DELAY,
                "Patients take longer to die.");
            death.deathMulti = 0.5f;
            DD_PillChanceMod chance = Tool<DD_PillChanceMod>(inventory, "PrescriptionPad", "tool_prescription", "Prescription Pad", 2500, DD_Item.ItemType.PILL_CHANCE,
                "Super pills come twice as often.");
            // pillTypes and weightMulti are parallel arrays. SUPER gets a weight factor of 2,
            // matching the brief.
            chance.pillTypes = new DD_Pill.PillType[] { DD_Pill.PillType.SUPER };
            chance.weightMulti = new float[] { 2f };

            // Boost costs run 100, 150, 200, 250, 300 and 400, all below the cheapest paid tool.
            DD_PointBoost points = Boost<DD_PointBoost>(inventory, "PointsBoost", "boost_points", "Bonus Points", 100, DD_Item.ItemType.PATIENT_POINTS,
                "+10 points for every patient neutralized.");
            points.bonusPerPatient = 10;
            DD_StreakSaver saver = Boost<DD_StreakSaver>(inventory, "StreakSaver", "boost_streaksaver", "Streak Saver", 150, DD_Item.ItemType.STREAK_SAVER,
                "One death does not break your streak.");
            saver.streakBuffer = 1;
            // Overtime and Chain Breaker get no settings beyond the common item fields.
            Boost<DD_GameExtender>(inventory, "Overtime", "boost_overtime", "Overtime", 200, DD_Item.ItemType.TIME_EXTEND,
                "15 more seconds in timed modes.");
            Boost<DD_DeathChainBreaker>(inventory, "ChainBreaker", "boost_chainbreaker", "Chain Breaker", 250, DD_Item.ItemType.NO_DEATH_CHAIN,
                "A death does not spread to its neighbours.");
            Boost<DD_PillPlusBoost>(inventory, "PillPlus", "boost_pillplus", "Super Pill Plus", 300, DD_Item.ItemType.SUPER_PILL_PLUS,
                "Every pill plus is a super one.");
            // The coin boost takes RewardItemId as its id, which is how the main menu's BootItem
            // lookup finds it. It is the only item here with availableForPurchase set to false.
            DD_CoinMulti coins = Boost<DD_CoinMulti>(inventory, "CoinBoost", RewardItemId, "Coin Boost", 400, DD_Item.ItemType.COIN_MULTI,
                "Doubles the coins earned in one game.");
            coins.multiMod = 2f;
            coins.availableForPurchase = false;
        }

        /// <summary>
        /// A tool is an Item plus a BoxCollider and a UIButtonMessage whose function is
        /// ActivateItem, so a click on the tool's object sends that message.
        /// </summary>
        static T Tool<T>(GameObject inventory, string name, string id, string displayName, int cost, DD_Item.ItemType type, string brief) where T : DD_Item
        {
            T item = Item<T>(inventory, name, id, displayName, cost, type, brief);
            item.gameObject.AddComponent<BoxCollider>();
            UIButtonMessage use = item.gameObject.AddComponent<UIButtonMessage>();
            use.functionName = "ActivateItem";
            return item;
        }

        /// <summary>
        /// A boost is an Item with isPowerup set. Unlike a tool, it gets no collider and no button
        /// message.
        /// </summary>
        static T Boost<T>(GameObject inventory, string name, string id, string displayName, int cost, DD_Item.ItemType type, string brief) where T : DD_Item
        {
            T item = Item<T>(inventory, name, id, displayName, cost, type, brief);
            item.isPowerup = true;
            return item;
        }

        /// <summary>
        /// Sets the fields every item shares. descriptionText joins the display name and the brief
        /// with ": ". spriteName is "Item_" plus the object name, so CoinBoost uses Item_CoinBoost,
        /// the same icon the main menu's reward panel shows.
        /// </summary>
        static T Item<T>(GameObject inventory, string name, string id, string displayName, int cost, DD_Item.ItemType type, string brief) where T : DD_Item
        {
            T item = Kit.Add<T>(name, inventory);
            item.id = id;
            item.displayName = displayName;
            item.cost = cost;
            item.itemType = type;
            item.briefDescription = brief;
            item.descriptionText = displayName + ": " + brief;
            item.spriteName = "Item_" + name;
            return item;
        }

        /// <summary>A boot inventory item by id (scenes refer to the items the boot holds).</summary>
        public static DD_Item BootItem(string id)
        {
            // Searches DD_Inventory.AllItems in order and returns the first item whose id matches
            // exactly. It returns null when none matches, so a wrong id gives null rather than an
            // error.
            foreach (DD_Item item in DD_Inventory.AllItems)
                if (item.id == id) return item;
            return null;
        }

        /// <summary>The inspector values of a game mode of that type: the rules the menus read
        /// (pass, powerups) and the kind of game. Gameplay values are the gameplay scene's.</summary>
        public static void ConfigureMode(DD_GameModeBasic mode, DD_GameMode.GameType type)
        {
            mode.gameType = type;
            // Only the two body count types get ModeType.BODYCOUNT; every other type is TIMED.
            mode.modeType = type == DD_GameMode.GameType.BODYCOUNT || type == DD_GameMode.GameType.BODYCOUNT_FLATLINE
                ? DD_GameMode.ModeType.BODYCOUNT : DD_GameMode.ModeType.TIMED;
            // The id is the prefix plus the enum name, for example LEADERBOARD_ID_SURVIVAL.
            mode.leaderboardID = "LEADERBOARD_ID_" + type;
            // The three first modes are free; the others need the M.M.M. pass.
            mode.needsPass = System.Array.IndexOf(ModeOrder, type) >= 3;
            // For example, HARDCORE at index 8 needs the pass and allows no powerups, while SIMPLE
            // at index 2 is free but also allows none. A type missing from ModeOrder gets index
            // -1, so it is free.
            mode.allowPowerups = type != DD_GameMode.GameType.SIMPLE && type != DD_GameMode.GameType.HARDCORE;
        }

        public static string ModeName(DD_GameMode.GameType type)
        {
            // Finds the type's index in ModeOrder and reads ModeNames at that index. A type absent
            // from ModeOrder gives -1, and the array access then throws IndexOutOfRangeException.
            return ModeNames[System.Array.IndexOf(ModeOrder, type)];
        }

        // ---- DD_MainMenu ----

        static void BuildMainMenu()
        {
            GameObject root = Kit.Obj("MainMenu");
            DD_MainMenu menu = root.AddComponent<DD_MainMenu>();
            Kit.Label("Title", root, "DD");

            GameObject options = Kit.Obj("MenuOptions", root);
            menu.options = options;
            // names and texts are parallel arrays. Each button sends OptionSelected with its
            // index, so Play is 0 and Exit is 5. The buttons stack 60 units apart, which puts Exit
            // at y -300.
            string[] names = { "Play", "HowToPlay", "Store", "HighScores", "Options", "Exit" };
            string[] texts = { "Play", "How to Play", "Store", "High Scores", "Options", "Exit" };
            menu.optionObjects = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                menu.optionObjects[i] = Kit.IntButton(names[i], options, root, "OptionSelected", i, texts[i]);
                menu.optionObjects[i].transform.localPosition = new Vector3(0f, -60f * i, 0f);
            }
            menu.cursor = Kit.Sprite("Cursor", options, "Cursor").gameObject;
            // The sign in and sign out buttons are not in optionObjects; they send their own
            // messages to the root.
            menu.signInButton = Kit.Button("SignIn", options, root, "SignInPressed", "Sign In");
            menu.signOutButton = Kit.Button("SignOut", options, root, "SignOutPressed", "Sign Out");

            GameObject reward = Kit.Obj("RewardPanel", root);
            menu.rewardPanel = reward;
            menu.rewardMessage = Kit.Label("RewardMessage", reward);
            Kit.Sprite("RewardIcon", reward, "Item_CoinBoost");
            menu.rewardAmount = Kit.Label("RewardAmount", reward);
            // The reward item comes from the boot inventory by RewardItemId. It is null if the
            // inventory holds no item with that id when the menu is built.
            menu.rewardItem = BootItem(RewardItemId);
            Kit.Button("RewardOk", reward, root, "RewardClicked", "Thanks!");

            // The second panel has a label with no text set here and a Sorry button that sends
            // SorryClicked to the root.
            GameObject timeTravel = Kit.Obj("TimeTravelPanel", root);
            menu.timeTravelPanel = timeTravel;
            menu.timeTravelLabel = Kit.Label("TimeTravelLabel", timeTravel);
            Kit.Button("Sorry", timeTravel, root, "SorryClicked", "Sorry");
        }

        // ---- DD_GameModeMenu ----

        static void BuildGameModeMenu()
        {
            GameObject root = Kit.Obj("ModeMenu");
            // The conveyor and the menu component share the root object. The mode objects and
            // slots go under a separate Modes child.
            ObjectConveyor conveyor = root.AddComponent<ObjectConveyor>();
            DD_GameModeMenu menu = root.AddComponent<DD_GameModeMenu>();
            Kit.Label("Title", root, "Choose a Mode");

            // The mode conveyor: one game mode per game type, shown one at a time.
            GameObject modes = Kit.Obj("Modes", root);
            // selectionObjects[i] is the mode for ModeOrder[i], so the conveyor index and the
            // ModeOrder index agree.
            conveyor.selectionObjects = new GameObject[ModeOrder.Length];
            for (int i = 0; i < ModeOrder.Length; i++)
            {
                // Each mode's object takes its display name without spaces, for example
                // StandardFlatline for index 3.
                GameObject m = Kit.Obj(ModeNames[i].Replace(" ", ""), modes);
                DD_GameModeBasic mode = m.AddComponent<DD_GameModeBasic>();
                ConfigureMode(mode, ModeOrder[i]);
                // A menu's mode only describes itself: it runs in the gameplay scene, which enables it.
                mode.enabled = false;
                Kit.Label("ModeName", m, ModeNames[i]);
                conveyor.selectionObjects[i] = m;
            }
            conveyor.shiftTime = 0.3f;
            // The slots sit 600 units left, at the centre and 600 units right of the Modes object,
            // the same layout as the how-to-play conveyors.
            conveyor.backPosition = Kit.Obj("SlotBack", modes, new Vector3(-600f, 0f, 0f)).transform;
            conveyor.centerPosition = Kit.Obj("SlotCenter", modes, Vector3.zero).transform;
            conveyor.forwardPosition = Kit.Obj("SlotForward", modes, new Vector3(600f, 0f, 0f)).transform;
            // Next and Prev send NextPressed and BackPressed to the root.
            Kit.Button("Next", root, root, "NextPressed", ">");
            Kit.Button("Prev", root, root, "BackPressed", "<");

            GameObject exit = Kit.IntButton("Exit", root, root, "OptionSelected", (int)DD_GameModeMenu.Options.EXIT, "Back");
            menu.startButton = Kit.IntButton("Start", root, root, "OptionSelected", (int)DD_GameModeMenu.Options.ENTER_GAME, "Start");
            // optionObjects holds exit first and start second, and startButton is also stored as
            // its own field.
            menu.optionObjects = new GameObject[] { exit, menu.startButton };
            menu.coinLabel = Kit.Label("Coins", root);

            // The no-powerups label keeps its fixed text, and the menu stores it as a GameObject.
            menu.noPowerupsAllowed = Kit.Label("NoPowerups", root, "Boosts and tools are not allowed in this mode.").gameObject;
            menu.passNeeded = Kit.Obj("PassNeeded", root);
            menu.passNeededLabel = Kit.Label("PassNeededLabel", menu.passNeeded);
            Kit.Button("BuyPass", menu.passNeeded, root, "BuyPassPressed", "Requisition a Pass");

            // Boosts and the tool, shown when the mode allows powerups.
            GameObject equipment = Kit.Obj("Equipment", root);
            menu.equipmentSelector = equipment;

            GameObject boosts = Kit.Obj("BoostMenu", equipment);
            DD_BoostMenu boostMenu = boosts.AddComponent<DD_BoostMenu>();
            menu.boostMenu = boostMenu;
            // The boost menu shows coins on the same label object the mode menu holds as
            // coinLabel.
            boostMenu.coinsLabel = menu.coinLabel;
            boostMenu.grid = Kit.Add<GridInstantiater>("BoostGrid", boosts);
            // The boost grid gets three columns and the boost cell prefab. Unlike the store grids,
            // no cell size is set.
            boostMenu.grid.elementPrefab = BoostSelectionPrefab();
            boostMenu.grid.columns = 3;

            GameObject buyBoost = Kit.Obj("BuyBoostPanel", root);
            menu.buyBoostPanel = buyBoost;
            // One buy-boost panel serves both menus: the mode menu and the boost menu hold the
            // same panel and the same label.
            boostMenu.boostBuyPanel = buyBoost;
            boostMenu.boostBuyLabel = Kit.Label("BuyBoostLabel", buyBoost);
            menu.buyBoostLabel = boostMenu.boostBuyLabel;
            boostMenu.purchaseOptions = Kit.Obj("PurchaseOptions", buyBoost);
            // These buttons name the boost menu's object as receiver rather than the root, so
            // BuyBoostConfirm, BuyBoostCancel and OkPressed go to DD_BoostMenu. purchaseOptions
            // and dialogOptions are two button groups within the panel.
            Kit.Button("BuyBoostYes", boostMenu.purchaseOptions, boosts, "BuyBoostConfirm", "Yes");
            Kit.Button("BuyBoostNo", boostMenu.purchaseOptions, boosts, "BuyBoostCancel", "No");
            boostMenu.dialogOptions = Kit.Obj("DialogOptions", buyBoost);
            GameObject ok = Kit.Button("DialogOk", boostMenu.dialogOptions, boosts, "OkPressed", "Ok");
            // dialogButtonLabel is the first UILabel found under the Ok button.
            boostMenu.dialogButtonLabel = ok.GetComponentInChildren<UILabel>();

            GameObject tools = Kit.Obj("ToolSelect", equipment);
            DD_ToolSelection toolMenu = tools.AddComponent<DD_ToolSelection>();
            menu.toolMenu = toolMenu;
            toolMenu.nameLabel = Kit.Label("ToolName", tools);
            toolMenu.itemSprite = Kit.Sprite("ToolIcon", tools);
            toolMenu.descriptionLabel = Kit.Label("ToolDescription", tools);
            // The tool arrows send NextToolPressed and BackToolPressed to the tool selection
            // object, not to the root.
            Kit.Button("NextTool", tools, tools, "NextToolPressed", ">");
            Kit.Button("PrevTool", tools, tools, "BackToolPressed", "<");
            toolMenu.buyItemPanel = Kit.Obj("BuyToolPanel", tools);
            toolMenu.buyItemLabel = Kit.Label("BuyToolLabel", toolMenu.buyItemPanel);
            // The mode menu holds the same buy-tool panel and label objects as the tool menu.
            menu.buyToolPanel = toolMenu.buyItemPanel;
            menu.buyToolLabel = toolMenu.buyItemLabel;
        }

        /// <summary>A cell of the boost grid: tapping it sends BoostPressed(its index) to the boost menu.</summary>
        static GameObject BoostSelectionPrefab()
        {
            GameObject p = Kit.Obj("Boost");
            DD_BoostSelection cell = p.AddComponent<DD_BoostSelection>();
            p.AddComponent<BoxCollider>();
            // Clicking the cell sends BoostPressed through UISendIntMessageOnClick, and the
            // BoxCollider lets the cell receive the click.
            UISendIntMessageOnClick click = p.AddComponent<UISendIntMessageOnClick>();
            click.functionName = "BoostPressed";
            cell.bgSprite = Kit.Sprite("Bg", p, "BoostCell");
            // Each boost cell gets its own three colours, which differ from the store's
            // CellColors.
            cell.bgColors = new Color[] { new Color(1f, 0.6f, 0.8f, 1f), new Color(0.6f, 0.8f, 1f, 1f), new Color(0.8f, 1f, 0.6f, 1f) };
            cell.itemSprite = Kit.Sprite("Icon", p);
            cell.checkmark = Kit.Sprite("Check", p, "Checkmark").gameObject;
            cell.quantityLabel = Kit.Label("Count", p);
            cell.descriptionLabel = Kit.Label("Desc", p);
            // The finished cell goes to Host.MakePrefab, and the same object becomes the boost
            // grid's elementPrefab.
            Host.MakePrefab(p);
            return p;
        }

        // ---- the loading scene ----

        static void BuildLoading()
        {
            // The loading screen has only a LoadingScreen component, an AudioListener child and a
            // fixed label.
            GameObject root = Kit.Obj("LoadingScreen");
            root.AddComponent<LoadingScreen>();
            Kit.Add<AudioListener>("Listener", root);
            Kit.Label("LoadingLabel", root, "Loading...");
        }
    }
}
