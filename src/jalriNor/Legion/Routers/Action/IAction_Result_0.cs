/*
 * Router action that returns an object from untyped params data.
 */
namespace jalriNor.Legion.Routers.Action
{
    public interface IAction_Result_0 : IAction, IAction_Result
    {
        object ActWithResult(params object[] data); 
    }
}
