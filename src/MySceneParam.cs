/*
 * Holds one stage id string as an ISceneParam, set on construction and changeable through its
 * property.
 */
using UnityEngine;
using jalriNor.Unity.Scenes;

/// <summary>
/// Scene Parameter
/// </summary>
public class MySceneParam : ISceneParam
{
    // Stage id
    private string stageId;

    public MySceneParam(string stageId)
    {
        this.stageId = stageId;
    }

    public string StageId
    {
        get { return stageId; }
        set { stageId = value; }
    }
}
