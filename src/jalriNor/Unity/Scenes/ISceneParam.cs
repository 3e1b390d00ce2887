namespace jalriNor.Unity.Scenes
{
    /// <summary>
    /// What a scene is given when it is loaded.
    /// </summary>
    public interface ISceneParam
    {
    }
}
