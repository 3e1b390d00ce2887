/*
 * Creates a scene item from a spawn row and keeps that row on it. Generate names the object from
 * the row's id and the caller's index: id "barrel" with index 3 gives "barrel_3". It sets position
 * and angles after parenting, so they are world values, not offsets from the parent.
 */
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Unity.GameObjects;

namespace yX.Items
{
    /// <summary>
    /// A scene item of a wave (barrel, pickup...), placed from its SpawnItemConfig row.
    /// </summary>
    public class ak_Item : MonoBehaviour
    {
        public SpawnItemConfig Config;

        public static ak_Item Generate(SpawnItemConfig config, int index, Transform parent)
        {
            GameObject go = ak_ResourcesProvider.Instantiate<GameObject>("Prefabs/" + config.prefab_url);
            go.name = config.id + "_" + index;
            go.transform.parent = parent;
            go.transform.position = new ak_Vector3(config.spawn_position).ToVector3();
            go.transform.eulerAngles = new ak_Vector3(config.spawn_rotation).ToVector3();
            ak_Item item = go.GetComponentOrNew<ak_Item>();
            item.Config = config;
            return item;
        }
    }
}
