/*
 * Keeps achievement IDs and their thresholds as inspector-editable fields on one scene component,
 * reached through a static instance. At game end, the static check reads the current mode's score
 * and unlocks each score achievement whose threshold it exceeds. Awake must have run before the
 * check, which reads every value through the instance.
 */
using UnityEngine;

public class DD_Achievements : MonoBehaviour
{
	/// <summary>
	/// Set by the first component to wake; later copies leave it unchanged, so their inspector
	/// values are never read.
	/// </summary>
	public static DD_Achievements instance;

    // Achievements
    public string firstGame = "ACHIEVEMENT_ID_FIRST_GAME";
    public string firstCoinPurchase = "ACHIEVEMENT_ID_FIRST_COIN_PURCHASE";
    public string totalCoins = "ACHIEVEMENT_ID_TOTAL_COINS";
    public int totalCoinsAmount = 1000000;

    public string scoreLow = "ACHIEVEMENT_ID_SCORE_LOW";
    /// <summary>
    /// Thresholds are compared with a strict greater-than, so a score of exactly 50000 does not
    /// unlock the low achievement.
    /// </summary>
    public int scoreLowValue = 50000;
    public string scoreMedium = "ACHIEVEMENT_ID_SCORE_MEDIUM";
    public int scoreMediumValue = 100000;
    public string scoreHigh = "ACHIEVEMENT_ID_SCORE_HIGH";
    public int scoreHighValue = 250000;

    public string firstDeath = "ACHIEVEMENT_ID_FIRST_DEATH";
    public string allTools = "ACHIEVEMENT_ID_ALL_TOOLS";
    public string useAllBoosts = "ACHIEVEMENT_ID_USE_ALL_BOOSTS";

    public string endlessLevel = "ACHIEVEMENT_ID_ENDLESS_LEVEL";
    public int endlessLevelValue = 20;
    public string consecutivePlays = "ACHIEVEMENT_ID_CONSECUTIVE_PLAYS";
    public string timeTravel = "ACHIEVEMENT_ID_TIME_TRAVEL";
    public string altSprites = "ACHIEVEMENT_ID_ALT_SPRITES";

    public string flatline = "ACHIEVEMENT_ID_FLATLINE";
    public string moreKills = "ACHIEVEMENT_ID_MORE_KILLS";
    public string streak = "ACHIEVEMENT_ID_STREAK";
    public int streakValue = 100;
    public string gameNumber = "ACHIEVEMENT_ID_GAME_NUMBER";
    public int gameNumberValue = 100;

    public string pillPlus = "ACHIEVEMENT_ID_PILL_PLUS";
    public int pillPlusValue = 10;
    public string patientsNeutralized = "ACHIEVEMENT_ID_PATIENTS_NEUTRALIZED";
    public int patientsNeutralizedValue = 5000;

    void Awake() 
    {
		if (instance == null) { instance = this; }
    }

    public static void StartGame()
    {
    }

    public static void EndGameCheckAchievements()
    {
        // Check High Score Achievements
        // Low, Medium, High
        if(DD_GameplayManager.Mode.GetScore() > instance.scoreLowValue)
        {
            GoogleGamesManager.UnlockAchievement(instance.scoreLow);
        }
        // The checks are independent rather than else-if, so a score of 300000 unlocks low, medium
        // and high in one call.
        if(DD_GameplayManager.Mode.GetScore() > instance.scoreMediumValue)
        {
            GoogleGamesManager.UnlockAchievement(instance.scoreMedium);
        }
        if (DD_GameplayManager.Mode.GetScore() > instance.scoreHighValue)
        {
            GoogleGamesManager.UnlockAchievement(instance.scoreHigh);
        }
    }
    
}
