using UnityEngine;

namespace jalriNor.Unity
{
    /// <summary>
    /// The live component of type T: the one that woke last, else one found in the scene, else a new object carrying it.
    /// </summary>
    public class SingletonScript<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T sInstance;

        public static T Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = (T)FindObjectOfType(typeof(T));
                }
                if (sInstance == null)
                {
                    sInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return sInstance;
            }
        }

        public virtual void Awake()
        {
            sInstance = this as T;
        }
    }
}
