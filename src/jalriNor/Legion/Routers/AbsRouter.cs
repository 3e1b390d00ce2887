/*
 * Dispatches action names to actions held by named providers, casting each action to the interface
 * that matches the number of type arguments used. The subclass fills the provider table in Init,
 * which this base constructor calls. Every Route overload finds the action across all providers
 * and calls Act with the data array; RouteWithResult does the same through ActWithResult and casts
 * the returned object to TResult. An unknown action name does nothing for Route and gives
 * default(TResult) for RouteWithResult.
 */
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers
{
    /// <summary>
    /// Router
    /// </summary>
    public abstract class AbsRouter : IRouter
    {
        /// <summary>
        /// Execute method name
        /// </summary>
        private const string METHOD_ACT = "Act";

        /// <summary>
        /// Providers
        /// </summary>
        protected Dictionary<string, IProvider> providers;

        /// <summary>
        /// Methods
        /// </summary>
        protected Dictionary<string, MethodInfo> methods;

        /// <summary>
        /// Init runs inside this constructor, before the subclass constructor body, so providers
        /// must be created there and not from subclass fields set later.
        /// </summary>
        public AbsRouter()
        {
            providers = new Dictionary<string, IProvider>();
            methods = new Dictionary<string, MethodInfo>();
            Init();
        }

        /// <summary>
        /// Initialize
        /// </summary>
        protected abstract void Init();

        #region IRouter Methods
        /// <summary>
        /// Register provider
        /// </summary>
        public virtual void RegisterProvider(string providerName, IProvider provider)
        {
            // Dictionary.Add throws ArgumentException for a name already registered, so each
            // provider name can be added once.
            providers.Add(providerName, provider);
        }

        /// <summary>
        /// Unregister provider
        /// </summary>
        public virtual void UnregisterProvider(string providerName)
        {
            providers.Remove(providerName);
        }

        /// <summary>
        /// Get Provider
        /// </summary>
        public virtual IProvider GetProvider(string providerName)
        {
            // The indexer throws KeyNotFoundException for an unknown name, unlike GetAction, which
            // returns null.
            return providers[providerName];
        }

        /// <summary>
        /// Get action
        /// </summary>
        public virtual IAction GetAction(string actionName)
        {
            // Asks each provider in turn and returns the first non-null action, so action names
            // must be unique across providers; with a duplicate, the winner depends on dictionary
            // enumeration order.
            IEnumerator<IProvider> providerEnumerator = providers.Values.GetEnumerator();
            while (providerEnumerator.MoveNext())
            {
                IProvider provider = providerEnumerator.Current;
                IAction action = provider.GetAction(actionName);
                if (action != null)
                {
                    return action;
                }
            }
            return null;
        }

        /// <summary>
        /// Route
        /// </summary>
        public void Route(string actionName)
        {
            // Calls Act with an empty data array; an action that is not IAction_Void_0 makes the
            // cast throw InvalidCastException.
            IAction action = GetAction(actionName);
            if (action != null)
            {
                ((IAction_Void_0)action).Act();
            }
        }

        /// <summary>
        /// Route
        /// </summary>
        public void Route(string actionName, params object[] data)
        {
            // data reaches the action as one array; Route(UIProvider.ACTION_UI_NEXT, "Shop") gives
            // NextStateAction data[0] = "Shop".
            IAction action = GetAction(actionName);
            if (action != null)
            {
               ((IAction_Void_0)action).Act(data);
            }
        }

        /// <summary>
        /// Route
        /// </summary>
        public void Route<T1>(string actionName, params object[] data)
        {
            // T1 flows into the action's generic Act; Route<int>(EventProvider.ACTION_EVENT_POST,
            // 5) ends in Post<int>(5) and reaches listeners registered as Action<int>.
            IAction action = GetAction(actionName);
            if (action != null)
            {
                ((IAction_Void_1)action).Act<T1>(data);
            }
        }

        /// <summary>
        /// Route
        /// </summary>
        public void Route<T1, T2>(string actionName, params object[] data)
        {
            IAction action = GetAction(actionName);
            if (action != null)
            {
                ((IAction_Void_2)action).Act<T1, T2>(data);
            }
        }

        /// <summary>
        /// Route
        /// </summary>
        public void Route<T1, T2, T3>(string actionName, params object[] data)
        {
            IAction action = GetAction(actionName);
            if (action != null)
            {
                ((IAction_Void_3)action).Act<T1, T2, T3>(data);
            }
        }

        /// <summary>
        /// Route
        /// </summary>
        public void Route<T1, T2, T3, T4>(string actionName, params object[] data)
        {
            IAction action = GetAction(actionName);
            if (action != null)
            {
                ((IAction_Void_4)action).Act<T1, T2, T3, T4>(data);
            }
        }

        /// <summary>
        /// Route
        /// </summary>
        public TResult RouteWithResult<TResult>(string actionName, params object[] data)
        {
            IAction action = GetAction(actionName);
            if (action != null)
            {
                // The cast unboxes value types exactly: a bool result needs TResult bool, and a
                // null result with a value-type TResult throws NullReferenceException.
                return (TResult)((IAction_Result_0)action).ActWithResult(data);
            }
            // Reached only when no provider knows the name;
            // RouteWithResult<bool>(SceneProvider.ACTION_SCENE_IS_LOADING) gives false with no
            // scene provider registered.
            return default(TResult);
        }

        /// <summary>
        /// Route
        /// </summary>
        public TResult RouteWithResult<TResult, T1>(string actionName, params object[] data)
        {
            IAction action = GetAction(actionName);
            if (action != null)
            {
                // The action must implement IAction_Result_1; T1 goes to its generic
                // ActWithResult, and the same result cast rules apply.
                return (TResult)((IAction_Result_1)action).ActWithResult<T1>(data);
            }
            return default(TResult);
        }

        /// <summary>
        /// Route
        /// </summary>
        public TResult RouteWithResult<TResult, T1, T2>(string actionName, params object[] data)
        {
            IAction action = GetAction(actionName);
            if (action != null)
            {
                return (TResult)((IAction_Result_2)action).ActWithResult<T1, T2>(data);
            }
            return default(TResult);
        }

        /// <summary>
        /// Route
        /// </summary>
        public TResult RouteWithResult<TResult, T1, T2, T3>(string actionName, params object[] data)
        {
            IAction action = GetAction(actionName);
            if (action != null)
            {
                return (TResult)((IAction_Result_3)action).ActWithResult<T1, T2, T3>(data);
            }
            return default(TResult);
        }

        /// <summary>
        /// Route
        /// </summary>
        public TResult RouteWithResult<TResult, T1, T2, T3, T4>(string actionName, params object[] data)
        {
            IAction action = GetAction(actionName);
            if (action != null)
            {
                return (TResult)((IAction_Result_4)action).ActWithResult<T1, T2, T3, T4>(data);
            }
            return default(TResult);
        }
        #endregion
    }
}
