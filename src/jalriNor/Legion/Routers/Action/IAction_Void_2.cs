/*
 * Router action with no result and two type arguments per call.
 */
namespace jalriNor.Legion.Routers.Action
{
    public interface IAction_Void_2 : IAction
    {
        void Act<T1, T2>(params object[] data); 
    }
}
