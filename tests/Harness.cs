using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Runs the start as the program does: the scenes, the entry scene, then commands; Output holds what it printed.
    public sealed class Game : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;
        public readonly string Prefs = Path.GetTempFileName();

        public Game(string prefsText = "")
        {
            File.WriteAllText(Prefs, prefsText);
            Console.SetOut(output);
            Scenes.Register();
            EngineHost.Start("entry", Prefs);
        }

        public string Output => output.ToString();

        // Runs the commands and returns what they printed.
        public string Run(params string[] commands)
        {
            int from = output.GetStringBuilder().Length;
            foreach (string line in commands)
                Commands.Run(line);
            return output.ToString().Substring(from);
        }

        public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

        public void Dispose()
        {
            Console.SetOut(console);
            File.Delete(Prefs);
        }
    }
}
