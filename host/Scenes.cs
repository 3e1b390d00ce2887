using System;
using System.Linq;
using UnityEngine;

namespace ArcheryHost
{
    // Puts in each scene's objects that the game's code looks up and that nothing creates on demand.
    public static class Scenes
    {
        // The boot scene's objects, kept across loads as a Unity player keeps its first scene's managers.
        static readonly string[] BootObjects =
        {
            "Handler", "UnityHandler", "TimerManager", "ak_Global", "UIActionHandler", "SoundManager",
            "ak_NGUIManager", "ArcheryUnityHandler",
        };

        static Type GameType(string name)
        {
            return typeof(Handler).Assembly.GetTypes().First(t => t.Name == name);
        }

        public static void BuildBoot()
        {
            foreach (string name in BootObjects)
                UnityEngine.Object.DontDestroyOnLoad(new GameObject(name, GameType(name)));
            var boot = new GameObject("Boot");
            boot.AddComponent(typeof(Handler).Assembly.GetTypes()
                .First(t => !t.IsAbstract && typeof(jalriNor.Unity.Scenes.AbsSceneLoading).IsAssignableFrom(t)));
        }

        // Called by the engine stand-in after a scene's old objects are gone.
        public static void Load(string scene)
        {
            var view = Resources.Load("Prefabs/Scenes/" + scene) as GameObject;
            if (view != null) UnityEngine.Object.Instantiate(view).name = scene;
            if (scene == "PlayingScene") PlayingScene.Build();
        }

        public static string CurrentScreen()
        {
            var current = DoodleLegion.Instance.UICurrent();
            return current == null ? null : current.Key();
        }
    }
}
