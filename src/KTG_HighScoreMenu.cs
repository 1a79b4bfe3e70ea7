using UnityEngine;

/// This is the menu that displays your high scores over all your playthroughs
///  and allows a new one to be added and shown after a playthrough. It inherits from
///  the menu base class and will be called in conjunction with the Pages class to change
///  the game or difficulty you are looking at high scores for.

public class KTG_HighScoreMenu : MenuBase {

    public string mainMenuScene;

    public struct HighScore
    {
        public int score; // An integer to store the high score for a game mode
        public string name; // A string to store the name of the lucky elite who got the high score
    }

    public string highScoresFile; // A string to store the location of the file we're saving our high scores to

    public int scoresDisplayed; // An integer to store how many scores we want to look at in this menu. Only 5 in most cases

    public UILabel titleLabel; // A UI label that will display the title of the page - Super or Classic mode with difficulty

    public UILabel[] scoreLabels; // An array of UI labels that will display the numbers of the high scores

    public UILabel[] nameLabels; // An array of UI labels that display the focused game's high score names

    public GameObject[] scoreObjects; // An array of objects that will display the high scores. This is used really to spin them

    /// <summary>
    /// This value is written as the first Int32 of the file; a file starting with any other value
    /// is ignored and rewritten with defaults, so changing it resets every player's table.
    /// </summary>
    public int highScorePrefix = 1; // This is used to make sure we can see our own high scores instead of the default ones we give the game

    public int numGameTypes = 2; // An indicator of how many different game types we're deciding on. Kind of a weird editor value, but whatever

    public UIInput input; // The input object that shows up in the high score menu when we need to change our name in the console type-in box

    public GameObject mainMenuOption; // A game object that is used to show an exit option when it isn't a high score
    public GameObject playAgainOption; // A game object that takes the place of the exit option when it is a high score

    public GameObject nextButton; // Object representing our next high score button
    public GameObject backButton; // Object representing our preivous high score button

    public GameObject upperBlackout; // A black block encasing the logo, title label, and instructions label
    public GameObject lowerBlackout; // A black block encasing the background for the old high score stuff. This focuses our vision on the new score we just got

    public KTG_HighScorePages pages; // The instance of our high score page manager that allows us to traverse our high scores

    public KTG_StatsMenu statsMenu; // Our gameplay stats menu

    // The actual structs of high scores that allow us to store info about our high scores in this array
    private HighScore[] highScores;

    // The variable used to keep track of which new high score we're focusing on
    private int newScoreIndex;

    // Used to keep track of what menu we're on
    ActivationSelector selector;

    void Awake()
    {
        // set our menu select
        selector = this.GetComponent<ActivationSelector>();
    }

	// Initialize the high score menu
	void Start () {
        // The array is sized before LoadHighScores runs; reading a file with more entries than
        // scoresDisplayed would run past its end.
        highScores = new HighScore[scoresDisplayed]; // create our highscore array of most recent scores

        lowerBlackout.SetActive(false); // De-activate regular black box
        upperBlackout.SetActive(false); // De-activate extended black box

        LoadHighScores(); // Load our most recent high scores

        playAgainOption.SetActive(false); // De-activate the play again option

        // If we have a character string array, and it's not null, check for what the menu will need
        if (GameManager.instance.transferData != null && GameManager.instance.transferData.Length > 1)
        {
            // If we have finished a game and we can save a highscore
            if ((string)GameManager.instance.transferData[0] == "HighScore")
            {
                // If it's Classic mode set Classic high scores, otherwise set Sharpened high scores
                if ((string)GameManager.instance.transferData[2] == "CLASSIC")
                    SetGame(KTG_GameMode.GameType.CLASSIC);
                else
                    SetGame(KTG_GameMode.GameType.SUPER);

                // Check to see if it is a high score
                NewScore((int)GameManager.instance.transferData[1]);
                // The two option objects are set only after a finished game, so the high score
                // pages can offer exit and play again in that order.
                pages.optionObjects = new GameObject[2]
                    {
                        mainMenuOption,
                        playAgainOption
                    };
                // Marking the transfer data as used keeps a later Start of this menu from offering
                // the same score again.
                GameManager.instance.transferData[0] = "Clear";
            }
            else // A score already offered (marked Clear): the menu opens as from the main menu
                SetGame(KTG_GameMode.GameType.SUPER);
        }
        else // If we're coming from the menu, initialize Sharpened mode high scores
        {
            SetGame(KTG_GameMode.GameType.SUPER);
        }

        base.Start();
	}
	
