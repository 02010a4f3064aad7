// The menu scene: arena and panda choice, level tiles, popups (language, leaderboards) and the way to every other scene.
using System.Linq;
using Panda.GUI;
using Panda.Localization;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static class MenuScene
    {
        public static readonly string[] Arenas = { "Orion's Belt", "Milky Way", "Alpha Centauri", "Interstellar" };
        public static readonly int[] ArenaPoints = { 0, 40000, 45000, 50000 };

        public static LevelChooser.ArenaEntry[] ArenaEntries() => Enumerable.Range(0, Arenas.Length).Select(i =>
            new LevelChooser.ArenaEntry { ArenaName = Arenas[i], Picture = Art(Arenas[i]), description = "Arena " + (i + 1),
                minimumPoints = ArenaPoints[i], mapNumber = i }).ToArray();

        public static void Build()
        {
            MainCamera(typeof(drawGUI));
            Stars();
            Parallax();

            var pandaGo = Sprite("panda", null, new Vector3(0, 2), typeof(PandaAnim), typeof(animate));
            pandaGo.Get<PandaAnim>().pandaGFX = new[] { Gfx("panda"), Gfx("redpanda") };
            pandaGo.Get<animate>().isPanda = true;
            var planet = Sprite("Planet", null, new Vector3(-3, 6), typeof(FloatObject));
            Sprite("Moon", planet.transform, Vector3.zero, typeof(RotateAroundSin));

            var fade = Fade();

            var menu = Obj("Menu", typeof(MenuCanvasScaler)).Get<MenuCanvasScaler>();
            menu.portrait = Canvas("Portrait", menu.transform);
            menu.landscape = Canvas("Landscape", menu.transform);
            menu.portrait.SetActive(false);
            menu.landscape.SetActive(false);
            menu.portraitSelector = Content(menu.portrait.transform, menu, fade);
            menu.landscapeSelector = Content(menu.landscape.transform, menu, fade);
            Obj("Services", typeof(ServicesBridge), typeof(CheatCodes));
            Popups();
        }

        // The menu's buttons, arena and panda choice and level tiles; each orientation's canvas holds its own copy.
        static SlidableWindow Content(Transform p, MenuCanvasScaler menu, FadeBackground fade)
        {
            var play = Button(p, "Play", () => fade.LoadLevel("panda"), 540, 700);
            Label(play.transform, "Label", "", 0, 0).gameObject.AddComponent<LocalizationText>().Set("LocalizationKey", "MAINMENU_PLAY");
            Obj("PlayGlow", play.transform, Vector3.zero, typeof(Image), typeof(FadeBySin));
            var hiscoreButton = Button(p, "Hiscore", null, 300, 400);
            hiscoreButton.onClick.AddListener(hiscoreButton.gameObject.AddComponent<HiscoreButton>().Load);
            var settingsButton = Button(p, "SettingsButton", null, 780, 400);
            settingsButton.onClick.AddListener(settingsButton.gameObject.AddComponent<LoadSettings>().Load);
            Button(p, "Credits", () => fade.LoadLevel("credits"), 540, 250);
            var rate = Obj("RateMyApp", p, Vector3.zero, typeof(RateMyApp)).Get<RateMyApp>();
            Button(p, "Rate", rate.OpenBrowser, 540, 100);
            Label(p, "StarCount", "", 900, 1850).gameObject.AddComponent<ShowStarCount>();
            Obj("ExitWindow", p, new Vector3(0, 1200), typeof(RectTransform), typeof(ExitWindow));
            AlternativeSelector(p);
            Button(p, "OpenSelector", menu.OpenSelector, 540, 550);
            return LevelTiles(p, menu, fade);
        }

        static PandaAnim.PandaGFX Gfx(string name) => new PandaAnim.PandaGFX { a = Art(name + "_a"), b = Art(name + "_b") };

        static void AlternativeSelector(Transform p)
        {
            var selector = Obj("AlternativeSelector", p, Vector3.zero, typeof(RectTransform), typeof(AlternativeSelector)).Get<AlternativeSelector>();
            var s = selector.transform;
            var meters = new Meter[3];
            for (int m = 0; m < 3; m++)
            {
                meters[m] = Obj("Meter" + (m + 1), s, new Vector3(300, 1200 - m * 60), typeof(RectTransform), typeof(Meter)).Get<Meter>();
                meters[m].bars = Enumerable.Range(0, 5).Select(b => Panel(meters[m].transform, "Bar" + (b + 1), b * 40, 0, 30, 30)).ToArray();
                meters[m].barOn = Art("bar_on");
                meters[m].barOff = Art("bar_off");
            }
            var slider = Slider(s, "LevelProgress", 0, 1, 540, 1450);
            selector.Set("arenaEntries", ArenaEntries())
                .Set("pandaEntries", new[] {
                    new LevelChooser.PandaEntry { pandaName = "Panda", speed = 1, acceleration = 1, control = 1, minimumPoints = 0, pandaNumber = 0, Picture = Art("panda") },
                    new LevelChooser.PandaEntry { pandaName = "Red Panda", speed = 3, acceleration = 2, control = 2, minimumPoints = 500, pandaNumber = 1, Picture = Art("redpanda") } })
                .Set("levelProgressSlider", slider).Set("meters", meters)
                .Set("arenaText", Label(s, "ArenaName", "", 540, 1600)).Set("arenaLvl", Label(s, "ArenaLevel", "", 540, 1650))
                .Set("earnMoreText", Label(s, "EarnMore", "", 540, 1050)).Set("arenaLockText", Label(s, "ArenaLockText", "", 540, 1500))
                .Set("pandaName", Label(s, "PandaName", "", 540, 1300));
            selector.arenaLock = Panel(s, "ArenaLock", 540, 1550, 100, 100).gameObject;
            selector.nextArena = Button(s, "NextArena", selector.NextArena, 900, 1600);
            Button(s, "PreviousArena", selector.PreviousArena, 180, 1600);
            Button(s, "NextPanda", selector.NextPanda, 900, 1300);
            Button(s, "PreviousPanda", selector.PreviousPanda, 180, 1300);
        }

        // The swipeable row of arena tiles: one tile in the scene, the others copied from it by the Selector.
        static SlidableWindow LevelTiles(Transform p, MenuCanvasScaler menu, FadeBackground fade)
        {
            var window = Obj("Selector", p, new Vector3(0, 1300), typeof(RectTransform), typeof(SlidableWindow), typeof(Selector));
            var selector = window.Get<Selector>();
            var pool = Obj("TilePool", window.transform, new Vector3(540, 960), typeof(RectTransform));
            var tile = Obj("Tile", window.transform, Vector3.zero, typeof(RectTransform), typeof(LevelChooser)).Get<LevelChooser>();
            var t = tile.transform;
            tile.PlayOnButton = Button(t, "PlayTile", () => { selector.SaveGameData(); fade.LoadLevel("panda"); }, 0, -300);
            tile.PointsToUnlock = Label(t, "PointsToUnlock", "", 0, -200).gameObject;
            tile.TransitionPanel = Panel(t, "Transition", 0, 0, 600, 800);
            tile.Thumbinail = Panel(t, "Thumbnail", 0, 100, 400, 400);
            tile.TotalPrize = Label(t, "TotalPrize", "", 0, -250);
            tile.Description = Label(t, "Description", "", 0, -150);
            tile.Set("_LevelName", Label(t, "LevelName", "", 0, 350));
            selector.Set("_SelectorTitle", "arena").Set("_TilePrefab", tile.gameObject).Set("_TilePool", pool)
                .Set("_DistanceBetweenPanels", 700f).Set("_MaximumSwipeSpeed", 60f).Set("entries", ArenaEntries());
            Button(window.transform, "SelectorNext", selector.Next, 1000, 960);
            Button(window.transform, "SelectorPrevious", selector.Previous, 80, 960);
            Button(window.transform, "CloseSelector", window.Get<SlidableWindow>().Hide, 540, 100);
            return window.Get<SlidableWindow>();
        }

        // The popups: language (shown on a first run) and the arena's leaderboard, behind one blocker.
        static void Popups()
        {
            var canvas = Canvas("PopupCanvas").transform;
            var controller = Obj("PopupController", canvas, Vector3.zero, typeof(RectTransform), typeof(PopupController)).Get<PopupController>();
            var blocker = Panel(canvas, "Blocker", 540, 960, 1080, 1920);
            blocker.color = Color.clear;
            var hidden = Obj("HiddenPoint", canvas, new Vector3(540, 3000)).transform;
            var shown = Obj("VisiblePoint", canvas, new Vector3(540, 960)).transform;

            var language = Obj("SelectLanguagePopup", canvas, hidden.position, typeof(RectTransform), typeof(SelectLanguagePopup)).Get<SelectLanguagePopup>();
            language.Set("_VisiblePoint", shown).Set("_InvisiblePoint", hidden);
            Button(language.transform, "ENG", () => language.SelectLanguage("ENG"), 0, 0);
            controller.Set("_BlockerImage", blocker).Set("_SelectLanguagePopup", language);
            var settings = Obj("Settings", canvas, Vector3.zero, typeof(Settings)).Get<Settings>();
            Button(canvas, "Language", settings.ShowLanguagePopup, 100, 1850);

            var board = Obj("LeaderboardsPopup", canvas, hidden.position, typeof(RectTransform), typeof(LeaderboardsPopup)).Get<LeaderboardsPopup>();
            var entries = Enumerable.Range(1, 10).Select(i =>
            {
                var entry = Obj("Entry" + i, board.transform, new Vector3(0, 400 - i * 70), typeof(RectTransform));
                Label(entry.transform, "Name", "", -200, 0);
                Label(entry.transform, "Score", "", 200, 0);
                return entry;
            }).ToArray();
            board.Set("_VisiblePoint", shown).Set("_InvisiblePoint", hidden).Set("_Title", Label(board.transform, "Title", "", 0, 600))
                .Set("_LoadingText", Label(board.transform, "Loading", "", 0, 0)).Set("_Entities", entries);
            Button(board.transform, "CloseLeaderboards", controller.Hide, 0, -500);
            Button(canvas, "Leaderboards", () => controller.Show(board), 980, 1850);
        }

        // Background stars, shooting stars and the parallax layer, as in every menu-like scene.
        public static void Stars()
        {
            var sky = Obj("AnimatedSky", typeof(AnimatedSky)).Get<AnimatedSky>();
            sky.starlet1 = SpritePrefab("starlet1");
            sky.starlet2 = SpritePrefab("starlet2");
            sky.starlet3 = SpritePrefab("starlet3");
            sky.starlet4 = SpritePrefab("starlet4");
        }

        public static void Parallax()
        {
            var layer = Obj("Parallax", typeof(MeshRenderer), typeof(parallax)).Get<parallax>();
            layer.constantScroll = true;
            layer.textures = Enumerable.Range(0, 5).Select(i => new Texture2D { name = "space" + i }).ToArray();
            layer.clones = new[] { Obj("Layer1", layer.transform, Vector3.zero), Obj("Layer2", layer.transform, Vector3.zero) };
        }
    }
}
