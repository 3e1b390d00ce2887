// Stand-in for the Unity engine (UnityEngine): AndroidJavaObject/Class. The Java side is the ad platform and the device:
// getMediaFlag answers 0 (no ads), exit quits, every other call is logged and does nothing.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Dispose() { }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Invoke(methodName, args); return Answer<T>(methodName); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { Invoke(methodName, args); return Answer<T>(methodName); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
        public void SetStatic<T>(string fieldName, T val) { Debug.Log("Java " + className + "." + fieldName + " = " + val); }

        void Invoke(string method, object[] args)
        {
            if (method == "exit") { Application.Quit(); return; }
            if (method != "getMediaFlag") Debug.Log("Java " + className + "." + method + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }

        /// <summary>
        /// Any result other than an AndroidJavaObject comes back as its type's default, where Unity
        /// returns the value the Java side gives.
        /// </summary>
        T Answer<T>(string member) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member) : default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
