/*
 * Boots the DD game through the Game object and checks the first-start state and what survives a
 * Restart: the main-menu scene, the default coins and tool, the save files written to the data
 * folder, settings read back, a single GameManager after a reloaded boot, encrypted coin and item
 * stats, plain stats with a reward time, and per-mode best scores. Each test builds its own Game.
 * Most then change state through the static managers (GameManager.SettingsTable, DD_Stats) or
 * through menu commands passed to g.Do, call g.Restart, and assert the values reloaded from disk.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>GameManager and its DD managers boot on an empty data folder, and a restart
    /// reads back the settings file, the encrypted stats and the high scores.</summary>
    public class DDBootTests
    {
        [Fact]
        public void BootOnEmptyFolderReachesMainMenuAndWritesItsFiles()
        {
            // With no saved files, the boot must land on the main menu with zero coins and the
            // stethoscope as the current tool.
            Game g = new Game("DD");
            Assert.Equal("DD_MainMenu", Host.SceneName);
            Assert.Contains("MainMenu/MenuOptions/Play/Label: \"Play\"", g.Show());
            Assert.Equal(0, DD_Stats.CurrentCoins);
            Assert.Equal("tool_stethoscope", DD_Inventory.CurTool.id);
            // All three save files must exist right after the first boot, and the stats must be
            // kept only under the encrypted name.
            foreach (string file in new[] { "settings.bin", "highscores.bin", "statsEncrypted.bin" })
                Assert.True(File.Exists(Path.Combine(g.DataPath, file)), file);
            Assert.False(File.Exists(Path.Combine(g.DataPath, "statsDecrypted.bin")));
        }

        [Fact]
        public void RestartReadsBackSavedSettings()
        {
            Game g = new Game("DD");
            // These three settings are changed before the restart, and each must come back after
            // it.
            GameManager.SettingsTable["SFXVolume"] = 0.25f;
            GameManager.SettingsTable["PatientSet"] = 2;
            GameManager.SetDoubleClick(true, true);

            g.Restart();
            Assert.True(GameManager.IsDoubleClickOn());
            Assert.Equal(2, (int)GameManager.SettingsTable["PatientSet"]);
            Assert.Equal(0.25f, AudioManager.SfxVolume);
            // MusicVolume is never changed here, so the read-back is expected to give 1.
            Assert.Equal(1f, AudioManager.MusicVolume);
        }

        [Fact]
        public void SavingOverALongerOlderSettingsFileKeepsNoneOfItsBytes()
        {
            // A unique temp folder holds only the pre-written file when the game boots on it.
            string data = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            // an older format (prefix 0, 8-byte values), rejected on load
            using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(data, "settings.bin"))))
            {
                // Six keys with 8-byte doubles make this file longer than what a save writes, so a
                // save that did not cut the file would leave stale bytes after its end.
                w.Write(0);
                foreach (string key in new[] { "SFXVolume", "MusicVolume", "DoubleClick", "PatientSet", "Vibration", "Language" })
                {
                    w.Write(key);
                    w.Write(1.0);
                }
            }
            Game g = new Game("DD", data);
            // The slider is moved through the Options menu, so the game itself writes settings.bin
            // over the old file.
            g.Do("click Options", "slide SfxSlider 0.25", "click Back");

            g.Restart();
            // If old bytes lingered past the new data, the reload would misread and SfxVolume
            // would not be 0.25.
            Assert.Equal(0.25f, AudioManager.SfxVolume);
        }

        [Fact]
        public void ASecondGameManagerFromAReloadedBootDestroysItself()
        {
            Game g = new Game("DD");
            // The first manager's AudioSource is kept to check later that music still plays from
            // it.
            AudioSource music = GameManager.instance.audio;
            // The builder adds a second GameManager with its own AudioSource, a settings file and
            // an empty manager list.
            Host.Build(() =>
            {
                GameManager copy = Player.Kit.Add<GameManager>("GameManager");
                copy.gameObject.AddComponent<AudioSource>();
                copy.settingsFile = "settings.bin";
                copy.managers = new Manager[0];
            });
            // After the next scene, exactly one GameManager must remain and the music source must
            // be the original, so the copy is the one that went away.
            g.Do("click Play", "wait 0.5");
            Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GameManager)));
            Assert.Same(music, AudioUtility.CurMusicSource);
        }

        [Fact]
        public void RestartReadsBackEncryptedCoinsAndItems()
        {
            Game g = new Game("DD");
            // Net coins: collecting 700 and then -200 leaves 500 current, while the total counts
            // only the 700 collected.
            DD_Stats.CollectCoins(700);
            DD_Stats.CollectCoins(-200);
            // Two boost_points and one magnifier are bought; the pillbox is never bought and must
            // stay unowned.
            DD_Stats.ItemBought("boost_points", 2);
            DD_Stats.ItemBought("tool_magnifier");
            string file = Path.Combine(g.DataPath, "statsEncrypted.bin");
            // The stat key must not appear as readable text anywhere in the saved file.
            Assert.DoesNotContain("CurrentCoins", File.ReadAllText(file));

            // Twice: the second start reads a file written from stats that were themselves loaded.
            g.Restart();
            g.Restart();
            Assert.Equal(500, DD_Stats.CurrentCoins);
            Assert.Equal(700, DD_Stats.TotalCoins);
            Assert.Equal(2, DD_Stats.AmountOwned("boost_points"));
            Assert.True(DD_Stats.OwnsItem("tool_magnifier"));
            Assert.False(DD_Stats.OwnsItem("tool_pillbox"));
        }

        [Fact]
        public void PlainStatsStartWithoutTheirFileAndRestartReadsBackCoinsAndTimes()
        {
            Game g = new Game("DD");
            StartWithPlainStats();
            Assert.Equal(0, DD_Stats.CurrentCoins);
            // This is an arbitrary past time; DateTime equality compares ticks, so the saved value
            // must keep full precision.
            DateTime reward = DateTime.Now.AddHours(-3);
            DD_Stats.LastRewardTime = reward;
            DD_Stats.CollectCoins(300);
            // With encryption off, the stats go to stats.bin.
            Assert.True(File.Exists(Path.Combine(g.DataPath, "stats.bin")));

            g.Restart();
            // Restart boots the stats manager as before, so the plain startup is repeated before
            // reading back.
            StartWithPlainStats();
            Assert.Equal(300, DD_Stats.CurrentCoins);
            Assert.Equal(reward, DD_Stats.LastRewardTime);
        }

        // The stats manager started as with useEncryption off in the inspector: a fresh table, then Startup.
        static void StartWithPlainStats()
        {
            // Clearing first drops the values loaded by the earlier startup, so only what Startup
            // reads remains.
            DD_Stats.StatTable.Clear();
            DD_Stats.instance.useEncryption = false;
            DD_Stats.instance.Startup();
        }

        [Fact]
        public void RestartReadsBackHighScoreKeepingTheBest()
        {
            Game g = new Game("DD");
            // 4321 and then 1000 are scored in STANDARD, and the later, lower score must not
            // replace the best; BODYCOUNT gets no score and must read 0.
            DD_Stats.NewScore(4321, DD_GameMode.GameType.STANDARD);
            DD_Stats.NewScore(1000, DD_GameMode.GameType.STANDARD);
            DD_Stats.NewScore(77, DD_GameMode.GameType.HARDCORE);

            g.Restart();
            Assert.Equal(4321, DD_Stats.HighScores[(int)DD_GameMode.GameType.STANDARD]);
            Assert.Equal(77, DD_Stats.HighScores[(int)DD_GameMode.GameType.HARDCORE]);
            Assert.Equal(0, DD_Stats.HighScores[(int)DD_GameMode.GameType.BODYCOUNT]);
        }
    }
}
