// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the game's scripts with their lifecycle messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;

        // Sends OnEnable/OnDisable when "awake, enabled and on an active object" changes.
        internal void SyncEnabled()
        {
            bool want = awoken && m_enabled && !destroyed && m_gameObject != null && m_gameObject.live;
            if (want == enableSent) return;
            enableSent = want;
            Call(want ? "OnEnable" : "OnDisable");
        }

        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        // The most derived method of that name (any access), preferring one taking an argument when one is given.
        static MethodInfo Find(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            m = null;
            for (Type k = type; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
                foreach (MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n == 0 && m == null) m = mi;
                    if (n == 1 && withArg) { m = mi; break; }
                }
            return methods[key] = m;
        }

        // Calls a message method; a returned IEnumerator runs as a coroutine. False when there is no such method.
        internal bool Call(string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = Find(GetType(), name, withArg);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e) StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Player.Fail(e.InnerException); }
            catch (ArgumentException e) { Player.Fail(e); }
            return true;
        }

        internal void RunStart()
        {
            if (started) return;
            started = true;
            Call("Start");
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Find(GetType(), methodName, value != null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Coroutine.Start(this, e, methodName);
        }
        public void StopCoroutine(string methodName) { Coroutine.Stop(this, methodName); }
        public void StopAllCoroutines() { Coroutine.StopAll(this); }
    }
}
