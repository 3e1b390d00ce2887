/*
 * Router action with no result and one type argument per call.
 */
namespace jalriNor.Legion.Routers.Action
{
    public interface IAction_Void_1 : IAction
    {
        void Act<T1>(params object[] data); 
    }
}
