using UnityEngine;

/// This is a simple manager for the high score pages. This functions to allow players to traverse
///  over the game modes and high scores associated with those modes.
public class KTG_HighScorePages : PageMenu {

    public KTG_HighScoreMenu highScoreMenu; // The instantiations of the high score menu we will tell to switch game types

    public int highScorePage; // An integer representing which page we're in

    public int numPages; // How many pages are there to go in this menu?

    // Allow us to switch to the next page
    public override void Next()
    {
        // buttonPress blocks repeat pages until the base menu clears it when input is released.
        if (buttonPress) // only let us press this if the input on the menu is released, and we just pressed
            return;

        highScorePage++; // Increase its value

        // Pages past the game types also step the selector on; page 0 is Sharpened, page 1 is
        // Classic, and any further page changes no game.
        if (highScorePage >= highScoreMenu.numGameTypes)
            selector.ShiftSelection(1);

        if (highScorePage >= numPages) // if it's over the valid score, mod it back to the first game type stuff
            highScorePage = 0;

        // if page is set to be sharpened or classic, change the game type
        if (highScorePage == 0)
            highScoreMenu.SetGame(KTG_GameMode.GameType.SUPER);
        else if (highScorePage == 1)
            highScoreMenu.SetGame(KTG_GameMode.GameType.CLASSIC);

        audio.clip = KTG_SoundBank.instance.changeSelect;
        audio.Play();

        numPresses++; // Count the presses for the debug label

        if (debugLabel) // increase the debug number
            debugLabel.text = "PRESS " + numPresses;

        buttonPress = true; // button has been pressed
    }

    // The logic is the same as the next functionality, but in reverse
    public override void Back()
    {
        if (buttonPress)
            return;

        if (highScorePage >= highScoreMenu.numGameTypes)
            selector.ShiftSelection(-1);

        highScorePage--;

        if (highScorePage < 0)
        {
            // Stepping back from the first page wraps to the last one.
            highScorePage = numPages - 1;
            selector.ShiftSelection(-1);
        }

        if (highScorePage == 0)
            highScoreMenu.SetGame(KTG_GameMode.GameType.SUPER);
        else if (highScorePage == 1)
            highScoreMenu.SetGame(KTG_GameMode.GameType.CLASSIC);

        audio.clip = KTG_SoundBank.instance.changeSelect;
        audio.Play();

        numPresses++;
        if (debugLabel)
            debugLabel.text = "PRESS " + numPresses;

        buttonPress = true;
    }

    // If we press enter, we want to NOT select on the play again option, so we set it to
    //  our proper sub-select regarding the high score menu
    public override void OptionSelected(int option)
    {
        // Option 1 is play again, sent straight to the high score menu, which loads the gameplay
        // scene for the mode just played.
        if (option == 1)
        {
            audio.clip = KTG_SoundBank.instance.confirmSelect;
            audio.Play();
            highScoreMenu.OptionSelected(option);
        }
        else // otherwise do the typical selector thing
        {
            base.OptionSelected(option);
        }
    }
}
