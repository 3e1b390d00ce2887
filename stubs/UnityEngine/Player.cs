// Stand-in for the Unity engine (UnityEngine): Player, the player loop that the host and tests drive (stand-in only, no Unity API).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static float fixedTime;

        // Called by Application.LoadLevelAsync once the old scene's objects are gone, to put in the new scene.
        public static Action<string> OnSceneLoad;

        public static void PressKey(KeyCode k) { Input.pressed.Add(k); }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (int n = (int)Math.Ceiling(seconds / dt - 1e-4); n > 0; n--) Step(dt);
        }

        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            // Time advances by the given dt rather than by the wall clock, so even
            // realtimeSinceStartup is simulated here, unlike Unity, where it follows real time.
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            Application.LoadPending();

            foreach (MonoBehaviour mb in Live()) Started(mb);
            fixedTime += Time.deltaTime;
            float delta = Time.deltaTime;
            // Unity caps how much time one frame can feed to fixed steps (Time.maximumDeltaTime);
            // there is no cap here, so one long dt runs every FixedUpdate and physics step it
            // covers.
            while (Time.fixedDeltaTime > 0f && fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Live()) if (Started(mb)) mb.Call("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = delta;
            foreach (MonoBehaviour mb in Live()) if (Started(mb)) mb.Call("Update");
            Coroutine.Resume(false);
            foreach (GameObject go in GameObject.scene.ToArray())
                if (go.live)
                    foreach (Component c in go.components.ToArray())
                        if (!c.destroyed && go.live && (!(c is Behaviour b) || b.m_enabled)) c.EngineUpdate(Time.deltaTime);
            foreach (MonoBehaviour mb in Live()) if (Started(mb)) mb.Call("LateUpdate");
            Coroutine.Resume(true);

            foreach (var d in destroyQueue.ToArray())
                if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            Input.current.Clear();
        }

        static List<MonoBehaviour> Live()
        {
            var r = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.scene.ToArray())
                if (go.live) foreach (Component c in go.components) if (c is MonoBehaviour mb) r.Add(mb);
            return r;
        }

        // Runs Start once before the first update of an enabled script; false when it should not update now.
        static bool Started(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.enableSent) return false;
            mb.RunStart();
            return !mb.destroyed && mb.enableSent;
        }

        // Exceptions thrown by game code inside engine calls are logged and swallowed, as Unity does.
        internal static void Fail(Exception e) { Debug.LogException(e); }

        // Destroys every object (DontDestroyOnLoad ones too) and clears the engine's statics.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.scene.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            GameObject.scene.Clear();
            Coroutine.running.Clear();
            destroyQueue.Clear();
            fixedTime = 0f;
            OnSceneLoad = null;
            Time.Reset(); Input.Reset(); Application.Reset(); Resources.Reset(); PlayerPrefs.Reload();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = GameObject.Tree(go);
                go.m_active = false;
                GameObject.Sync(go);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) mb.Call("OnDestroy");
                go.transform.m_parent?.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    GameObject.scene.Remove(g);
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutine.StopAll(mb);
                    mb.destroyed = true;
                    mb.SyncEnabled();
                    mb.destroyed = false;
                    if (mb.awoken) mb.Call("OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
    }
}
