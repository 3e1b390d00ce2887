using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;

namespace jalriNor.Unity
{
    /// <summary>
    /// Objects by name, kept once found, so they can still be found after they are deactivated.
    /// </summary>
    public class GameObjectPool : Singleton<GameObjectPool>
    {
        private Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

        public GameObject Find(string name)
        {
            GameObject go;
            if (!objects.TryGetValue(name, out go) || go == null)
            {
                objects[name] = go = GameObject.Find(name);
            }
            return go;
        }
    }
}
