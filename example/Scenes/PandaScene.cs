// The "panda" scene: the round itself, with the panda, its controls, the in-game UI, the map and the prefabs it spawns.
using System.Linq;
using Thor;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Example.Build;

namespace Example
{
    static class PandaScene
    {
        public static void Build()
        {
            // Read by panda, rockets and squads in their Start, so these come first.
            Database();
            var squad = Obj("RocketSquad", typeof(RocketSquad)).Get<RocketSquad>();
            squad.rocket = Rocket();
            squad.squads = new[] { Squad(RocketSquad.AvailableMaps.Classic, 1, 2, 3), Squad(RocketSquad.AvailableMaps.Classic | RocketSquad.AvailableMaps.Moon, 8, 9),
                Squad(RocketSquad.AvailableMaps.DeathStar | RocketSquad.AvailableMaps.Interstellar, 5, 11, 5, 11) };
            Obj("LogicContainer", typeof(LogicContainer));

            var camera = MainCamera(typeof(drawSky), typeof(CameraShake), typeof(ScreenFader), typeof(AudioSource),
                typeof(BloomOptimized), typeof(VignetteAndChromaticAberration));
            var sky = camera.Get<drawSky>();
            sky.starlet1 = SpritePrefab("starlet1").transform;
            sky.starlet2 = SpritePrefab("starlet2").transform;
            sky.starlet3 = SpritePrefab("starlet3").transform;
            sky.starlet4 = SpritePrefab("starlet4").transform;
            sky.starfield = Obj("Starfield");

            var panda = Panda();
            var gui = Gui(panda, camera);
            var drag = Obj("DragController", typeof(DragController)).Get<DragController>();
            drag.panda = panda.gameObject;
            drag.infoPanel = gui.infoPanel.gameObject;
            var slowmo = Obj("slowmo", typeof(slowmo)).Get<slowmo>();
            slowmo._slowmoCheck = panda._slowmoCheck;
            Joystick(panda, gui);
            Obj("SpriteBlaster", typeof(SpriteBlaster));
            var tiles = Obj("Tilemap", null, new Vector3(0, -9), typeof(TilemapHandler), typeof(Tiled2Unity.TileLayer));
            var tile = Obj("AnimatedTile", tiles.transform, Vector3.zero, typeof(MeshRenderer), typeof(Tiled2Unity.TileAnimator)).Get<Tiled2Unity.TileAnimator>();
            tile.StartTime = 0;
            tile.Duration = 0.5f;
            tile.TotalAnimationTime = 1;
        }

        // The arenas' obstacles (one set a map, only the chosen one active) and the pandas' data.
        static void Database()
        {
            var db = Obj("PandaDatabase", typeof(PandaDatabase), typeof(PandaMap)).Get<PandaDatabase>();
            db.pandaData = new[] { new PandaDatabase.PandaData { sprite = Art("panda"), mass = 3, drag = 1 }, new PandaDatabase.PandaData { sprite = Art("redpanda"), mass = 2.5f, drag = 1.2f } };
            db.mapData = MenuScene.Arenas.Select((name, i) =>
            {
                var set = Obj("Obstacles" + (i + 1), db.transform, Vector3.zero, typeof(GameMap));
                set.Get<GameMap>().map = (GameMap.Maps)(1 << i);
                for (int b = 0; b <= i; b++)
                    Sprite("Asteroid" + (b + 1), set.transform, new Vector3(b % 2 == 0 ? -4 : 4, 6 - 3 * b), typeof(BoxCollider2D)).Get<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
                return new PandaDatabase.MapData { portraitObstacles = set, landscapeObstacles = set, mapNumber = i };
            }).ToArray();
        }

        static RocketSquad.Squad Squad(RocketSquad.AvailableMaps maps, params int[] startPoints) => new RocketSquad.Squad
        {
            maps = maps, probability = startPoints.Length,
            rockets = startPoints.Select((p, i) => new RocketSquad.Rocket { _startPoint = p, delay = i * 0.5f, addGlobalDelay = i == 0 }).ToArray()
        };

        // A countdown label, as the rockets, meteorites and satellites show before they come.
        static GameObject Countdown(string name, params System.Type[] components)
        {
            var label = Prefab(name, components.Concat(new[] { typeof(MeshRenderer), typeof(TextMesh) }).ToArray()).Tagged("shootCounter");
            return label;
        }

        static GameObject Effect(string name) => Prefab(name, typeof(ParticleSystem), typeof(DestroyParticles));

