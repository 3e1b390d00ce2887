/*
 * Pools effect and projectile GameObjects so that they are reused instead of being created again.
 * New pops an inactive object stored under key + "(Clone)", or else instantiates one. Store pushes
 * an object under its current name, parents it to the pool and deactivates it. The two keys line
 * up because Unity names a fresh instance "<prefab name>(Clone)", and reused objects keep that
 * name. Effect and missile prefabs are loaded lazily and cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 对象池。
/// http://unitygems.com/object-pools3/
/// http://docscn.u3d.cn/Technique/Optimization-Pooling/
/// 参考之。
/// </summary>
public class ak_ObjectPool : MonoBehaviour
{
    private static ak_ObjectPool _instance;

    /// <summary>
    /// 弓弩子弹预设缓存。
    /// </summary>
    private GameObject _missle;

    private Dictionary<string, GameObject> effectPrefabs = new Dictionary<string, GameObject> { };

    private List<string> effectNames = new List<string>() { "BloodSplash_01", "effect_bomb_ground", "BulletTrajectory"};

    public Dictionary<string, Stack<GameObject>> dic = new Dictionary<string, Stack<GameObject>>();

    public static ak_ObjectPool GetInstance()
    {
        // Unity's bool conversion treats a destroyed pool as missing, so the scene is searched
        // again.
        if (!_instance)
        {
            _instance = FindObjectOfType(typeof(ak_ObjectPool)) as ak_ObjectPool;
            if (!_instance)
            {
                // The error is only logged, and callers then receive null.
                Debug.LogError("Get EffectPool instance failed!");
            }
        }
        return _instance;
    }

    public void Prepare()
    {
        GameObject obj = GetEffectPrefab(0);
        // On a first call the stack is empty, so New instantiates the prefab and Store parks it
        // inactive. The pool then holds one ready instance of effect 0.
        GameObject inst = New(obj.name,obj, Vector3.zero, Quaternion.identity);
        Store(inst);
    }

    public GameObject GetEffectPrefab(int index)
    {
        // The index must be 0 to 2. Each prefab is loaded only once and then served from
        // effectPrefabs.
        if (!effectPrefabs.ContainsKey(effectNames[index]))
        {
            effectPrefabs.Add(effectNames[index],ak_ResourcesProvider.Load<GameObject>("Prefabs/Effects/" + effectNames[index]));
        }
        return effectPrefabs[effectNames[index]];
    }

    /// <summary>
    /// 导弹预设缓存。
    /// </summary>
    /// <value>The missile prefab.</value>
    public GameObject MisslePrefab
    {
        get
        {
            if (_missle == null)
            {
                _missle = ak_ResourcesProvider.Load<GameObject>("Prefabs/Enemys/Missile");
            }
            return _missle;
        }
    }

    /// <summary>
    /// 一个给定类型游戏对象的缓存
    /// </summary>
    /// <returns>The new UnityEngine.GameObject.</returns>
    /// <param name="key">Key.</param>
    /// <param name="obj">Object.</param>
    /// <param name="position">Position.</param>
    /// <param name="rotation">Rotation.</param>
    public GameObject New(string key, GameObject obj, Vector3 position, Quaternion rotation)
    {

        GameObject go;
        // For example, key "BloodSplash_01" looks up the stack "BloodSplash_01(Clone)", which is
        // the name Store files that prefab's instances under.
        var cloneKey = key + "(Clone)";
        if (dic.ContainsKey(cloneKey) && dic[cloneKey].Count > 0)
        {
            Stack<GameObject> stack = dic[cloneKey];
            // 如果存在 则弹出它的缓存数据并设置初始化
            go = stack.Pop();
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.SetActiveRecursively(true);
        }
        else
        {
            // 否则创建该游戏对象
            go = Instantiate(obj, position, rotation) as GameObject;
        }
        return go;
    }

    /// <summary>
    /// 存储一个游戏对象。当当前游戏对象将被析构时非常方便的一个方法。
    /// </summary>
    /// <param name="go">Go.</param>
    public GameObject Store(GameObject go)
    {
        // The stack key is the object's current name, so an object renamed after New lands in a
        // different stack and is never popped for its original key.
        var key = go.name;
        if (!dic.ContainsKey(key))
        {
            dic[key] = new Stack<GameObject>();
        }
        dic[key].Push(go);
        go.transform.parent = transform;
        go.SetActiveRecursively(false);
        return go;
    }

    private void OnDestroy()
    {
    }
}
