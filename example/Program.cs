// The start: registers the scenes, starts the entry scene and runs the commands read from standard input.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Register();
            EngineHost.Start("entry", args.Length > 0 ? args[0] : "PlayerPrefs.txt");
            string line;
            while ((line = Console.ReadLine()) != null)
                Commands.Run(line);
            EngineHost.Quit();
            return 0;
        }
    }
}