        static GameObject Rocket()
        {
            var rocket = SpritePrefab("rocket", typeof(AudioSource), typeof(ParticleSystem), typeof(BoxCollider2D), typeof(rocket)).Get<rocket>();
            rocket.Get<BoxCollider2D>().size = new Vector2(0.3f, 0.8f);
            rocket.sounds = new[] { new AudioClip { name = "rocket_launch" } };
            rocket.shootTimeLabelTemplate = Countdown("shootTimeLabel");
            return rocket.gameObject;
        }

        static panda Panda()
        {
            var go = Sprite("panda", null, new Vector3(0, -1), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(AudioSource), typeof(PandaAnim), typeof(panda)).Tagged("panda");
            go.Get<CircleCollider2D>().radius = 0.4f;
            go.Get<PandaAnim>().pandaGFX = new[] { new PandaAnim.PandaGFX { a = Art("panda_a"), b = Art("panda_b") }, new PandaAnim.PandaGFX { a = Art("redpanda_a"), b = Art("redpanda_b") } };
            Sprite("shieldOverlay", go.transform, Vector3.zero);
            var p = go.Get<panda>().Set("godMode", false);
            p.starsCount = 10;
            p.grayStar = Art("graystar");
            p.star = SpritePrefab("star", typeof(CircleCollider2D), typeof(StarAnimate)).Tagged("star");
            p.star.Get<CircleCollider2D>().isTrigger = true;
            p.star.Get<CircleCollider2D>().radius = 0.3f;
            p.particleBlink = Effect("particleBlink");
            p.collectStar = Effect("collectStar");
            p.collectStarSmall = Effect("collectStarSmall");
            p.explosion = Effect("explosion");
            p.pandaDamage = Effect("pandaDamage");
            p.blast = SpritePrefab("blast", typeof(blastPanda));
            p.rocketSquad = GameObject.Find("RocketSquad").Get<RocketSquad>();
            p.rocket = p.rocketSquad.rocket;
            var meteorite = SpritePrefab("meteorite", typeof(AudioSource), typeof(ParticleSystem), typeof(CircleCollider2D), typeof(meteorite)).Get<meteorite>();
            meteorite.shootTimeLabelTemplate = Countdown("meteoriteLabel");
            p.meteorite = meteorite.gameObject;
            var laser = SpritePrefab("laser", typeof(BoxCollider2D), typeof(laser));
            laser.Get<BoxCollider2D>().isTrigger = true;
            laser.layer = LayerMask.NameToLayer("Laser");
            p.satelite = SpritePrefab("satelite", typeof(CircleCollider2D), typeof(satelite));
            p.satelite.layer = LayerMask.NameToLayer("Satelite");
            p.satelite.Get<satelite>().laserPrefab = laser;
            p.sateliteCounterPrefab = Countdown("sateliteCounter", typeof(SateliteCounter));
            p.shield = Pickup("shield", typeof(shield));
            p.slowmoPowerup = Pickup("slowmo", typeof(slowmoPowerup));
            p.sounds = Enumerable.Range(0, 5).Select(i => new AudioClip { name = "panda" + i }).ToArray();
            p.score = Mesh(null, "Score", "000000", new Vector3(0, 9), typeof(scoreResizer));
            p.status = Mesh(null, "Status", "", new Vector3(0, 3));
            p.starsCountText = Mesh(null, "StarsCount", "", new Vector3(-4, 9), typeof(FadeIn));
            p._slowmoCheck = Mesh(null, "SlowmoCheck", "B", new Vector3(4, 9)).gameObject;
            p._slowmoCheck.SetActive(false);
            Alert("alert");
            Alert("combo");
            return p;
        }

        static GameObject Pickup(string name, System.Type script)
        {
            var pickup = SpritePrefab(name, typeof(CircleCollider2D), script).Tagged(name);
            pickup.Get<CircleCollider2D>().isTrigger = true;
            return pickup;
        }

        static void Alert(string name)
        {
            var mesh = Mesh(null, name, "", new Vector3(0, 5), typeof(AudioSource), typeof(AnimateText));
            mesh.GetComponent<AudioSource>().clip = new AudioClip { name = name };
        }

