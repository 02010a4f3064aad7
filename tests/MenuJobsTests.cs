/*
 * End-to-end checks for the menu-side scenes. Each test builds a fresh Game from prefs text and
 * drives it with console commands such as frames, click, mouse, type and load. It then reads back
 * UI text, scene names, PlayerPrefs and the captured console output. The helpers T, Scene, PopupY
 * and Say read live objects, so they work only while a Game is running. Prefs text holds one line
 * per entry: a type letter s, i or f, then the key and the value, separated by tabs, as the
 * saved-file checks in the settings test confirm. Game swaps Console.Out for the whole process,
 * which is why the tests run one at a time.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SELLEZO.UI;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuJobsTests
    {
        /// <summary>
        /// Saved string entry that sets Language to ENG. Tests put it first and append any other
        /// prefs lines after it.
        /// </summary>
        internal const string Eng = "s\tLanguage\tENG\n";

        /// <summary>
        /// GameObject.Find takes a slash-separated path and returns null for missing or inactive
        /// objects, so this throws instead of returning text in those cases.
        /// </summary>
        internal static string T(string path) => Game.Find<Text>(path).text;

        internal static string Scene() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        /// <summary>
        /// The popup is shown and hidden by moving it. These tests expect y 960 while it is up and
        /// 3000 once it is put away.
        /// </summary>
        static float PopupY() => GameObject.Find("SelectLanguagePopup").transform.position.y;

        // Runs a console command after clearing the console, and returns the lines it shows.
        internal static string Say(Game g, string command)
        {
            // Clearing first means the returned lines belong to this command alone. The frame
            // after each Return lets the console draw its lines before they are read.
            g.Run("type Input clear", "key Return", "frames 1", "type Input " + command, "key Return", "frames 1");
            // FindObjectsOfType gives no set order, so the Line objects are sorted by sibling
            // index. An empty console joins to an empty string.
            return string.Join("\n", Object.FindObjectsOfType<Text>().Where(t => t.name == "Line")
                .OrderBy(t => t.transform.GetSiblingIndex()).Select(t => t.text));
        }

        /// <summary>
        /// The first row has no Language entry, so the popup is up at 960. With Eng saved, the
        /// popup starts put away at 3000.
        /// </summary>
        [Theory]
        [InlineData("", 960f)]
        [InlineData(Eng, 3000f)]
        public void Start_LoadsTextsAndMenu_LanguagePopupOnlyOnFirstRun(string prefs, float popupY)
        {
            using var g = new Game(prefs);
            string shown = g.Run("frames 40", "show");
            Assert.Contains("scene: menu", shown);
            Assert.Contains("Menu/Portrait/Play/Label: PLAY", shown);
            Assert.Equal(popupY, PopupY(), 0);
        }

        [Fact]
        public void Language_ChoosingHidesPopup_ButtonShowsItAgain()
        {
            using var g = new Game();
            // Choosing ENG both stores the language and puts the popup away. The Language button
            // brings the popup back.
            g.Run("frames 40", "click ENG", "frames 40");
            Assert.Equal(3000f, PopupY(), 0);
            Assert.Equal("ENG", PlayerPrefs.GetString("Language"));
            g.Run("click Language", "frames 40");
            Assert.Equal(960f, PopupY(), 0);
        }

        [Fact]
        public void ArenaChoice_LevelLockSliderFlashAndSavedSelection()
        {
            // Scores 42000 and 9000 are saved for levels 0 and 1, along with an UNLOCK entry. The
            // test expects UNLOCK to read 0 three frames after start.
            using var g = new Game(Eng + "i\thi_lvl_0\t42000\ni\thi_lvl_1\t9000\ni\tUNLOCK\t1\n");
            g.Run("frames 3");
            var selector = Game.Find<AlternativeSelector>("AlternativeSelector");
            // Before any click the next-arena arrow is drawn partly transparent. The first click
            // turns it fully white.
            Assert.NotEqual(1f, selector.nextArena.image.color.a);
            Assert.Equal(0, PlayerPrefs.GetInt("UNLOCK"));
            g.Run("click NextArena", "frames 1");
            Assert.Equal(Color.white, selector.nextArena.image.color);
            Assert.Equal("Milky Way", T("ArenaName"));
            Assert.Equal("LVL 2", T("ArenaLevel"));
            Assert.Equal("", T("ArenaLockText"));
            // The third arena stays locked and asks for 45000 points on the previous level. The
            // expected slider value 0.2 equals the saved 9000 out of those 45000.
            g.Run("click NextArena", "frames 60");
            Assert.Equal("EARN \n45000 pts \n on prev", T("ArenaLockText"));
            Assert.Equal(0.2f, Game.Find<Slider>("LevelProgress").value, 2);
            // Stepping back shows LVL 2 and stores index 1, so stored arena indexes start at 0.
            g.Run("click PreviousArena");
            Assert.Equal("LVL 2", T("ArenaLevel"));
            Assert.Equal(1, PlayerPrefs.GetInt("selectedArena"));
        }

        [Fact]
        public void PandaChoice_MetersNameEarnMoreAndSavedStats()
        {
            // With 200 stars saved, Red Panda asks for 300 more. Its meters read 2, 1, 1 and
            // panda_speed is saved as 3.
            using var g = new Game(Eng + "i\ttotalstars\t200\n");
            g.Run("frames 3", "click NextPanda");
            Assert.Equal("Red Panda", T("PandaName"));
            Assert.Equal("Earn 300 more stars", T("EarnMore"));
            Assert.Equal(new[] { 2, 1, 1 }, new[] { 1, 2, 3 }.Select(i => Game.Find<Meter>("Meter" + i).Value));
            Assert.Equal(3, PlayerPrefs.GetInt("panda_speed"));
            // A second click shows Panda, which has an empty earn label. Going back stores index
            // 1.
            g.Run("click NextPanda");
            Assert.Equal("Panda", T("PandaName"));
            Assert.Equal("", T("EarnMore"));
            g.Run("click PreviousPanda");
            Assert.Equal(1, PlayerPrefs.GetInt("selectedPanda"));
        }

        [Fact]
        public void LevelTiles_SwipeAndNextMoveTheChoice_PlaySavesIt()
        {
            using var g = new Game(Eng);
            // The tiles are prefab instances, which is why "(Clone)" appears in the shown path.
            Assert.Contains("Tile(Clone)/LevelName: Interstellar", g.Run("frames 3", "click OpenSelector", "mouse 540 960", "frames 60", "show"));
            // Pressing at x 540, moving to 400 and releasing is a 140-pixel leftward drag. It
            // moves the choice to level index 1.
            g.Run("down", "mouse 400 960", "frames 1", "up", "frames 1");
            Assert.Equal(1, Game.Find<Selector>("Selector").SelectedLevel);
            // SelectorNext moves the choice one step further. Playing the tile then saves cs_arena
            // 2 and loads the panda scene.
            g.Run("click SelectorNext", "frames 60", "click PlayTile", "frames 40");
            Assert.Equal(2, PlayerPrefs.GetInt("cs_arena"));
            Assert.Equal("panda", Scene());
        }

        [Fact]
        public void HiscoreScene_StatsAchievementsAndHoverDescription()
        {
            // Prefs supply the stats, three achievement progress entries, a first-run flag and one
            // hiscore pair, hi_1 and val_1.
            using var g = new Game(Eng + "i\tstat_personalbest\t1234\nf\tstat_distance\t56.7\ni\tAH_Kevlar Suit_STEP\t3\ni\tAH_Rocket Harnessing_STEP\t5\n"
                + "i\tAH_Millionaire_STEP\t1\ni\tAH_Millionaire_ACTIONDATA\t250\ni\tvar_firstrun\t1\ns\thi_1\tAce7\ni\tval_1\t1030\n");
            g.Run("frames 3", "click Hiscore", "frames 3");
            string scores = Game.Find<TextMesh>("hiscoreScores").text;
            // The personal best of 1234 comes first. The distance 56.7 shows as 56m, so the
            // fraction is dropped rather than rounded, and val_1's 1030 appears later.
            Assert.StartsWith("1234 \n\n", scores);
            Assert.Contains("56m \n\n1030 \n0 \n", scores);
            // Only rank 1 has a name. Rank 2 prints with an empty name.
            Assert.Contains("Distance travelled: \n\n1. Ace7 \n2.  \n", Game.Find<TextMesh>("hiscoreNames").text);
            // Millionaire, saved at step 1 with action data 250, shows [2/5] and 50 %. Kevlar Suit
            // at step 3 and Rocket Harnessing at step 5 both show full progress.
            Assert.Equal("Millionaire [2/5]", T("Achievement5/Name"));
            Assert.Equal("50 %", T("Achievement5/Percent"));
            Assert.Equal("Kevlar Suit [4/4]", T("Achievement7/Name"));
            Assert.Equal("100 %", T("Achievement7/Percent"));
            Assert.Equal("Rocket Harnessing [5/5]", T("Achievement1/Name"));
            Assert.Equal("100 %", T("Achievement1/Percent"));
            // Hovering over an achievement row fills Description, and moving off the rows clears
            // it.
            g.Run("mouse 540 1100", "frames 1");
            Assert.Equal("Fly 1000 metres", T("Description"));
            g.Run("mouse 540 150", "frames 1");
            Assert.Equal("", T("Description"));
            g.Run("click Back", "frames 40");
            Assert.Equal("menu", Scene());
        }

        [Fact]
        public void Leaderboards_ShowScoreUploadedAfterTestPanelRestartsSteam()
        {
            // Arena index 1 is selected, so the popup title names Milky Way.
            using var g = new Game(Eng + "i\tselectedArena\t1\n");
            // In the dev scene, ResetSteam restarts Steam before Upload runs. Upload then prints
            // the score that the test reads back.
            g.Run("frames 3", "click Leaderboards", "frames 3", "load dev", "frames 1", "click ResetSteam", "click Upload", "frames 3");
            // The uploaded score is not known in advance. It is taken from the console text and
            // compared as a string with the leaderboard cell.
            string score = Regex.Match(g.Output, @"UPLOAD FINISHED (\d+)").Groups[1].Value;
            g.Run("load menu", "frames 3", "click Leaderboards", "frames 3");
            Assert.Contains("Milky Way", T("LeaderboardsPopup/Title"));
            Assert.Equal(Steamworks.SteamFriends.GetPersonaName(), T("Entry1/Name"));
            Assert.Equal(score, T("Entry1/Score"));
            // Rows beyond the uploaded entries show a dash and an empty score.
            Assert.Equal("-", T("Entry10/Name"));
            Assert.Equal("", T("Entry10/Score"));
        }

        [Fact]
        public void Settings_VolumesInputTouchAndResolution_SavedOnSave()
        {
            // Input method 2 is saved, and the settings window shows it as the Classic toggle.
            using var g = new Game(Eng + "i\tval_input\t2\n");
            g.Run("frames 3", "click SettingsButton", "frames 3");
            Assert.True(Game.Find<Toggle>("Classic").isOn);
            Assert.False(Game.Find<AudioSource>("SoundManager").isPlaying);
            var mixer = Game.Find<SettingsWindow>("SettingsWindow").mixer;
            // Music slider 10 gives -40 on msxVol and Sound slider 250 gives 0 on sfxVol. The
            // touch value 0.5 is labelled ".5".
            g.Run("slider Music 10", "slider Sound 250", "click Follow", "slider Touch 0.5", "frames 5");
            mixer.GetFloat("msxVol", out float music);
            mixer.GetFloat("sfxVol", out float sound);
            Assert.Equal(-40f, music, 3);
            Assert.Equal(0f, sound, 3);
            Assert.Equal(".5", T("Touch/Value"));
            // The resolution button changes the screen at once, before Save is clicked.
            g.Run("click Res1280x720");
            Assert.Equal((1280, 720), (Screen.width, Screen.height));
            // Save writes the prefs file that Game created. That file then holds the float values
            // and input method 1 from the Follow toggle. At 1280x720 the menu switches from the
            // Portrait layout to the Landscape layout.
            g.Run("click Save", "frames 40");
            string saved = File.ReadAllText(g.Prefs);
            Assert.Contains("f\tval_msx\t10\n", saved);
            Assert.Contains("i\tval_input\t1\n", saved);
            Assert.Contains("f\tval_touch\t0.5\n", saved);
            Assert.Contains("Menu/Landscape/Play/Label: PLAY", g.Run("show"));
        }

        [Fact]
        public void Config_SavesChosenSizeThenMenu()
        {
            using var g = new Game(Eng);
            // The config scene opens with a screen width of 360.
            g.Run("frames 3", "load config", "frames 1");
            Assert.Equal(360, Screen.width);
            // Dropdown option 3 gives 720 by 1280, and AskAgain stores res_neverask 1. Start then
            // returns to the menu.
            g.Run("dropdown Resolution 3", "click AskAgain", "click Start", "frames 2");
            Assert.Equal((720, 1280, 1), (PlayerPrefs.GetInt("res_width"), PlayerPrefs.GetInt("res_height"), PlayerPrefs.GetInt("res_neverask")));
            Assert.Equal("menu", Scene());
        }

        [Theory]
        [InlineData("key Escape")]
        [InlineData("down")]
        [InlineData("frames 1200")]
        public void Credits_ScrollThenEscapeExitButtonOrTimeoutBackToMenu(string back)
        {
            using var g = new Game(Eng);
            // After 30 frames the credits text must have moved above y -6.6.
            g.Run("frames 3", "load credits", "mouse 924 1728", "frames 30");
            var credits = GameObject.Find("credits");
            Assert.StartsWith("Game design", credits.GetComponent<TextMesh>().text);
            Assert.True(credits.transform.position.y > -6.6f);
            g.Run(back, "frames 30");
            Assert.Equal("menu", Scene());
        }

        [Fact]
        public void DeveloperConsole_CommandsChangeTheSavedData()
        {
            using var g = new Game(Eng);
            // The back-quote key opens the developer console.
            g.Run("frames 3", "key BackQuote", "frames 1");
            Assert.Contains("  UNLOCKMAPS          UnlockMaps", Say(g, "help"));
            // "help SetScore" echoes the request, then prints the two usage lines the command
            // registers.
            Assert.Equal("\nhelp SetScore\n  SetScore [mapID 0-lvl1, 1-lvl2..] [value]\n  SetScore [mapID 0-lvl1, 1-lvl2..n] [value]", Say(g, "help SetScore"));
            // SetScore stores hi_lvl_ plus the map ID, so map 2 with 41000 writes hi_lvl_2.
            // "setstars" typed in lower case still runs.
            Say(g, "SetScore 2 41000");
            Say(g, "setstars 700");
            Assert.Equal((41000, 700), (PlayerPrefs.GetInt("hi_lvl_2"), PlayerPrefs.GetInt("totalstars")));
            Say(g, "UnlockMaps");
            // UnlockMaps fills level scores with int.MaxValue, checked here at level 99.
            Assert.Equal(int.MaxValue, PlayerPrefs.GetInt("hi_lvl_99"));
            // Each Say result starts with an empty Line, so joining the three results gives
            // newline-led echoes of the Test commands and nothing else.
            Assert.Equal("\nTest1 id\nTest2 5\nTest3", Say(g, "Test1 id") + Say(g, "Test2 5") + Say(g, "Test3"));
            // CleanPlayerPrefs removes saved keys such as totalstars and asks for a reset.
            Assert.EndsWith("DONE! JUST PLEASE RESET GAME RIGHT NOW.", Say(g, "CleanPlayerPrefs"));
            Assert.False(PlayerPrefs.HasKey("totalstars"));
            // After clear no Line objects remain, so Say returns an empty string.
            Assert.Equal("", Say(g, "clear"));
        }

        [Fact]
        public void Rate_OpensTheAddress()
        {
            using var g = new Game(Eng);
            // Only the logged "Opening URL" line is checked for the Rate click.
            Assert.Contains("Opening URL: http://localhost", g.Run("frames 3", "click Rate"));
        }

        [Fact]
        public void SceneDecorations_ParallaxFadeFloatAndOrbit()
        {
            using var g = new Game(Eng);
            // Forty frames let the fade finish, leaving the background fully clear.
            g.Run("frames 40");
            var layer = GameObject.Find("Parallax");
            var planet = GameObject.Find("Planet").transform;
            var moon = GameObject.Find("Moon").transform;
            Quaternion turned = layer.transform.rotation;
            Assert.Equal(Color.clear, Game.Find<Image>("FadeBackground").color);
            // The planet floats near (-3, 6): it must be within 0.3 of that point but not exactly
            // on it. The moon stays at distance 1 from the planet.
            Assert.InRange((planet.position - new Vector3(-3, 6)).magnitude, 0.001f, 0.3f);
            Assert.Equal(1f, (moon.position - planet.position).magnitude, 3);
            Assert.Equal(Vector3.one * 3.5f, GameObject.Find("panda").transform.localScale);
            // Across the scene load the parallax layer stays the same object, keeps rotating and
            // keeps a local scale of 6.
            Assert.Contains("Scene changed", g.Run("load hiscore", "frames 2"));
            Assert.Same(layer, GameObject.Find("Parallax"));
            Assert.NotEqual(turned, layer.transform.rotation);
            Assert.Equal(new Vector3(6, 6, 6), layer.transform.localScale);
        }

        [Fact]
        public void AATManager_CountsGamesInCyclesOfSix_LogsAdEvents()
        {
            using var g = new Game(Eng);
            g.Run("frames 1");
            // gamesPlayed advances by one per panda load, modulo 6. From 5, the sixth load brings
            // it back to 0, so the loop covers a whole cycle from any start.
            for (int i = 0; i < 6; i++)
            {
                int before = AATManager.gamesPlayed;
                g.Run("load panda", "frames 1");
                Assert.Equal((before + 1) % 6, AATManager.gamesPlayed);
            }
            // The ad plug-in sends these messages; nothing in the game does.
            AATManager.instance.SendMessage("OnHaveAd", "BannerPlacement");
            // The handler logs the event together with its placement name.
            Assert.Contains("onHaveAd event: BannerPlacement", g.Output);
        }

        [Fact]
        public void Wheel_ArrowKeysSpinIt_MotionAmountClamped()
        {
            using var g = new Game(Eng);
            // Holding the up arrow for 5 frames gives a motion amount of 0.1. After 60 more frames
            // the spin reaches -100 on x, and the amount is held at 0.25.
            g.Run("frames 1", "load dev", "frames 1", "hold UpArrow", "frames 5");
            var wheel = GameObject.Find("Wheel");
            float Motion() => wheel.GetComponent<MeshRenderer>().material.GetFloat("_MotionAmount");
            Assert.Equal(0.1f, Motion(), 3);
            g.Run("frames 60");
            Assert.Equal(-100f, wheel.GetComponent<Rigidbody>().angularVelocity.x, 3);
            Assert.Equal(0.25f, Motion(), 3);
        }

        // Library code that no scene uses: called directly.
        [Fact]
        public void LibraryCalls_MaterialFactoryParticleEmissionAndTiledLogger()
        {
            using var g = new Game(Eng);
            // The factory keeps one material per shader name, so a second Get returns the same
            // object until Dispose.
            var factory = new MaterialFactory();
            var bloom = factory.Get("Hidden/Post FX/Bloom");
            Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
            Assert.Equal("PostFX - Bloom", bloom.name);
            factory.Dispose();
            // After a frame, the disposed material compares equal to null through Unity's
            // overloaded equality. A later Get then builds a fresh material.
            g.Run("frames 1");
            Assert.True(bloom == null);
            Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));

            var particles = new GameObject("Particles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            // The rate set here is read back through GetEmissionRate, and the enabled flag through
            // the emission module.
            particles.SetEmissionRate(25);
            particles.EnableEmission(false);
            Assert.Equal(25f, particles.GetEmissionRate());
            Assert.False(particles.emission.enabled);

            // The logger prints a Begin line when created and an End line when disposed, both with
            // the formatted message. Carriage returns are stripped so Windows line endings still
            // match.
            using (new Tiled2Unity.Logger("import {0}", "map")) { }
            Assert.EndsWith("[Tiled2Unity]Begin: import map\n[Tiled2Unity]End: import map\n", g.Output.Replace("\r", ""));
        }
    }
}
