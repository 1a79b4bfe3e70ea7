/*
 * Builds four menu screens as object trees. Each public Build method makes a root object, adds
 * that screen's menu component, and fills the component's fields with the labels, sprites, panels
 * and buttons it creates. Most buttons and both sliders name the root as the receiver of a message
 * such as OptionSelected, so a press reaches the menu component by method name. Store cells and
 * the how-to-play conveyors are the exceptions. Private helpers build the repeated parts: paged
 * conveyors, store tabs, draggable cameras, three-column grids and the store cell prefabs. The
 * leaderboard screen takes its game types and names from DDScenes, so its rows follow the mode
 * menu's order.
 */
using UnityEngine;

namespace Player
{
    /// <summary>The DD menu screens besides the main and game mode menus: how to play, leaderboards,
    /// store and options, built in code as their scene files would hold them.</summary>
    public static class DDMenuScenes
    {
        // ---- DD_HowToPlay ----

        // Placeholder page texts: the real pages are art that is not here.
        static readonly string[] Rules = { "Rules page", "Rules page", "Rules page", "Rules page" };
        /// <summary>
        /// Two pages for the background conveyor. Pages numbers each against this count, so they
        /// read "1/2 Background page" and "2/2 Background page".
        /// </summary>
        static readonly string[] Background = { "Background page", "Background page" };

        /// <summary>
        /// The screen has two conveyors, one for the rules pages and one for the background pages,
        /// and two button groups. pagesOptions chooses Exit, The Rules or Background by Options
        /// value. scrollOptions steps through pages with Next and Prev and returns to the page list
        /// with Back.
        /// </summary>
        public static void BuildHowToPlay()
        {
            GameObject root = Kit.Obj("HowToPlay");
            // The selector is added first, with an empty selection list, so the menu's selector
            // field can fetch it back with GetComponent further down.
            root.AddComponent<ActivationSelector>().selectionObjects = new GameObject[0];
            DD_HowToPlayMenu menu = root.AddComponent<DD_HowToPlayMenu>();
            menu.titleLabel = Kit.Label("Title", root, "The Rules");
            menu.conveyor = Pages("RulesPages", root, "Rule", Rules);
            menu.backgroundConveyor = Pages("BackgroundPages", root, "Story", Background);
            menu.selector = root.GetComponent<ActivationSelector>();

            menu.pagesOptions = Kit.Obj("PageList", root);
            // Each IntButton sends OptionSelected to the root with the cast Options value, so the
            // menu's handler tells the buttons apart by that enum. optionObjects keeps them in the
            // order exit, rules, story.
            GameObject exit = Kit.IntButton("Exit", menu.pagesOptions, root, "OptionSelected", (int)DD_HowToPlayMenu.Options.EXIT, "Main Menu");
            GameObject rules = Kit.IntButton("Rules", menu.pagesOptions, root, "OptionSelected", (int)DD_HowToPlayMenu.Options.THE_RULES, "The Rules");
            GameObject story = Kit.IntButton("Background", menu.pagesOptions, root, "OptionSelected", (int)DD_HowToPlayMenu.Options.BACKGROUND, "Background");
            menu.optionObjects = new GameObject[] { exit, rules, story };

            menu.scrollOptions = Kit.Obj("PageControls", root);
            Kit.Button("Next", menu.scrollOptions, root, "NextPressed", ">");
            Kit.Button("Prev", menu.scrollOptions, root, "BackPressed", "<");
            // This Back button returns through OptionSelected with Options.BACK, not through the
            // arrow messages that Next and Prev send.
            Kit.IntButton("Pages", menu.scrollOptions, root, "OptionSelected", (int)DD_HowToPlayMenu.Options.BACK, "Back");
        }

