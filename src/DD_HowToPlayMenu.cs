/*
 * Switches a help screen between a page list and two scrollable conveyors, The Rules and
 * Background. OptionSelected shows one conveyor with the scroll buttons and records it in
 * activeConveyor, which NextPressed and BackPressed shift. BACK hides both conveyors and shows the
 * page list.
 */
using UnityEngine;

public class DD_HowToPlayMenu : MenuBase 
{
	public enum Options
	{
		EXIT,
		THE_RULES,
		BACKGROUND,
		BACK
	}
	
	public ActivationSelector selector;
	public ObjectConveyor conveyor;
	public ObjectConveyor backgroundConveyor;
	private ObjectConveyor activeConveyor;
	public GameObject pagesOptions;
	public GameObject scrollOptions;
	public UILabel titleLabel;
	
	
	void Awake ()
	{
		if(selector == null)
			selector = GetComponent<ActivationSelector>();
		
		if(conveyor == null)
			conveyor = GetComponent<ObjectConveyor>();
	}
	
	void Start () 
	{
		base.Start();
		
		conveyor.gameObject.SetActive(true);
		backgroundConveyor.gameObject.SetActive(false);
		scrollOptions.SetActive(true);
		pagesOptions.SetActive(false);
		// The screen opens on The Rules, the same state THE_RULES selects.
		activeConveyor = conveyor;
	}
	
	// Update is called once per frame
	void Update () 
	{
		base.Update();
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape goes back from a conveyor to the page list, and from the page list to the
			// main menu.
			if(scrollOptions.activeSelf)
				OptionSelected((int)Options.BACK);
			else
				OptionSelected((int)Options.EXIT);
		}
	}
	
	public override void OptionSelected (int option) 
	{	
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, true, true);
		
		switch(option)
		{
			case (int)Options.EXIT:
				GameManager.LoadLevel("DD_MainMenu", false);
				break;
			case (int)Options.THE_RULES:
				conveyor.gameObject.SetActive(true);
				backgroundConveyor.gameObject.SetActive(false);
				scrollOptions.SetActive(true);
				pagesOptions.SetActive(false);
				titleLabel.text = "The Rules";
				activeConveyor = conveyor;
				break;
			case (int)Options.BACKGROUND:
				backgroundConveyor.gameObject.SetActive(true);
				conveyor.gameObject.SetActive(false);
				scrollOptions.SetActive(true);
				pagesOptions.SetActive(false);
				titleLabel.text = "Background";
				activeConveyor = backgroundConveyor;
				break;
			// activeConveyor keeps pointing at the last conveyor shown, which is hidden here; the
			// scroll buttons that shift it are hidden too.
			case (int)Options.BACK:
				pagesOptions.SetActive(true);
				scrollOptions.SetActive(false);
				conveyor.gameObject.SetActive(false);
				backgroundConveyor.gameObject.SetActive(false);
				titleLabel.text = "How to Play";
				break;
		}
	}
	
	public void NextPressed()
	{
		AudioManager.PlayOneShot(DD_SoundBank.MenuCycle, false);
		activeConveyor.ShiftSelection(1);
	}
	
	public void BackPressed()
	{
		AudioManager.PlayOneShot(DD_SoundBank.MenuCycle, false);
		activeConveyor.ShiftSelection(-1);
	}
}
