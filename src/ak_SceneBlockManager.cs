using System;
using jalriNor.Unity;

/// <summary>
/// Loads the stage's scenery blocks, then calls OnLoaded. Scenery is art, so there is nothing to load here.
/// </summary>
public class ak_SceneBlockManager : SingletonScript<ak_SceneBlockManager>
{
    public Action OnLoaded;

    public void Init()
    {
        if (OnLoaded != null)
        {
            OnLoaded();
        }
    }
}
