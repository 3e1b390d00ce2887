/*
 * Router action with no result and three type arguments per call.
 */
namespace jalriNor.Legion.Routers.Action
{
    public interface IAction_Void_3 : IAction
    {
        void Act<T1, T2, T3>(params object[] data);
    }
}
