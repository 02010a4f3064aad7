/*
 * Gameplay checks that start a round through the menu's Play button and steer the panda with
 * mouse, key and axis commands. They then inspect tags, scores, achievements, PlayerPrefs and
 * console output. Round holds the shared helpers: Play seeds the randomness and waits for the
 * round to begin, Chase aims the pointer at the nearest of a changing set of targets, and Pickup
 * forces a power-up to spawn and then chases it. Many checks depend on Unity objects converting to
 * false once destroyed. Each test owns its Game through using, so the console and prefs file are
 * restored when it ends.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Panda.Achievements;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // A round from the menu's Play button, and a pointer that chases targets in follow mode.
    static class Round
    {
        /// <summary>
        /// Follow and Keys differ only in val_input, 1 or 3. The steering test shows that 1 follows
        /// the mouse and 3 reads the Horizontal and Vertical axes.
        /// </summary>
        public const string Follow = "s\tLanguage\tENG\ni\tfirsthelp\t1\ni\tval_input\t1\n";
        public const string Keys = "s\tLanguage\tENG\ni\tfirsthelp\t1\ni\tval_input\t3\n";

        public static panda Play(Game g)
        {
            // Seed 7 makes the random spawns repeat between runs. The steering test shows the
            // panda is no longer frozen once these 150 frames have passed.
            g.Run("seed 7", "mouse 540 864", "frames 2", "click Play", "frames 150");
            return Game.Find<panda>("panda");
        }

        // Points the mouse at the nearest target (or `ahead` units before it) every 3 frames until done() holds.
        public static bool Chase(Game g, Func<GameObject[]> targets, Func<bool> done, float ahead = 0, int frames = 3000)
        {
            var p = GameObject.Find("panda").transform;
            // The loop advances 3 frames per step, so the default 3000 frames allow up to 1000
            // aims. It stops early once done() holds, and the final done() tells the caller
            // whether the chase succeeded.
            for (int f = 0; f < frames && !done(); f += 3)
            {
                // Where(o => o) drops destroyed objects through Unity's bool conversion. The ahead
                // value shifts each aim point along the target's up axis, for example 3 units in
                // front of a rocket.
                var points = targets().Where(o => o).Select(o => o.transform.position + o.transform.up * ahead);
                if (points.Any())
                {
                    // Squared distances are enough to pick the nearest target. The chosen world
                    // point is converted to screen pixels and truncated to ints for the mouse
                    // command.
                    var s = Camera.main.WorldToScreenPoint(points.OrderBy(t => (t - p.position).sqrMagnitude).First());
                    g.Run("mouse " + (int)s.x + " " + (int)s.y);
                }
                // With no live target the pointer stays where it was, but the frames still run.
                g.Run("frames 3");
            }
            return done();
        }

        public static Achievement Achievement(int i) => Panda.Achievements.AchievementsController.Achievements[i];

        public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

        /// <summary>
        /// Rockets are gathered under both the frozen and enemy tags and picked out by their name
        /// prefix.
        /// </summary>
        public static GameObject[] Rockets() => Tagged("frozen").Concat(Tagged("enemy")).Where(o => o.name.StartsWith("rocket")).ToArray();

        /// <summary>
        /// Reach is the box |x| &lt; 5 and |y| &lt; 8 around the world origin.
        /// </summary>
        public static GameObject[] RocketsInReach() => Rockets().Where(o => Mathf.Abs(o.transform.position.x) < 5 && Mathf.Abs(o.transform.position.y) < 8).ToArray();

        // Spawns the pickup (by play it comes after 25 s or 75 stars) and steers onto it.
        public static void Pickup(Game g, Action spawn, string tag, Func<bool> taken)
        {
            // Up to five spawn calls are made, one frame apart, until an object with the tag
            // exists. The chase then fails the assertion if taken() never holds within 3000
            // frames.
            for (int i = 0; i < 5 && Tagged(tag).Length == 0; i++) { spawn(); g.Run("frames 1"); }
            Assert.True(Chase(g, () => Tagged(tag), taken));
        }

        /// <summary>
        /// Text reads world-space TextMesh labels, while Ui reads canvas Text components.
        /// </summary>
        public static string Text(string name) => GameObject.Find(name).GetComponent<TextMesh>().text;

        public static string Ui(string path) => GameObject.Find(path).GetComponent<Text>().text;
    }

    public class PlayJobsTests
    {
        /// <summary>
        /// With method 1 a bare mouse move steers the panda. Method 2 ignores a bare move and
        /// steers only on a press and drag. Method 3 steers with the axes. Each input string is
        /// split on semicolons into separate commands.
        /// </summary>
        [Theory]
        [InlineData(1, "mouse 1000 1700", true)]
        [InlineData(2, "mouse 1000 1700", false)]
        [InlineData(2, "mouse 540 230;down;frames 1;mouse 700 390", true)]
        [InlineData(3, "axis Horizontal 1;axis Vertical 1", true)]
        public void Steering_FollowsTheInputMethod(int method, string input, bool moves)
        {
            using var g = new Game(Round.Follow.Replace("val_input\t1", "val_input\t" + method));
            // After 40 frames the panda is still tagged frozen and sits below y -1.5. After 150
            // frames in all it is tagged panda and can move.
            g.Run("seed 7", "mouse 540 864", "frames 2", "click Play", "frames 40");
            var p = Game.Find<panda>("panda");
            Assert.Equal("frozen", p.tag);
            Assert.True(p.transform.position.y < -1.5f);
            g.Run("frames 110");
            Assert.Equal("panda", p.tag);
            Vector3 start = p.transform.position;
            g.Run(input.Split(';'));
            g.Run("frames 60");
            Vector3 moved = p.transform.position - start;
            // Moving means more than 0.3 on both x and y. Staying put means under 0.05 in total,
            // which rules out drift as well.
            Assert.Equal(moves, moved.x > 0.3f && moved.y > 0.3f);
            if (!moves) Assert.True(moved.magnitude < 0.05f);
        }

        [Fact]
        public void Collecting_StarsScoreCombosAndTotal()
        {
            using var g = new Game(Round.Follow);
            var p = Round.Play(g);
            // No stars exist 120 frames after the start, and some have appeared 80 frames later.
            g.Run("frames 120");
            Assert.Empty(Round.Tagged("star"));
            g.Run("frames 80");
            Assert.NotEmpty(Round.Tagged("star"));

            Assert.True(Round.Chase(g, () => Round.Tagged("star"), () => p.CollectedStars >= 4));
            // Collected stars are split between achievements 4 and 5, and the two counts must add
            // up to CollectedStars.
            int silver = Round.Achievement(4).ActionData, gold = Round.Achievement(5).ActionData;
            Assert.Equal(p.CollectedStars, silver + gold);
            // Each star is worth 100 points, padded to six digits, so 4 stars show 000400. The
            // achievement-5 count is padded to four digits, so 3 shows 0003.
            Assert.Equal((p.CollectedStars * 100).ToString("D6"), Round.Text("Score"));
            Assert.StartsWith("stars " + p.CollectedStars + " ", Round.Ui("StarsSmall"));
            Assert.Equal(gold.ToString("D4"), Round.Text("StarsCount"));

            var combo = GameObject.Find("combo").transform;
            // The test waits up to 300 single frames for the combo label to grow past scale 1.1.
            // The label reads a plus sign and a whole number of hundreds, such as "+ 300", and
            // returns to scale 1 after 30 frames.
            for (int i = 0; i < 300 && combo.localScale.x < 1.1f; i++) g.Run("frames 1");
            Assert.True(combo.localScale.x > 1.1f);
            Assert.Matches(@"^\+ [1-9]\d*00$", Round.Text("combo"));
            g.Run("frames 30");
            Assert.Equal(1f, combo.localScale.x);
        }

        [Fact]
        public void Hazards_RocketWavesAfter1000PointsSquadsAndMeteorites()
        {
            using var g = new Game(Round.Follow);
            var p = Round.Play(g);
            // Below 1000 points no rockets exist. The score is pushed into the 800 to 999 range,
            // then more stars are chased for at most 600 frames until the first wave appears, by
            // which time points have reached 1000.
            Assert.True(Round.Chase(g, () => Round.Tagged("star"), () => p.points >= 800));
            Assert.True(p.points < 1000);
            Assert.Empty(Round.Rockets());
            Assert.True(Round.Chase(g, () => Round.Tagged("star"), () => Round.Rockets().Length > 0, 0, 600));
            Assert.True(p.points >= 1000);

            int wave = Round.Rockets().Length;
            g.Run("hold LeftShift", "key I", "frames 1", "release LeftShift");
            Assert.Equal(wave + 4, Round.Rockets().Length);
            g.Run("frames 2");
            Assert.Contains(Round.Tagged("shootCounter"), c => c.name == "shootTimeLabel(Clone)" && Round.Text(c.name) != "");

            // Meteorites come every 100 stars by play.
            p.SendMessage("SpawnMeteorite");
            // The first meteorite is number 1, tagged enemy, with speed (2 + 1) * 0.5 = 1.5, and
            // its label reads 3.
            g.Run("frames 2");
            var meteorite = GameObject.Find("meteorite");
            Assert.Equal("enemy", meteorite.tag);
            Assert.Equal(1, meteorite.GetComponent<meteorite>().meteoriteNumber);
            Assert.Equal((2f + 1) * 0.5f, meteorite.GetComponent<meteorite>().speed);
            Assert.Equal("3", GameObject.Find("meteoriteLabel(Clone)").GetComponent<TextMesh>().text);
        }

        [Fact]
        public void Satellite_CountdownBeamAndNearMiss()
        {
            using var g = new Game(Round.Keys);
            var p = Round.Play(g);
            // Achievement 1 is read before the satellite arrives, so a single increment can be
            // checked later.
            int misses = Round.Achievement(1).ActionData;
            p.SpawnSatelite(); // by play every 60 stars
            g.Run("frames 2");
            var counters = Round.Tagged("shootCounter");
            // Two countdown labels tick from 2 to 1 over 60 frames and are gone after 60 more. At
            // that point the satellite exists but no beam does.
            Assert.Equal(2, counters.Length);
            Assert.All(counters, c => Assert.Equal("2", c.GetComponent<TextMesh>().text));
            g.Run("frames 60");
            Assert.All(counters, c => Assert.Equal("1", c.GetComponent<TextMesh>().text));
            g.Run("frames 60");
            Assert.All(counters, c => Assert.False(c));
            var satellite = GameObject.Find("satelite(Clone)");
            Assert.NotNull(satellite);
            Assert.Null(GameObject.Find("laser(Clone)"));

            // The beam appears 62 frames later and points back to this satellite. With no key
            // input the test expects the panda to survive, and the near-miss count to rise by one.
            g.Run("frames 62");
            var beam = GameObject.Find("laser(Clone)");
            Assert.Same(satellite, beam.GetComponent<laser>().satelite);
            g.Run("frames 40");
            Assert.Equal(misses + 1, Round.Achievement(1).ActionData);
            Assert.Equal("panda", p.tag);
            // After 320 more frames both the satellite and the beam have been destroyed.
            g.Run("frames 320");
            Assert.False(satellite);
            Assert.False(beam);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LaserBurn_ShieldAbsorbsItOrThePandaDies(bool shielded)
        {
            using var g = new Game(Round.Follow);
            var p = Round.Play(g);
            if (shielded) Round.Pickup(g, p.SpawnShield, "shield", () => p.shielded);
            p.SpawnSatelite(); // by play every 60 stars
            // 185 frames cover the countdown and the beam's appearance. The chase then steers
            // straight into the beam until it is gone.
            g.Run("frames 185");
            var satellite = GameObject.Find("satelite(Clone)");
            var beam = GameObject.Find("laser(Clone)");
            Assert.True(Round.Chase(g, () => new[] { beam }, () => !beam, 0, 200));
            // In both rows the burn is logged, the satellite is removed and any shield is used up.
            // Only a shielded panda stays active.
            Assert.Contains("burn by a laser!", g.Output);
            Assert.False(satellite);
            Assert.False(p.shielded);
            Assert.Equal(shielded, p.gameObject.activeSelf);
            g.Run("frames 60");
            var music = GameObject.Find("Soundtrack");
            // Sixty frames later the soundtrack marks the death and drops to volume 0.3, or stays
            // at 1 with the shield.
            Assert.Equal(!shielded, music.GetComponent<MusicHandler>().pandaDead);
            Assert.Equal(shielded ? 1f : 0.3f, music.GetComponent<AudioSource>().volume, 3);
        }

        [Fact]
        public void PowerUps_ShieldAbsorbsAHitAndSlowmoGivesBulletTime()
        {
            using var g = new Game(Round.Follow);
            var p = Round.Play(g);
            var time = Game.Find<slowmo>("slowmo");
            g.Run("key B", "frames 10");
            // Pressing B before any slowmo pickup leaves the time multiplier at 1.
            Assert.Equal(1f, time.timeMultiplier);

            var sounds = Game.Find<AudioSource>("SoundManager");
            Assert.False(sounds.isPlaying);
            Round.Pickup(g, p.SpawnSlowmo, "slowmo", () => p.slowmoAvailable);
            // Taking the pickup plays a sound and shows the B hint. Pressing B then starts bullet
            // time with a multiplier under 0.4 and removes the hint. The 480 frames pass before
            // the shield part begins.
            Assert.True(sounds.isPlaying);
            Assert.Equal("B", Round.Text("SlowmoCheck"));
            Assert.Equal("Press B to enable bullet time!", Round.Text("SlowmoGuide"));
            g.Run("key B", "frames 20");
            Assert.True(p.slowmoActive);
            Assert.True(time.timeMultiplier < 0.4f);
            Assert.Null(GameObject.Find("SlowmoCheck"));
            g.Run("frames 480");

            // Achievement 6 counts shields taken, so one pickup raises it by one.
            int shields = Round.Achievement(6).ActionData;
            Round.Pickup(g, p.SpawnShield, "shield", () => p.shielded);
            Assert.Equal(shields + 1, Round.Achievement(6).ActionData);

            Assert.True(Round.Chase(g, () => Round.Tagged("star"), () => p.points >= 1000));
            // Reaching 1000 points brings rockets. Aiming 3 units ahead of the nearest rocket
            // leads to a hit that costs the shield, but the panda keeps its tag.
            Assert.True(Round.Chase(g, Round.RocketsInReach, () => !p.shielded, 3));
            g.Run("frames 30");
            Assert.Equal("SHIELD LOST", Round.Text("alert"));
            Assert.Equal("panda", p.tag);
        }

        [Fact]
        public void Pause_EscapeAndFocusStopTime_RetryAndMenu()
        {
            using var g = new Game(Round.Keys);
            var p = Round.Play(g);
            // The axis stays held while paused, showing that the pause, not a lack of input, stops
            // movement. With timeScale 0, x is unchanged after 30 frames.
            g.Run("axis Horizontal 1", "key Escape", "frames 1");
            Assert.Equal("PAUSE", Round.Text("Status"));
            Assert.Equal(0f, Time.timeScale);
            float x = p.transform.position.x;
            g.Run("frames 30");
            Assert.Equal(x, p.transform.position.x);

            // A second Escape resumes the game, and the held axis moves the panda right by more
            // than 0.1.
            g.Run("key Escape", "frames 30");
            Assert.Equal("", Round.Text("Status"));
            Assert.True(p.transform.position.x > x + 0.1f);

            // Losing window focus pauses the game as well.
            g.Run("axis Horizontal 0", "focus false", "frames 1", "focus false", "frames 1");
            Assert.Equal("PAUSE", Round.Text("Status"));
            // Retry builds a new panda and restores timeScale 1 with audio unpaused. Exiting from
            // a paused game does the same.
            g.Run("click Retry", "frames 3");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(AudioListener.pause);
            Assert.NotSame(p, Game.Find<panda>("panda"));
            Assert.Equal("", Round.Text("Status"));

            g.Run("key Escape", "frames 1", "click Exit", "frames 3");
            Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(AudioListener.pause);
        }

        [Fact]
        public void Death_ScoreNameEntryAndLeaderboard()
        {
            // Arena 3 is selected and a level-2 hiscore of 50000 is saved.
            using var g = new Game(Round.Follow + "i\tselectedArena\t3\ni\thi_lvl_2\t50000\n");
            var p = Round.Play(g);
            Assert.True(Round.Chase(g, () => Round.Tagged("star"), () => p.points > 1000));
            // Rockets only come above 1000 points, so stars are chased first. The rockets are then
            // chased until the panda is inactive.
            Assert.True(Round.Chase(g, Round.RocketsInReach, () => !p.gameObject.activeSelf, 3));
            int points = p.points;
            g.Run("frames 3");
            Assert.Contains("SpriteBlaster: blasting", g.Output);
            Assert.Contains("UPLOAD STEAM SCORE LEADERBOARDS 3", g.Output);
            // Three frames after death the game-over label does not yet show the final points, but
            // after 120 frames it does. The points are stored as hi_lvl_3, matching the selected
            // arena.
            Assert.NotEqual(points.ToString(), Round.Text("GameOverScore"));
            g.Run("frames 120");
            Assert.Equal(points.ToString(), Round.Text("GameOverScore"));
            Assert.Equal(points, PlayerPrefs.GetInt("hi_lvl_3"));
            Assert.Equal(1, PlayerPrefs.GetInt("stat_deaths"));
            Assert.True(PlayerPrefs.GetFloat("stat_distance") > 0);

            var window = Game.Find<HiscoreWindow>("HiscoreWindow");
            Assert.True(window.show);
            // "Bad Name" is refused and the window stays open. "Ace7" is accepted and closes it.
            g.Run("type PlayerNameInputField Bad Name", "click SendName", "type PlayerNameInputField Ace7", "click SendName");
            Assert.False(window.show);
            // Single requires exactly one of the ten name slots to hold "Ace7", and the val_ slot
            // of that same rank must hold the points.
            int rank = Enumerable.Range(1, 10).Single(i => PlayerPrefs.GetString("hi_" + i) == "Ace7");
            Assert.Equal(points, PlayerPrefs.GetInt("val_" + rank));
            Assert.DoesNotContain(Enumerable.Range(1, 10), i => PlayerPrefs.GetString("hi_" + i) == "Bad Name");

            // The uploaded score then heads the menu leaderboard under the Steam persona name.
            g.Run("click Exit", "frames 60", "click Leaderboards", "frames 5");
            Assert.Equal(Steamworks.SteamFriends.GetPersonaName(), Round.Ui("LeaderboardsPopup/Entry1/Name"));
            Assert.Equal(points.ToString(), Round.Ui("LeaderboardsPopup/Entry1/Score"));
        }

        [Fact]
        public void Achievement_StepUnlockWindowSteamAndSaved()
        {
            // A first run: Steam not started yet; the kept handler starts it. Steam holds the third satellite step.
            Steamworks.SteamAPI.Init();
            // Steam now holds Satellite_Hacking_3. Marking the manager uninitialised and shutting
            // Steam down makes the game's start bring Steam up again and fetch the stats.
            Steamworks.SteamUserStats.SetAchievement("Satellite_Hacking_3");
            Panda.Steam.SteamManager.Initialized = false;
            Steamworks.SteamAPI.Shutdown();
            using var g = new Game(Round.Follow + "i\tAH_Kevlar Suit_ACTIONDATA\t4\n");
            Assert.Contains("Received stats and achievements from Steam", g.Run("frames 2"));
            // The fetched data sets AH_STEP_1 to 2.
            Assert.Equal(2, PlayerPrefs.GetInt("AH_STEP_1"));
            var p = Round.Play(g);
            // Kevlar Suit action data starts at 4. One shield raises it to 5 and reaches step 1,
            // which opens the unlock window at [1/4], 100 % and sets Kevlar_Suit_1 on Steam.
            Round.Pickup(g, p.SpawnShield, "shield", () => p.shielded);
            Assert.Equal("Kevlar Suit [1/4]", Round.Ui("AchievementUnlocked/Name"));
            Assert.Equal("100 %", Round.Ui("AchievementUnlocked/Percent"));
            Assert.Contains("Steam: achievement Kevlar_Suit_1 set", g.Output);
            Assert.Equal(1, PlayerPrefs.GetInt("AH_Kevlar Suit_STEP"));
            Assert.Equal(5, PlayerPrefs.GetInt("AH_Kevlar Suit_ACTIONDATA"));
        }

        [Fact]
        public void Share_MouseDownOnTheButtonHandsAScreenshotToVSSHARE()
        {
            using var g = new Game(Round.Keys);
            var p = Round.Play(g);
            p.BurnByALaser(p.gameObject); // a beam's burn, as laser calls it
            // Sixty frames after the burn the share button is in place.
            g.Run("frames 60");
            var s = Camera.main.WorldToScreenPoint(GameObject.Find("ShareButton").transform.position);
            // A press away from the button prints no VSSHARE line.
            Assert.DoesNotContain("VSSHARE", g.Run("mouse 100 100", "down", "frames 1", "up", "frames 1"));
            g.Run("mouse " + (int)s.x + " " + (int)s.y);
            // Each of two presses on the button prints exactly one share line, so a repeat press
            // still works and nothing is doubled.
            for (int press = 0; press < 2; press++)
                Assert.Single(Regex.Matches(g.Run("down", "frames 1", "up", "frames 1"), "VSSHARE: opening the share button"));
        }
    }
}
