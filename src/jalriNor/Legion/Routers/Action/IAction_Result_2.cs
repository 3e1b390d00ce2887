/*
 * Router action that returns an object, with two type arguments per call.
 */
namespace jalriNor.Legion.Routers.Action
{
    public interface IAction_Result_2 : IAction, IAction_Result
    {
        object ActWithResult<T1, T2>(params object[] data); 
    }
}
