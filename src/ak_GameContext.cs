using System;
using System.Collections.Generic;

using UnityEngine;
using jalriNor.Unity;

[Serializable]
public class StageInfo {
    /// <summary>
    /// The id also names the level file.
    /// </summary>
    public string stageId;       // the set id, e.g. s1_1 as file name
    public string stage_blocks;  // the stage block config
    public List<Wave> stage_waves;   // the wave infomation
    public string start_position;   // the start position
    public string start_rotation;   // the start rotation

    public StageInfo() { }
}

public class ak_GameContext {

    /// <summary>
    /// Key into StageIdList; it must be 0 or 1 to find an entry.
    /// </summary>
    public static int CurrentStageZoneId = 0;

    /// <summary>
    /// Position inside the zone's list, from 0 to 3.
    /// </summary>
    public static int CurrentStageIndex = 0;

    /// <summary>
    /// Fixed stage order for each zone; zone 1 uses the same ids as zone 0 in a different order.
    /// </summary>
    public static Dictionary<int, List<string>> StageIdList;

    static ak_GameContext() {
        Dictionary<int, List<string>> dict
            = new Dictionary<int, List<string>>();

        dict.Add(0, new List<string>() { "s0", "s1", "s2", "s3" });
        dict.Add(1, new List<string>() { "s2", "s1", "s3", "s0" });

        StageIdList = dict;
    }
}
