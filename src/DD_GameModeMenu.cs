/*
 * Lets the player step through game modes on an ObjectConveyor, locks pass-only modes behind a
 * purchase, and starts the chosen mode. Start selects the conveyor entry whose gameType matches
 * DD_Stats.LastModePlayed. Each shift re-reads the conveyor selection into curMode and refreshes
 * the lock and equipment UI. Entering a game equips the chosen tool, saves the mode type and hands
 * curMode to the gameplay scene through GameManager.TransferTable. Coin store callbacks go to the
 * boost menu when its buy panel is open and to the tool menu otherwise.
 */
using UnityEngine;

public class DD_GameModeMenu : MenuBase 
{
	public enum Options
	{
		EXIT,
		ENTER_GAME
	}
	
	public GameObject noPowerupsAllowed;
	public GameObject passNeeded;
	public UILabel passNeededLabel;
	public GameObject equipmentSelector;
	public GameObject startButton;

	public string[] levelScenes;
	
	public GameObject buyBoostPanel;
	public UILabel buyBoostLabel;
	public GameObject buyToolPanel;
	public UILabel buyToolLabel;
	
	public DD_BoostMenu boostMenu;
	public DD_ToolSelection toolMenu;
	
	public UILabel coinLabel;
	
	private int curMode;
	
	private ObjectConveyor conveyor;
	
	// Use this for initialization
	void Awake () 
	{
		// Keeps a conveyor assigned in the inspector and only looks one up on this object when
		// none is set.
		if(conveyor == null)
			conveyor = GetComponent<ObjectConveyor>();	
	}
	
	void Start () 
	{
		noPowerupsAllowed.SetActive(false);
		passNeeded.SetActive(false);
		coinLabel.text = DD_Stats.CurrentCoins.ToString();
		
		for(int i=0; i<conveyor.selectionObjects.Length; i++)
		{
			DD_GameModeBasic g = conveyor.selectionObjects[i].GetComponent<DD_GameModeBasic>();
			// If no entry matches, curMode stays 0 and UpdateUI is not called, so the pass and
			// powerup panels stay hidden as set just above.
			if((int)g.gameType == DD_Stats.LastModePlayed)
			{
				curMode = i;
				conveyor.SetSelected(curMode);
				UpdateUI(g);
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		base.Update();
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OptionSelected((int)Options.EXIT);
		}
	}
	
	public override void OptionSelected (int option) 
	{	
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, true, true);
		// Runs for both options, so leaving for the main menu also saves the tool chosen here, as
		// long as toolMenu has an item.
		DD_Inventory.EquipTool(toolMenu.Item);
		
		switch(option)
		{
			case (int)Options.EXIT:
				GameManager.LoadLevel("DD_MainMenu", false);
				break;
			case (int)Options.ENTER_GAME:
				DD_Stats.LastModePlayed = (int)conveyor.GetSelected().GetComponent<DD_GameMode>().gameType;
				// The gameplay scene receives the conveyor index, not the game type.
				GameManager.TransferTable["GameMode"] = curMode;
				GameManager.LoadLevel("DD_Gameplay", true);
				break;
		}
	}
	
	public void NextPressed()
	{
		AudioManager.PlayOneShot(DD_SoundBank.MenuCycle, false);
		conveyor.ShiftSelection(1);
		// The conveyor drops a shift asked for during a slide, so the mode is read from its
		// selection rather than stepped here.
		curMode = conveyor.CurSelected;
		
		DD_GameModeBasic g = conveyor.GetSelected().GetComponent<DD_GameModeBasic>();
		
		if(g)
			UpdateUI(g);
		
		buyBoostPanel.SetActive(false);
	}
	
	public void BackPressed()
	{
		AudioManager.PlayOneShot(DD_SoundBank.MenuCycle, false);
		conveyor.ShiftSelection(-1);
		curMode = conveyor.CurSelected;
		
		DD_GameModeBasic g = conveyor.GetSelected().GetComponent<DD_GameModeBasic>();
		
		if(g)
			UpdateUI(g);
		
		buyBoostPanel.SetActive(false);
	}
	
	public void BuyPassPressed()
	{
		Unibiller.initiatePurchase("com.privonor.dailydose.pass");
		passNeededLabel.text = "Please wait, your purchase request is being processed by the M.M.M. Requisition Office...";
	}
	
	public void PassPurchased()
	{
		DD_GameModeBasic g = conveyor.GetSelected().GetComponent<DD_GameModeBasic>();
		
		if(g)
			UpdateUI(g);
		
		GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.firstCoinPurchase);
	}
	
	public void CoinsPurchased()
	{
		// Which menu asked for coins is inferred from whether the boost buy panel is open.
		if(buyBoostPanel.activeSelf)
			boostMenu.CoinsPurchased();
		else
			toolMenu.CoinsPurchased();
			
		coinLabel.text = DD_Stats.CurrentCoins.ToString();
	}
	
	public void PassPurchaseCanceled()
	{
		passNeededLabel.text = "Your purchase was canceled. You have not been charged for the transaction.";
	}
	
	public void CoinPurchaseCanceled()
	{
		if(buyBoostPanel.activeSelf)
			boostMenu.CoinPurchaseCanceled();
		else
			toolMenu.CoinPurchaseCanceled();
	}
	
	public void PassPurchaseFailed()
	{
		passNeededLabel.text = "Your transaction failed. I just don't know what went wrong...";
	}
	
	public void CoinPurchaseFailed()
	{
		if(buyBoostPanel.activeSelf)
			boostMenu.CoinPurchaseFailed();
		else
			toolMenu.CoinPurchaseFailed();
	}
	
	void UpdateUI(DD_GameModeBasic gameMode)
	{
		// A pass count below 1 locks modes that need one: the start button is faded and its
		// collider turned off, and equipment is hidden.
		if(gameMode.needsPass && DD_Stats.GameModePass < 1)
		{
			passNeeded.SetActive(true);
			equipmentSelector.SetActive(false);
			EnableButton(startButton, false);
			startButton.collider.enabled = false;
			passNeededLabel.text = "In order to play this mode, you will need to requisition an M.M.M. Maximum Clearance Pass.";
		}
		else
		{
			EnableButton(startButton, true);
			passNeeded.SetActive(false);
			// Equipment selection is shown exactly when the mode allows powerups.
			noPowerupsAllowed.SetActive(!gameMode.allowPowerups);
			equipmentSelector.SetActive(!noPowerupsAllowed.activeSelf);
		}
	}
	
	void EnableButton(GameObject button, bool on)
	{
		// Sets every widget under the button to half alpha when off and full alpha when on,
		// keeping the other colour channels.
		UIWidget[] w = button.GetComponentsInChildren<UIWidget>();
		
		if(on)
		{
			for(int i=0; i<w.Length; i++)
			{
				Color c = w[i].color;
				c.a = 1f;
				w[i].color = c;
			}
		}
		else
		{
			for(int i=0; i<w.Length; i++)
			{
				Color c = w[i].color;
				c.a = 0.5f;
				w[i].color = c;
			}
		}
		
		button.collider.enabled = on;
	}
}
