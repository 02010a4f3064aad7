/*
 * Plays scripted rounds through the `Game` harness and checks what is saved when a round ends.
 * `Die` starts a round, forces a chosen score and burns the panda, so the end-of-round logic runs
 * at once. The tests then read `PlayerPrefs` and UI to check the hiscore table and its name entry,
 * level bests and unlocks, achievement steps with and without Steam, borders, combos, rocket
 * squads, fade-in and lifetime stats. The tests that set STEAM_OFF clear it in a finally block so
 * it does not affect later tests.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RulesPlayTests
    {
        // A round that ends with the given score: a beam's burn, as laser calls it (such scores take minutes of play).
        static panda Die(Game g, int points, params string[] before)
        {
            var p = Round.Play(g);
            g.Run(before);
            // The score is set directly just before the burn, so the death handling records
            // exactly this value.
            p.points = points;
            p.BurnByALaser(p.gameObject);
            g.Run("frames 2");
            return p;
        }

        /// <summary>
        /// Produces ten "name:score" pairs for slots hi_1..hi_10, so the whole ranking can be
        /// compared as one string.
        /// </summary>
        static string Table() =>
            string.Join(",", Enumerable.Range(1, 10).Select(i => PlayerPrefs.GetString("hi_" + i) + ":" + PlayerPrefs.GetInt("val_" + i)));

        [Theory]
        [InlineData("", 20000, "Panda:53000,Space Koala:49000,Crazy Kangaroo:24000,Ace7:20000,Crazy Hamster:16000,Leo Lion:12000,Lajka Dog:11000,Tamandua Ti:8500,Pikachup:6000,Monkey Chumps:5000")]
        [InlineData("i\tvar_firstrun\t1\ni\tval_1\t777\ns\thi_1\tMe\n", 500, "Me:777,Ace7:500,:0,:0,:0,:0,:0,:0,:0,:0")]
        public void HiscoreTable_SeededOnFirstRunSortedAndTenKept(string prefs, int points, string table)
        {
            using var g = new Game(Round.Keys + prefs);
            Die(g, points);
            g.Run("type PlayerNameInputField Ace7", "click SendName");
            Assert.Equal(table, Table());
        }

        [Theory]
        [InlineData("", 1000, false)]
        [InlineData("", 1010, true)]
        [InlineData("i\tval_playerscore\t20000\n", 15000, false)]
        [InlineData("i\tval_playerscore\t20000\n", 20010, true)]
        public void HiscoreAvailable_BeatsTheTenthOrThePlayersLastScore(string prefs, int points, bool window)
        {
            using var g = new Game(Round.Keys + prefs);
            Die(g, points);
            Assert.Equal(window, Game.Find<HiscoreWindow>("HiscoreWindow").show);
        }

        [Theory]
        [InlineData("Abc", null)]
        [InlineData("Bad Name", null)]
        [InlineData("Abcdefghijklmnopqrstuvwxyz", "Abcdefghijklmnopqrst")]
        public void HiscoreWindow_TakesMoreThanThreeLettersOrDigits(string name, string saved)
        {
            using var g = new Game(Round.Keys);
            Die(g, 20000);
            g.Run("type PlayerNameInputField " + name, "click SendName");
            // A 20000 score takes slot 4 in the seeded table, so a refused name leaves "Crazy
            // Hamster" there.
            Assert.Equal(saved ?? "Crazy Hamster", PlayerPrefs.GetString("hi_4"));
            Assert.Equal(saved == null, Game.Find<HiscoreWindow>("HiscoreWindow").show);
        }

        [Theory]
        [InlineData(0, 40010, 40010, true)]
        [InlineData(0, 40000, 40000, false)]
        [InlineData(45000, 40010, 45000, false)]
        public void LevelBest_KeptAndUnlockWindowAboveTheThreshold(int best, int points, int saved, bool unlock)
        {
            using var g = new Game(Round.Keys + "i\thi_lvl_0\t" + best + "\n");
            Die(g, points);
            Assert.Equal(saved, PlayerPrefs.GetInt("hi_lvl_0"));
            Assert.Equal(unlock, Game.Find<SlidableWindow>("LevelUnlockedWindow").isVisible);
            Assert.Equal(unlock ? 1 : 0, PlayerPrefs.GetInt("UNLOCK"));
        }

        [Theory]
        [InlineData(0, 2, 0, false)]
        [InlineData(0, 7, 1, false)]
        [InlineData(3, 74, 4, false)]
        [InlineData(4, 80, 4, false)]
        [InlineData(0, 4, 1, true)]
        public void AchievementStep_WhenReachedOrPassed_LastOnceThenDone_NoSteamWhenOff(int step, int data, int stepAfter, bool steamOff)
        {
            Environment.SetEnvironmentVariable("STEAM_OFF", steamOff ? "1" : null);
            try
            {
                using var g = new Game(Round.Follow + "i\tAH_Kevlar Suit_STEP\t" + step + "\ni\tAH_Kevlar Suit_ACTIONDATA\t" + data + "\n");
                var p = Round.Play(g);
                Round.Pickup(g, p.SpawnShield, "shield", () => p.shielded);
                g.Run("frames 120");
                Assert.Equal(stepAfter, PlayerPrefs.GetInt("AH_Kevlar Suit_STEP"));
                Assert.Equal(data + 1, PlayerPrefs.GetInt("AH_Kevlar Suit_ACTIONDATA"));
                // The popup is empty when no step was reached; otherwise it shows the new step out
                // of 4.
                Assert.Equal(stepAfter == step ? "" : "Kevlar Suit [" + stepAfter + "/4]", Round.Ui("AchievementUnlocked/Name"));
                // Steam output is expected only for a step reached while Steam is on.
                Assert.Equal(stepAfter != step && !steamOff, g.Output.Contains("Steam: achievement Kevlar_Suit_"));
                Assert.DoesNotContain("Exception", g.Output);
            }
            finally { Environment.SetEnvironmentVariable("STEAM_OFF", null); }
        }

        [Fact]
        public void DistanceAchievement_LifetimeTotalPassesSeveralStepsAtOnce()
        {
            // Starting at 4999, the distance flown in this round must carry the lifetime total
            // past two steps at once.
            using var g = new Game(Round.Follow + "f\tstat_distance\t4999\n");
            Die(g, 0, "mouse 100 100", "frames 120");
            Assert.Equal(2, PlayerPrefs.GetInt("AH_Forrest Gump_STEP"));
            Assert.Equal((int)PlayerPrefs.GetFloat("stat_distance"), PlayerPrefs.GetInt("AH_Forrest Gump_ACTIONDATA"));
            Assert.Contains("Steam: achievement Fly_Forrest_1 set", g.Output);
            Assert.Contains("Steam: achievement Fly_Forrest_2 set", g.Output);
            g.Run("frames 60", "click Exit", "frames 60", "click Hiscore", "frames 3");
            // Stored step 2 appears as [3/5] in the hiscore menu's achievement list.
            Assert.Equal("Forrest Gump [3/5]", Round.Ui("Achievement4/Name"));
        }

        [Theory]
        [InlineData(1, "mouse 0 0", "mouse 540 960")]
        [InlineData(3, "axis Horizontal -1;axis Vertical -1", "axis Horizontal 1;axis Vertical 1")]
        public void Borders_PandaPinnedInACornerLeavesWhenPulledAway(int method, string push, string pull)
        {
            // Method 1 steers with the mouse and method 3 with the axes, chosen by swapping the
            // val_input value in the Follow seed.
            using var g = new Game(Round.Follow.Replace("val_input\t1", "val_input\t" + method));
            var p = Round.Play(g);
            g.Run(push.Split(';'));
            g.Run("frames 600");
            Vector3 corner = p.transform.position;
            g.Run(pull.Split(';'));
            g.Run("frames 60");
            // After 600 frames pinned in a corner, the panda must move more than 0.3 units in both
            // x and y.
            Assert.True(p.transform.position.x > corner.x + 0.3f && p.transform.position.y > corner.y + 0.3f);
        }

        [Fact]
        public void TimedMultiplier_ComboX2AfterFiveRaisesAbove1000Points()
        {
            using var g = new Game(Round.Keys);
            var p = Round.Play(g);
            p.points = 1000;
            // The loop stops at COMBO X2 or after 1800 frames; the assert then reports a timeout.
            for (int i = 0; i < 1800 && Round.Text("alert") != "COMBO X2"; i++) g.Run("frames 1");
            Assert.Equal("COMBO X2", Round.Text("alert"));
        }

        [Theory]
        [InlineData(0, RocketSquad.AvailableMaps.Classic, true)]
        [InlineData(0, RocketSquad.AvailableMaps.DeathStar | RocketSquad.AvailableMaps.Interstellar, false)]
        [InlineData(1, RocketSquad.AvailableMaps.Classic, false)]
        public void RandomSquad_FiresAt80StarsOnlyOnItsArenas(int arena, RocketSquad.AvailableMaps maps, bool fires)
        {
            using var g = new Game(Round.Keys + "i\tselectedArena\t" + arena + "\n");
            var p = Round.Play(g);
            var squad = Game.Find<RocketSquad>("RocketSquad");
            // Only squads whose arena flags equal the case's flags are kept, and collectedStars is
            // set to 80 through reflection because the field is private.
            squad.squads = squad.squads.Where(s => s.maps == maps).ToArray();
            typeof(panda).GetField("collectedStars", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(p, 80);
            g.Run("frames 60");
            // Only the Classic squad on arena 0 should launch rockets.
            Assert.Equal(fires, Round.Rockets().Length > 0);
        }

        [Fact]
        public void PreviousMap_RoundFromTheMenuFadesInAfterADeath_RetryDoesNot()
        {
            using var g = new Game(Round.Keys + "s\tpreviousmap\tpanda\n");
            var p = Round.Play(g);
            // A round started from the menu with previousmap seeded fades in the stars count; a
            // retry after death does not.
            Assert.True(Game.Find<FadeIn>("StarsCount").isEnabled);
            p.BurnByALaser(p.gameObject);
            g.Run("frames 60", "click Retry", "frames 3");
            Assert.False(Game.Find<FadeIn>("StarsCount").isEnabled);
        }

        [Theory]
        [InlineData(99999, "1000", 2, 99999)]
        [InlineData(100, "0.5", 0, 500)]
        public void LifetimeStats_BestKeptAndTotalsAdded(int best, string playTime, int deaths, int bestAfter)
        {
            using var g = new Game(Round.Keys + "i\tstat_personalbest\t" + best + "\nf\tstat_playtime\t" + playTime
                + "\ni\tstat_deaths\t" + deaths + "\nf\tstat_distance\t10\n");
            var p = Die(g, 500, "axis Horizontal 1", "frames 30");
            // 99999 beats the round's 500 and is kept; 100 is replaced by 500.
            Assert.Equal(bestAfter, PlayerPrefs.GetInt("stat_personalbest"));
            // The saved play time must equal the larger of the seeded value and the round's
            // playTime.
            Assert.Equal(Math.Max(float.Parse(playTime, CultureInfo.InvariantCulture), p.playTime), PlayerPrefs.GetFloat("stat_playtime"));
            Assert.Equal(deaths + 1, PlayerPrefs.GetInt("stat_deaths"));
            Assert.True(PlayerPrefs.GetFloat("stat_distance") > 10);
        }
    }
}