        /// <summary>A paged conveyor: one label page per text, one shown at a time.</summary>
        static ObjectConveyor Pages(string name, GameObject parent, string pageName, string[] texts)
        {
            // The conveyor gets its own object under the parent, so its pages and its three slots
            // are children of that object.
            GameObject go = Kit.Obj(name, parent);
            ObjectConveyor conveyor = go.AddComponent<ObjectConveyor>();
            // selectionObjects is sized from the text count, so the number of pages always equals
            // texts.Length.
            conveyor.selectionObjects = new GameObject[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                // Each text becomes a label named pageName plus its 1-based index, prefixed with
                // its position. For example, the second of four rules pages is named "Rule2" and
                // reads "2/4 Rules page".
                conveyor.selectionObjects[i] = Kit.Label(pageName + (i + 1), go, (i + 1) + "/" + texts.Length + " " + texts[i]).gameObject;
            }
            // The slots sit 600 units left of the conveyor's object, at its centre, and 600 units
            // right. These are the back, centre and forward transforms the conveyor is given, with
            // a shiftTime of 0.3.
            conveyor.shiftTime = 0.3f;
            conveyor.backPosition = Kit.Obj("SlotBack", go, new Vector3(-600f, 0f, 0f)).transform;
            conveyor.centerPosition = Kit.Obj("SlotCenter", go, Vector3.zero).transform;
            conveyor.forwardPosition = Kit.Obj("SlotForward", go, new Vector3(600f, 0f, 0f)).transform;
            return conveyor;
        }

        // ---- DD_Leaderboards ----

        public static void BuildLeaderboards()
        {
            // The title label is not stored on the menu. The score rows, the Back button and the
            // login dialog are.
            GameObject root = Kit.Obj("Leaderboards");
            DD_LeaderboardMenu menu = root.AddComponent<DD_LeaderboardMenu>();
            Kit.Label("Title", root, "High Scores");

            // One row per game type: its name and the local high score.
            GameObject local = Kit.Obj("Local", root);
            // The types are a copy of DDScenes.ModeOrder. The board lists game types in mode menu
            // order, and writes to the menu's array do not change the shared one.
            menu.types = (DD_GameMode.GameType[])DDScenes.ModeOrder.Clone();
            // localLabels runs parallel to types: localLabels[i] is the score label for types[i].
            menu.localLabels = new UILabel[menu.types.Length];
            for (int i = 0; i < menu.types.Length; i++)
            {
                string mode = DDScenes.ModeName(menu.types[i]);
                // Each row is named after its mode with spaces removed and placed 40 units lower
                // per index. For example, "Body Count" at index 1 becomes the row BodyCount at y
                // -40.
                GameObject row = Kit.Obj(mode.Replace(" ", ""), local, new Vector3(0f, -40f * i, 0f));
                Kit.Label("Mode", row, mode);
                // The score label is created with no text.
                menu.localLabels[i] = Kit.Label("Score", row);
            }

            // Worldwide and Achievements send their own messages to the root and are left out of
            // optionObjects. Only Back is listed, with Options.EXIT.
            Kit.Button("Global", root, root, "GlobalLeaderboardsPressed", "Worldwide");
            Kit.Button("Achievements", root, root, "AchievementsPressed", "Achievements");
            GameObject back = Kit.IntButton("Back", root, root, "OptionSelected", (int)DD_LeaderboardMenu.Options.EXIT, "Back");
            menu.optionObjects = new GameObject[] { back };

            // The login dialog holds the sign-in label, with no text set here, and Yes/No buttons
            // whose messages go to the root.
            menu.loginDialog = Kit.Obj("LoginDialog", root);
            menu.signInLabel = Kit.Label("SignInLabel", menu.loginDialog);
            Kit.Button("Yes", menu.loginDialog, root, "YesPressed", "Yes");
            Kit.Button("No", menu.loginDialog, root, "NoPressed", "No");
        }

        // ---- DD_Store ----

