using UnityEngine;

/// A menu of pages shown one at a time by the ActivationSelector on the same object. Left/A and
/// Right/D page back and on. Accepting an option returns to prevMenu when this page was opened
/// from another menu.
public class PageMenu : MenuBase
{
	public string[] loadScenes; // scenes a menu of pages leads to (see KTG_GameModeMenu)
	public UILabel debugLabel; // shows the number of page presses, when set

	protected ActivationSelector selector; // the pages
	protected MenuBase prevMenu; // the menu that opened this page, shown again on return
	protected bool buttonPress; // set by a page change, cleared once the page keys are released
	protected int numPresses; // page changes counted for debugLabel

	/// Set by the menu that opens this page.
	public MenuBase PrevMenu
	{
		set { prevMenu = value; }
	}

	void Awake()
	{
		if (selector == null)
			selector = GetComponent<ActivationSelector>();
	}

	/// Base keys, then Left/A for Back and Right/D for Next.
	public override void ReceiveInput()
	{
		base.ReceiveInput();

		bool left = Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A);
		bool right = Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D);
		if (!left && !right)
			buttonPress = false;

		if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
			Next();
		else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
			Back();
	}

	/// Shows the next page, wrapping after the last.
	public virtual void Next()
	{
		if (buttonPress)
			return;
		selector.ShiftSelection(1);
		buttonPress = true;
	}

	/// Shows the previous page, wrapping before the first.
	public virtual void Back()
	{
		if (buttonPress)
			return;
		selector.ShiftSelection(-1);
		buttonPress = true;
	}

	/// Returns to prevMenu (shown, this page hidden).
	public override void OptionSelected(int option)
	{
		ChangeSelected(option);

		if (prevMenu)
		{
			prevMenu.gameObject.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
