/*
 * Shows the lifetime statistics kept in the static KTG_Stats class and lets the player leave for
 * the main menu or load the KTG_Gameplay scene. Start fills every label once through SetValues
 * before the MenuBase start-up runs, so the figures are not refreshed while the menu stays open.
 * Selection and acceptance both do nothing while the component is disabled, which
 * KTG_HighScoreMenu uses to freeze this menu while a new high-score name is typed in.
 */
using UnityEngine;

/// <summary>
/// Only the selection sound and the two scene choices are defined here; the rest of the menu
/// behaviour is inherited from MenuBase.
/// </summary>
public class KTG_StatsMenu : MenuBase {
    
    /// <summary>
    /// Every label must be assigned in the editor, since SetValues writes to each one without a
    /// null check, and a missing one would throw in Start before base.Start runs.
    /// </summary>
    public UILabel gamesPlayed;
    public UILabel highestScore;
    public UILabel totalScore;
    public UILabel mostThatGuysKnifed;
    public UILabel totalThatGuysKnifed;
    public UILabel mostGuysKnifed;
    public UILabel totalGuysKnifed;
    public UILabel longestGame;
    public UILabel totalPlayTime;
    public UILabel multi;
    public UILabel normalGuys;
    public UILabel mostNormalGuys;
    public UILabel sadGuys;
    public UILabel mostSadGuys;
    public UILabel angryGuys;
    public UILabel mostAngryGuys;
    public UILabel manicGuys;
    public UILabel mostManicGuys;
    public UILabel richGuys;
    public UILabel mostRichGuys;
    public UILabel coolGuys;
    public UILabel mostCoolGuys;
    public UILabel notThatGuy;
    public UILabel mostNotThatGuy;
    public UILabel redPowerups;
    public UILabel mostRed;
    public UILabel orangePowerups;
    public UILabel mostOrange;
    public UILabel yellowPowerups;
    public UILabel mostYellow;
    public UILabel greenPowerups;
    public UILabel mostGreen;
    public UILabel bluePowerups;
    public UILabel mostBlue;
    public UILabel purplePowerups;
    public UILabel mostPurple;
    public UILabel yinyangPowerups;
    public UILabel mostYinYang;
    public UILabel thisGuy;
    public UILabel mostThisGuy;
    public UILabel bombKnife;
    public UILabel mostBombKnife;
    public UILabel yinYang;
    public UILabel mostYinYangKills;
    public UILabel shockwave;
    public UILabel mostShockwave;
    public UILabel rageKill;
    public UILabel mostRageKill;
    public UILabel dashKill;
    public UILabel mostDashKill;
    public UILabel coins;
    public UILabel mostCoins;
    public UILabel clocks;
    public UILabel mostClocks;
    public UILabel dollars;
    public UILabel mostDollars;

    void Start()
    {
        // Labels are filled before base.Start so they already hold their values when the menu's
        // own start-up runs.
        SetValues();
        base.Start();
    }

