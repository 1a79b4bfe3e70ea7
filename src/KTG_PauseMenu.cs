using UnityEngine;

// This menu is active only when a player is actively in the game. THis is the menu that the game
//  refers to when the player presses Escape to pause the game. Simple menu with 2 selectables
public class KTG_PauseMenu : MenuBase {

	// Enumerated values to disambiguate what the curSelection is denoting, gameplay resume or exit to
	// main menu
	public enum Options
	{
		RESUME = 0,
		EXIT = 1
	}
	
	/// During startup, we need to ensure that the audio clip will play even through
	///  an AudioListener.Pause event.
	void Start () {
		// The pause menu's own sounds must still play while AudioListener.pause is set for the
		// paused game.
		audio.ignoreListenerPause = true;
		
		// Execute MenuBase Behavior
		base.Start();
	}
	// Toggle game behavior based on what's selected on the menu
	public override void OptionSelected (int option) {
		
		ChangeSelected(option); // Take in input as currently selected button, separating
		// graphical sprite usage (not implemented here, see Pause Menu & Main Menu) 
		// from normal behavior upon selection
		
		audio.clip = KTG_SoundBank.instance.confirmSelect; // Assign clip to play from SoundBank
		audio.Play(); // play clip
		
		switch (curSelection) // Select according to what's selected
		{
		case 0: // if we just want to resume, toggle the pause on the gameplay manager
			// Resuming goes through the gameplay manager, which undoes the pause itself.
			KTG_GameplayManager.instance.PauseToggle();
			break;
		case 1: // if we want to exit, restore normal time and load back to main menu
			// The time scale is reset before leaving so the next scene does not start frozen by
			// the pause.
			Time.timeScale = 1.0f;
			GameManager.LoadLevel("KTG_MainMenu");
			break;
		}
	}
	
	// Take in the new selection and play the change sound
	public override void ChangeSelected(int s)
	{
		// A repeated or negative selection plays no sound and leaves the selection unchanged.
		if (s == curSelection || s<0) // if it's current selected or less than 0, which isn't a time that it should be, ignore
			return;
		
		audio.clip = KTG_SoundBank.instance.changeSelect; // Otherwise set up audio and let it play
		audio.Play();
		base.ChangeSelected (s);
	}
}
