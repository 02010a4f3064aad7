/*
 * Drives the game's menu layer through a scripted `Game` harness and checks the visible text and
 * saved prefs that result. Each test builds a `Game` from a prefs seed of tab-separated type, key
 * and value lines, runs input steps such as `frames`, `click`, `key` and `type`, then reads UI
 * labels or `PlayerPrefs`. The tests cover localization, the debug console (argument checks,
 * history and tab completion), settings reset and discard, and arena and panda locks. The test
 * that turns Steam off starts the client again afterwards so later tests still have it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Tests.MenuJobsTests;

namespace Tests
{
    public class RulesMenuTests
    {
        [Fact]
        public void Localization_LinesSplitOnHash_BlankLinesSkipped_MissingKeyShowsMark()
        {
            // The TST language file is written beside the test binaries and deleted in the finally
            // block, so it never outlives this test.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localizations", "TST.txt");
            // A leading empty line, CRLF endings and a blank line should all be skipped; each line
            // splits on '#' into key and text, and the third field "dropped" is ignored.
            File.WriteAllText(file, "\nMAINMENU_EARN_CHARACTER#Need * stars#dropped\r\n\r\nNO_STEAM#Off\n");
            try
            {
                using var g = new Game("s\tLanguage\tTST\ni\ttotalstars\t100\n");
                g.Run("frames 3", "click NextPanda");
                // Play/Label has no line in TST, so it shows the missing-key mark, while "Need *
                // stars" with 100 total stars is expected to read "Need 400 stars".
                Assert.Equal("{!}", T("Play/Label"));
                Assert.Equal("Need 400 stars", T("EarnMore"));
                g.Run("click Language");
                // An unknown code such as XX leaves the Language pref on TST and the text
                // unchanged.
                Game.Find<Panda.GUI.SelectLanguagePopup>("SelectLanguagePopup").SelectLanguage("XX");
                Assert.Equal("TST", PlayerPrefs.GetString("Language"));
                Assert.Equal("Need 400 stars", T("EarnMore"));
                g.Run("click Language", "click ENG");
                Assert.Equal("PLAY", T("Play/Label"));
            }
            finally { File.Delete(file); }
        }

        [Theory]
        [InlineData("SetScore 1", "SetScore")]
        [InlineData("SetScore a 5", "SetScore")]
        [InlineData("SetStars 1 2", "SetStars")]
        [InlineData("UnlockMaps now", "UnlockMaps")]
        [InlineData("CleanPlayerPrefs all", "CleanPlayerPrefs")]
        [InlineData("Test1", "Test1")]
        [InlineData("Test2 x", "Test2")]
        [InlineData("Test3 x", "Test3")]
        [InlineData("help a b", "help")]
        public void Console_BadArguments_AnsweredWithHelpAndNothingRuns(string command, string name)
        {
            // Seeding totalstars at 5 lets the test tell whether a command such as SetStars
            // actually ran.
            using var g = new Game(Eng + "i\ttotalstars\t5\n");
            g.Run("frames 3", "key BackQuote", "frames 1");
            string shown = Say(g, command);
            // Every case has too few, too many or wrongly typed arguments; the reply names the
            // command, and the untouched totalstars and absent hi_lvl_1 show nothing ran.
            Assert.StartsWith("\nInvalid arguments for command: [" + name + "]\n  ", shown);
            Assert.Equal(5, PlayerPrefs.GetInt("totalstars"));
            Assert.False(PlayerPrefs.HasKey("hi_lvl_1"));
        }

        [Fact]
        public void Console_UnknownCommand_PointsToHelp()
        {
            using var g = new Game(Eng);
            g.Run("frames 3", "key BackQuote", "frames 1");
            // Surrounding spaces are trimmed and only the first word is named.
            Assert.Equal("\nUnrecognized command: [foo]\nType <color=#FFFFFF>HELP</color> to see a list of registered commands", Say(g, "  foo  bar "));
        }

        [Fact]
        public void Console_History_NewestFirst_RecalledCommandMovesToFront_TypedTextKept()
        {
            using var g = new Game(Eng);
            g.Run("frames 3", "key BackQuote", "frames 1");
            foreach (string c in new[] { "Test3", "Test2 1", "Test1 a" })
                g.Run("type Input " + c, "key Return", "frames 1");
            string Key(string k) { g.Run("key " + k, "frames 1"); return Game.Find<UnityEngine.UI.InputField>("Input").text; }
            // Three commands were entered, so the first UpArrow gives the newest, "Test1 a".
            Assert.Equal(("Test1 a", "Test2 1"), (Key("UpArrow"), Key("UpArrow")));
            // Submitting the recalled "Test2 1" moves it to the front of the history; "Te" is then
            // left typed in the field.
            g.Run("key Return", "frames 1", "type Input Te");
            // UpArrow stops at the oldest entry, Test3, and repeats it.
            Assert.Equal(("Test2 1", "Test1 a", "Test3", "Test3"), (Key("UpArrow"), Key("UpArrow"), Key("UpArrow"), Key("UpArrow")));
            // DownArrow past the newest entry brings back the typed "Te" and stays there.
            Assert.Equal(("Test1 a", "Test2 1", "Te", "Te"), (Key("DownArrow"), Key("DownArrow"), Key("DownArrow"), Key("DownArrow")));
        }

        [Theory]
        [InlineData("unl", "UnlockMaps")]
        [InlineData("te", "te")]
        public void Console_Tab_CompletesOnlyASingleMatch(string typed, string completed)
        {
            using var g = new Game(Eng);
            // "unl" matches only UnlockMaps, so it completes; "te" matches Test1, Test2 and Test3,
            // so the field is left as typed.
            g.Run("frames 3", "key BackQuote", "frames 1", "type Input " + typed, "key Tab", "frames 1");
            Assert.Equal(completed, Game.Find<UnityEngine.UI.InputField>("Input").text);
        }

        [Fact]
        public void SettingsReset_DeletesScoresStarsAndSettings_KeepsTheRest()
        {
            using var g = new Game(Eng + "i\thi_lvl_0\t42000\ni\thi_lvl_100\t5\ns\thi_10\tBob\ni\tval_10\t5\nf\tval_msx\t10\n"
                + "i\ttotalstars\t99\ni\tselectedArena\t1\ni\tstat_personalbest\t7\ni\tvar_firstrun\t1\n");
            g.Run("frames 3", "click SettingsButton", "frames 3", "click ResetData");
            string saved = File.ReadAllText(g.Prefs);
            // panda_speed was never seeded, but it must also be absent after the reset.
            foreach (string key in new[] { "hi_lvl_0", "hi_lvl_100", "hi_10", "val_10", "val_msx", "totalstars", "var_firstrun", "panda_speed" })
                Assert.DoesNotContain("\t" + key + "\t", saved);
            Assert.Contains("i\tstat_personalbest\t7\n", saved);
            g.Run("frames 40");
            // With hi_lvl_0 removed, the lock text asks for 40000 points on the previous arena.
            Assert.Equal("EARN \n40000 pts \n on prev", T("ArenaLockText"));
            g.Run("click SettingsButton", "frames 3");
            // The reset settings show 80, 100 and .1.
            Assert.Equal(("80", "100", ".1"), (T("Music/Value"), T("Sound/Value"), T("Touch/Value")));
        }

        [Fact]
        public void SettingsDiscard_PutsTheLoadedValuesBack()
        {
            using var g = new Game(Eng + "f\tval_msx\t55\n");
            // The music slider and input method are changed, then Discard must restore val_msx 55
            // and leave val_input at 3.
            g.Run("frames 3", "click SettingsButton", "frames 3", "slider Music 20", "click Follow", "frames 5", "click Discard", "frames 40");
            Assert.Equal((55f, 3), (PlayerPrefs.GetFloat("val_msx"), PlayerPrefs.GetInt("val_input")));
            g.Run("click SettingsButton", "frames 3");
            Assert.Equal("55", T("Music/Value"));
        }

        [Theory]
        [InlineData(39999, 499, false)]
        [InlineData(40000, 500, true)]
        public void Locks_ArenaByPreviousBest_PandaByStars(int previousBest, int stars, bool open)
        {
            // The cases sit on either side of both limits: 39999 or 40000 best on arena 0, and 499
            // or 500 stars.
            using var g = new Game(Eng + "i\tselectedArena\t1\ni\tselectedPanda\t1\ni\thi_lvl_0\t" + previousBest + "\ni\ttotalstars\t" + stars + "\n");
            g.Run("frames 3");
            var selector = Game.Find<AlternativeSelector>("AlternativeSelector");
            Assert.Equal((open, open), (selector.isArenaValid, selector.isPandaValid));
            Assert.Equal(!open, selector.arenaLock.activeSelf);
            Assert.Equal(!open, GameObject.Find("LevelProgress") != null);
            // At 499 stars the panda lock asks for exactly 1 more star.
            Assert.Equal(open ? "" : "Earn 1 more stars", T("EarnMore"));
        }

        [Fact]
        public void Leaderboards_WithoutSteam_ShowNoSteamText()
        {
            Environment.SetEnvironmentVariable("STEAM_OFF", "1");
            try
            {
                using var g = new Game(Eng);
                g.Run("frames 3", "click Leaderboards", "frames 3");
                // With STEAM_OFF set, the loading label explains the cause and no entries are
                // built.
                Assert.Equal("Steam is not running", T("LeaderboardsPopup/Loading"));
                Assert.Null(GameObject.Find("Entry1"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("STEAM_OFF", null);
                // The Steam client lives for the whole test process: start it again for the tests that follow.
                Steamworks.SteamAPI.Init();
            }
        }
    }
}
