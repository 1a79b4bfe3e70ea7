/*
 * Runs the title screen. On start it restores normal audio and time scale, starts the title music,
 * and checks the device clock against the last recorded play time. It then either flags clock
 * tampering or works out the daily login reward. Which panel shows first depends on that outcome:
 * the tampering panel, the reward panel, or the option buttons directly, and the panel buttons
 * reveal the options later. Update keeps the sign-in and sign-out buttons and the remembered
 * sign-in state in step with the live sign-in status.
 */
using System;
using UnityEngine;

public class DD_MainMenu : MenuBase
{
	public enum Options
	{
		PLAY,
		HOW_TO_PLAY,
		STORE,
		HIGHSCORES,
		OPTIONS,
		EXIT
	}
	
	public GameObject options;
	
	public GameObject rewardPanel;
	public GameObject timeTravelPanel;
	public UILabel rewardMessage;
	public UILabel rewardAmount;
	public UILabel timeTravelLabel;
	public DD_Item rewardItem;
	
	public GameObject signInButton;
	public GameObject signOutButton;
	
	// Use this for initialization
	void Awake ()
	{
		rewardPanel.SetActive(false);
		options.SetActive(false);
		timeTravelPanel.SetActive(false);
	}
	
	void Start ()
	{
		base.Start();
		AudioListener.pause = false;
		Time.timeScale = 1.0f;
		
		GameManager.Audio.volume = AudioManager.MusicVolume;
		if (GameManager.Audio.clip != DD_SoundBank.TitleMusic)
		{
			GameManager.Audio.clip = DD_SoundBank.TitleMusic;
			GameManager.Audio.Play();
		}
			
		bool timeTravelDetected = false;
		if (DD_Stats.StatTable.ContainsKey("LastPlayTime"))
		{
			//calculate time difference
			double difference = DD_Stats.LastPlayTime.Subtract(System.DateTime.Now).TotalHours;
			
			// Detection fires only while fewer than two attempts are recorded; the count after
			// incrementing picks the first or second warning text, and the daily streak is reset
			// to one.
			if (difference >= 24 && DD_Stats.TimeTravelAttempts < 2)
			{
				Debug.Log("Time Travel Detected");
				timeTravelPanel.SetActive(true);
				DD_Stats.TimeTravelAttempts++;
				if (DD_Stats.TimeTravelAttempts > 1)
				{
					timeTravelLabel.text = "Just couldn't resist another time jump, eh? I understand. Unfortunately, this means your coin boost rewards have been cutoff for all time, both forward and backward.";
				}
				else
				{
					timeTravelLabel.text = "Woops! It appears you have been dabbling in time travel without authorization from the Department of Temporal Travel. We can overlook it just this once but any more joyrides and you'll lose your daily coin boost reward!";
				}
				
				DD_Stats.ConsecutiveDays = 1;
				
				timeTravelDetected = true;
			}
		}
		Debug.Log("Last play time is recorded");
		// Saved on every start, detected or not, so the next comparison uses this launch's time.
		DD_Stats.LastPlayTime = System.DateTime.Now;
		DD_Stats.SaveStats(false);
		
		//try silently signing in
		if (!GoogleGamesManager.IsSignedIn() && GameManager.WasSignedIn())
		{
			GoogleGamesManager.SilentSignIn();
		}
		
		// Once two attempts are recorded, every later start lands here and returns early, so no
		// daily reward is computed and the coin purchase achievement check below is skipped.
		if (timeTravelDetected || DD_Stats.TimeTravelAttempts >= 2)
		{
			Debug.Log("Player has Time Travelled " + DD_Stats.TimeTravelAttempts.ToString() + " times.");
			// When tampering was just detected, the options stay hidden until SorryClicked closes
			// the warning panel.
			if (!timeTravelDetected)
			{
				//bypass reward menu as they are resetting
				options.SetActive(true);
			}
			
			GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.timeTravel);
			return;
		}
		else
		{
			//check to see if we should grant a reward
			if (!DD_Stats.StatTable.ContainsKey("LastRewardTime"))
			{
				//first time playing on the device, make sure no reward is given
				Debug.Log("New reward time set.");
				DD_Stats.LastRewardTime = System.DateTime.Now;
				GameManager.SaveSettings();
				DD_Stats.ConsecutiveDays = 1;
				//need to save since DD_Stats isn't persistent
				DD_Stats.SaveStats(false);
			}
			// Hours since the last reward: under 22 only shows the options, 22 up to 48 continues
			// the streak, and 48 or more resets it to one; e.g. 30 hours with a streak of 2 makes
			// it 3 and grants a reward.
			double lastRewardTimeDifference = System.DateTime.Now.Subtract(DD_Stats.LastRewardTime).TotalHours;
			
			Debug.Log("Time since last reward check is: " + lastRewardTimeDifference.ToString() + " hours");
			if (lastRewardTimeDifference >= 22 && 
			lastRewardTimeDifference < 48)
			{
				DD_Stats.LastRewardTime = System.DateTime.Now;
				DD_Stats.ConsecutiveDays++;
				// This is false only if the stored streak was below 1 before the increment.
				if (DD_Stats.ConsecutiveDays > 1)
				{
					DisplayReward();
				}
				else
				{
					//bypass reward menu because of earliness
					options.SetActive(true);
				}
				
				GameManager.SaveSettings();
				//need to save since DD_Stats isn't persistent
				DD_Stats.SaveStats(false);
			}
			else if (lastRewardTimeDifference >= 48)
			{
				DD_Stats.LastRewardTime = System.DateTime.Now;
				DD_Stats.ConsecutiveDays = 1;
				GameManager.SaveSettings();
				//need to save since DD_Stats isn't persistent
				DD_Stats.SaveStats(false);
				
				//bypass reward menu because they haven't played in a while
				options.SetActive(true);
			}
			else if (lastRewardTimeDifference < 22)
			{
				//bypass reward menu because they haven't waited 22 hours yet
				options.SetActive(true);
			}
		}
		
