using UnityEngine;

// This enthralling menu lays out how play the monstrous game, and what all it is about

// It allows paging throughout descriptions of the gameplay, and can give the player more or less info
//  along the way if they choose to.

public class KTG_HowToPlayMenu : MenuBase {

    public enum HowToPlayPages
    {
        CONTROLS = 0,
        POWERUPS = 1,
        GUYS = 2,
        SPECIAL_GUYS = 3,
        EXIT = 4
    }

    public UILabel title; // THe title of the current page

    public string mainMenuScene = "KTG_MainMenu"; // The main menu that will be returned to if one of the sub-pages calls an exit

    private ActivationSelector pages; // the selector for which page we're on

	// init menu
	void Start () {
        pages = GetComponent<ActivationSelector>(); // set this

        base.Start();
	}

    // If the player presses escape, we want to revert back to the original Main Menu
    public override void ReceiveInput()
    {
        base.ReceiveInput();
        if (Input.GetKeyDown(KeyCode.Escape))
            GameManager.LoadLevel(mainMenuScene);
    }

    // As always, the same menu change behavior here as the other menus have
    public override void OptionSelected(int option)
    {
        ChangeSelected(option);

        audio.clip = KTG_SoundBank.instance.confirmSelect;
        audio.Play();

        // The enum values must match the order of the selector's pages, since the option doubles
        // as the page index.
        if ((HowToPlayPages)option != HowToPlayPages.EXIT) // if we aren't exiting
        {
            // Open submenu
            gameObject.SetActive(false);
            pages.SetSelected(option);
            // The sub-page returns to this menu through PrevMenu when it closes.
            pages.selectionObjects[option].GetComponent<PageMenu>().PrevMenu =this;
            pages.selectionObjects[option].GetComponent<ActivationSelector>().SetSelected(0);
        }
        else
        {
            // return to menu
            GameManager.LoadLevel(mainMenuScene);
        }
    }

    // update our selected menu
    public override void ChangeSelected(int s)
    {
        // A repeated or negative selection plays no sound and leaves the selection unchanged.
        if (curSelection == s || s<0)
            return;

        audio.clip = KTG_SoundBank.instance.changeSelect;
        audio.Play();
        base.ChangeSelected(s);
    }
}
