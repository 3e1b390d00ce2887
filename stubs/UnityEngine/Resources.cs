// Stand-in for the Unity engine (UnityEngine): Resources.Load from <dataPath>/Resources (text files and prefab views).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object o) && o != null) return o;
            string b = Path.Combine(Application.dataPath, "Resources", path);
            // Only .prefab, .txt and .json files load, tried in that order; Unity loads any asset
            // type.
            if (File.Exists(b + ".prefab")) o = PrefabView.Parse(Path.GetFileName(path), File.ReadAllLines(b + ".prefab"), g => cache[path] = g);
            else if (File.Exists(b + ".txt")) o = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(b + ".txt") };
            else if (File.Exists(b + ".json")) o = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(b + ".json") };
            else return null;
            return cache[path] = o;
        }

        internal static void Reset() { cache.Clear(); }
    }
}