        public static void BuildStore()
        {
            GameObject root = Kit.Obj("Store");
            DD_StoreMenu menu = root.AddComponent<DD_StoreMenu>();
            // The background sprite uses RoundRectOrangeBorder. The description and coin labels
            // are created empty.
            menu.bgSprite = Kit.Sprite("Background", root, "RoundRectOrangeBorder");
            menu.descriptionLabel = Kit.Label("Description", root);
            menu.coinsLabel = Kit.Label("Coins", root);
            // Back is the store's only entry in optionObjects. Every other store button sends its
            // own message.
            GameObject back = Kit.IntButton("Back", root, root, "OptionSelected", (int)DD_StoreMenu.Options.EXIT, "Back");
            menu.optionObjects = new GameObject[] { back };

            // The three tabs differ only in message, caption and sprite depth: -4 for tools, -5
            // for boosts and -6 for coins.
            menu.toolsTab = Tab("ToolsTab", root, "ToolsTabPressed", "Tools", -4);
            menu.boostsTab = Tab("BoostsTab", root, "BoostsTabPressed", "Boosts", -5);
            menu.cashTab = Tab("CashTab", root, "CashTabPressed", "Coins", -6);

            // Each section is an object holding a draggable camera and a three-column grid. The
            // two item sections each get a separately built prefab from ItemPanelPrefab, and the
            // coin section gets the billing cell from CashPanelPrefab.
            menu.toolsObject = Kit.Obj("Tools", root);
            menu.toolCamera = DragCamera("ToolCamera", menu.toolsObject);
            menu.toolGrid = Grid("ToolGrid", menu.toolsObject, ItemPanelPrefab("ToolPanel"));
            menu.boostsObject = Kit.Obj("Boosts", root);
            menu.boostCamera = DragCamera("BoostCamera", menu.boostsObject);
            menu.boostGrid = Grid("BoostGrid", menu.boostsObject, ItemPanelPrefab("BoostPanel"));
            menu.cashObject = Kit.Obj("Cash", root);
            menu.cashCamera = DragCamera("CashCamera", menu.cashObject);
            menu.cashGrid = Grid("CashGrid", menu.cashObject, CashPanelPrefab());

            // The insufficient funds dialog sends ConfirmCreditsPressed or CancelCreditsPressed to
            // the root.
            menu.insufficientFunds = Kit.Obj("InsufficientFunds", root);
            Kit.Label("InsufficientLabel", menu.insufficientFunds, "You don't have enough coins for that. Would you like to get some more?");
            Kit.Button("GetCoins", menu.insufficientFunds, root, "ConfirmCreditsPressed", "Get Coins");
            Kit.Button("NotNow", menu.insufficientFunds, root, "CancelCreditsPressed", "Not Now");

            // The in-progress panel is only a label; it has no button.
            menu.purchaseInProgressPanel = Kit.Obj("PurchaseInProgress", root);
            Kit.Label("PurchaseInProgressLabel", menu.purchaseInProgressPanel, "Processing...");
        }

        /// <summary>
        /// Adds a UISprite with the Tab sprite to the button object that Kit.Button returns, and
        /// hands that sprite back as the menu's tab field. The depth sets the tab's draw order
        /// among the three.
        /// </summary>
        static UISprite Tab(string name, GameObject root, string function, string text, int depth)
        {
            UISprite sprite = Kit.Button(name, root, root, function, text).AddComponent<UISprite>();
            sprite.spriteName = "Tab";
            sprite.depth = depth;
            return sprite;
        }

        /// <summary>
        /// A camera with NGUI's UIDraggableCamera. The store cells below carry UIDragCamera, its
        /// NGUI counterpart for dragging.
        /// </summary>
        static Camera DragCamera(string name, GameObject parent)
        {
            Camera camera = Kit.Add<Camera>(name, parent);
            camera.gameObject.AddComponent<UIDraggableCamera>();
            return camera;
        }

