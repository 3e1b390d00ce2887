/*
 * Creates and saves self-driving enemies. Generate instantiates the prefab inactive under a parent
 * and places it from either a JSON record or a SpawnItemConfig row. It then passes the remaining
 * data to the subclass's InitAI. ExportAsJson writes the keys the JSON overload reads back, and
 * MakeReservedField is the subclass hook for reserved text.
 */
using UnityEngine;
using LitJson;
using jalriNor.Excel;

/// <summary>
/// Self-driving enemy AI (no event list): built from a level record (ai_type "1") or from a
/// SpawnItemConfig whose reserved field carries the AI data.
/// </summary>
public abstract class ak_AutoCharacterAIBase : ak_AIControllerBase<CharacterStateEnum>
{
    public virtual JsonData ExportAsJson()
    {
        JsonData data = new JsonData();
        data["prefab_url"] = GetComponent<ak_Enemy>().SpawnItemConfig.prefab_url;
        // Position and rotation are written in ak_Vector3's string form, which the JSON Generate
        // parses back.
        data["position"] = new ak_Vector3(transform.position).ToString();
        data["rotation"] = new ak_Vector3(transform.eulerAngles).ToString();
        return data;
    }

    public virtual string MakeReservedField()
    {
        return string.Empty;
    }

    public virtual void InitAI(JsonData data, Transform parent)
    {
    }

    public static ak_Enemy Generate(JsonData data, Transform parent)
    {
        ak_Enemy enemy = instantiate(data["prefab_url"].ToString(), parent);
        // The prefab path is copied into the enemy's config so a later ExportAsJson writes the
        // same path.
        enemy.SpawnItemConfig.prefab_url = data["prefab_url"].ToString();
        // Position and rotation are optional. Without them the prefab's own transform values stay.
        if (data.Keys.Contains("position"))
        {
            enemy.transform.position = new ak_Vector3(data["position"].ToString()).ToVector3();
        }
        if (data.Keys.Contains("rotation"))
        {
            enemy.transform.eulerAngles = new ak_Vector3(data["rotation"].ToString()).ToVector3();
        }
        enemy.GetComponent<ak_AutoCharacterAIBase>().InitAI(data, parent);
        return enemy;
    }

    public static ak_Enemy Generate(SpawnItemConfig itemConfig, Transform parent)
    {
        ak_Enemy enemy = instantiate(itemConfig.prefab_url, parent);
        enemy.SpawnItemConfig = itemConfig;
        enemy.transform.position = new ak_Vector3(itemConfig.spawn_position).ToVector3();
        enemy.transform.eulerAngles = new ak_Vector3(itemConfig.spawn_rotation).ToVector3();
        // mission_type is text in the row, and int.Parse throws on empty or non-numeric text.
        enemy.MissionType = (CharacterMissionEnum)int.Parse(itemConfig.mission_type);
        enemy.GetComponent<ak_AutoCharacterAIBase>().InitAI(JsonMapper.ToObject(itemConfig.reserved), parent);
        return enemy;
    }

    /// <summary>
    /// The enemy is made inactive at once; it wakes when its spawn point spawns it.
    /// </summary>
    static ak_Enemy instantiate(string url, Transform parent)
    {
        ak_Enemy enemy = ak_ResourcesProvider.InstantiateComponent<ak_Enemy>("Prefabs/" + url);
        enemy.gameObject.SetActiveRecursively(false);
        enemy.transform.parent = parent;
        return enemy;
    }
}
