using UnityEngine;

/// This is the menu that allows players to play one of the modes available to them
///  whether it be Classic Mode or the Main game.

/// This menu inherits from the PageMenu class that inherits from the MenuBase class, so it has
///  access to all the base functionality and can be treated like those two classes

public class KTG_GameModeMenu : PageMenu {
	
	/// OptionSelected is called whenever a menu option is accepted. This could be with the
	///  E key, Space, or Return keys by default, as these keys are the ones set up for menu
	///  selection for this game
	public enum Options
	{
		START_GAME = 0,
		MAIN_MENU = 1
	}
	public override void OptionSelected(int option)
	{
		ChangeSelected(option); // Take in input as currently selected button, separating
		// graphical sprite usage (not implemented here, see Pause Menu & Main Menu) 
		// from normal behavior upon selection
		
		audio.clip = KTG_SoundBank.instance.confirmSelect; // Assign clip to play from SoundBank
		audio.Play(); // play clip
		// The sub-menu case wins over scene loading: while prevMenu is set, nothing is loaded
		// whatever the option.
		if(prevMenu) // if this is a sub-menu, deactivate and revert control to the previous menu
		{
			prevMenu.gameObject.SetActive(true);
			this.gameObject.SetActive(false);
		}
		else if(loadScenes != null && loadScenes.Length > 0) // only if there are scenes to load
		{
			if (option == 0) // if Start Game
			{
				GameManager.instance.audio.volume = 0.0f; // shut off music
				// Start Game loads the scene at the selector's current index, not at the option
				// number.
				GameManager.LoadLevel(loadScenes[selector.curSelected]); // load the gameplay scene
			}
			else if(option == 1) // if goign back to main
			{
				// The last entry of loadScenes is taken to be the main menu, so keep it at the end
				// of the array.
				GameManager.LoadLevel(loadScenes[loadScenes.Length-1]); // return to the main menu
			}
                }
        }
}