	// Calls the selection change behavior and, if this menu is enabled, loads the scene for
    // the accepted option.
    public override void OptionSelected(int option)
    {
        ChangeSelected(option);

        // While a new name is being typed the menu is disabled, and accepting an option must not
        // load a scene.
        if (!enabled)
            return;

        switch (curSelection) // Select according to what's selected
        {
            case 0: // If exit to Main, send back to the main game
                GameManager.LoadLevel(mainMenuScene);
                break;
            case 1: // If play again, make sure it's the correct game mode
                // transferData[2] is read with no length check; this case assumes the menu was
                // reached from a finished game.
                if ((string)GameManager.instance.transferData[2] == "CLASSIC")
                    GameManager.LoadLevel("KTG_Gameplay");
                else if ((string)GameManager.instance.transferData[2] == "SHARPENED")
                    GameManager.LoadLevel("KTG_GameplaySuper");
                break;
        }
    }

    // THis fucntion takes in an input of which index you're currently selecting and changes it
    public override void ChangeSelected(int s)
    {
        if (!enabled)
            return;

        int prevSelected = curSelection; // keep track of what the current option is
        base.ChangeSelected(s); // take in selection
        // The base call runs first so the selection is taken even when no sound is played.
        if (prevSelected == s || s < 0) // if we aren't changing the selection, do nothing
            return;

        audio.clip = KTG_SoundBank.instance.changeSelect;
        audio.Play(); // Set up and play our changet clip
    }

    // Function called to load the high scores that are saved to the file
    void LoadHighScores()
    {
        // Create a stream to the file system so we can read things from it
        System.IO.Stream stream = new System.IO.FileStream(Application.persistentDataPath + "/" + highScoresFile, System.IO.FileMode.OpenOrCreate);
        System.IO.BinaryReader br = new System.IO.BinaryReader(stream);

        int i = 0; //int used to count how many high scores we have
        int readValue = -1; // int used to read the first thing in our save file

        // An empty or new file reads no prefix, so readValue stays -1 and the whole table is
        // filled with defaults.
        if (stream.Position < stream.Length) // if the stream has stuff in it
            readValue = br.ReadInt32(); // check what's in there

        // If what we're looking for is what we got in the front of the save file
        if (readValue == highScorePrefix)
        {
            // Each entry is an Int32 score then a length-prefixed string, the same layout
            // WriteHighScores uses.
            while (stream.Position < stream.Length)
            {
                // Fill upp the high scores with what we read in and count how many we have
                highScores[i].score = br.ReadInt32();
                highScores[i].name = br.ReadString();

                i++;
            }
        }

        // Close the stream, and if we have less than the scores we
        //  wanted to display, fill the rest with default high scores
        stream.Close();
        // When fewer than scoresDisplayed entries were read, the missing rows are filled and the
        // whole file is rewritten.
        if (i < scoresDisplayed)
            WriteNewHighScores(i);

        // Set the UI
        UpdateLabels();
    }

    // This function rewrites the whole high scoreboard
    void WriteHighScores()
    {
        // Create a stream to the file system again so we can read things to it instead of from it
        System.IO.Stream stream = new System.IO.FileStream(Application.persistentDataPath + "/" + highScoresFile, System.IO.FileMode.Create);
        System.IO.BinaryWriter bw = new System.IO.BinaryWriter(stream);

        // Signify that this is one of our high scores
        bw.Write(highScorePrefix);

        // Write every high score to the file
        for (int i = 0; i < scoresDisplayed; i++)
        {
            bw.Write(highScores[i].score);
            bw.Write(highScores[i].name);
        }

        // Close the stream to finish the write out
        stream.Close();
    }

