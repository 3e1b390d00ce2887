using UnityEngine;
using jalriNor.Excel;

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
            GameObject go = Object.Instantiate(Resources.Load("Prefabs/" + config.prefab_url)) as GameObject;
            go.name = config.id + "_" + index;
            go.transform.parent = parent;
            go.transform.position = new ak_Vector3(config.spawn_position).ToVector3();
            go.transform.eulerAngles = new ak_Vector3(config.spawn_rotation).ToVector3();
            ak_Item item = go.GetComponent<ak_Item>();
            if (item == null)
            {
                item = go.AddComponent<ak_Item>();
            }
            item.Config = config;
            return item;
        }
    }
}
