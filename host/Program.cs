using System;
using System.IO;
using UnityEngine;

namespace ArcheryHost
{
    // The start: plays the Unity player's part. Usage: dotnet run --project host [SAVE_FOLDER] < commands
    public static class Program
    {
        public static int Main(string[] args)
        {
            string save = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "save");
            Game.Boot(save);
            string line;
            while (!Application.isQuitting && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                Console.Write(Commands.Run(line));
            }
            return 0;
        }
    }
}
