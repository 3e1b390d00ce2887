/*
 * Finds the game's source folder and starts the game for a host run. Boot resets Player, sets the
 * data and save paths, routes scene loads to Scenes.Load and builds the boot scene. It then steps
 * frames through Player.Run until the Main scene shows a screen other than the loading state, or
 * until time runs out.
 */
using System;
using System.IO;
using UnityEngine;

namespace ArcheryHost
{
    public static class Game
    {
        // The folder holding the game's scripts and Resources (Application.dataPath).
        public static string SrcDir
        {
            get
            {
                // Walks up one parent at a time from the running assembly's folder and returns the
                // first src folder that holds the project file. The root's Parent is null, which
                // ends the loop and reaches the throw.
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "src", "Assembly-CSharp.csproj")))
                        return Path.Combine(dir.FullName, "src");
                throw new DirectoryNotFoundException("src/Assembly-CSharp.csproj not found above " + AppContext.BaseDirectory);
            }
        }

        // Boots the game on a save folder and runs frames until the first screen after loading is up.
        public static void Boot(string saveFolder)
        {
            Player.Reset();
            Directory.CreateDirectory(saveFolder);
            Application.dataPath = SrcDir;
            Application.persistentDataPath = Path.GetFullPath(saveFolder);
            Player.OnSceneLoad = Scenes.Load;
            Scenes.BuildBoot();
            // Steps in 0.1 s slices for at most 20 s of game time and stops early if the
            // application quits. A null screen counts as the loading state, so Main with no screen
            // yet keeps the loop going.
            for (float t = 0; t < 20f && !Application.isQuitting; t += 0.1f)
            {
                Wait(0.1f);
                if (Application.loadedLevelName == "Main" && !(Scenes.CurrentScreen() ?? "ak_LoadingState").Equals("ak_LoadingState")) break;
            }
            // One more second always runs after the loop, whether it broke early or timed out.
            Wait(1f);
        }

        public static void Wait(float seconds)
        {
            Player.Run(seconds);
        }
    }
}
