using UnityEngine;

/// Base of every menu. Keeps the selected option (optionObjects, marked by the cursor), moves it
/// with the Up/W and Down/S keys and accepts it with E, Space or Return, unless its button is
/// locked. Buttons reach OptionSelected through UISendIntMessageOnClick.
public abstract class MenuBase : MonoBehaviour
{
	public GameObject[] optionObjects; // the selectable options, in option order
	public GameObject cursor; // placed on the selected option

	protected int curSelection;

	// True while a menu acts on its keys; a menu enabled by that action skips its input for the
	// rest of that frame, so one key press is not taken by two menus.
	private static bool handlingInput;
	private int skipFrame = -1;

	protected virtual void Start()
	{
		MarkSelected();
	}

	protected virtual void Update()
	{
		if (skipFrame == Time.frameCount)
			return;

		handlingInput = true;
		try
		{
			ReceiveInput();
		}
		finally
		{
			handlingInput = false;
		}
	}

	void OnEnable()
	{
		if (handlingInput)
			skipFrame = Time.frameCount;
	}

	/// Polled from Update: up/down move the selection (wrapping over optionObjects), E, Space or
	/// Return accept the current one.
	public virtual void ReceiveInput()
	{
		if (optionObjects != null && optionObjects.Length > 0)
		{
			if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
				ChangeSelected(Wrap(curSelection - 1));
			else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
				ChangeSelected(Wrap(curSelection + 1));
		}

		if ((Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) && CanAccept())
			OptionSelected(curSelection);
	}

	/// Called when an option is accepted, by key or by button.
	public abstract void OptionSelected(int option);

	/// Stores the selection and puts the cursor on that option.
	public virtual void ChangeSelected(int s)
	{
		curSelection = s;
		MarkSelected();
	}

	// An option whose button has its collider off (a locked button) cannot be clicked, so its key
	// does not accept it either.
	private bool CanAccept()
	{
		GameObject option = SelectedOption();
		if (option == null)
			return true;
		Collider c = option.collider;
		return c == null || c.enabled;
	}

	// The selected option's object; null when there is none.
	private GameObject SelectedOption()
	{
		if (optionObjects == null || curSelection < 0 || curSelection >= optionObjects.Length)
			return null;
		return optionObjects[curSelection];
	}

	// The selection index wrapped into the option range.
	private int Wrap(int s)
	{
		int n = optionObjects.Length;
		return ((s % n) + n) % n;
	}

	private void MarkSelected()
	{
		GameObject option = SelectedOption();
		if (cursor == null || option == null)
			return;
		cursor.transform.position = option.transform.position;
	}
}
