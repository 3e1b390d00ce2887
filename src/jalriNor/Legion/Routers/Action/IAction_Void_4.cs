/*
 * Router action with no result and four type arguments per call.
 */
namespace jalriNor.Legion.Routers.Action
{
    public interface IAction_Void_4 : IAction
    {
        void Act<T1, T2, T3, T4>(params object[] data); 
    }
}
