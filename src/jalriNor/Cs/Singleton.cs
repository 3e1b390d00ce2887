using System;

namespace jalriNor.Cs
{
    /// <summary>
    /// One lazily created instance of T, made through its constructor even when that is not public.
    /// </summary>
    public class Singleton<T> where T : class
    {
        private static T sInstance;

        public static T Instance
        {
            get { return sInstance ?? (sInstance = (T)Activator.CreateInstance(typeof(T), true)); }
        }
    }
}
