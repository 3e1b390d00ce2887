using UnityEngine;

namespace jalriNor.Unity.GameObjects
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The active object with this name, else a new one.
        /// </summary>
        public static GameObject FindOrNew(this string name)
        {
            GameObject go = GameObject.Find(name);
            return go != null ? go : new GameObject(name);
        }

        public static T GetComponentOrNew<T>(this GameObject go) where T : Component
        {
            T component = go.GetComponent<T>();
            return component != null ? component : go.AddComponent<T>();
        }
    }
}
