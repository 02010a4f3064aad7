// The scenes of the game, registered by name; each one is set up in code as the editor would hold it.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    public static class Scenes
    {
        public static void Register()
        {
            Add("entry", EntryScene.Build);
            Add("menu", MenuScene.Build);
            Add("panda", PandaScene.Build);
            Add("hiscore", OtherScenes.Hiscore);
            Add("settings", OtherScenes.Settings);
            Add("config", OtherScenes.Config);
            Add("credits", OtherScenes.Credits);
            Add("dev", OtherScenes.Dev);
        }

        // Every scene has an event system, as the engine's UI needs one.
        static void Add(string name, Action build) =>
            EngineHost.RegisterScene(name, () => { Build.Obj("EventSystem", typeof(EventSystem)); build(); });
    }
}
