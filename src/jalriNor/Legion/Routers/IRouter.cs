/*
 * Dispatches named actions with untyped params data, either for effect or for a typed result.
 * Route and RouteWithResult each come in forms with zero to four extra type arguments. These match
 * the arity of the IAction_Void_N and IAction_Result_N interfaces. Named IProvider instances are
 * registered, removed and looked up by name, and GetAction finds a single action by its name.
 */
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers
{
    public interface IRouter
    {
        void Route(string actionName);

        void Route(string actionName, params object[] data);

        void Route<T1>(string actionName, params object[] data);

        void Route<T1, T2>(string actionName, params object[] data);

        void Route<T1, T2, T3>(string actionName, params object[] data);

        void Route<T1, T2, T3, T4>(string actionName, params object[] data);

        TResult RouteWithResult<TResult>(string actionName,
            params object[] data);

        TResult RouteWithResult<TResult, T1>(string actionName,
            params object[] data);

        TResult RouteWithResult<TResult, T1, T2>(string actionName,
            params object[] data);

        TResult RouteWithResult<TResult, T1, T2, T3>(string actionName,
            params object[] data);

        TResult RouteWithResult<TResult, T1, T2, T3, T4>(string actionName,
            params object[] data);

        void RegisterProvider(string providerName, IProvider provider);

        void UnregisterProvider(string providerName);

        IProvider GetProvider(string providerName);

        IAction GetAction(string actionName);
    }
}
