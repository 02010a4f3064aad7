// The smaller scenes: hiscore, settings, resolution set-up, credits and the developer test pieces.
using System.Linq;
using SELLEZO.UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static class OtherScenes
    {
        // Lifetime stats and the seven achievements with their progress; a description shows on hover.
        public static void Hiscore()
        {
            MainCamera();
            var fade = Fade();
            Mesh(null, "hiscoreNames", "", new Vector3(-3, 6));
            Mesh(null, "hiscoreScores", "", new Vector3(3, 6));
            var viewer = Obj("hiscoreViewer", typeof(hiscoreViewer)).Get<hiscoreViewer>();
            viewer.fadeBackground = fade;
            var canvas = Canvas("Canvas").transform;
            var controller = Obj("AchievementsController", canvas, Vector3.zero, typeof(RectTransform), typeof(AchievementsController)).Get<AchievementsController>();
            controller.Set("_DescriptionText", Label(canvas, "Description", "", 540, 100));
            for (int i = 0; i < 7; i++)
            {
                var window = Obj("Achievement" + (i + 1), canvas, new Vector3(540, 1700 - i * 200), typeof(RectTransform), typeof(AchievementWindow)).Tagged("Achievement").Get<AchievementWindow>();
                ((RectTransform)window.transform).sizeDelta = new Vector2(1000, 180);
                window.isIngame = false;
                window.progressionSlider = Slider(window.transform, "Progress", 0, 1, 0, -50);
                window.achievementName = Label(window.transform, "Name", "", 0, 40);
                window.achievementDescription = Label(window.transform, "Percent", "", 300, -50);
                window.achievementProgress = Label(window.transform, "Steps", "", -300, -50);
                window.Set("_Controller", controller);
                var exit = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit };
                exit.callback.AddListener(data => window.HideDesc());
                window.gameObject.AddComponent<EventTrigger>().triggers.Add(exit);
            }
            Button(canvas, "Back", viewer.Back, 100, 1850);
        }

        // Volumes, input method and touch value; save, discard, reset data; resolution buttons.
        public static void Settings()
        {
            MainCamera();
            var fade = Fade();
            var canvas = Canvas("Canvas").transform;
            // The window starts first, so its Reset sets the toggle's choice before the toggle starts.
            var window = Obj("SettingsWindow", canvas, Vector3.zero, typeof(RectTransform), typeof(SettingsWindow)).Get<SettingsWindow>();
            var multi = Obj("InputMethod", canvas, new Vector3(540, 900), typeof(RectTransform), typeof(MultiToggle)).Get<MultiToggle>();
            multi.toggles = new[] { "Joystick", "Follow", "Classic", "Keys" }.Select((name, i) =>
            {
                var toggle = Obj(name, multi.transform, new Vector3(i * 200 - 300, 0), typeof(Image), typeof(Toggle)).Get<Toggle>();
                toggle.onValueChanged.AddListener(on => { if (on) multi.SetToggle(i); });
                return toggle.gameObject;
            }).ToArray();
            window.isVisible = true;
            window.mixer = new AudioMixer { name = "Mixer" };
            window._msxSlider = ValueSlider(window.transform, "Music", 0, 100, 1500);
            window._sfxSlider = ValueSlider(window.transform, "Sound", 0, 100, 1300);
            window._touchSlider = ValueSlider(window.transform, "Touch", 0, 1, 1100);
            window._multiToggle = multi;
            window.fadeBackground = fade;
            Button(window.transform, "Save", window.Save, 300, 300);
            Button(window.transform, "Discard", window.Discard, 780, 300);
            window._resetButton = Button(window.transform, "ResetData", window.ResetData, 540, 150);
            var graphics = Obj("GraphicSettings", canvas, Vector3.zero, typeof(RectTransform), typeof(GraphicSettings)).Get<GraphicSettings>();
            foreach (var (name, i) in new[] { "1920x1080", "1280x720", "1024x768", "800x600" }.Select((n, i) => (n, i)))
                Button(graphics.transform, "Res" + name, () => graphics.ChangeResolution(i), 150 + i * 250, 600);
        }

        static Slider ValueSlider(Transform parent, string name, float min, float max, float y)
        {
            var slider = Slider(parent, name, min, max, 540, y);
            Label(slider.transform, "Value", "", 400, 0).gameObject.AddComponent<SliderValue>();
            return slider;
        }

        // The resolution set-up: a size to choose, "never ask again", start.
        public static void Config()
        {
            MainCamera();
            var canvas = Canvas("Canvas").transform;
            var setup = Obj("config", canvas, Vector3.zero, typeof(RectTransform), typeof(config)).Get<config>();
            setup.resDropdown = Obj("Resolution", canvas, new Vector3(540, 1200), typeof(Image), typeof(Dropdown)).Get<Dropdown>();
            setup.askAgain = Obj("AskAgain", canvas, new Vector3(540, 1000), typeof(Image), typeof(Toggle)).Get<Toggle>();
            Button(canvas, "Start", setup.StartGame, 540, 600);
        }

        // The credits: scrolling text, an exit button in the world, growing credit panels and drifting stars.
        public static void Credits()
        {
            MainCamera();
            var fade = Fade();
            var credits = Mesh(null, "credits", "", new Vector3(0, -8), typeof(about)).gameObject.Get<about>();
            credits.napisy = new TextAsset("Game design, code and art: the team\nMusic: the composer\nThanks for playing!") { name = "credits" };
            credits.fadeBackground = fade;
            Sprite("exitButton", null, new Vector3(4, 8), typeof(BoxCollider2D), typeof(exitButton));
            var canvas = Canvas("Canvas").transform;
            var panels = Enumerable.Range(1, 2).Select(i => (RectTransform)Panel(canvas, "CreditPanel" + i, 540, 400 * i, 800, 100).transform).ToArray();
            Obj("AlternativeCredits", canvas, Vector3.zero, typeof(RectTransform), typeof(AlternativeCredits)).Get<AlternativeCredits>().Set("creditMeshes", panels);
            var sky = Obj("Sky", typeof(sky2)).Get<sky2>();
            sky.starfield = Obj("Starfield");
            sky.starlet1 = SpritePrefab("starlet1").transform;
            sky.starlet2 = SpritePrefab("starlet2").transform;
            sky.starlet3 = SpritePrefab("starlet3").transform;
            sky.starlet4 = SpritePrefab("starlet4").transform;
        }

        // The developer test pieces: the Steam test panel and the wheel.
        public static void Dev()
        {
            MainCamera();
            var canvas = Canvas("Canvas").transform;
            var test = Obj("test1", canvas, Vector3.zero, typeof(RectTransform), typeof(test1)).Get<test1>();
            test.Set("_BtnValueText", Label(canvas, "ValueText", "", 540, 1200)).Set("_LDText", Label(canvas, "LDText", "", 540, 1100));
            Button(canvas, "Upload", test.UploadLeaderboard, 300, 800);
            Button(canvas, "ResetSteam", test.ResetTest, 780, 800);
            var wheel = Obj("Wheel", null, Vector3.zero, typeof(Rigidbody), typeof(MeshRenderer), typeof(ExampleWheelController)).Get<ExampleWheelController>();
            wheel.acceleration = 2;
            wheel.motionVectorRenderer = wheel.Get<MeshRenderer>();
            Obj("SL_test", typeof(SL_test));
        }
    }
}
