// The entry scene: the entry script and the objects kept for the whole game.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utility.DevConsole;
using static Example.Build;

namespace Example
{
    static class EntryScene
    {
        public static void Build()
        {
            Obj("EntryScript", typeof(Panda.EntryScript));
            Obj("AchievementHandler", typeof(AchievementHandler));
            Obj("Soundtrack", typeof(AudioSource), typeof(MusicHandler)).Get<AudioSource>().clip = new AudioClip { name = "soundtrack" };
            Obj("SoundManager", typeof(AudioSource), typeof(SoundManager)).Get<SoundManager>().clips =
                new[] { "powerup_time", "powerup_shield", "shield_lost", "achievement", "menu_select" }.Select(n => new AudioClip { name = n }).ToArray();
            Obj("AATManager", typeof(AATManager));
            ConsoleCanvas();
        }

        // The developer console: its canvas, the hidden main container with the scroll view and the input line.
        static void ConsoleCanvas()
        {
            var canvas = Canvas("Canvas");
            var console = Obj("DeveloperConsole", canvas.transform, new Vector3(540, 1500), typeof(RectTransform), typeof(DeveloperConsole));
            var container = Obj("Container", console.transform, Vector3.zero, typeof(RectTransform));
            var scroll = Obj("ScrollView", container.transform, Vector3.zero, typeof(RectTransform), typeof(ScrollRect)).Get<ScrollRect>();
            scroll.content = (RectTransform)Obj("Content", scroll.transform, Vector3.zero, typeof(RectTransform)).transform;
            var input = Obj("Input", container.transform, new Vector3(0, -400), typeof(Image), typeof(InputField)).Get<InputField>();
            input.textComponent = Label(input.transform, "Text", "", 0, 0);
            Label(input.transform, "Prefix", ">", -500, 0);
            console.Get<DeveloperConsole>().Set("_MainContainer", container.transform).Set("_Input", input)
                .Set("_ScrollView", scroll).New("_FontSettings");
        }
    }
}
