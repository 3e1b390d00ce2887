using jalriNor.Unity.Scenes;

/// <summary>
/// Starts the game from the boot scene: the loading screen, then "Main" through "LoadingScene",
/// whose finish opens the menu (ak_NGUIManager.OnLoadingFinish).
/// </summary>
public class ak_SceneLoading : AbsSceneLoading
{
    public override bool LoadingHandled()
    {
        DoodleLegion.Instance.UINext<ak_LoadingState>();
        DoodleLegion.Instance.SceneLoadAsync("Main", "LoadingScene");
        return true;
    }
}
