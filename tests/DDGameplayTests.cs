/*
 * Drives DD gameplay as a player would: each test reaches the game through menu clicks, then reads
 * the grid's faces and taps cells through the Game's commands. The local Rules table gives what
 * each pill makes of each face, so After can predict a tap's outcome. Helper methods use that
 * prediction to pick cells giving the result a test needs, spending pills on harmless patients to
 * move the conveyor on while no cell fits. Random.seed is fixed before play so the grids repeat.
 * Assertions compare HUD labels, faces and DD_Stats or NerdGPG values with numbers worked out from
 * the faces seen before the tap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The DD gameplay jobs, run through the player's scenes and commands. The
    /// board is random: each test looks for the patients it needs, as a player would.</summary>
    public class DDGameplayTests
    {
        /// <summary>
        /// Cells run from 0..W-1 across and 0..Ht-1 up; row Ht is tapped in one test as a spawner
        /// cell.
        /// </summary>
        const int W = Player.DDGameplayScene.Width, Ht = Player.DDGameplayScene.Height;
        /// <summary>
        /// Dies marks the Rules pairs where the pill starts a death; it is never a face name.
        /// </summary>
        const string Neutral = "NeutralFace", Dies = "+";

        // What each pill makes of each face (the one-axis mood set); "+": it starts dying.
        static readonly Dictionary<string, string> Rules = new Dictionary<string, string>
        {
            { "PillHappy HappyFace", "ManicFaceOrange" }, { "PillHappy SadFace", Neutral },
            { "PillHappy ManicFaceOrange", Dies }, { "PillHappy DepressedFace", "SadFace" },
            { "PillSad HappyFace", Neutral }, { "PillSad SadFace", "DepressedFace" },
            { "PillSad ManicFaceOrange", "HappyFace" }, { "PillSad DepressedFace", Dies },
            { "PillSuper HappyFace", Neutral }, { "PillSuper SadFace", Neutral },
            { "PillSuper ManicFaceOrange", "HappyFace" }, { "PillSuper DepressedFace", "SadFace" },
        };

        static string After(string pill, string face)
        {
            string r;
            // Any pair missing from Rules leaves the face unchanged. For example, PillHappy on
            // NeutralFace gives NeutralFace, and any Alt pill changes nothing here.
            return Rules.TryGetValue(pill + " " + face, out r) ? r : face;
        }

        // ---- the player's path ----

        /// <summary>Main menu, Play, Next (n times), Start; loading and the countdown are over.</summary>
        static Game Play(Game g = null, int next = 0)
        {
            // The same grids each run: some draws take too long to offer the patients a test needs.
            UnityEngine.Random.seed = 7;
            g = g ?? new Game("DD");
            // A passed-in game keeps its menu choices (tools, boosts, options), and the Play click
            // is skipped when those choices already left it on the mode menu.
            if (Host.SceneName != "DD_GameModeMenu") g.Do("click Play");
            // Each Next moves on to another mode: in the tests below, 1 reaches Bodycount, 2 the
            // Simple mode and 5 the experimental one.
            for (int i = 0; i < next; i++) g.Do("click Next", "wait 0.4");
            // 4.5 s covers the loading screen and the countdown, about 1 s and 3.4 s in the first
            // job.
            g.Do("click Start", "wait 4.5");
            Assert.Equal(DD_GameplayManager.GameState.PLAYING, DD_GameplayManager.State);
            return g;
        }

        static void WaitForEnd(Game g)
        {
            // It makes at most 90 one-second waits, and the end screen must be up afterwards.
            for (int i = 0; i < 90 && DD_GameplayManager.State != DD_GameplayManager.GameState.POSTGAME; i++) g.Do("wait 1");
            Assert.NotNull(g.Find("EndGame"));
        }

        static string Text(Game g, string name) { return g.Get<UILabel>(name).text; }
        static string Pill() { return DD_GameplayManager.CurrentlyUsedPill().sprite.spriteName; }
        /// <summary>
        /// Cell object names take the form "GridCell_x, y", with a comma and a space.
        /// </summary>
        static string Tap(int[] c) { return "click GridCell_" + c[0] + ", " + c[1]; }
        static DD_Cell Cell(int x, int y) { return Host.Find("GridCell_" + x + ", " + y).GetComponent<DD_Cell>(); }
        static bool In(int x, int y) { return x >= 0 && y >= 0 && x < W && y < Ht; }
        /// <summary>
        /// Formats the multiplier as the HUD label does: 1.3 gives "x1.3" and 2 gives "x2".
        /// </summary>
        static string Multi(float m) { return "x" + m.ToString("0.##", CultureInfo.InvariantCulture); }
        /// <summary>
        /// Drops the leading x and parses with the invariant culture, so "x1.3" gives 1.3.
        /// </summary>
        static float MultiNow(Game g) { return float.Parse(Text(g, "Multi").Substring(1), CultureInfo.InvariantCulture); }

        /// <summary>The face a grid cell shows; "" when none.</summary>
        static string Face(int x, int y)
        {
            DD_Patient p = Cell(x, y).patient;
            // Gives an empty string for a cell with no patient, an inactive one, or one whose
            // sprite is hidden.
            return p != null && p.gameObject.activeSelf && p.sprite.gameObject.activeInHierarchy ? p.sprite.spriteName : "";
        }

        /// <summary>A patient settled in its cell, not neutral nor dying.</summary>
        static bool Ready(int x, int y)
        {
            if (!In(x, y) || Face(x, y) == "" || Face(x, y) == Neutral) return false;
            DD_Patient p = Cell(x, y).patient;
            // Settled means not falling, not dying, linked to this very cell and sitting exactly
            // on its position.
            return !p.isFalling && !p.IsDying && p.cell == Cell(x, y) && p.transform.position == p.cell.transform.position;
        }

        static int[][] Around(int x, int y)
        {
            // The order is up, right, down, left, and callers index neighbour arrays in this same
            // order.
            return new[] { new[] { x, y + 1 }, new[] { x + 1, y }, new[] { x, y - 1 }, new[] { x - 1, y } };
        }

        /// <summary>The pill starts no dying among the cell's neighbours and touches no dying one.</summary>
        static bool Safe(int x, int y)
        {
            foreach (int[] n in Around(x, y))
                if (In(n[0], n[1]) && (After(Pill(), Face(n[0], n[1])) == Dies || (Cell(n[0], n[1]).patient != null && Cell(n[0], n[1]).patient.IsDying))) return false;
            return true;
        }

        static int[] Pick(Func<int, int, bool> ok)
        {
            // Scans row by row from y 0, so the lowest and then leftmost match wins; gives null if
            // none matches.
            for (int y = 0; y < Ht; y++)
                for (int x = 0; x < W; x++)
                    if (ok(x, y)) return new[] { x, y };
            return null;
        }

        /// <summary>Taps a ready patient on which the pill does want, or else (to move the pills on)
        /// any ready one, never starting a death it did not ask for; waits out the pill delay.</summary>
        static int[] Give(Game g, Func<string, bool> want, bool anyone = false)
        {
            // Tries three picks in order: a cell with the wanted outcome, then any outcome that
            // starts no death, then (only if anyone is set) any ready patient whatever follows.
            int[] c = Pick((x, y) => Ready(x, y) && Safe(x, y) && want(After(Pill(), Face(x, y))))
                ?? Pick((x, y) => Ready(x, y) && Safe(x, y) && After(Pill(), Face(x, y)) != Dies)
                ?? (anyone ? Pick(Ready) : null);
            // With double click on, the second tap gives the pill.
            if (c != null) g.Do(Tap(c), DD_GameplayManager.DoubleClick ? Tap(c) : "");
            // 0.3 s is the pill delay; a tap within it gives nothing, as the pill-delay test
            // shows.
            g.Do("wait 0.3");
            return c;
        }

        /// <summary>A cell for which ok holds, moving the pills on (as a player would) until there is one.</summary>
        static int[] Find(Game g, Func<int, int, bool> ok)
        {
            // It makes up to 40 rounds, and each round with no match gives the pill harmlessly
            // (want is always false) so the board and conveyor change.
            for (int i = 0; i < 40; i++)
            {
                int[] c = Pick(ok);
                if (c != null) return c;
                Give(g, f => false);
            }
            throw new Exception("no such patient");
        }

        /// <summary>Makes that many taps that neutralize (moving the pills on while none can).</summary>
        static void Neutralize(Game g, int taps)
        {
            for (int i = 0; i < 60 && taps > 0; i++)
            {
                // This is checked before Give, so taps drops only when a neutralizing cell
                // existed; otherwise the pill is spent elsewhere.
                bool can = Pick((x, y) => Ready(x, y) && Safe(x, y) && After(Pill(), Face(x, y)) == Neutral) != null;
                Give(g, f => can && f == Neutral);
                if (can) taps--;
            }
        }

        /// <summary>Taps a patient the pill starts killing (making one first if needed).</summary>
        static DD_Patient StartADeath(Game g)
        {
            Func<int, int, bool> dies = (x, y) => Ready(x, y) && Safe(x, y) && After(Pill(), Face(x, y)) == Dies;
            // Pills are given where they push a face toward manic or depressed until the current
            // pill can kill one, for up to 60 tries.
            for (int i = 0; i < 60 && Pick(dies) == null; i++) Give(g, f => f == "ManicFaceOrange" || f == "DepressedFace");
            int[] c = Pick(dies);
            // The patient is taken before the tap, since the cell may later hold another one.
            DD_Patient p = Cell(c[0], c[1]).patient;
            g.Do(Tap(c));
            Assert.True(p.IsDying);
            return p;
        }

        // ---- the jobs ----

        [Fact]
        public void LoadingThenTheCountdownThenPlayStartsWithTheClock()
        {
            Game g = new Game("DD");
            // At 0.1 s the loading screen is up and no HUD exists yet.
            g.Do("click Play", "click Start", "wait 0.1");
            Assert.Contains("LoadingScreen/LoadingLabel: \"Loading...\"", g.Show());
            Assert.Null(g.Find("HUD"));
            g.Do("wait 1");
            string s = g.Show();
            Assert.DoesNotContain("Loading...", s);
            Assert.Contains("HUD/Startup: \"Get Ready!\"", s);
            Assert.Contains("HUD/Startup/Tips: \"Tip:", s);
            // The clock shows 1:00 during the countdown and starts with play; 3.4 s later it reads
            // 0:59.
            Assert.Contains("HUD/Time: \"1:00\"", s);
            Assert.DoesNotContain("PillConveyor", s);
            g.Do("wait 3.4");
            s = g.Show();
            Assert.DoesNotContain("Get Ready!", s);
            Assert.Contains("HUD/LevelPopup: \"Level 1\"", s);
            Assert.Contains("HUD/Time: \"0:59\"", s);
            Assert.Contains("PillConveyor/PillA: [Pill", s);
            Assert.Contains("PillConveyor/NextPill: [Pill", s);
            Assert.Null(g.Find("Bodycount"));
            // Right after the countdown, every cell holds a ready patient.
            Assert.Null(Pick((x, y) => !Ready(x, y)));
        }

        [Fact]
        public void TappingAPatientGivesThePillAndItsNeighboursTheContact()
        {
            Game g = Play();
            // Looks for an inner cell the pill neutralizes whose four neighbours are all ready,
            // with at least one neighbour the pill does not neutralize, so differing contact
            // results are checked.
            int[] c = Find(g, (x, y) => x > 0 && y > 0 && x < W - 1 && y < Ht - 1 && Ready(x, y) && Safe(x, y)
                && After(Pill(), Face(x, y)) == Neutral && Array.TrueForAll(Around(x, y), n => Ready(n[0], n[1]))
                && Array.Exists(Around(x, y), n => After(Pill(), Face(n[0], n[1])) != Neutral));
            // The conveyor shows the pill in use in PillA or PillB, and the one in use is noted to
            // check that it is gone after the tap.
            string pill = Pill(), next = g.Get<UISprite>("NextPill").spriteName, pillNow = g.Find("PillA") != null ? "PillA" : "PillB";
            int score = int.Parse(Text(g, "Score"));
            float multi = MultiNow(g);
            int[][] around = Around(c[0], c[1]);
            string[] before = Array.ConvertAll(around, n => Face(n[0], n[1]));
            g.Do(Tap(c));
            // One contact effect appears for each of the four neighbours.
            Assert.Equal(4, g.Show().Split("ContactEffect(Clone)/Particle").Length - 1);
            Assert.Equal(Neutral, Face(c[0], c[1]));
            int neutralized = 1;
            for (int i = 0; i < 4; i++)
            {
                string want = After(pill, before[i]);
                // A neighbour the pill starts killing keeps its face, because its death is only
                // started.
                Assert.Equal(want == Dies ? before[i] : want, Face(around[i][0], around[i][1]));
                if (want == Neutral) neutralized++;
            }
            // Score is 100 per neutralized patient plus a bonus by count, times the multiplier.
            // For example, the tapped patient and two neighbours at x1.2 give (300 + 300) * 1.2 =
            // 720.
            int[] bonus = { 0, 100, 300, 600, 1000 };
            int gain = Mathf.RoundToInt((100 * neutralized + bonus[neutralized - 1]) * multi);
            Assert.Equal((score + gain).ToString(), Text(g, "Score"));
            Assert.Contains("PointPopup(Clone): \"+" + gain + "\"", g.Show());
            // Each neutralized patient adds 0.1 to the multiplier, so three at 1.2 gives x1.5.
            Assert.Equal(Multi(multi + 0.1f * neutralized), Text(g, "Multi"));
            g.Do("wait 0.3");
            // The conveyor moved on to the other slot, which holds what was the next pill.
            Assert.Null(g.Find(pillNow));
            Assert.Equal(next, Pill());
        }

        [Fact]
        public void NeutralizedPatientsLeaveThePatientsAboveFallAndTheSpawnerRefills()
        {
            Game g = Play();
            // Looks for a cell below the top two rows that the pill neutralizes alone, with
            // neither the cell above nor the one below turning neutral and its whole column
            // settled, so exactly one patient leaves that column.
            int[] c = Find(g, (x, y) => y < Ht - 2 && Ready(x, y) && Safe(x, y) && After(Pill(), Face(x, y)) == Neutral
                && After(Pill(), Face(x, y + 1)) != Neutral && (y == 0 || After(Pill(), Face(x, y - 1)) != Neutral)
                && Pick((a, b) => a == x && !Ready(a, b)) == null);
            int x0 = c[0], y0 = c[1];
            DD_Patient above = Cell(x0, y0 + 1).patient, top = Cell(x0, Ht - 1).patient;
            List<DD_Patient> column = new List<DD_Patient>();
            for (int y = 0; y < Ht; y++) column.Add(Cell(x0, y).patient);
            // At 0.9 s the patient above has not yet moved, and by 2.5 s it has fallen one row.
            g.Do(Tap(c), "wait 0.9");
            Assert.Equal(above, Cell(x0, y0 + 1).patient);
            g.Do("wait 1.6");
            Assert.Equal(above, Cell(x0, y0).patient);
            Assert.Equal(top, Cell(x0, Ht - 2).patient);
            // The top cell now holds a new patient, not one from the column before.
            Assert.DoesNotContain(Cell(x0, Ht - 1).patient, column);
            Assert.Null(Pick((x, y) => Cell(x, y).patient.isFalling || Cell(x, y).patient.transform.position != Cell(x, y).transform.position));
            // The board is full again, with one patient per cell.
            Assert.Equal(W * Ht, DD_GameplayManager.PatientList.Count);
        }

        [Fact]
        public void DyingPatientDiesOnTimeAndTheNextDyingOneFollowsInTheChain()
        {
            Game g = Play();
            DD_Patient first = StartADeath(g);
            // Both deaths are timed from here; the second starts at least 1.2 s later and less
            // than 3 s later.
            float t0 = Time.time;
            g.Do("wait 1.2");
            DD_Patient second = StartADeath(g);
            Assert.True(Time.time - t0 < 3f);
            // Three neutralizing taps raise the multiplier, so the later drop can be measured.
            Neutralize(g, 3);
            // Waits until 4.8 s after the first death began, when both patients are still dying.
            g.Do("wait " + (t0 + 4.8f - Time.time).ToString(CultureInfo.InvariantCulture));
            float multi = MultiNow(g);
            Assert.True(first.IsDying && second.IsDying);
            Assert.Null(g.Find("KillPopup"));
            // The explosion sprite is named after the dying patient's state color.
            string color = first.curState.color;
            g.Do("wait 0.3");
            // The first died when its time ended: its explosion is up and its face gone.
            Assert.False(first.spriteActivator.gameObject.activeSelf);
            Assert.Contains("Explosion(Clone)/ExplosionSprite: [Explosion" + color + "]", g.Show());
            g.Do("wait 0.6");
            // The second, tapped more than a second later, followed straight away in one streak.
            Assert.Equal("2 Killed!", Text(g, "KillPopup"));
            // Two kills in one streak lower the multiplier by 1 in all, floored at 1, so x1.3
            // becomes x1.
            Assert.Equal(Multi(Mathf.Max(1f, multi - 1f)), Text(g, "Multi"));
        }

        [Fact]
        public void NeutralizingFiveAtOnceSendsThePillPlusAlongTheRowAndColumn()
        {
            // The Simple mode's patients are happy or sad, so the super pill neutralizes any five.
            Game g = Play(null, 2);
            int[] c = null;
            // Loops while play goes on, until a super pill finds an inner cell that it neutralizes
            // together with all four neighbours on a settled board.
            while (c == null && DD_GameplayManager.State == DD_GameplayManager.GameState.PLAYING)
            {
                bool still = Pick((x, y) => !Ready(x, y)) == null;
                if (Pill() == "PillSuper" && still)
                    c = Pick((x, y) => x > 0 && y > 0 && x < W - 1 && y < Ht - 1 && After("PillSuper", Face(x, y)) == Neutral
                        && Array.TrueForAll(Around(x, y), n => After("PillSuper", Face(n[0], n[1])) == Neutral));
                // Other pills (and a super one with no five to take) go where they make no extreme.
                if (c == null && (still || Pill() != "PillSuper")) Give(g, f => f == Neutral || f == "HappyFace" || f == "SadFace", true);
                else if (c == null) g.Do("wait 0.3");
            }
            // Fails if the timed game ended before such a five was found.
            Assert.NotNull(c);
            // Faces on the row and column beyond the five are read before the tap.
            List<int[]> lines = Lines(c[0], c[1]);
            List<string> before = lines.ConvertAll(l => Face(l[0], l[1]));
            g.Do(Tap(c), "wait 0.4");
            Assert.StartsWith("Pill Plus!\n+", Text(g, "PillPlusPopup(Clone)"));
            // Beyond the five, each patient on the row and the column is one step better.
            Dictionary<string, string> better = new Dictionary<string, string>
                { { "HappyFace", Neutral }, { "SadFace", Neutral }, { "ManicFaceOrange", "HappyFace" }, { "DepressedFace", "SadFace" } };
            // The dictionary has no entry for a neutral face, so a line cell that was neutral
            // before the tap would fail with KeyNotFoundException.
            for (int i = 0; i < lines.Count; i++) Assert.Equal(better[before[i]], Face(lines[i][0], lines[i][1]));
        }

        /// <summary>The cells of the row and column through a cell, beyond it and its neighbours.</summary>
        static List<int[]> Lines(int x, int y)
        {
            List<int[]> r = new List<int[]>();
            // Skips cells within one of the tapped cell on each line; for example, W 7 and x 3
            // leave columns 0, 1, 5 and 6.
            for (int i = 0; i < W; i++) if (Math.Abs(i - x) > 1) r.Add(new[] { i, y });
            for (int j = 0; j < Ht; j++) if (Math.Abs(j - y) > 1) r.Add(new[] { x, j });
            return r;
        }

        [Fact]
        public void StreaksGiveABonusAndLevelsRaiseTheExtremeStates()
        {
            Game g = Play();
            RandomObject states = DD_GameplayManager.RandomState;
            // At level 1 the third weight is 10; after level 2 the weights must read 40, 40, 12,
            // 12.
            Assert.Equal(10, states.weights[2]);
            string streak = null, level = null;
            // Makes one neutralizing tap at a time, up to 60, until both popups have been seen.
            for (int i = 0; i < 60 && (streak == null || level == null); i++)
            {
                Neutralize(g, 1);
                if (g.Find("StreakPopup") != null) streak = Text(g, "StreakPopup");
                if (g.Find("LevelPopup") != null && Text(g, "LevelPopup") != "Level 1") level = Text(g, "LevelPopup");
            }
            Assert.Equal("10 Streak!\n+1000", streak);
            Assert.Equal("Level 2\nTime Bonus!", level);
            Assert.Equal(new[] { 40, 40, 12, 12 }, states.weights);
        }

        [Fact]
        public void TimedGameRunsOutThenTheEndScreenShowsTheScoreAndCoinsAndSavesThem()
        {
            Game g = Play();
            Neutralize(g, 2);
            int score = int.Parse(Text(g, "Score"));
            while (DD_GameplayManager.State == DD_GameplayManager.GameState.PLAYING) g.Do("wait 0.5");
            Assert.Equal("Time's Up!", Text(g, "Wrapup"));
            Assert.Equal("0:00", Text(g, "Time"));
            // Time's Up shows first, and the end screen follows about 3 s later.
            Assert.Null(g.Find("EndGame"));
            g.Do("wait 3.1");
            // Coins are 10 plus the score over 2500, rounded; for example, a score of 6200 gives
            // 10 + round(2.48) = 12.
            int coins = 10 + Mathf.RoundToInt(score / 2500f);
            Assert.Equal(score.ToString(), Text(g, "EndScore"));
            Assert.Equal(coins.ToString(), Text(g, "EndCoins"));
            Assert.Equal(coins.ToString(), Text(g, "EndTotalCoins"));
            Assert.Equal("1", Text(g, "EndCoinBonus"));
            Assert.Equal("New Best!", Text(g, "NewBest"));
            Assert.Equal(score, NerdGPG.Scores["LEADERBOARD_ID_STANDARD"]);
            Assert.Contains("ACHIEVEMENT_ID_FIRST_GAME", NerdGPG.UnlockedAchievements);
            g.Do("wait 2");
            Assert.Contains("Coin(Clone): [Coin]", g.Show());

            g.Restart();
            // The coins, the best score and the game count must all survive a restart.
            Assert.Equal(coins, DD_Stats.CurrentCoins);
            Assert.Equal(score, DD_Stats.HighScores[(int)DD_GameMode.GameType.STANDARD]);
            Assert.Equal(1, DD_Stats.GamesPlayed);
        }

        [Fact]
        public void BodycountGameEndsAfterItsKills()
        {
            Game g = Play(null, 1);
            // Bodycount counts down from 10 kills and shows no clock.
            Assert.Equal("10", Text(g, "Bodycount"));
            Assert.Null(g.Find("Time"));
            for (int i = 0; i < 80 && DD_GameplayManager.State == DD_GameplayManager.GameState.PLAYING; i++)
            {
                // Prefers a tap that kills, and otherwise any tap that does not neutralize, so
                // faces drift toward the extremes.
                int[] c = Pick((x, y) => Ready(x, y) && After(Pill(), Face(x, y)) == Dies)
                    ?? Pick((x, y) => Ready(x, y) && After(Pill(), Face(x, y)) != Neutral);
                if (c != null) g.Do(Tap(c));
                g.Do("wait 0.3");
            }
            Assert.Equal("0", Text(g, "Bodycount"));
            WaitForEnd(g);
            Assert.Equal(int.Parse(Text(g, "EndScore")), NerdGPG.Scores["LEADERBOARD_ID_BODYCOUNT"]);
            // The count is at least the 10 kills that end the game.
            Assert.InRange(DD_Stats.PatientsKilled, 10, 99);
            Assert.Contains("ACHIEVEMENT_ID_FIRST_DEATH", NerdGPG.UnlockedAchievements);
        }

        [Fact]
        public void EscapePausesTheGameAndEscapeResumesIt()
        {
            Game g = Play();
            int[] c = Find(g, (x, y) => Ready(x, y) && After(Pill(), Face(x, y)) == Neutral);
            g.Do("key Escape");
            // Escape sets the time scale to 0, so the clock holds and taps change nothing until it
            // is pressed again.
            Assert.Equal(0f, Time.timeScale);
            string time = Text(g, "Time");
            g.Do(Tap(c), "wait 2");
            Assert.Equal(time, Text(g, "Time"));
            Assert.NotEqual(Neutral, Face(c[0], c[1]));
            g.Do("key Escape", "wait 2");
            Assert.Equal(1f, Time.timeScale);
            Assert.NotEqual(time, Text(g, "Time"));
            // After resuming, the same tap neutralizes.
            g.Do(Tap(c));
            Assert.Equal(Neutral, Face(c[0], c[1]));
        }

        [Fact]
        public void ToolInTheHudSlotShowsHintsOrStashesThePill()
        {
            Game g = new Game("DD");
            DD_Stats.ItemBought("tool_magnifier");
            // NextTool on the mode menu picks the tool, and Play(g) then skips its own Play click.
            g.Do("click Play", "click NextTool");
            Play(g);
            Assert.Equal("Item_Magnifier", g.Get<UISprite>("ToolIcon").spriteName);
            g.Do("click HUD/ToolSlot/Magnifier");
            Assert.Contains("/States/Happy/Hint: [HintSad]", g.Show());
            // Exactly one hint appears per grid cell.
            Assert.Equal(Ht * W, g.Show().Split("/Hint: [").Length - 1);
            g.Do("click Magnifier");
            Assert.DoesNotContain("/Hint: [", g.Show());

            // Restart gives a new Game, and two NextTool clicks reach the pillbox.
            g = g.Restart();
            DD_Stats.ItemBought("tool_pillbox");
            g.Do("click Play", "click NextTool", "click NextTool");
            Play(g);
            string pill = Pill(), next = g.Get<UISprite>("NextPill").spriteName;
            // The first click stores the current pill and moves on to the next; the second click
            // swaps them back.
            g.Do("click PillBox", "wait 0.3");
            Assert.Equal(pill, g.Get<UISprite>("PillBox/StoredPill").spriteName);
            Assert.Equal(next, Pill());
            g.Do("click PillBox", "wait 0.3");
            Assert.Equal(next, g.Get<UISprite>("PillBox/StoredPill").spriteName);
            Assert.Equal(pill, Pill());
        }

        [Fact]
        public void WithDoubleClickOnTheFirstTapPreviewsAndASecondTapGivesThePill()
        {
            Game g = new Game("DD");
            g.Do("click Options", "click DoubleClick", "click Back", "wait 0.1");
            g = Play(g);
            int[] a = Find(g, (x, y) => Ready(x, y) && Safe(x, y) && After(Pill(), Face(x, y)) == Neutral);
            string pill = Pill();
            // This is any other ready patient; tapping it only shows the preview.
            int[] b = Pick((x, y) => Ready(x, y) && (x != a[0] || y != a[1]));
            string faceB = Face(b[0], b[1]);
            g.Do(Tap(b));
            Assert.Equal(pill, g.Get<UISprite>("ClickPreview/PreviewPill").spriteName);
            g.Do(Tap(a));
            // Tapping a second cell moves the preview there without giving the pill, so b keeps
            // its face.
            Assert.Equal(faceB, Face(b[0], b[1]));
            Assert.NotEqual(Neutral, Face(a[0], a[1]));
            Assert.Equal(Neutral, g.Get<UISprite>("ClickPreview/PreviewMiddle").spriteName);
            Assert.Equal(Cell(a[0], a[1]).transform.position, g.Find("ClickPreview").transform.position);
            // After the delay, a second tap on the same cell gives the pill and the preview goes
            // away.
            g.Do("wait 0.3", Tap(a));
            Assert.Equal(Neutral, Face(a[0], a[1]));
            Assert.Null(g.Find("ClickPreview"));
        }

        [Fact]
        public void BoostsMarkedUsedAreAppliedAtTheStartAndUsedUp()
        {
            Game g = new Game("DD");
            string[] boosts = { "boost_points", "boost_streaksaver", "boost_overtime", "boost_chainbreaker", "boost_pillplus", "boost_coins" };
            foreach (string id in boosts) DD_Stats.ItemBought(id);
            DD_Stats.ItemBought("tool_clipboard");
            g.Do("click Play", "click NextTool");
            // Boost0 to Boost5 are clicked, one for each bought boost.
            for (int i = 0; i < boosts.Length; i++) g.Do("click Boost" + i);
            Play(g);
            DD_GameModeBasic mode = (DD_GameModeBasic)DD_GameplayManager.Mode;
            // The clock starts at 1:14 instead of the usual 1:00, and the multiplier starts at x2.
            Assert.Equal("1:14", Text(g, "Time"));
            Assert.Equal("x2", Text(g, "Multi"));
            Assert.Equal(10, mode.bonusPointsPerPatient);
            Assert.Equal(1, mode.streakBuffer);
            Assert.False(mode.deathChain);
            Assert.True(mode.superPillPlus);
            Assert.Equal(2f, mode.coinMulti);
            // Each boost is used up to a count of 0, while the clipboard stays owned.
            foreach (string id in boosts) Assert.Equal(0, DD_Stats.AmountOwned(id));
            Assert.True(DD_Stats.OwnsItem("tool_clipboard"));
            // The tool is kept; the other tools change the rules they name.
            string[] tools = { "tool_defibrillator", "tool_prescription" };
            foreach (string tool in tools)
            {
                // Each tool is checked on its own restarted game.
                g = g.Restart();
                DD_Stats.ItemBought(tool);
                g.Do("click Play", "click NextTool");
                Assert.Equal("Item_" + (tool == "tool_defibrillator" ? "Defibrillator" : "PrescriptionPad"), g.Get<UISprite>("ToolIcon").spriteName);
                Play(g);
                mode = (DD_GameModeBasic)DD_GameplayManager.Mode;
                if (tool == "tool_defibrillator") Assert.Equal(7.5f, mode.GetDeathDestructionTime());
                else Assert.Equal(new[] { 40, 40, 20 }, DD_GameplayManager.RandomPill.weights);
            }
        }

        [Fact]
        public void EndScreenPlaysAgainOpensLeaderboardsOrExitsAndKeepsThePerGameRecords()
        {
            Game g = Play();
            Neutralize(g, 6);
            WaitForEnd(g);
            // The first game's neutralized count is also the record, since no game came before.
            int most = DD_Stats.PatientsNeutralized;
            Assert.Equal(most, DD_Stats.MostPatientsNeutralized);
            g.Do("click Leaderboards", "wait 0.1");
            Assert.Equal("DD_Leaderboards", Host.SceneName);
            // On the leaderboards scene, the current tool is back under the inventory object.
            Assert.Equal(DD_Inventory.instance.transform, DD_Inventory.CurTool.transform.parent);
            g.Do("key Escape", "wait 0.1");
            Play(g);
            Neutralize(g, 1);
            WaitForEnd(g);
            // A game with fewer neutralized keeps the record; the total grows.
            Assert.InRange(DD_Stats.PatientsNeutralized - most, 1, most - 1);
            Assert.Equal(most, DD_Stats.MostPatientsNeutralized);
            Assert.Equal(2, DD_Stats.GamesPlayed);
            // PlayAgain returns to the mode menu, where Start alone begins a new game.
            g.Do("click PlayAgain", "wait 0.1");
            Assert.Equal("DD_GameModeMenu", Host.SceneName);
            g.Do("click Start", "wait 4.5");
            WaitForEnd(g);
            g.Do("click Exit", "wait 0.1");
            Assert.Equal("DD_MainMenu", Host.SceneName);
        }

        [Fact]
        public void APillThatMovesATwoAxisPatientAStepStartsNoDyingAsThePreviewShows()
        {
            // Experimental (the two-axis states), with double click on: the first tap previews.
            Game g = new Game("DD");
            // A paid purchase is recorded before the menus are used, and five Nexts then lead to
            // the experimental mode.
            Unibiller.RecordPaidPurchaseForTest("com.privonor.dailydose.pass");
            g.Do("click Options", "click DoubleClick", "click Back", "wait 0.1");
            g = Play(g, 5);
            // The face, the pill (energy, mood, cure-all) and the face after; Dies: it starts dying.
            var cases = new (string face, float energy, float mood, bool all, string after)[]
            {
                ("DepressedFace", 1, -1, false, "SadFace"), ("DepressedFace", 0, 0, true, Neutral),
                ("ManicFaceOrange", -1, 1, false, "HappyFace"), ("ManicFaceOrange", 0, 1, false, Dies),
                ("SadFace", 1, -1, false, "MadFace"), ("SadFace", 0, 0, true, "HyperFaceMagenta"),
            };
            foreach (var k in cases)
            {
                int[] c = Find(g, (x, y) => Ready(x, y) && Face(x, y) == k.face);
                DD_Patient p = Cell(c[0], c[1]).patient;
                DD_Pill pill = DD_GameplayManager.CurrentlyUsedPill();
                // The pill's values are set by hand on the pill in use, so each case pairs one
                // exact pill with one face.
                pill.energyMod = k.energy; pill.moodMod = k.mood; pill.cureAll = k.all;
                g.Do(Tap(c));
                // A patient starting to die is previewed with its own face.
                Assert.Equal(k.after == Dies ? k.face : k.after, g.Get<UISprite>("ClickPreview/PreviewMiddle").spriteName);
                g.Do(Tap(c));
                Assert.Equal(k.after == Dies ? k.face : k.after, Face(c[0], c[1]));
                // Only the Dies cases start a death.
                Assert.Equal(k.after == Dies, p.IsDying);
                // Waits out the pill delay before the next case.
                g.Do("wait 0.3");
            }
        }

        // ---- rules the jobs rest on ----

        [Fact]
        public void ASecondTapWithinThePillDelayGivesNothing()
        {
            Game g = Play();
            int[] a = Find(g, (x, y) => Ready(x, y) && Safe(x, y) && After(Pill(), Face(x, y)) == Neutral);
            // This first tap gives the pill and starts the delay.
            g.Do(Tap(a));
            // This patient is not adjacent to a, so the first tap's contact left it alone.
            int[] b = Pick((x, y) => Ready(x, y) && Math.Abs(x - a[0]) + Math.Abs(y - a[1]) > 1);
            string faceB = Face(b[0], b[1]), next = Pill();
            g.Do(Tap(b));
            Assert.Equal(faceB, Face(b[0], b[1]));
            Assert.Equal(next, Pill());
            // Nor does a tap on a spawner cell.
            g.Do("wait 0.3", "click GridCell_0, " + Ht);
            Assert.Equal(next, Pill());
        }

        [Fact]
        public void AlternatePatientSetBringsTheEnergyPatientsPillsAndTips()
        {
            Game g = new Game("DD");
            // PatientSet1 picks the alternate set, and at 1.1 s the countdown shows the alternate
            // tip instead of the usual one.
            g.Do("click Options", "click PatientSet1", "click Back", "wait 0.1", "click Play", "click Start", "wait 1.1");
            Assert.Contains("HUD/Startup/TipsAlt: \"Tip: a downer", g.Show());
            Assert.Null(g.Find("Tips"));
            g.Do("wait 3.4");
            // Pill sprite names end in Alt for this set.
            Assert.EndsWith("Alt", Pill());
            string[] energy = { "HyperFaceMagenta", "TiredFace", "MadFace", "StonedFace" };
            // Every cell must hold one of the four energy faces.
            for (int x = 0; x < W; x++)
                for (int y = 0; y < Ht; y++) Assert.Contains(Face(x, y), energy);
            Assert.Contains("ACHIEVEMENT_ID_ALT_SPRITES", NerdGPG.UnlockedAchievements);
        }
    }
}
