/*
 * Holds a stage's id, block list and wave manager, and moves them to and from text files under
 * Resources/Levels. ExportAsJson writes every wave with the start pose. SeprateStages cuts the
 * wave list at the indexes in SeperatintIndexesStr and writes each slice to its own file. Generate
 * reads a level back, building the wave manager, player route root and start pose as children. It
 * resets the spawn point counter first.
 */
using UnityEngine;
using LitJson;

public class ak_GameZone : MonoBehaviour
{
    public string StageId = null;
    public string StageBlocks;
    /// <summary>
    /// Comma-separated, ascending wave indexes, each one starting a slice.
    /// </summary>
    public string SeperatintIndexesStr = string.Empty;
    public ak_WaveManager WaveManager;

    void Awake()
    {
    }

    public void SeprateStages()
    {
        if (string.IsNullOrEmpty(SeperatintIndexesStr))
        {
            Debug.LogError("SeperatintIndexes is not assigned");
            return;
        }

        string[] arr = SeperatintIndexesStr.Split(',');

        for(int i = 0; i < arr.Length; ++i)
        {
            int from = int.Parse(arr[i]);
            // A slice runs up to one before the next index, and the last slice holds only the wave
            // at its own index. "0,3,5" gives waves 0–2, 3–4 and 5–5.
            int to = (i >= arr.Length - 1) ? int.Parse(arr[i]) : (int.Parse(arr[i + 1]) - 1);

            Debug.Log(from + "   " + to);

            // The first slice starts at the stage start. A later slice starts at the previous
            // wave's action position, and that scene transform is rotated to face the slice's
            // first action position.
            Transform startPos = WaveManager.StageStartPosition;
            if (from > 0 )
            {
                Wave pre = WaveManager.Waves[from - 1];
                startPos = pre.ActionPosition;

                if (startPos != null && WaveManager.Waves[from].ActionPosition != null)
                {
                    var direction = WaveManager.Waves[from].ActionPosition.position - startPos.position;
                    var rotation = Quaternion.LookRotation(direction);

                    startPos.rotation = rotation;
                }
            }

            // Each slice is named StageId, an underscore and the slice number, so "S1" gives
            // "S1_0", "S1_1" and so on.
            ExportAsJson(startPos, from, to, StageId + "_" + i);
        }
    }

    /// <summary>
    /// Writes stage_blocks, max_zoom_level, waves keyed "0", "1" and so on, and the start pose as
    /// ak_Vector3 strings, with the rotation as Euler angles. The file goes to
    /// Resources/Levels/&lt;StageId or object name&gt;.txt, where Resources.Load finds it.
    /// </summary>
    public string ExportAsJson()
    {
        Debug.Log("Export data");

        string json = string.Empty;
        ak_WaveManager wm = WaveManager;

        JsonData data = new JsonData();
        data["stage_blocks"] = StageBlocks;
        data["max_zoom_level"] = wm.MaxZoomLevel;
        data["waves"] = new JsonData();
        for (int i = 0; i < wm.Waves.Length; i++)
        {
            data["waves"][i.ToString()] = ak_WaveManager.Wave2JsonData(wm.Waves[i]);
        }

        if (WaveManager.StageStartPosition != null)
        {
            data["start_position"] = new ak_Vector3(WaveManager.StageStartPosition.position).ToString();
            data["start_rotation"] = new ak_Vector3(WaveManager.StageStartPosition.rotation.eulerAngles).ToString();
        }

        json = data.ToJson();

        string filename = !string.IsNullOrEmpty(StageId) ? StageId : gameObject.name;
        ak_FileUtils.WriteToFile(Application.dataPath + "/Resources/Levels/" + filename + ".txt", json);
        return json;
    }

    /// <summary>
    /// Same layout, but the waves from form to to (inclusive) are renumbered from "0" through j, so
    /// each slice file loads on its own.
    /// </summary>
    public string ExportAsJson(Transform startPosition, int form, int to, string filename)
    {
        Debug.Log("Seperate Export data");

        string json = string.Empty;
        ak_WaveManager wm = WaveManager;

        JsonData data = new JsonData();
        data["stage_blocks"] = StageBlocks;
        data["max_zoom_level"] = wm.MaxZoomLevel;
        data["waves"] = new JsonData();

        int j = 0;
        for (int i = form; i <= to; i++)
        {
            data["waves"][j.ToString()] = ak_WaveManager.Wave2JsonData(wm.Waves[i]);
            j++;
        }

        if (startPosition != null)
        {
            data["start_position"] = new ak_Vector3(startPosition.position).ToString();
            data["start_rotation"] = new ak_Vector3(startPosition.rotation.eulerAngles).ToString();
        }

        json = data.ToJson();

        ak_FileUtils.WriteToFile(Application.dataPath + "/Resources/Levels/" + filename + ".txt", json);
        return json;
    }
   
    /// <summary>
    /// filename is a Resources path without extension, such as "Levels/S1_0". Each call adds new
    /// child objects and leaves earlier ones in place.
    /// </summary>
    public void Generate(string filename)
    {
        ak_EnemySpawnPoint.ResetSpawnPointId();
        TextAsset data = (TextAsset)Resources.Load(filename);
        JsonData map = JsonMapper.ToObject(data.text);

        if (map.Keys.Contains("stage_blocks"))
        {
            StageBlocks = map["stage_blocks"].ToString();
        }

        GameObject wmObj = new GameObject("WaveManager", typeof(ak_WaveManager));
        wmObj.transform.parent = transform;
        GameObject routeRoot = new GameObject("PlayerRoute");
        routeRoot.transform.parent = transform;

        ak_WaveManager wm = wmObj.GetComponent<ak_WaveManager>();
        // Wave keys must run from "0" to Count-1 without gaps.
        wm.Waves = new Wave[map["waves"].Count];
        for (int i = 0; i < map["waves"].Count; i++)
        {
            wm.Waves[i] = wm.Generate(map["waves"][i.ToString()], routeRoot, wmObj.transform);
        }

        if (map.Keys.Contains("start_position") && map.Keys.Contains("start_rotation"))
        {
            // wmObj is reused for the start pose object, while wm still refers to the wave
            // manager.
            wmObj = new GameObject("startPos");
            wmObj.transform.parent = transform;
            wmObj.transform.position = new ak_Vector3(map["start_position"].ToString()).ToVector3();
            wmObj.transform.eulerAngles = new ak_Vector3(map["start_rotation"].ToString()).ToVector3();

            wm.StageStartPosition = wmObj.transform;
        }

        if (map.Keys.Contains("max_zoom_level"))
        {
            // max_zoom_level is optional; without it the manager keeps the value it already has.
            wm.MaxZoomLevel = float.Parse(map["max_zoom_level"].ToString());
        }

        WaveManager = wm;
    }
}
