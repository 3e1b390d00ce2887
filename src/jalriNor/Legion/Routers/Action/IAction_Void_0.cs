/*
 * Router action with no result that takes untyped params data.
 */
namespace jalriNor.Legion.Routers.Action
{
    public interface IAction_Void_0 : IAction
    {
        void Act(params object[] data); 
    }
}
