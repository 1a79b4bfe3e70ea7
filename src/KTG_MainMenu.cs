using UnityEngine;

/// The first menu, the Main Menu. This is the basis for all other menus, as these were the first menus
///  created.

/// Important note for this menu: This contains all the functionality of the menu class as described in
///  the MenuBase class. It all applies to here as well.
public class KTG_MainMenu : MenuBase {
	
	/// Here are the enum values for which option the menu is selecting
	public enum MainMenuOptions
	{
		START = 0,
		HOW_TO_PLAY = 1,
		HIGH_SCORES = 2,
		CREDITS = 3,
		EXIT = 4
	}
	
	/// These are strings to designate which scenes the nmenu will switch into, and are set manually in the editor
	public string mainGameScene;
	public string howToPlayScene;
	public string highScoresScene;
	public string creditsScene;
	
	public ToggleLabel muteButton; // a toggle label lets us 'toggle' its graphics between two 'modes',
	// (an on/off situation) essentially. See this class and the ToggleLabel to understand more
	
	public GameObject titleEffect; // specifically for the title logo object, it starts off
	// de-activated and fades in after playing our intro. See KTG_ThisGuy for why
	
	public KTG_ThisGuy thisGuy; // The super special guy that makes a supper special guy meeting player time
	
	/// Function to turn off the graphics effect, unpause the audio, and set the music to the title song.
	/// Additionally, loads our settings file and sets our proper mute functionality.
	void Start () {
		// Play the base behavior
		base.Start();
		
		//Toggle mute within bounds of butotn
		bool bLoaded = GameManager.LoadSettings();
		if(bLoaded)
		{
			// Settings come back as raw bytes, so the stored int is converted back; any value
			// above 0 means muted.
			if(System.BitConverter.ToInt32((byte[])GameManager.SettingsTable["Mute"], 0) > 0)
				AudioUtility.SetMute(true);
		}
		else // set up our settings
		{
			// On the first run both settings are set to 0, then saved and read back so the table
			// holds them in the same form as a loaded file.
			GameManager.SettingsTable["Mute"] = 0;
			GameManager.SettingsTable["Controls"] = 0;
			GameManager.SaveSettings();
			GameManager.LoadSettings();
		}
		// if we still aren't muted, set up proper toggle state
		if (AudioListener.volume > 0.0f)
			muteButton.SetLabel(0);
		else
			muteButton.SetLabel(1);
		
		// All these sorts of things are just to be sure everything is even before the player gets
		//  to do anything. We don't want to screw any of this up for them.
		if(GameManager.instance && GameManager.instance.gameObject.activeSelf) // if there is a game object to act onto, it
		{
			// Make sure the audio is aight
			GameManager.instance.audio.volume = 1f;
			
			// The title music restarts only when another clip was playing; coming back from a menu
			// scene keeps the song going.
			if(GameManager.instance.audio.clip != KTG_SoundBank.instance.titleMusic) // be sure that our silly songs are amimdst themselves
			{
				GameManager.instance.audio.volume = .5f;
				GameManager.instance.audio.clip = KTG_SoundBank.instance.titleMusic;
				GameManager.instance.audio.Play();
			}
			else if(!GameManager.instance.audio.isPlaying) // otherwise make sure it plays if somehow it's been firht already
			{
				GameManager.instance.audio.Play();
			}
		}
		
		// hide the title effect until the intro has played
		titleEffect.SetActive(false);
		
		// Make sure the audio isn't left paused
		AudioListener.pause = false;
	}
	
    void Update()
    {
        base.Update();
        // thisGuy follows the horizontal axis every frame and stops turning when the axis is 0.
        if (Input.GetAxis("Horizontal") > 0) // If we're pressing right
            thisGuy.TurnRight(); // rnormally, thisGuy will be turning right
        else if (Input.GetAxis("Horizontal") < 0) // vice verse
            thisGuy.TurnLeft();
        else // If we let go, we need thisGuy to stop turning OF COURSE
            thisGuy.CancelTurn();
    }

    // If we press escape in the main menu, that really means exit in this one
    public override void ReceiveInput()
	{
		base.ReceiveInput();
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}
	
	/// OptionSelected is called whenever a menu option is accepted. This could be with the
	///  E key, Space, or Return keys by default, as these keys are the ones set up for menu
	///  selection for this game
	public override void OptionSelected(int option)
	{
		// This is where the change sound plays; curSelection then matches option for the switch
		// below.
		ChangeSelected(option); // Take in input as currently selected button, separating graphical sprite usage (not implemented here,
		// see Pause Menu & Main Menu) from normal behavior upon selection
		
		audio.clip = KTG_SoundBank.instance.confirmSelect; // Assign clip to play from SoundBank
		audio.Play(); // play clip
		
		/// For each curSelection, case of which is equivalent to the enum value
		/// we perform some ritual based on which is selected.
		switch (curSelection)
		{
			case 0: // if we're starting the game, sent to the game mode menu so we can choose game mode
				GameManager.LoadLevel(mainGameScene);
				break;
			case 1: // if we wanna know how to play the game, load the tutorial menu
				GameManager.LoadLevel(howToPlayScene);
				break;
			case 2: // if we wanna check our scores, load the score board
				GameManager.LoadLevel(highScoresScene);
				break;
			// Cases follow the MainMenuOptions values, not the order written here.
			case 4: // if we're exiting
				Application.Quit();
				break;
			case 3: // if we wanna handle those silly people behind this video game, load the credits menu
				GameManager.LoadLevel(creditsScene);
				break;
			default:
				break;
		}
	}
	
	// Take in the new selection
	public override void ChangeSelected(int s)
	{
		if (curSelection == s ||s < 0) // if the current selected menu is the input or we're less than the min menu selction (0), do nothing
			return;
		
		audio.clip = KTG_SoundBank.instance.changeSelect; // Assign menu change audio stuff to player
		audio.Play();
		base.ChangeSelected(s); // Execute base class behavior of changing sprites and raw input values
	}
	
	// Executed when the mute button is pressed
	void MutePressed(){
		AudioUtility.Mute();
		// Mute flips the state, so the saved value is read from the volume afterwards: 1 if muted,
		// 0 if not.
		if(AudioListener.volume > 0){
			GameManager.SettingsTable["Mute"] = 0;
		}
		else{
			GameManager.SettingsTable["Mute"] = 1;
		}
		GameManager.SaveSettings();
	}
    void ActivateEffect()
    {
        titleEffect.SetActive(true);
    }
}