		if (DD_Stats.CashPurchases > 0)
			GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.firstCoinPurchase);
	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update();
		
		//Determine proper sign in/out button
		if (GoogleGamesManager.IsSignedIn())
		{
			if (!GameManager.WasSignedIn())
			{
				GameManager.SignedIn(true);
			}
			signOutButton.SetActive(true);
			signInButton.SetActive(false);
		}
		else
		{
			if (GameManager.WasSignedIn())
			{
				GameManager.SignedIn(false);
			}
			signInButton.SetActive(true);
			signOutButton.SetActive(false);
		}
		
		// Pressing F stores a last play time one year ahead and saves it, so the next Start here
		// sees a large positive difference and takes the tampering path.
		if (Input.GetKeyDown(KeyCode.F))
		{
			DD_Stats.LastPlayTime = System.DateTime.Now.AddYears(1);
			DD_Stats.SaveStats(false);
		}
	}
	
	public override void OptionSelected (int option)
	{
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, true, true);
		
		Options e = (Options)option;
        switch (e)
        {
			case Options.PLAY:
                GameManager.LoadLevel("DD_GameModeMenu");
				break;
			case Options.HOW_TO_PLAY:
                GameManager.LoadLevel("DD_HowToPlay");
				break;
			case Options.HIGHSCORES:
                GameManager.LoadLevel("DD_Leaderboards");
				break;
			case Options.STORE:
                GameManager.LoadLevel("DD_Store");
				break;
			case Options.OPTIONS:
                GameManager.LoadLevel("DD_Options");
				break;
			case Options.EXIT:
                Application.Quit();
				break;
		}
	}
	
	public void RewardClicked()
	{
		rewardPanel.SetActive(false);
		options.SetActive(true);
	}
	
	public void SorryClicked()
	{
		timeTravelPanel.SetActive(false);
		options.SetActive(true);
	}
	
	private void DisplayReward()
	{
		// One item for each day past the first, capped at five: a streak of 3 grants 2 and a
		// streak of 9 grants 5.
		int reward = DD_Stats.ConsecutiveDays - 1;
		if (reward > 5)
			reward = 5;
		
		DD_Stats.ItemBought(rewardItem.id, reward);
		
		rewardMessage.text = "Welcome back, Doctor! This makes " + DD_Stats.ConsecutiveDays.ToString() + " consecutive days at the Mood Mod Ministry. Here's a little reward.";
		rewardAmount.text = reward.ToString();
		rewardPanel.SetActive(true);
		
		GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.consecutivePlays);
	}
	
	
	private void SignInPressed()
	{
		GoogleGamesManager.SignIn();
	}
	
	private void SignOutPressed()
	{
		GoogleGamesManager.SignOut();
	}
}
