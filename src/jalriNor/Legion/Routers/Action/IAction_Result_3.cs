/*
 * Router action that returns an object, with three type arguments per call.
 */
namespace jalriNor.Legion.Routers.Action
{
    public interface IAction_Result_3 : IAction, IAction_Result
    {
        object ActWithResult<T1, T2, T3>(params object[] data);
    }
}
