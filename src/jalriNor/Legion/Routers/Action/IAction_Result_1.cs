/*
 * Router action that returns an object, with one type argument per call.
 */
namespace jalriNor.Legion.Routers.Action
{
    public interface IAction_Result_1 : IAction, IAction_Result
    {
        object ActWithResult<T1>(params object[] data); 
    }
}
