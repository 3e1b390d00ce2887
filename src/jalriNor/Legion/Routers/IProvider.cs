/*
 * Named registry of actions: registers, unregisters and looks up an IAction by its name.
 */
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers
{
    public interface IProvider
    {
        void RegisterAction(string actionName, IAction action);

        void UnregisterAction(string actionName);

        IAction GetAction(string actionName);
    }
}
