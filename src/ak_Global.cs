using jalriNor.Excel;
using jalriNor.Unity;

/// <summary>
/// The chapter and stage being played.
/// </summary>
public class ak_Global : SingletonScript<ak_Global>
{
    public string CurrentChapterId;

    public string CurrentStageId;

    public StageConfig GetCurrStageConfig()
    {
        return ak_GameData.Instance.GetStageConfig(CurrentStageId);
    }
}