    // This function writes new high scores into our highscore board
    void WriteNewHighScores(int startIndex)
    {
        // The prefix goes first, as in WriteHighScores, so the next load keeps these entries.
        Debug.Log("Start Index: " + startIndex);

        // We create a new Writable stream just like we do to write out high score files
        System.IO.Stream stream = new System.IO.FileStream(Application.persistentDataPath + "/" + highScoresFile, System.IO.FileMode.Create);
        System.IO.BinaryWriter bw = new System.IO.BinaryWriter(stream);
        bw.Write(highScorePrefix);

        // Default scores repeat in a pattern: rows from startIndex get 10000, 20000 up to 100000,
        // then start again at 10000.
        int highScoreMultiplier = 1; // This multipleir is used in conjunction with our increment number to write out patterned high scores

        // We write out the high scores all the way down the line. If we don't have high scores for indices lower than our
        //  starting high score index, then put a new high score in. Depending on the game mode, some players are worth changing
        //  the high score to be.
        for (int i = 0; i < scoresDisplayed; i++)
        {
            if (i < startIndex) // If we have saved that high score
            {
                // Write out the data
                bw.Write(highScores[i].score);
                bw.Write(highScores[i].name);

                // Debug that action
                Debug.Log("Name: " + highScores[i].name + ", Score:" + highScores[i].score);
            }
            else // If we don't have saved that high score
            {
                // Write out the high score number multiplied by its pattern multiplier
                bw.Write(highScoreMultiplier * 10000);

                // Assign our high score to that number
                highScores[i].score = highScoreMultiplier * 10000;

                // Write out the high score who would deserve that number in the grand scheme
                bw.Write(nameLabels[i].text);

                // Assign our high score name to that respect
                highScores[i].name = nameLabels[i].text;

                // Increase the multiplier
                highScoreMultiplier++;

                // Loop around after 10 so default high scores never go above 100000
                if (highScoreMultiplier > 10)
                    highScoreMultiplier = 1;

                // Debug and occupy our thoguht space
                Debug.Log("Default Name: " + highScores[i].name + ", Score:" + highScores[i].score);
            }
        }

        // Close out the stream to finish the operation
        stream.Close();
    }

    // A function that will update the labels to reflect the high score values
    void UpdateLabels()
    {
        for (int i = 0; i < scoresDisplayed; i++)
        {
            nameLabels[i].text = highScores[i].name;
            scoreLabels[i].text = highScores[i].score.ToString();
        }
    }

    // When we're passed in a score, check to see if it is a high score, and set it to be so if it is
    public void NewScore(int s)
    {
        // Stays -1 if the score does not beat the lowest row of the mode's block.
        int indexOffset = -1; // Used to decide which high score row in this game of high score rows we're on

        int indexInitializer = 0;
        // The table holds two blocks of 10 rows: rows 0 to 9 for Classic and rows 10 to 19 for
        // Sharpened, so scoresDisplayed must be at least 20.
        if ((string)GameManager.instance.transferData[2] == "SHARPENED")
            indexInitializer = 10;

        // We need to offset our search if we're in Sharpened mode, so we skip the first 10 rows if we are
        // Except if we're in Classic, where we only go through the first 10
        for (int i = indexInitializer; i < indexInitializer + 10; i++)
        {
            // Rows within a block rise in score from the first index, so the search stops at the
            // first row the score does not beat and keeps the last one it beat.
            if (s <= highScores[i].score) // if we aren't high enough, exit
                break;
            indexOffset = i; // if we are set an index in our high scores 
        }

        if (indexOffset < 0) // If index offset is still -1, we didn't find a high score. Exit and set the play off
        {
            playAgainOption.SetActive(true); // Activate play again
            return;
        }
        else
        {
            titleLabel.text = "NEW   HIGH   SCORE!";

            // The menus stay disabled until OnSubmit turns them back on, so input goes only to the
            // name box.
            enabled = false; // Turn off this menu controller
            statsMenu.enabled = false; // Turn off our gameplay stats menu

            mainMenuOption.SetActive(false); // no main menu option
            playAgainOption.SetActive(false); // or play again option
            pages.cursor.SetActive(false); // no arrows

            // Move down high scores starting where we want to enter our new high score
            for (int i = indexInitializer; i < indexOffset && i < 10 + indexInitializer; i++)
            {
                // Each row takes the one above it, dropping the block's first and lowest row to
                // make room at indexOffset; for example, with indexOffset 3 rows 0 to 2 take rows
                // 1 to 3.
                highScores[i].score = highScores[i + 1].score;
                highScores[i].name = highScores[i + 1].name;
            }

            newScoreIndex = indexOffset; // Set off where our new index is at so we know where to replace the new name at once we've chosen it

            highScores[indexOffset].score = s; // update the table to our new values
            UpdateLabels(); // set our values on the UI

            // Don't be all up on my mouse, mouse
            UICamera.mainCamera.GetComponent<UICamera>().useMouse = false;
            UICamera.mainCamera.GetComponent<UICamera>().useTouch = false;

            lowerBlackout.SetActive(true); // Show lower blackout object
            lowerBlackout.transform.position = nameLabels[indexOffset].transform.position; // Track our new high score

            // Select the object correctly
            for (int i = 0; i < scoreObjects.Length; i++)
            {
                // Only the row of the new score is left active; the others are hidden until the
                // name is submitted.
                scoreObjects[i].SetActive(i==indexOffset);
            }

            // Set input stuff
            input.label = nameLabels[indexOffset];
            input.selected = true;

            // No changing pages now!
            pages.enabled = false;
            nextButton.collider.enabled = backButton.collider.enabled = false;
            nextButton.GetComponentInChildren<UISprite>().enabled = false;
            backButton.GetComponentInChildren<UISprite>().enabled = false;
        }
    }