        /// <summary>
        /// Every store grid gets three columns and 200 by 250 cells, with elementPrefab set to the
        /// cell prefab passed in.
        /// </summary>
        static GridInstantiater Grid(string name, GameObject parent, GameObject prefab)
        {
            GridInstantiater grid = Kit.Add<GridInstantiater>(name, parent);
            grid.elementPrefab = prefab;
            grid.columns = 3;
            grid.cellSize = new Vector3(200f, 250f, 0f);
            return grid;
        }

        /// <summary>
        /// Three background colours. Both item prefabs and the cash prefab take them as bgColors.
        /// </summary>
        static readonly Color[] CellColors =
        {
            new Color(1f, 0.7f, 0.4f, 1f), new Color(0.9f, 0.5f, 0.9f, 1f), new Color(1f, 0.9f, 0.4f, 1f),
        };

        /// <summary>A store cell for a coin-bought item: tapping it selects the item, its Buy button
        /// buys (or equips an owned tool).</summary>
        static GameObject ItemPanelPrefab(string name)
        {
            // The BoxCollider lets the cell receive NGUI clicks and drags. UIButtonMessage sends
            // ItemSelected, and UIDragCamera carries drags on the cell.
            GameObject p = Kit.Obj(name);
            DD_ItemPanel panel = p.AddComponent<DD_ItemPanel>();
            p.AddComponent<UIDragCamera>();
            p.AddComponent<BoxCollider>();
            p.AddComponent<UIButtonMessage>().functionName = "ItemSelected";
            panel.bgSprite = Kit.Sprite("Bg", p, "StoreCell");
            panel.bgColors = CellColors;
            panel.itemSprite = Kit.Sprite("Icon", p);
            panel.nameLabel = Kit.Label("Name", p);
            // costDisplay is the parent of the coin icon and the cost label.
            panel.costDisplay = Kit.Obj("Cost", p);
            Kit.Sprite("CoinIcon", panel.costDisplay, "Coin");
            panel.costLabel = Kit.Label("CostLabel", panel.costDisplay);
            panel.checkmark = Kit.Sprite("Check", p, "Checkmark").gameObject;
            panel.quantityLabel = Kit.Label("Count", p);
            // The Buy button names the cell itself as receiver, so BuyPressed goes to the cell's
            // DD_ItemPanel rather than to the store root.
            panel.buyButton = Kit.Button("Buy", p, p, "BuyPressed", "Buy");
            // buyLabel is the first UILabel found under the Buy button.
            panel.buyLabel = panel.buyButton.GetComponentInChildren<UILabel>();
            panel.equippedNotifier = Kit.Obj("Equipped", p, false);
            Kit.Label("EquippedLabel", panel.equippedNotifier, "Equipped");
            panel.overlay = Kit.Sprite("Overlay", p, "Selected").gameObject;
            // The finished cell goes to Host.MakePrefab, and the same object is returned for the
            // grid's elementPrefab.
            Host.MakePrefab(p);
            return p;
        }

        /// <summary>A store cell for a billing product: its Buy button asks the store to buy it.</summary>
        static GameObject CashPanelPrefab()
        {
            GameObject p = Kit.Obj("CashPanel");
            // Unlike the item cell, this one has no cost display, quantity label or equipped
            // notifier. The rest is wired the same way, with Buy sending BuyPressed to the cell.
            DD_IAPItemPanel panel = p.AddComponent<DD_IAPItemPanel>();
            p.AddComponent<UIDragCamera>();
            p.AddComponent<BoxCollider>();
            p.AddComponent<UIButtonMessage>().functionName = "ItemSelected";
            panel.bgSprite = Kit.Sprite("Bg", p, "StoreCell");
            panel.bgColors = CellColors;
            panel.itemSprite = Kit.Sprite("Icon", p);
            panel.nameLabel = Kit.Label("Name", p);
            panel.checkmark = Kit.Sprite("Check", p, "Checkmark").gameObject;
            panel.buyButton = Kit.Button("Buy", p, p, "BuyPressed", "Buy");
            panel.buyLabel = panel.buyButton.GetComponentInChildren<UILabel>();
            panel.overlay = Kit.Sprite("Overlay", p, "Selected").gameObject;
            Host.MakePrefab(p);
            return p;
        }

