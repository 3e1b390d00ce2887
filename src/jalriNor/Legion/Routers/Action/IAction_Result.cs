namespace jalriNor.Legion.Routers.Action
{
    /// <summary>
    /// Marks an action that returns a result.
    /// </summary>
    public interface IAction_Result
    {
    }
}