        // The in-game UI: pause panel, exit/retry/pause buttons, help, name entry, windows and the game-over panel.
        static GUIHandler Gui(panda panda, GameObject camera)
        {
            var handler = Obj("GUIHandler", typeof(GUIHandler), typeof(IngameCanvasScaler));
            var gui = handler.Get<GUIHandler>();
            var scaler = handler.Get<IngameCanvasScaler>();
            var canvas = Canvas("Portrait", handler.transform);
            scaler.portrait = canvas;
            scaler.landscape = Canvas("Landscape", handler.transform);
            scaler.landscape.SetActive(false);
            var c = canvas.transform;
            camera.Get<ScreenFader>().loadingBkg = Panel(c, "LoadingBackground", 540, 960, 1080, 1920);
            gui.pausePanel = Panel(c, "PausePanel", 540, 960, 1080, 1920);
            gui.pausePanel.color = new Color(0, 0, 0, 0.6f);
            gui.retryText = Art("retry_text");
            gui.resumeText = Panel(c, "ResumeText", 540, 1100, 400, 100).gameObject;
            gui.panda = panda.gameObject;
            scaler.portraitExit = Button(c, "Exit", gui.Menu, 300, 800).gameObject;
            scaler.portraitRetry = Button(c, "Retry", gui.Retry, 780, 800).gameObject;
            scaler.portraitExit.SetActive(false);
            scaler.portraitRetry.SetActive(false);
            scaler.portraitPause = Button(c, "PauseButton", gui.Pause, 1000, 1850).gameObject;
            panda.smallStarsCountText = Label(c, "StarsSmall", "", 150, 1850);

            gui.slowmoGuide = Mesh(null, "SlowmoGuide", "", new Vector3(0, 4)).gameObject;
            gui.rateMyApp = Obj("RateMyApp", c, Vector3.zero, typeof(RectTransform), typeof(RateMyApp));
            Button(gui.rateMyApp.transform, "Rate", gui.rateMyApp.Get<RateMyApp>().OpenBrowser, 540, 500);
            gui.rateMyApp.SetActive(false);

            var help = Obj("HelpPanel", c, Vector3.zero, typeof(RectTransform), typeof(SlidableWindow)).Get<SlidableWindow>();
            help.isVisible = true;
            Label(help.transform, "HelpText", "Steer the panda, collect stars, dodge rockets", 540, 1200);
            Obj("AgainToggle", help.transform, new Vector3(540, 900), typeof(Image), typeof(Toggle));
            Button(help.transform, "CloseHelp", () => { gui.HideHelp(); help.Hide(); }, 540, 700);
            gui.infoPanel = help;

            var hiscoreWindow = Obj("HiscoreWindow", c, new Vector3(0, 1400), typeof(RectTransform), typeof(HiscoreWindow)).Get<HiscoreWindow>();
            var field = Obj("PlayerNameInputField", hiscoreWindow.transform, new Vector3(540, 1000), typeof(Image), typeof(InputField)).Get<InputField>();
            field.textComponent = Label(field.transform, "Text", "", 0, 0);
            Button(hiscoreWindow.transform, "SendName", hiscoreWindow.Validate, 540, 800);
            gui.hiscoreWindow = hiscoreWindow;

            var unlocked = Obj("LevelUnlockedWindow", c, new Vector3(0, 1300), typeof(RectTransform), typeof(SlidableWindow));
            Label(unlocked.transform, "UnlockedText", "NEW LEVEL UNLOCKED!", 540, 1000);
            Button(unlocked.transform, "CloseUnlocked", unlocked.Get<SlidableWindow>().Hide, 540, 800);
            var achievement = Obj("AchievementUnlocked", c, new Vector3(540, 1700), typeof(RectTransform), typeof(AudioSource), typeof(AchievementWindow)).Get<AchievementWindow>();
            achievement.audioClip = achievement.Get<AudioSource>();
            achievement.progressionSlider = Slider(achievement.transform, "Progress", 0, 1, 0, -50);
            achievement.achievementName = Label(achievement.transform, "Name", "", 0, 40);
            achievement.achievementDescription = Label(achievement.transform, "Percent", "", 300, -50);
            achievement.achievementProgress = Label(achievement.transform, "Steps", "", -300, -50);

            var over = Obj("GameOverPanel");
            var label = Mesh(over.transform, "GameOverScore", "", new Vector3(0, 2), typeof(GameOverScoreCounter));
            Sprite("ShareButton", over.transform, new Vector3(0, -2), typeof(BoxCollider2D), typeof(ShareButton));
            over.SetActive(false);
            panda.gameOverPanel = gui.gameOverPanel = over;
            panda.gameOverScoreLabel = label.gameObject;
            return gui;
        }

        // The on-screen stick: its base and the knob that follows the pointer.
        static void Joystick(panda panda, GUIHandler gui)
        {
            var stick = Sprite("joystick", null, new Vector3(0, -7.6f, -7.1f));
            var knob = Sprite("knob", stick.transform, Vector3.zero, typeof(CircleCollider2D), typeof(joystick), typeof(JoystickMover)).Tagged("galka");
            var j = knob.Get<joystick>();
            j.panda = panda.gameObject;
            j.joy = stick;
            j.speedOfPanda = 10;
            gui.joy = stick;
            gui.joystick = knob;
        }
    }
}
