/*
 * Drives the DD menus end to end through Game. Each test starts a game on a fresh temporary
 * folder, issues player commands (click, key, wait, slide, quit) and checks scene names, active
 * objects, label text and stats. Restarting on the same folder shows what each screen kept. Stats
 * are often seeded directly through DD_Stats and saved before Restart, so the next start begins
 * from them. Scene, quit, stats and Console.Error are all static, and the assembly's
 * CollectionBehavior setting runs the tests one at a time, so they do not clash over that state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The DD menu jobs, run through the player's scenes and commands.</summary>
    public class DDMenuTests
    {
        /// <summary>
        /// Goes through Game.Get. If the label is not active, the test fails with the object's name
        /// and scene instead of a null reference.
        /// </summary>
        static string Text(Game g, string name)
        {
            return g.Get<UILabel>(name).text;
        }

        /// <summary>
        /// Game.Get treats a null from Host.Find as not active, so this checks visibility without
        /// failing the test.
        /// </summary>
        static bool Shown(Game g, string name)
        {
            return g.Find(name) != null;
        }

        /// <summary>Runs the commands with the log (standard error) caught and returns it.</summary>
        static string Logged(Game g, params string[] lines)
        {
            // The previous writer is kept so it can be put back once the commands have run.
            TextWriter old = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            // The finally restores the old writer even when a command throws. Without it, a
            // failing test would leave later tests writing into this buffer.
            try { g.Do(lines); }
            finally { Console.SetError(old); }
            return log.ToString();
        }

        // ---- main menu ----

        [Fact]
        public void MainMenuOptionsOpenTheirScreensAndExitQuits()
        {
            Game g = new Game("DD");
            string[][] jobs =
            {
                new[] { "Play", "DD_GameModeMenu", "key Escape" },
                new[] { "HowToPlay", "DD_HowToPlay", "click Pages", "key Escape" },
                new[] { "Store", "DD_Store", "key Escape" },
                new[] { "HighScores", "DD_Leaderboards", "key Escape" },
                new[] { "Options", "DD_Options", "key Escape" },
            };
            // Each job holds the button clicked, the scene it must load, and the commands that
            // lead back. job[2..] slices off the first two, so the HowToPlay job runs click Pages,
            // then key Escape. Every job must end on DD_MainMenu, because the next click starts
            // from there.
            foreach (string[] job in jobs)
            {
                g.Do("click " + job[0]);
                Assert.Equal(job[1], Host.SceneName);
                g.Do(job[2..]);
                Assert.Equal("DD_MainMenu", Host.SceneName);
            }
            // QuitRequested is checked false first, so the true afterwards can only come from the
            // Exit click and not from an earlier job.
            Assert.False(Host.QuitRequested);
            g.Do("click Exit");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void ComingBackADayLaterShowsTheRewardAndAddsTheItem()
        {
            Game g = new Game("DD");
            Assert.False(Shown(g, "RewardPanel"));
            // Thirty hours ago lies inside the reward window. SaveStats comes before Restart so
            // the restart begins from the saved stamp.
            DD_Stats.LastRewardTime = DateTime.Now.AddHours(-30);
            DD_Stats.SaveStats();

            // The Game returned by Restart is ignored. g keeps working because Find, Get and Do go
            // only through the static Host and Player.Commands.
            g.Restart();
            Assert.True(Shown(g, "RewardPanel"));
            Assert.False(Shown(g, "MenuOptions"));
            // Coming back inside the window counts as the second consecutive day. The reward of 1
            // is already in the inventory before OK is pressed.
            Assert.Contains("2 consecutive days", Text(g, "RewardMessage"));
            Assert.Equal("1", Text(g, "RewardAmount"));
            Assert.Equal(1, DD_Stats.AmountOwned("boost_coins"));
            g.Do("click RewardOk");
            Assert.False(Shown(g, "RewardPanel"));
            Assert.True(Shown(g, "Play"));

            // The reward was stamped: the next start gives none.
            g.Restart();
            Assert.False(Shown(g, "RewardPanel"));
            Assert.Equal(1, DD_Stats.AmountOwned("boost_coins"));
        }

        [Fact]
        public void RewardOutsideTheWindowIsNotGivenAndTwoDaysResetTheStreak()
        {
            Game g = new Game("DD");
            DD_Stats.ConsecutiveDays = 4;
            // Worked bounds: 21 hours is too early and keeps the streak at 4. 49 hours is too late
            // and resets it to 1 with no coins. 30 hours, as in the test above, gives the reward.
            DD_Stats.LastRewardTime = DateTime.Now.AddHours(-21);
            DD_Stats.SaveStats();
            g.Restart();
            Assert.False(Shown(g, "RewardPanel"));
            Assert.Equal(4, DD_Stats.ConsecutiveDays);

            DD_Stats.LastRewardTime = DateTime.Now.AddHours(-49);
            DD_Stats.SaveStats();
            g.Restart();
            Assert.False(Shown(g, "RewardPanel"));
            Assert.True(Shown(g, "Play"));
            Assert.Equal(1, DD_Stats.ConsecutiveDays);
            Assert.Equal(0, DD_Stats.AmountOwned("boost_coins"));

            // A clock set back a few hours (too few for time travel) still opens the menu.
            DD_Stats.LastRewardTime = DateTime.Now.AddHours(3);
            DD_Stats.SaveStats();
            g.Restart();
            // A reward stamp three hours ahead neither shows the time-travel panel nor blocks the
            // menu. The test below moves LastPlayTime 25 hours ahead instead.
            Assert.False(Shown(g, "TimeTravelPanel"));
            Assert.True(Shown(g, "Play"));
        }

        [Fact]
        public void ClockSetBackShowsTimeTravelPanelThatClosesToTheOptions()
        {
            Game g = new Game("DD");
            // A last-play time 25 hours ahead of the clock is what the next start treats as the
            // clock having been set back.
            DD_Stats.LastPlayTime = DateTime.Now.AddHours(25);
            DD_Stats.SaveStats();

            g.Restart();
            Assert.True(Shown(g, "TimeTravelPanel"));
            Assert.StartsWith("Woops!", Text(g, "TimeTravelLabel"));
            Assert.False(Shown(g, "Play"));
            // The main menu's Play appears only once Sorry has closed the panel.
            g.Do("click Sorry");
            Assert.False(Shown(g, "TimeTravelPanel"));
            Assert.True(Shown(g, "Play"));
        }

        [Fact]
        public void SecondTimeTravelCutsTheDailyRewardOffForGood()
        {
            Game g = new Game("DD");
            // Each pass stamps LastPlayTime 30 hours past the current clock, so both starts see a
            // clock set back. The second start shows a different message.
            for (int i = 0; i < 2; i++)
            {
                DD_Stats.LastPlayTime = DateTime.Now.AddHours(30);
                DD_Stats.SaveStats();
                g.Restart();
            }
            Assert.StartsWith("Just couldn't resist", Text(g, "TimeTravelLabel"));

            // After the second time travel, a reward stamp inside the window gives no panel and no
            // coins, and the time-travel panel is gone.
            DD_Stats.LastRewardTime = DateTime.Now.AddHours(-30);
            DD_Stats.SaveStats();
            g.Restart();
            Assert.False(Shown(g, "TimeTravelPanel"));
            Assert.False(Shown(g, "RewardPanel"));
            Assert.True(Shown(g, "Play"));
            Assert.Equal(0, DD_Stats.AmountOwned("boost_coins"));
        }

        [Fact]
        public void SignInAndOutFromMainMenuAndOptionsFollowTheState()
        {
            Game g = new Game("DD");
            Assert.True(Shown(g, "SignIn"));
            Assert.False(Shown(g, "SignOut"));
            // The short wait lets the sign-in finish before the buttons are checked.
            g.Do("click SignIn", "wait 0.1");
            Assert.False(Shown(g, "SignIn"));
            Assert.True(Shown(g, "SignOut"));
            Assert.True(GameManager.WasSignedIn());

            g.Do("click Options");
            Assert.True(Shown(g, "SignOut"));
            g.Do("click SignOut");
            Assert.True(Shown(g, "SignIn"));
            Assert.False(Shown(g, "SignOut"));
            g.Do("click SignIn");
            // Signing in again inside Options and going Back must show SignOut on the main menu.
            g.Do("click Back", "wait 0.1");
            Assert.True(Shown(g, "SignOut"));

            // The state is kept: the next start signs in silently.
            g.Restart();
            Assert.True(NerdGPG.Instance().isSignedIn());
            Assert.True(Shown(g, "SignOut"));
        }

        [Fact]
        public void SignInFromLeaderboardsIsKeptByTheQuit()
        {
            Game g = new Game("DD");
            g.Do("click HighScores", "click Global", "click Yes", "wait 0.1", "quit");
            // The leaderboards do not record the sign-in; the quit does.
            g.Restart();
            Assert.True(NerdGPG.Instance().isSignedIn());
        }

        [Fact]
        public void SignOutInOptionsStaysOutAfterBackToTheMainMenu()
        {
            Game g = new Game("DD");
            // The player signs in from the main menu, then out in Options. After Back, the later
            // state must be the one shown.
            g.Do("click SignIn", "wait 0.1", "click Options", "click SignOut", "click Back", "wait 0.1");
            Assert.Equal("DD_MainMenu", Host.SceneName);
            Assert.False(GoogleGamesManager.IsSignedIn());
            Assert.True(Shown(g, "SignIn"));
        }

        // ---- game mode menu ----

        [Fact]
        public void NextAndBackBrowseTheModes()
        {
            Game g = new Game("DD");
            g.Do("click Play");
            Assert.Equal("Standard", Text(g, "ModeName"));
            // The 0.4 s wait after each turn lets the slide finish before the name is read.
            g.Do("click Next", "wait 0.4");
            Assert.Equal("Body Count", Text(g, "ModeName"));
            g.Do("click Next", "wait 0.4");
            Assert.Equal("Simple", Text(g, "ModeName"));
            Assert.True(Shown(g, "NoPowerups"));
            Assert.False(Shown(g, "Equipment"));
            g.Do("click Prev", "wait 0.4");
            Assert.True(Shown(g, "Equipment"));
            // Prev twice from Body Count passes Standard and lands on Hardcore, so the list wraps
            // at its start.
            g.Do("click Prev", "wait 0.4", "click Prev", "wait 0.4");
            Assert.Equal("Hardcore", Text(g, "ModeName"));
        }

        [Fact]
        public void StartLoadsGameplayThroughLoadingWithTheModeShownEvenAfterATapDuringASlide()
        {
            Game g = new Game("DD");
            g.Do("click Play", "click Next", "click Next", "wait 0.4");
            // The second tap came during the slide: the conveyor dropped it.
            Assert.Equal("Body Count", Text(g, "ModeName"));
            g.Do("click Start");
            Assert.Equal("DD_Gameplay", Host.SceneName);
            Assert.True(Shown(g, "LoadingScreen"));
            // Body Count is stored as 1 in the transfer table and as
            // DD_GameMode.GameType.BODYCOUNT in the stats. The casts make both checks integer
            // comparisons.
            Assert.Equal(1, (int)GameManager.TransferTable["GameMode"]);
            Assert.Equal((int)DD_GameMode.GameType.BODYCOUNT, DD_Stats.LastModePlayed);
        }

        [Fact]
        public void ModeNeedingThePassStaysLockedAndBuyingItIsAnsweredUnpaid()
        {
            Game g = new Game("DD");
            // Two steps back from Standard, past Hardcore, is the mode that needs the pass.
            g.Do("click Play", "click Prev", "wait 0.4", "click Prev", "wait 0.4");
            Assert.Equal("Survival Flatline", Text(g, "ModeName"));
            Assert.Contains("Maximum Clearance Pass", Text(g, "PassNeededLabel"));
            // Do returns the joined output of its commands, so the refusal text from the click can
            // be checked directly.
            Assert.Contains("cannot be tapped", g.Do("click Start"));
            Assert.Equal("DD_GameModeMenu", Host.SceneName);
            // Nor is it started by the keys (Start is the second option).
            g.Do("key DownArrow", "key Return", "wait 0.1");
            Assert.Equal("DD_GameModeMenu", Host.SceneName);

            // The purchase is answered as a failed transaction, and the pass prompt stays up.
            g.Do("click BuyPass", "wait 0.1");
            Assert.Equal("Your transaction failed. I just don't know what went wrong...", Text(g, "PassNeededLabel"));
            Assert.True(Shown(g, "PassNeeded"));
        }

        [Fact]
        public void ChosenToolIsSavedAndShownAtTheNextStart()
        {
            Game g = new Game("DD");
            // ItemBought gives the Pill Box without coins, so NextTool has it to move to.
            DD_Stats.ItemBought("tool_pillbox");
            g.Do("click Play");
            Assert.Equal("Stethoscope", Text(g, "ToolName"));
            g.Do("click NextTool");
            Assert.Equal("Pill Box", Text(g, "ToolName"));
            // The choice is left through Exit. After the restart it is read back from DD_Inventory
            // before the menu is opened.
            g.Do("click Exit");

            g.Restart();
            Assert.Equal("tool_pillbox", DD_Inventory.CurTool.id);
            g.Do("click Play");
            Assert.Equal("Pill Box", Text(g, "ToolName"));
            g.Do("click PrevTool");
            Assert.Equal("Stethoscope", Text(g, "ToolName"));

            // With no tool equipped nothing is shown; the next owned tool shows its icon.
            g.Do("key Escape");
            // CurTool is cleared directly, outside any screen, to reach the no-tool case.
            DD_Inventory.CurTool = null;
            g.Do("click Play");
            Assert.Equal("Nothing", Text(g, "ToolName"));
            g.Do("click NextTool");
            Assert.Equal("Pill Box", Text(g, "ToolName"));
            Assert.True(g.Get<UISprite>("ToolIcon").enabled);
        }

        [Fact]
        public void OwnedBoostTogglesOnAndOffAndIsKept()
        {
            Game g = new Game("DD");
            DD_Stats.ItemBought("boost_points");
            g.Do("click Play");
            Assert.Equal("1", Text(g, "Boost0/Count"));
            Assert.False(Shown(g, "Boost0/Check"));
            // Toggling marks the boost in the stats, which the restart reads back as checked.
            g.Do("click Boost0");
            Assert.True(Shown(g, "Boost0/Check"));
            Assert.True(DD_Stats.LastUsedBoost("boost_points"));

            g.Restart();
            g.Do("click Play");
            Assert.True(Shown(g, "Boost0/Check"));
            g.Do("click Boost0");
            Assert.False(Shown(g, "Boost0/Check"));
            Assert.False(DD_Stats.LastUsedBoost("boost_points"));
        }

        [Fact]
        public void BoostIsBoughtWithCoinsOrTheCoinPurchaseIsAnsweredUnpaid()
        {
            Game g = new Game("DD");
            // Worked numbers: 200 coins minus the 150 price of Boost1 leaves 50. That is too
            // little for Boost2, so its buy goes to the coin purchase, which fails and leaves the
            // coins at 50.
            DD_Stats.CollectCoins(200);
            g.Do("click Play", "click Boost1");
            Assert.Contains("buy one for 150 coins", Text(g, "BuyBoostLabel"));
            g.Do("click BuyBoostYes");
            Assert.False(Shown(g, "BuyBoostPanel"));
            Assert.Equal("50", Text(g, "Coins"));
            Assert.Equal("1", Text(g, "Boost1/Count"));
            Assert.Equal(1, DD_Stats.AmountOwned("boost_streaksaver"));

            g.Do("click Boost2");
            Assert.Contains("you don't have enough coins", Text(g, "BuyBoostLabel"));
            g.Do("click BuyBoostYes", "wait 0.1");
            Assert.Equal("Your transaction failed. I just don't know what went wrong...", Text(g, "BuyBoostLabel"));
            Assert.Equal("It Happens", Text(g, "DialogOk/Label"));
            g.Do("click DialogOk");
            Assert.False(Shown(g, "BuyBoostPanel"));
            Assert.Equal(50, DD_Stats.CurrentCoins);
            Assert.Equal(0, DD_Stats.AmountOwned("boost_overtime"));

            // The reward boost is not sold.
            g.Do("click Boost5");
            Assert.Contains("can't purchase this boost", Text(g, "BuyBoostLabel"));
        }

        // ---- how to play ----

        [Fact]
        public void HowToPlayPagesThroughRulesAndBackgroundAndEscapesOut()
        {
            Game g = new Game("DD");
            g.Do("click HowToPlay");
            Assert.True(Shown(g, "Rule1"));
            g.Do("click Next", "wait 0.4");
            Assert.False(Shown(g, "Rule1"));
            Assert.True(Shown(g, "Rule2"));
            g.Do("click Prev", "wait 0.4");
            Assert.True(Shown(g, "Rule1"));

            // The first Escape only leaves the pages for the topic chooser inside the same scene.
            // Escape from the Background pages does the same, and only the third Escape reaches
            // DD_MainMenu.
            g.Do("key Escape");
            Assert.Equal("How to Play", Text(g, "Title"));
            Assert.False(Shown(g, "RulesPages"));
            g.Do("click Background");
            Assert.Equal("Background", Text(g, "Title"));
            Assert.True(Shown(g, "Story1"));
            g.Do("click Next", "wait 0.4");
            Assert.True(Shown(g, "Story2"));

            g.Do("key Escape");
            Assert.Equal("DD_HowToPlay", Host.SceneName);
            g.Do("key Escape");
            Assert.Equal("DD_MainMenu", Host.SceneName);
        }

        // ---- leaderboards ----

        [Fact]
        public void LeaderboardsShowLocalScoresAndAskToSignInForGlobalBoards()
        {
            Game g = new Game("DD");
            // Only the Body Count table gets a score, so Standard keeps its zero.
            DD_Stats.NewScore(1234, DD_GameMode.GameType.BODYCOUNT);
            g.Do("click HighScores");
            Assert.Equal("1234", Text(g, "BodyCount/Score"));
            Assert.Equal("0", Text(g, "Standard/Score"));

            g.Do("click Global");
            Assert.Contains("worldwide leaderboard", Text(g, "SignInLabel"));
            // Declining closes the login dialog and leaves the player signed out.
            g.Do("click No");
            Assert.False(Shown(g, "LoginDialog"));
            Assert.False(GoogleGamesManager.IsSignedIn());

            g.Do("click Achievements");
            Assert.Contains("list of achievements", Text(g, "SignInLabel"));
            // Logged catches what the sign-in and the achievement request write to standard error.
            // Once signed in, Global goes straight to its request with no dialog.
            Assert.Contains("show achievements", Logged(g, "click Yes", "wait 0.1"));
            Assert.False(Shown(g, "LoginDialog"));
            Assert.True(GoogleGamesManager.IsSignedIn());

            Assert.Contains("show all leaderboards", Logged(g, "click Global"));
            Assert.False(Shown(g, "LoginDialog"));
        }

        // ---- store ----

        [Fact]
        public void StoreTabsShowTheirGrids()
        {
            Game g = new Game("DD");
            g.Do("click Store");
            // The tools tab opens first. Its grid reaches ToolPanel5, the boost grid stops at
            // BoostPanel4, and the cash grid reaches CashPanel6.
            Assert.True(Shown(g, "ToolPanel5"));
            Assert.False(Shown(g, "BoostPanel0"));
            g.Do("click BoostsTab");
            Assert.Equal("RoundRectMagentaBorder", g.Get<UISprite>("Background").spriteName);
            Assert.True(Shown(g, "BoostPanel4"));
            Assert.False(Shown(g, "BoostPanel5"));
            g.Do("click CashTab");
            Assert.True(Shown(g, "CashPanel6"));
            Assert.False(Shown(g, "ToolPanel0"));
            Assert.Equal("2,500 Coins", Text(g, "CashPanel0/Name"));
        }

        [Fact]
        public void StoreBuysToolsAndBoostsWithCoinsAndEquipsAnOwnedTool()
        {
            Game g = new Game("DD");
            // Worked numbers: 700 coins less the first tool leaves 200. The second tool then costs
            // too much, and a points boost leaves 100, which the restart reads back.
            DD_Stats.CollectCoins(700);
            g.Do("click Store", "click ToolPanel1/Buy");
            Assert.Equal("200", Text(g, "Store/Coins"));
            Assert.Equal("Use", Text(g, "ToolPanel1/Buy/Label"));
            Assert.True(Shown(g, "ToolPanel1/Check"));

            g.Do("click ToolPanel2/Buy");
            Assert.True(Shown(g, "InsufficientFunds"));
            Assert.False(Shown(g, "Tools"));
            g.Do("click NotNow");
            Assert.True(Shown(g, "Tools"));

            // Once owned, the same button reads Use. Pressing it equips the tool, hides that
            // button and gives ToolPanel0 its button back.
            g.Do("click ToolPanel1/Buy");
            Assert.True(Shown(g, "ToolPanel1/Equipped"));
            Assert.False(Shown(g, "ToolPanel1/Buy"));
            Assert.True(Shown(g, "ToolPanel0/Buy"));

            g.Do("click BoostsTab", "click BoostPanel0/Buy");
            Assert.Equal("1", Text(g, "BoostPanel0/Count"));
            Assert.Equal("100", Text(g, "Store/Coins"));

            // After the restart, the coins, the tool from ToolPanel1 (tool_magnifier) and the
            // boost count all come from the saved data.
            g.Restart();
            Assert.Equal(100, DD_Stats.CurrentCoins);
            Assert.Equal("tool_magnifier", DD_Inventory.CurTool.id);
            Assert.Equal(1, DD_Stats.AmountOwned("boost_points"));
        }

        [Fact]
        public void CoinPackPurchaseIsAnsweredUnpaid()
        {
            Game g = new Game("DD");
            // The coin pack purchase is answered as failed. The wait lets that answer arrive and
            // close the in-progress panel.
            g.Do("click Store", "click CashTab", "click CashPanel0/Buy", "wait 0.1");
            Assert.False(Shown(g, "PurchaseInProgress"));
            Assert.Equal("Your transaction failed. I just don't know what went wrong...", Text(g, "Description"));
            Assert.Equal("0", Text(g, "Store/Coins"));
        }

        [Fact]
        public void PaidCoinPackIsCreditedOnceAfterTheStoreWasLeftAndReopened()
        {
            Game g = new Game("DD");
            g.Do("click Store", "click Back", "click Store", "click CashTab");
            // The store is opened twice before the purchase is recorded. The exact 2500 shows the
            // single pack was credited once, not once per visit.
            Unibiller.RecordPaidPurchaseForTest("com.privonor.dailydose.coinssmall");
            Assert.Equal(2500, DD_Stats.CurrentCoins);
            Assert.Equal("2500", Text(g, "Store/Coins"));
            Assert.Equal("Your transaction is complete! Thank you for your purchase.", Text(g, "Description"));
        }

        // ---- options ----

        [Fact]
        public void VolumeSlidersAreSavedOnExitAndReadAtTheNextStart()
        {
            Game g = new Game("DD");
            // The music slider sets the audio volume at once. Both values are kept after Back and
            // read again after the restart.
            g.Do("click Options", "slide SfxSlider 0.25", "slide MusicSlider 0.5");
            Assert.Equal(0.25f, AudioManager.SfxVolume);
            Assert.Equal(0.5f, GameManager.Audio.volume);
            g.Do("click Back");

            g.Restart();
            Assert.Equal(0.25f, AudioManager.SfxVolume);
            Assert.Equal(0.5f, AudioManager.MusicVolume);
            Assert.Equal(0.5f, GameManager.Audio.volume);
            g.Do("click Options");
            Assert.Equal(0.25f, g.Get<UISlider>("SfxSlider").sliderValue);
            Assert.Equal(0.5f, g.Get<UISlider>("MusicSlider").sliderValue);
        }

        [Fact]
        public void DoubleClickAndPatientSetAreSavedOnExit()
        {
            Game g = new Game("DD");
            g.Do("click Options");
            Assert.False(Shown(g, "DoubleClickOn"));
            Assert.True(Shown(g, "PatientSet0On"));
            // The patient sets act as one choice: picking set 2 turns off set 0's marker.
            g.Do("click DoubleClick", "click PatientSet2");
            Assert.True(Shown(g, "DoubleClickOn"));
            Assert.True(Shown(g, "PatientSet2On"));
            Assert.False(Shown(g, "PatientSet0On"));
            g.Do("click Back");

            g.Restart();
            Assert.True(GameManager.IsDoubleClickOn());
            // After the restart, the chosen set is read from SettingsTable as the integer 2.
            Assert.Equal(2, (int)GameManager.SettingsTable["PatientSet"]);
            g.Do("click Options");
            Assert.True(Shown(g, "DoubleClickOn"));
            Assert.True(Shown(g, "PatientSet2On"));
        }

        [Fact]
        public void RestorePurchasesIsAnsweredAndCreditsOpenAndClose()
        {
            Game g = new Game("DD");
            // Restore is answered as failed, and its OK closes the panel. Credits then replace the
            // settings, and CreditsBack brings them back.
            g.Do("click Options", "click RestorePurchases", "wait 0.1");
            Assert.StartsWith("Your transactions could not be restored", Text(g, "RestoreLabel"));
            g.Do("click RestoreOk");
            Assert.False(Shown(g, "RestorePanel"));

            g.Do("click Credits");
            Assert.True(Shown(g, "CreditsText"));
            Assert.False(Shown(g, "Settings"));
            g.Do("click CreditsBack");
            Assert.False(Shown(g, "CreditsPanel"));
            Assert.True(Shown(g, "Settings"));
        }
    }
}
