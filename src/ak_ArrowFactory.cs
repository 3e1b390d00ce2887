/*
 * Singleton that builds arrows and hit effects from Resources, using the ArrowType value as an
 * index into the name lists. Arrow prefabs are loaded once into a cache, from the normal or
 * low-quality folder depending on the system level, and each new arrow plays the shoot sound. The
 * release methods hand objects to the shared object pool.
 */
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Excel;
using jalriNor.Unity;

public class ak_ArrowFactory : SingletonScript<ak_ArrowFactory>
{
    public static string ArrowPathRoot = "Prefabs/Arrows/";
    public static string ArrowPathRootLow = "Prefabs/Arrows/low/";
    public static string EffectPathRoot = "Prefabs/Effects/";

    List<string> arrowNames = new List<string>
    {
        "ArrowNormal",
        "ArrowExplosive",
        "ArrowSplit",
        "ArrowArPenetration"
    };
    List<string> effectNames = new List<string>
    {
        "Explode_sky_01",
        "Explode_sky_01",
        "Explode_sky_01",
        "Explode_sky_01"
    };

    // 不再每次都获取箭矢的prefab，在第一次获取时就保存在此，下次获取直接从这个数组拿
    GameObject[] ArrowPrefabs = new GameObject[4];

    [HideInInspector]
    public bool LastShootEffectPlaying = false;

    [SerializeField]
    bool alwaysPlayLastShootEffect = false;

    private void Start()
    {
    }

    public GameObject NewArrow(ArrowType type, Vector3 position, Quaternion rot)
    {
        // The folder is chosen only on the first request for each type; later calls reuse the
        // cached prefab even if the system level changes.
        if (ArrowPrefabs[(int) type] == null)
        {
            if (SysInfoManager.IsSysLevelHighOrMid)
            {
                ArrowPrefabs[(int) type] = Resources.Load(ArrowPathRoot + arrowNames[(int) type]) as GameObject;
            }
            else
            {
                ArrowPrefabs[(int)type] = Resources.Load(ArrowPathRootLow + arrowNames[(int)type]) as GameObject;
            }
        }

        SoundManager.Instance.PlayEffect("player_shoot", true);
        return Instantiate(ArrowPrefabs[(int)type], position, rot) as GameObject;
    }
    public void ReleaseArrowObj(GameObject obj)
    {
        ak_ObjectPool.GetInstance().Store(obj);
    }

    public GameObject NewHitEffect(ArrowType type, Vector3 position, Quaternion rot)
    {
        // Effects are loaded on every call without caching, and all four entries name the same
        // effect.
        GameObject effect = Resources.Load(EffectPathRoot + effectNames[(int)type]) as GameObject;
        return Instantiate(effect, position, rot) as GameObject;
    }
    public void ReleaseHitEffectObj(GameObject obj)
    {
        ak_ObjectPool.GetInstance().Store(obj);
    }

    public bool AlwaysPlayLastShootEffect()
    {
        return alwaysPlayLastShootEffect;
    }
}
