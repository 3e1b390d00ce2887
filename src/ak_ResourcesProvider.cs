using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class ak_ResourcesProvider
{
    public static T Instantiate<T>(string path) where T : UnityEngine.Object
    {

        return Object.Instantiate(Load(path)) as T;
    }

    /// <summary>
    /// Instantiate the specified path and type.
    /// </summary>
    /// <param name="path">Path.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static T InstantiateComponent<T>(string path) where T : Component
    {
        return InstantiateComponent<T>(Load<GameObject>(path));
    }

    /// <summary>
    /// Instantiate the specified original and type.
    /// </summary>
    /// <param name="original">Original.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static T InstantiateComponent<T>(GameObject original) where T : Component
    {
        GameObject go = Object.Instantiate(original) as GameObject;

        // The copy takes the original's parent, position and rotation. The returned component is
        // null if the type is not on the object.
        go.transform.parent = original.transform.parent;
        go.transform.position = original.transform.position;
        go.transform.rotation = original.transform.rotation;
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Instantiate the specified path and type.
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="type">Type.</param>
    public static Component InstantiateComponent(string path, Type type)
    {
        return InstantiateComponent(Load<GameObject>(path), type);
    }

    /// <summary>
    /// Instantiate the specified orig and type.
    /// </summary>
    /// <param name="orig">Original.</param>
    /// <param name="type">Type.</param>
    public static Component InstantiateComponent(GameObject orig, Type type)
    {
        GameObject go = Object.Instantiate(orig) as GameObject;

        go.transform.parent = orig.transform.parent;
        go.transform.position = orig.transform.position;
        go.transform.rotation = orig.transform.rotation;
        return go.GetComponent(type);
    }

    public static Object Load(string path)
    {
        return Resources.Load(path);
    }

    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        // Returns null when the path is missing or the asset is not of type T.
        return Resources.Load(path) as T;
    }

}
