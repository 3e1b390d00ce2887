using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// Builds the stage from its level file Levels/StageId through an ak_GameZone and hands out its wave manager.
/// </summary>
public class ak_StageLoader : SingletonScript<ak_StageLoader>
{
    public string StageId;

    private ak_WaveManager waveManager;

    public ak_WaveManager WaveManager
    {
        get { return waveManager; }
    }

    public void Init()
    {
        ak_GameZone zone = new GameObject("GameZone", typeof(ak_GameZone)).GetComponent<ak_GameZone>();
        zone.StageId = StageId;
        zone.Generate("Levels/" + StageId);
        waveManager = zone.WaveManager;
    }
}
