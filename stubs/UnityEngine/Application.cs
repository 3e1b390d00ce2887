// Stand-in for the Unity engine (UnityEngine): Application, paths (settings of the stand-in), scene loading and quitting.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        static string m_persistent = "";
        static readonly List<string> levels = new List<string>();
        static readonly List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();

        /// <summary>
        /// This is read-only in Unity but settable here. Setting persistentDataPath also reloads
        /// PlayerPrefs.
        /// </summary>
        public static string dataPath { get; set; } = "";
        public static string persistentDataPath
        {
            get { return m_persistent; }
            set { if (m_persistent == value) return; m_persistent = value; PlayerPrefs.Reload(); }
        }
        public static string loadedLevelName { get; private set; } = "";
        public static int loadedLevel { get { int i = levels.IndexOf(loadedLevelName); if (i < 0) { levels.Add(loadedLevelName); i = levels.Count - 1; } return i; } }
        public static bool isQuitting { get; private set; }

        // At the start of the next frame: the scene's objects but DontDestroyOnLoad ones go, the host puts in the new scene.
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation();
            pending.Add(new KeyValuePair<string, AsyncOperation>(levelName, op));
            return op;
        }

        internal static void LoadPending()
        {
            foreach (var p in pending.ToArray())
            {
                pending.Remove(p);
                foreach (GameObject go in GameObject.scene.ToArray())
                    if (!go.destroyed && go.transform.parent == null && !go.keep) Player.DestroyNow(go);
                loadedLevelName = p.Key;
                Time.levelLoadTime = Time.time;
                Player.OnSceneLoad?.Invoke(p.Key);
                p.Value.progress = 1f;
                p.Value.isDone = true;
            }
        }

        /// <summary>
        /// Unity shuts the player down here. This stub only sets isQuitting.
        /// </summary>
        public static void Quit() { isQuitting = true; }

        internal static void Reset() { loadedLevelName = ""; isQuitting = false; pending.Clear(); levels.Clear(); }
    }
}