        // ---- DD_Options ----

        public static void BuildOptions()
        {
            GameObject root = Kit.Obj("OptionsMenu");
            DD_OptionsMenu menu = root.AddComponent<DD_OptionsMenu>();
            Kit.Label("Title", root, "Options");

            // All settings controls sit under optionsObject. The credits and restore panels are
            // separate children of the root.
            GameObject settings = Kit.Obj("Settings", root);
            menu.optionsObject = settings;
            // The sliders report changes by sending SFXSliderChange and MusicSliderChange to the
            // root.
            menu.sfxSlider = Slider("SfxSlider", settings, root, "SFXSliderChange", "Sound");
            menu.musicSlider = Slider("MusicSlider", settings, root, "MusicSliderChange", "Music");
            menu.signInButton = Kit.Button("SignIn", settings, root, "SignInPressed", "Sign In");
            menu.signOutButton = Kit.Button("SignOut", settings, root, "SignOutPressed", "Sign Out");
            GameObject doubleClick = Kit.Button("DoubleClick", settings, root, "DoubleClickPressed", "Double Click");
            // The checkmark is a child of the Double Click button, and the menu keeps it as
            // doubleClickOn.
            menu.doubleClickOn = Kit.Sprite("DoubleClickOn", doubleClick, "Checkmark").gameObject;

            // Each patient set button sends PatientSetPressed with its index, 0 to 2, and
            // patientSetChecks[i] is that button's checkmark. The index sent and the check it
            // matches agree; Random is 2.
            string[] sets = { "Classic Patients", "Alternate Patients", "Random" };
            menu.patientSetChecks = new GameObject[sets.Length];
            for (int i = 0; i < sets.Length; i++)
            {
                GameObject set = Kit.IntButton("PatientSet" + i, settings, root, "PatientSetPressed", i, sets[i]);
                menu.patientSetChecks[i] = Kit.Sprite("PatientSet" + i + "On", set, "Checkmark").gameObject;
            }
            Kit.Button("Credits", settings, root, "CreditsPressed", "Credits");
            Kit.Button("MoreGames", settings, root, "MoreGamesPressed", "More Games");
            Kit.Button("RestorePurchases", settings, root, "RestorePurchasesPressed", "Restore Purchases");
            // Back is the only entry in optionObjects. The other settings buttons each send their
            // own message to the root.
            GameObject back = Kit.IntButton("Back", settings, root, "OptionSelected", (int)DD_OptionsMenu.Options.EXIT, "Back");
            menu.optionObjects = new GameObject[] { back };

            menu.credits = Kit.Obj("CreditsPanel", root);
            Kit.Label("CreditsText", menu.credits, "DD. Design, code, art and sound by the studio.");
            // The credits panel returns through BackPressed, not OptionSelected.
            Kit.Button("CreditsBack", menu.credits, root, "BackPressed", "Back");

            menu.restorePurchasesPanel = Kit.Obj("RestorePanel", root);
            menu.restoreLabel = Kit.Label("RestoreLabel", menu.restorePurchasesPanel);
            // The restore panel's label starts empty, and its Ok button sends OkPressed to the
            // root.
            menu.restorePurchaseOption = Kit.Button("RestoreOk", menu.restorePurchasesPanel, root, "OkPressed", "Ok");
        }

        /// <summary>
        /// Builds a UISlider that names receiver and function as the target of its change message,
        /// with a caption label as its child.
        /// </summary>
        static UISlider Slider(string name, GameObject parent, GameObject receiver, string function, string text)
        {
            UISlider slider = Kit.Add<UISlider>(name, parent);
            slider.eventReceiver = receiver;
            slider.functionName = function;
            Kit.Label("Label", slider.gameObject, text);
            return slider;
        }
    }
}