    // When our console is submitted, we've done our typed in our input name and it is
    //  assigned to our new high score. This function is set through the UIInput object,
    //  specifically through an event function
    void OnSubmit(string inputString)
    {
        // deselect our input value after we've pressed enter to submit the input
        input.selected = false;

        // An empty name is replaced so the saved row and its label always have text.
        if (inputString == string.Empty)
        {
            inputString = "NOBODY"; // This is the default name we had set in our Unity fiasco
            input.label.text = inputString;
        }

        // Some people we don't want to say the real names
        if (inputString.ToUpper() == "VOLDEMORT")
        {
            inputString = "YOUKNOWWHO";
            input.label.text = inputString;
        }

        // Any case of this name is stored in upper case.
        if (inputString.ToUpper() == "BILLY MAYS")
        {
            inputString = "BILLY MAYS";
            input.label.text = inputString;
        }

        // Assig the high score name
        highScores[newScoreIndex].name = inputString;

        // Turn on the buttons in the place of the Exit Option object
        playAgainOption.SetActive(true);
        mainMenuOption.SetActive(true);

        // The name is set before the file is written, so the saved row holds the typed name and
        // not the old label text.
        WriteHighScores(); // Write out our high scores now that we have the new high score tied to our name

        enabled = true; // Turn this menu back on
        statsMenu.enabled = true; // Turn on the stats menu

        UICamera.mainCamera.GetComponent<UICamera>().useMouse = true;
        UICamera.mainCamera.GetComponent<UICamera>().useTouch = true;


        // re-enable score objects
        for (int i = 0; i < scoreObjects.Length; i++)
        {
            scoreObjects[i].SetActive(true);
        }

        // reset high score game mode
        if ((string)GameManager.instance.transferData[2] == "CLASSIC")
            SetGame(KTG_GameMode.GameType.CLASSIC);
        else
            SetGame(KTG_GameMode.GameType.SUPER);

        // deactivate blackout boxes
        lowerBlackout.SetActive(false);
        upperBlackout.SetActive(false);

        // re-enable pages, nextpages, and prevpages
        pages.enabled = true;
        nextButton.collider.enabled = backButton.collider.enabled = true;
        nextButton.GetComponentInChildren<UISprite>().enabled = true;
        backButton.GetComponentInChildren<UISprite>().enabled = true;
        pages.cursor.SetActive(true);

        // Ouija board whisper secret mode. Don't open if you're not attracted to hideous beings
        if (inputString.ToUpper() == "ZALGO")
        {
            UILabel[] labels = (UILabel[])FindObjectsOfType(typeof(UILabel));
            for (int i = 0; i < labels.Length; i++)
            {
                // Every label whose text is not the typed name is overwritten with this text.
                if (labels[i].text.ToUpper() != "ZALGO")
                    labels[i].text = "HE COMES";
            }
        }
    }

    // This function is used to change the page in case a user has selected another page
    public void SetGame(KTG_GameMode.GameType type)
    {
        switch (type)
        {
            case KTG_GameMode.GameType.SUPER:
                titleLabel.text = "SHARPENED"; // Set title
                // The selector index and highScorePage must agree: 0 is Sharpened and 1 is
                // Classic.
                selector.SetSelected(0); // Set page indicator
                pages.highScorePage = 0; // Set high score page
            break;
            case KTG_GameMode.GameType.CLASSIC:
                titleLabel.text = "CLASSIC"; // see above
                selector.SetSelected(1);
                pages.highScorePage = 1;
            break;
        }
    }
    public enum HighScoreOptions
    { // If you aren't a high score, exit or play again, respectively. Set comparable with main or gameplay menu
        EXIT = 0,
        PLAY_AGAIN = 1
    }
}