    void SetValues()
    { 
        gamesPlayed.text = KTG_Stats.GamesPlayed.ToString();
        highestScore.text = KTG_Stats.HighestScore.ToString();
        totalScore.text = KTG_Stats.TotalPointsScored.ToString();
        mostThatGuysKnifed.text = KTG_Stats.MostThatGuysKnifed.ToString();
        totalThatGuysKnifed.text = KTG_Stats.ThatGuysKnifed.ToString();
        mostGuysKnifed.text = KTG_Stats.MostGuysKnifed.ToString();
        totalGuysKnifed.text = KTG_Stats.TotalGuysKnifed.ToString();
        multi.text = KTG_Stats.HighestMulti.ToString();
        // The two time values are formatted by StringUtility instead of ToString, with the running
        // total and the longest game each given a different formatter.
        totalPlayTime.text = StringUtility.TimeToStringHours(KTG_Stats.TimePlayed);
        longestGame.text = StringUtility.TimeToStringMinutes(KTG_Stats.LongestGame);
        normalGuys.text = KTG_Stats.NormalGuysKnifed.ToString();
        sadGuys.text = KTG_Stats.SadGuysKnifed.ToString();
        angryGuys.text = KTG_Stats.AngryGuysKnifed.ToString();
        manicGuys.text = KTG_Stats.ManicGuysKnifed.ToString();
        richGuys.text = KTG_Stats.RichGuysKnifed.ToString();
        coolGuys.text = KTG_Stats.CoolGuysKnifed.ToString();
        notThatGuy.text = KTG_Stats.ImpostersKnifed.ToString();
        mostNormalGuys.text = KTG_Stats.MostNormalGuys.ToString();
        mostSadGuys.text = KTG_Stats.MostSadGuys.ToString();
        mostAngryGuys.text = KTG_Stats.MostAngryGuys.ToString();
        mostManicGuys.text = KTG_Stats.MostManicGuys.ToString();
        mostRichGuys.text = KTG_Stats.MostRichGuys.ToString();
        mostCoolGuys.text = KTG_Stats.MostCoolGuys.ToString();
        mostNotThatGuy.text = KTG_Stats.MostImposters.ToString();
        redPowerups.text = KTG_Stats.RedPowerups.ToString();
        orangePowerups.text = KTG_Stats.OrangePowerups.ToString();
        yellowPowerups.text = KTG_Stats.YellowPowerups.ToString();
        greenPowerups.text = KTG_Stats.GreenPowerups.ToString();
        bluePowerups.text = KTG_Stats.BluePowerups.ToString();
        purplePowerups.text = KTG_Stats.PurplePowerups.ToString();
        yinyangPowerups.text = KTG_Stats.YinYangPowerups.ToString();
        mostRed.text = KTG_Stats.MostRedPowerups.ToString();
        mostOrange.text = KTG_Stats.MostOrangePowerups.ToString();
        mostYellow.text = KTG_Stats.MostYellowPowerups.ToString();
        mostGreen.text = KTG_Stats.MostGreenPowerups.ToString();
        mostBlue.text = KTG_Stats.MostBluePowerups.ToString();
        mostPurple.text = KTG_Stats.MostPurplePowerups.ToString();
        mostYinYang.text = KTG_Stats.MostYinYangPowerups.ToString();
        thisGuy.text = KTG_Stats.KilledByThisGuy.ToString();
        mostThisGuy.text = KTG_Stats.MostKilledByThisGuy.ToString();
        bombKnife.text = KTG_Stats.KilledByKnife.ToString();
        mostBombKnife.text = KTG_Stats.MostKilledByKnife.ToString();
        yinYang.text = KTG_Stats.KilledByYinYang.ToString();
        mostYinYangKills.text = KTG_Stats.MostKilledByYinYang.ToString();
        shockwave.text = KTG_Stats.KilledByShockwave.ToString();
        mostShockwave.text = KTG_Stats.MostKilledByShockwave.ToString();
        rageKill.text = KTG_Stats.KilledInRage.ToString();
        mostRageKill.text = KTG_Stats.MostKilledInRage.ToString();
        dashKill.text = KTG_Stats.KilledInDash.ToString();
        mostDashKill.text = KTG_Stats.MostKilledInDash.ToString();
        coins.text = KTG_Stats.CoinsCollected.ToString();
        mostCoins.text = KTG_Stats.MostCoinsCollected.ToString();
        clocks.text = KTG_Stats.ClocksCollected.ToString();
        mostClocks.text = KTG_Stats.MostClocksCollected.ToString();
        dollars.text = KTG_Stats.DollarsCollected.ToString();
        mostDollars.text = KTG_Stats.MostDollarsCollected.ToString();
    }

    // THis fucntion takes in an input of which index you're currently selecting and changes it
    public override void ChangeSelected(int s)
    {
        // A disabled menu ignores selection changes entirely, so neither the selection nor the
        // sound changes while KTG_HighScoreMenu has turned this menu off for name entry.
        if (!enabled)
            return;

        // The old selection is kept before base.ChangeSelected updates curSelection, because the
        // comparison below needs the value from before that call.
        int prevSelected = curSelection; // keep track of what the current option is
        base.ChangeSelected(s); // take in selection
        // The sound plays only for a real move: with curSelection at 0, s = 1 plays the clip,
        // while s = 0 or s = -1 returns silently after the base call.
        if (prevSelected == s || s < 0) // if we aren't changing the selection, do nothing
            return;

        audio.clip = KTG_SoundBank.instance.changeSelect;
        audio.Play(); // Set up and play our changet clip
    }

    // Calls the selection change behavior and, if this menu is enabled, loads the scene for
    // the accepted option.
    public override void OptionSelected(int option)
    {
        // ChangeSelected runs before the enabled check, but it returns at once when disabled, so a
        // disabled menu neither moves its selection nor loads a scene.
        ChangeSelected(option);

        if (!enabled)
            return;

        // Branches on curSelection, which ChangeSelected has just set from option; any value other
        // than 0 or 1 does nothing.
        switch (curSelection) // Select according to what's selected
        {
            case 0:
                GameManager.LoadLevel("KTG_MainMenu");
                break;
            case 1:
                // Always loads KTG_Gameplay, unlike KTG_HighScoreMenu, which picks the gameplay
                // scene from the mode stored in GameManager transfer data.
                GameManager.LoadLevel("KTG_Gameplay");
                break;
        }
    }
}
