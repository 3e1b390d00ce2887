/*
 * Router action that returns an object, with four type arguments per call.
 */
namespace jalriNor.Legion.Routers.Action
{
    public interface IAction_Result_4 : IAction, IAction_Result
    {
        object ActWithResult<T1, T2, T3, T4>(params object[] data); 
    }
}
