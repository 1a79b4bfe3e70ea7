/*
 * Drives the KTG scenes through Game. Menu tests check the text dump from Show and saved settings
 * across restarts. Gameplay tests enter a mode through Gameplay, place projectiles on named guys
 * with Hit and read values back from inspect output with Field. Timing rests on waits: a guy
 * ignores hits for about a second after the round starts, so most gameplay tests wait 1.5 s first.
 * Random is seeded before each round so manic and shy guys repeat their draws.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>KTG's jobs, run through the player's scenes and commands.</summary>
    public class KTGTests
    {
        // ---- helpers ----

        static Game Gameplay(string mode = "Classic")
        {
            // Manic and shy guys draw random turns and fades: the same draws each run.
            UnityEngine.Random.seed = 7;
            // The seed is set before the game starts so draws made during start-up repeat too.
            // Sharpened is one Next away from the default Classic.
            Game g = new Game("KTG");
            g.Do("click Start");
            if (mode == "Sharpened") g.Do("click Next");
            g.Do("click Play");
            return g;
        }

        /// <summary>Puts a projectile (Knife, Shockwave, Explosion) where a guy is now.</summary>
        static void Hit(Game g, string guy, string projectile = "Knife")
        {
            // The position is read at call time, so a moving guy is hit where he stands now.
            Vector3 p = g.Find(guy).transform.position;
            // Invariant culture keeps the decimal point a period, so the coordinates read the same
            // under any locale.
            g.Do(string.Format(CultureInfo.InvariantCulture, "move {0} {1} {2} {3}", projectile, p.x, p.y, p.z));
        }

        static string Field(string inspected, string field)
        {
            // Matches trimmed lines of the form name = value and returns what follows the three
            // characters of " = ". For example, "baseScore = 100" gives "100". A field not listed
            // gives null, which then fails the Assert.Equal.
            foreach (string line in inspected.Split('\n'))
                if (line.Trim().StartsWith(field + " = ")) return line.Trim().Substring(field.Length + 3);
            return null;
        }

        /// <summary>The angle between a guy's heading and the way to This Guy.</summary>
        static float AngleToThisGuy(Game g, string guy)
        {
            Transform t = g.Find(guy).transform;
            Vector3 to = g.Find("ThisGuy").transform.position - t.position;
            // Height is zeroed so only the horizontal heading counts: 0 means facing This Guy and
            // 180 means facing away.
            to.y = 0f;
            return Vector3.Angle(t.forward, to);
        }

        // ---- 1. main menu ----

        [Fact]
        public void MainMenuKeysOpenEachScreenAndEscapeQuits()
        {
            using (Game g = new Game("KTG"))
            {
                Assert.Contains("scene: KTG_MainMenu", g.Show());
                Assert.DoesNotContain("TitleEffect", g.Show());
                // The title effect is absent at start and shown after 2.5 s.
                g.Do("wait 2.5");
                Assert.Contains("MainMenuUI/TitleEffect: [TitleLogo]", g.Show());

                // Down from the first option, then Return, opens How to Play, the second option.
                g.Do("key DownArrow", "key Return");
                Assert.Contains("scene: KTG_HowToPlay", g.Show());
                g.Do("key Escape");
                Assert.Contains("scene: KTG_MainMenu", g.Show());
                // Up from the first option wraps to the last: options and credits, then exit.
                g.Do("key UpArrow", "key UpArrow", "key Return");
                Assert.Contains("scene: KTG_Options", g.Show());
                // After Back, one Up is enough to reach Exit, so the selection starts again from
                // the first option.
                g.Do("click Back", "key UpArrow", "key Return");
                Assert.True(Host.QuitRequested);

                g.Restart();
                g.Do("key Escape");
                Assert.True(Host.QuitRequested);
            }
        }

        [Fact]
        public void MuteTogglesTheSoundAndIsKeptAcrossARestart()
        {
            using (Game g = new Game("KTG"))
            {
                g.Do("click Mute");
                Assert.Contains("Mute/SoundOff: \"MUTED\"", g.Show());
                // Mute drives the global AudioListener volume, 0 when muted and 1 when on, and the
                // state survives the restart.
                Assert.Equal(0f, AudioListener.volume);

                g.Restart();
                Assert.Contains("Mute/SoundOff: \"MUTED\"", g.Show());
                Assert.Equal(0f, AudioListener.volume);
                g.Do("click Mute");
                Assert.Contains("Mute/SoundOn: \"SOUND ON\"", g.Show());
                Assert.Equal(1f, AudioListener.volume);
            }
        }

        [Fact]
        public void ThisGuyTurnsWithLeftAndRightAndBouncesOffTheWalls()
        {
            using (Game g = new Game("KTG"))
            {
                Transform guy = g.Find("ThisGuy").transform;
                // Half a second of RightArrow must turn him between 5 and 120 degrees. A second of
                // LeftArrow must then leave him more than 5 degrees left of that, with DeltaAngle
                // handling the wrap at 360.
                g.Do("hold RightArrow 0.5");
                float right = guy.eulerAngles.y;
                Assert.InRange(right, 5f, 120f);
                g.Do("hold LeftArrow 1");
                Assert.True(Mathf.DeltaAngle(right, guy.eulerAngles.y) < -5f);

                // Walking for a while, he stays inside the walls (20 from the middle).
                for (int i = 0; i < 20; i++)
                {
                    g.Do("wait 0.5");
                    // 20.5 leaves half a unit of slack over the wall distance of 20.
                    Assert.InRange(Mathf.Abs(guy.position.x), 0f, 20.5f);
                    Assert.InRange(Mathf.Abs(guy.position.z), 0f, 20.5f);
                }
            }
        }

        // ---- 2. game mode menu ----

        [Fact]
        public void GameModeMenuStartsEachModeAndReturns()
        {
            using (Game g = new Game("KTG"))
            {
                g.Do("click Start", "click Next");
                Assert.Contains("GameModeUI/Sharpened/Name: \"SHARPENED\"", g.Show());
                g.Do("click Play");
                Assert.Contains("scene: KTG_GameplaySuper", g.Show());
                Assert.IsType<KTG_GameModeSuper>(KTG_GameplayManager.instance.mode);

                g.Restart();
                // Back from Sharpened returns to Classic, which Return starts in the plain
                // gameplay scene.
                g.Do("click Start", "click Next", "click Back", "key Return");
                Assert.Contains("scene: KTG_Gameplay", g.Show());
                Assert.IsType<KTG_GameModeClassic>(KTG_GameplayManager.instance.mode);

                g.Restart();
                g.Do("click Start", "click MainMenu");
                Assert.Contains("scene: KTG_MainMenu", g.Show());
            }
        }

        // ---- 3. how to play ----

        [Fact]
        public void HowToPlayTopicsPageAndReturn()
        {
            using (Game g = new Game("KTG"))
            {
                // Opening a topic hides the topic menu. Pages wrap both ways: right from 3 / 3
                // reaches page 1, and left from page 1 reaches page 3.
                g.Do("click HowToPlay", "click Guys");
                string shown = g.Show();
                Assert.Contains("GuysTopic/Page1/Text: \"GUYS PAGE\"", shown);
                Assert.DoesNotContain("HowToPlayMenu", shown);
                g.Do("click Next", "click Next");
                Assert.Contains("GuysTopic/Page3/Number: \"3 / 3\"", g.Show());
                g.Do("key RightArrow");
                Assert.Contains("GuysTopic/Page1/", g.Show());
                g.Do("key LeftArrow");
                Assert.Contains("GuysTopic/Page3/", g.Show());
                g.Do("click Return");
                Assert.DoesNotContain("GuysTopic", g.Show());
                Assert.Contains("HowToPlayMenu/Title: \"HOW TO PLAY\"", g.Show());

                // By keys: the topic above the last one opened (Guys) opens on its first page, Return
                // closes it.
                g.Do("key UpArrow", "key Return");
                Assert.Contains("PowerupsTopic/Page1/", g.Show());
                g.Do("key Return");
                Assert.Contains("HowToPlayMenu/Title", g.Show());
                g.Do("key Escape");
                Assert.Contains("scene: KTG_MainMenu", g.Show());
            }
        }

        // ---- 4. high scores ----

        [Fact]
        public void HighScoresShowTheDefaultsAndSwitchTables()
        {
            using (Game g = new Game("KTG"))
            {
                g.Do("click HighScores");
                string shown = g.Show();
                Assert.Contains("TablesPage/Title: \"SHARPENED\"", shown);
                // Defaults fill each table, and opening the screen writes KTG_HighScores.bin into
                // the data folder.
                Assert.Contains("SharpenedTable/S1/Score: \"100000\"", shown);
                Assert.Contains("SharpenedTable/S10/Name: \"JACK\"", shown);
                Assert.DoesNotContain("ClassicTable", shown);
                Assert.True(File.Exists(Path.Combine(g.DataPath, "KTG_HighScores.bin")));

                g.Do("click Next");
                Assert.Contains("TablesPage/Title: \"CLASSIC\"", g.Show());
                Assert.Contains("ClassicTable/C1/Score: \"100000\"", g.Show());
                g.Do("click Back");
                Assert.Contains("SharpenedTable/S1/", g.Show());
                g.Do("click Exit");
                Assert.Contains("scene: KTG_MainMenu", g.Show());
            }
        }

        [Fact]
        public void HighScoresLoadAFileWrittenWithThePrefix()
        {
            using (Game g = new Game("KTG"))
            {
                // The file is written before the screen opens. It holds a leading Int32, then
                // twenty entries, each an int score ((i + 1) * 7, so 7 to 140) followed by a
                // length-prefixed name P0 to P19.
                using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(g.DataPath, "KTG_HighScores.bin"))))
                {
                    w.Write(1);
                    for (int i = 0; i < 20; i++)
                    {
                        w.Write((i + 1) * 7);
                        w.Write("P" + i);
                    }
                }
                g.Do("click HighScores");
                string shown = g.Show();
                // The best entry, P19 with 140, heads the Sharpened table, and P0 ends the Classic
                // table at C10.
                Assert.Contains("SharpenedTable/S1/Name: \"P19\"", shown);
                Assert.Contains("SharpenedTable/S1/Score: \"140\"", shown);
                g.Do("key RightArrow");
                Assert.Contains("ClassicTable/C10/Name: \"P0\"", g.Show());
            }
        }

        // ---- 5. stats ----

        [Fact]
        public void KillsAreCountedInTheStatsAndKeptAcrossARestart()
        {
            string copy;
            using (Game g = Gameplay())
            {
                g.Do("wait 1.5");
                Hit(g, "Normal1");
                Hit(g, "Sad2", "Shockwave");
                // The data folder is copied after the two kills while the game still runs. A
                // second game then starts on the copy, so the counts shown can only come from
                // those files.
                copy = g.DataPath + "-copy";
                Directory.CreateDirectory(copy);
                foreach (string f in Directory.GetFiles(g.DataPath)) File.Copy(f, Path.Combine(copy, Path.GetFileName(f)));
            }
            // Another folder holding the same files: what is shown comes from the stats file.
            using (Game g = new Game("KTG", copy))
            {
                // Two Next presses from the first table reach the stats page.
                g.Do("click HighScores", "click Next", "click Next");
                string shown = g.Show();
                Assert.Contains("Stats/totalGuysKnifed: \"2\"", shown);
                Assert.Contains("Stats/normalGuys: \"1\"", shown);
                Assert.Contains("Stats/sadGuys: \"1\"", shown);
                Assert.Contains("Stats/richGuys: \"0\"", shown);
                Assert.Contains("Stats/bombKnife: \"1\"", shown);
                Assert.Contains("Stats/shockwave: \"1\"", shown);
                g.Do("click Play");
                Assert.Contains("scene: KTG_Gameplay", g.Show());
            }
        }

        // ---- 6. options ----

        [Fact]
        public void OptionsSaveTheControlsAndShowTheCredits()
        {
            using (Game g = new Game("KTG"))
            {
                g.Do("click Credits");
                // Classic controls are checked by default. Choosing LeftJoystick moves the check,
                // and the choice outlives the restart.
                Assert.Contains("ClassicControls/Check: [Checked]", g.Show());
                g.Do("click LeftJoystick");
                Assert.Contains("LeftJoystick/Check: [Checked]", g.Show());
                Assert.DoesNotContain("ClassicControls/Check", g.Show());
                g.Do("click Mute");
                Assert.Contains("OptionsPanel/Mute/SoundOff: \"MUTED\"", g.Show());
                g.Do("click Back");
                Assert.Contains("scene: KTG_MainMenu", g.Show());
                Assert.Contains("Mute/SoundOff: \"MUTED\"", g.Show());

                g.Restart();
                g.Do("click Credits");
                Assert.Contains("LeftJoystick/Check: [Checked]", g.Show());
                g.Do("click CreditsButton");
                string shown = g.Show();
                Assert.Contains("OptionsUI/Credits/Heading: \"CREDITS\"", shown);
                Assert.DoesNotContain("OptionsPanel", shown);
                // The credits play their own AudioSource while the GameManager music stops. Return
                // brings the music back on the main menu.
                Assert.True(g.Find("Credits").GetComponent<AudioSource>().isPlaying);
                Assert.False(GameManager.instance.audio.isPlaying);
                g.Do("click Return");
                Assert.Contains("scene: KTG_MainMenu", g.Show());
                Assert.True(GameManager.instance.audio.isPlaying);
            }
        }

        // ---- 7. gameplay ----

        [Fact]
        public void AKnifeKillsAGuyOnceItHasSpawned()
        {
            using (Game g = Gameplay())
            {
                // Still spawning (its 1 s cooldown runs): the knife passes through.
                g.Do("wait 0.5");
                Hit(g, "Normal1");
                Assert.NotNull(g.Find("Normal1"));
                // A baseScore still at 0 shows the knife did nothing.
                Assert.Equal("0", Field(g.Do("inspect GameplayManager"), "baseScore"));
                // The cooldown ends: now it is hit.
                g.Do("move Knife 0 0 -50", "wait 0.6");

                // Moving the knife to z = -50 and waiting 0.6 s brings the time to 1.1 s, past the
                // 1 s cooldown, and takes the knife off the guy before the next hit.
                Hit(g, "Normal1");
                Assert.Contains("Guys/Normal1/Sprite: [NormalDead0]", g.Show());
                // A normal guy is worth 100. He stays with a dead sprite and is gone 3.5 s later.
                Assert.Equal("100", Field(g.Do("inspect GameplayManager"), "baseScore"));
                Assert.Contains("ThrowingKnifeEffect(Clone)", g.Do("show"));
                g.Do("wait 3.5");
                Assert.Null(g.Find("Normal1"));
            }
        }

        [Fact]
        public void ShockwavesAndExplosionsKillAtOnce()
        {
            using (Game g = Gameplay())
            {
                // After 1.5 s both blasts kill at once, leaving no guy behind, and the two kills
                // add up to 350.
                g.Do("wait 1.5");
                Hit(g, "Sad1", "Shockwave");
                Hit(g, "Angry2", "Explosion");
                Assert.Null(g.Find("Sad1"));
                Assert.Null(g.Find("Angry2"));
                Assert.Equal("350", Field(g.Do("inspect GameplayManager"), "baseScore"));
                Assert.Contains("ShockwaveEffect(Clone)/Sprite: [ShockwaveBlood]", g.Show());
            }
        }
        [Fact]
        public void AlertedGuysSteerAsTheirKindSays()
        {
            using (Game g = Gameplay())
            {
                g.Do("wait 1.5");
                // Alerted Normal and Rich guys turn away from This Guy (150 to 180 degrees), the
                // Sad guy turns toward him (0 to 30), and the Rich guy drops a coin.
                g.Do("send Normal1 Alert ThisGuy", "send Sad1 Alert ThisGuy", "send Rich1 Alert ThisGuy", "wait 2");
                Assert.InRange(AngleToThisGuy(g, "Normal1"), 150f, 180f);
                Assert.InRange(AngleToThisGuy(g, "Sad1"), 0f, 30f);
                Assert.InRange(AngleToThisGuy(g, "Rich1"), 150f, 180f);
                Assert.Contains("Coin(Clone)/Sprite: [Coin]", g.Show());

                // Angry: stops and drinks, then charges past his walking speed.
                g.Do("send Angry1 Alert ThisGuy");
                Rigidbody angry = g.Find("Angry1").rigidbody;
                Assert.Contains("Guys/Angry1/Sprite: [AngryDrink", g.Show());
                // Right after the alert the angry guy stands still. 1.5 s later he moves faster
                // than 6.5, above the top speed of 6 noted below.
                Assert.Equal(0f, angry.velocity.magnitude);
                g.Do("wait 1.5");
                Assert.True(angry.velocity.magnitude > 6.5f);

                // Shy: fades (half seen) and a knife only shows a miss.
                g.Do("send Shy1 Alert ThisGuy");
                Assert.Equal(0.5f, g.Find("Shy1/Sprite").GetComponent<UISprite>().color.a);
                Hit(g, "Shy1");
                Assert.NotNull(g.Find("Shy1"));
                Assert.Contains("Miss(Clone)/Sprite: [Miss]", g.Show());
            }
        }

        [Fact]
        public void GuysWalkInsideTheWallsCoolOnesFlockManicOnesTurn()
        {
            using (Game g = Gameplay())
            {
                Transform cool1 = g.Find("Cool1").transform, cool2 = g.Find("Cool2").transform, manic = g.Find("Manic1").transform;
                float apart = Vector3.Angle(cool1.forward, cool2.forward);
                Quaternion manicHeading = manic.rotation;
                float manicTurn = 0f;
                // Over 3 s the cool guys' headings must draw more than 20 degrees closer, and the
                // manic guy's largest turn from his start must exceed 20 degrees.
                for (int i = 0; i < 30; i++)
                {
                    g.Do("wait 0.1");
                    manicTurn = Mathf.Max(manicTurn, Quaternion.Angle(manicHeading, manic.rotation));
                }
                Assert.True(Vector3.Angle(cool1.forward, cool2.forward) < apart - 20f);
                Assert.True(manicTurn > 20f);

                for (int i = 0; i < 30; i++)
                {
                    g.Do("wait 0.5");
                    // For a further 15 s, every other guy is checked each half second to stay
                    // within 30.5 of the middle.
                    foreach (KTG_OtherGuy guy in Object.FindObjectsOfType(typeof(KTG_OtherGuy)))
                    {
                        Assert.InRange(Mathf.Abs(guy.transform.position.x), 0f, 30.5f);
                        Assert.InRange(Mathf.Abs(guy.transform.position.z), 0f, 30.5f);
                    }
                }
            }
        }

        [Fact]
        public void KnifingThatGuySpeedsThisGuyUp()
        {
            using (Game g = Gameplay())
            {
                g.Do("wait 0.2");
                // Setting IsThatGuy directly shows his sphere marker at once.
                g.Find("Sad2").GetComponent<KTG_OtherGuy>().IsThatGuy = true;
                Assert.Contains("Guys/Sad2/ThatGuySphere: [ThatGuySphere]", g.Show());
                // That Guy has spawned at once: the knife kills him.
                Hit(g, "Sad2");
                // Killing That Guy raises maxSpeed to 10.85 and maxRotation to 185, compared as
                // the printed text.
                Assert.Equal("10.85", Field(g.Do("inspect ThisGuy"), "maxSpeed"));
                Assert.Equal("185", Field(g.Do("inspect ThisGuy"), "maxRotation"));
                // Any other guy changes neither.
                Hit(g, "Normal2");
                Assert.Equal("10.85", Field(g.Do("inspect ThisGuy"), "maxSpeed"));
            }
            using (Game g = Gameplay("Sharpened"))
            {
                g.Do("wait 1.5");
                // In Sharpened, with baseScore forced to 950 before the kill, the speed after
                // knifing That Guy still reads 10.85.
                KTG_GameplayManager.instance.baseScore = 950;
                g.Find("Rich2").GetComponent<KTG_OtherGuy>().IsThatGuy = true;
                Hit(g, "Rich2");
                Assert.Equal("10.85", Field(g.Do("inspect ThisGuy"), "maxSpeed"));
            }
        }

        [Fact]
        public void EscapePausesAndThePauseMenuResumesOrExits()
        {
            using (Game g = Gameplay())
            {
                g.Do("key Escape");
                Assert.Contains("GameplayUI/PauseMenu/Paused: \"PAUSED\"", g.Show());
                Vector3 p = g.Find("Normal1").transform.position;
                g.Do("wait 1");
                // While paused, a guy's position stays fixed for a full second and the
                // AudioListener is paused. After Resume he moves again within 0.5 s.
                Assert.Equal(p, g.Find("Normal1").transform.position);
                Assert.True(AudioListener.pause);

                g.Do("click Resume");
                Assert.DoesNotContain("PauseMenu", g.Show());
                g.Do("wait 0.5");
                Assert.NotEqual(p, g.Find("Normal1").transform.position);
                Assert.False(AudioListener.pause);

                // A second Escape closes the pause menu. Exit from it restores timeScale 1 and
                // unpauses audio on the main menu.
                g.Do("key Escape", "key Escape");
                Assert.DoesNotContain("PauseMenu", g.Show());
                g.Do("key Escape", "click Exit");
                Assert.Contains("scene: KTG_MainMenu", g.Show());
                Assert.Equal(1f, Time.timeScale);
                Assert.False(AudioListener.pause);
            }
        }

        [Fact]
        public void PausingAGuyStopsHimAndResumingGivesHisSpeedBack()
        {
            using (Game g = new Game("KTG"))
            {
                // This Guy is present on the main menu, so pausing him is tested there before a
                // round.
                Transform guy = g.Find("ThisGuy").transform;
                float heading = guy.eulerAngles.y;
                g.Do("send ThisGuy Pause true", "hold LeftArrow 1");
                // Precision 1 compares after rounding to one decimal place, so the heading must
                // stay unchanged to that rounding while paused.
                Assert.Equal(0f, Mathf.DeltaAngle(heading, guy.eulerAngles.y), 1);
                g.Do("send ThisGuy Pause false", "hold LeftArrow 1");
                Assert.True(Mathf.DeltaAngle(heading, guy.eulerAngles.y) < -5f);
            }
            using (Game g = Gameplay())
            {
                // At his top speed (6), then paused: he stands still.
                g.Do("wait 1.5", "send Normal1 Pause true");
                Vector3 p = g.Find("Normal1").transform.position;
                g.Do("wait 1");
                Assert.Equal(p, g.Find("Normal1").transform.position);
                g.Do("send Normal1 Pause false");
                // Unpausing gives his speed back at once, above 5, with no wait in between.
                Assert.True(g.Find("Normal1").rigidbody.velocity.magnitude > 5f);
            }
        }

        [Fact]
        public void ClickingThatGuyDashesThisGuyToHim()
        {
            using (Game g = Gameplay())
            {
                Transform guy = g.Find("ThisGuy").transform;
                // The target is read before the click. Heading and speed are checked right after
                // it with no wait: within 5 degrees of the target, and 10 to two decimal places.
                Vector3 target = g.Find("Angry2").transform.position;
                g.Do("send Angry2 ThatGuyClicked true");
                Vector3 to = target - guy.position;
                to.y = 0f;
                Assert.True(Vector3.Angle(guy.forward, to) < 5f);
                Assert.Equal(10f, guy.rigidbody.velocity.magnitude, 2);
            }
        }
    }
}
