/*
 * Shows local high scores for a set of game types and opens the online leaderboards or
 * achievements. If the player is not signed in, a button sets a queued request flag and shows a
 * sign-in dialog; Update opens the queued screen once sign-in completes and clears both flags.
 * Escape or the exit option returns to the main menu.
 */
using UnityEngine;

public class DD_LeaderboardMenu : MenuBase
{
	public enum Options
	{
		EXIT
	}
	
	public GameObject loginDialog;
	public UILabel[] localLabels;
	public UILabel signInLabel;
	
	/// <summary>
	/// Parallel to localLabels: entry i picks which high score label i shows, so this array needs
	/// at least as many entries as there are labels.
	/// </summary>
	public DD_GameMode.GameType[] types;

	
	/// <summary>
	/// Queued requests that Update acts on once signed in; the leaderboard flag is checked before
	/// the achievements flag.
	/// </summary>
	private bool loginQ = false;
	private bool loginQAchievements = false;
	
	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < localLabels.Length; i++)
		{
			localLabels[i].text = DD_Stats.HighScores[(int)types[i]].ToString();
		}
		
		loginDialog.SetActive(false);
	}
	
	// Update is called once per frame
	void Update()
	{
		base.Update();
		
		if (loginQ && GoogleGamesManager.IsSignedIn())
		{
			loginQ = loginQAchievements = false;
			GoogleGamesManager.ShowAllLeaderboards();
		}
		else if (loginQAchievements && GoogleGamesManager.IsSignedIn())
		{
			loginQ = loginQAchievements = false;
			GoogleGamesManager.ShowAchievements();
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OptionSelected((int)Options.EXIT);
		}
	}
	
	public override void OptionSelected (int option)
	{
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, true, true);
		
		Options e = (Options)option;
        switch (e)
        {
			case Options.EXIT:
                GameManager.LoadLevel("DD_MainMenu");
				break;
		}
	}
	
	public void GlobalLeaderboardsPressed()
	{
		if (loginDialog.activeSelf)
		{
			return;
		}
		
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, true);
		
		if (!GoogleGamesManager.IsSignedIn())
		{
			signInLabel.text = "You must be signed in to Google+ to view the worldwide leaderboard. Would you like to sign in now?";
			loginQ = true;
			loginQAchievements = false;
			loginDialog.SetActive(true);
		}
		else
		{
			GoogleGamesManager.ShowAllLeaderboards();
		}
	}
	
	public void YesPressed()
	{
		// The dialog closes at once but the queued flag stays set, so Update opens the requested
		// screen when sign-in later succeeds.
		GoogleGamesManager.SignIn();
		loginDialog.SetActive(false);
	}
	
	public void NoPressed()
	{
		loginDialog.SetActive(false);
		loginQ = loginQAchievements = false;
	}
	
	public void AchievementsPressed()
	{
		if (GoogleGamesManager.IsSignedIn())
		{
			GoogleGamesManager.ShowAchievements();
		}
		else
		{
			signInLabel.text = "You must be signed in to Google+ to view the list of achievements. Would you like to sign in now?";
			loginQ = false;
			loginQAchievements = true;
			loginDialog.SetActive(true);
		}
	}
}
