/*
 * Fills the end-of-game screen from the finished round's score, coins and mode, and turns its
 * three buttons into scene changes. ShowEnd activates the object and sets every label.
 * OptionSelected maps the button's integer through the Options enum to a scene name passed to
 * DD_GameplayManager.ExitGame.
 */
using UnityEngine;

public class DD_EndGameUI : MenuBase
{
	public UILabel scoreLabel;
	public UILabel coinsLabel;
	public UILabel totalCoinsLabel;
	public UILabel coinBonusLabel;
	public UILabel flatlineScore;
	public DD_FallingPillEffect coinEffect;
	public GameObject flatlineObject;
	public GameObject flatlineInfoObject;
	public GameObject newBest;
	
	public enum Options
	{
		PLAY_AGAIN,
		LEADERBOARDS,
		EXIT
	}
	
	// Use this for initialization
	void Start () 
	{
		base.Start();
		flatlineInfoObject.SetActive(false);
	}
	
	public void ShowEnd()
	{
		gameObject.SetActive(true);
		scoreLabel.text = DD_GameplayManager.GetScore().ToString();
		coinsLabel.text = DD_GameplayManager.GetCoins().ToString();
		totalCoinsLabel.text = DD_Stats.CurrentCoins.ToString();
		coinBonusLabel.text = ((int)DD_GameplayManager.Mode.coinMulti).ToString();
		
		// The new-best marker is only hidden here, when the score does not beat the stored high
		// score for this game type; a score of 900 against a best of 900 hides it.
		if(DD_GameplayManager.GetScore() <= DD_Stats.HighScores[(int)DD_GameplayManager.Type])
			 newBest.SetActive(false);
			
		
		flatlineScore.text = DD_GameplayManager.Mode.GetFlatlineScore().ToString();
		GameManager.Audio.volume = 0.4f*AudioManager.MusicVolume;
		// The flatline badge shows only when the score is strictly above the mode's flatline
		// score.
		flatlineObject.SetActive(DD_GameplayManager.Mode.GetFlatlineScore() < DD_GameplayManager.GetScore());
		
		GoogleGamesManager.UnlockAchievement(DD_Achievements.instance.firstGame);
		
		coinEffect.itemLimit = DD_GameplayManager.Mode.GetCoins();
	}
	
	public override void OptionSelected (int option) 
	{	
		AudioManager.PlayOneShot(DD_SoundBank.OptionConfirmed, true);
		
		switch((Options)option)
		{
			case Options.PLAY_AGAIN:
				DD_GameplayManager.ExitGame("DD_GameModeMenu");
				break;
			case Options.LEADERBOARDS:
				DD_GameplayManager.ExitGame("DD_Leaderboards");
				break;
			case Options.EXIT:
				DD_GameplayManager.ExitGame("DD_MainMenu");
				break;
		}
	}
	
	void FlatlineScoreInfoPressed()
	{
		flatlineInfoObject.SetActive(true);
	}
	
	void IGetItPressed()
	{
		flatlineInfoObject.SetActive(false);
	}
}
