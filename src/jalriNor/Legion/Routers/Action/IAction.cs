namespace jalriNor.Legion.Routers.Action
{
    /// <summary>
    /// Marks anything a provider can hold under an action name.
    /// </summary>
    public interface IAction
    {
    }
}
