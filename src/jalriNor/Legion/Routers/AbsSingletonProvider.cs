/*
 * Same name-to-action table as AbsProvider, for providers that are also Singleton<T> instances
 * through the self-referencing T constraint.
 */
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers
{
    /// <summary>
    /// Singleton Provider
    /// </summary>
    public abstract class AbsSingletonProvider<T> : Singleton<T>, IProvider where T : AbsSingletonProvider<T>
    {
        protected Dictionary<string, IAction> actions;

        /// <summary>
        /// Register action
        /// </summary>
        protected abstract void RegisterActions();

        /// <summary>
        /// Unlike AbsProvider, this constructor does not call RegisterActions; each subclass must
        /// call it from its own constructor after its fields are set, as SceneProvider and
        /// EventProvider do.
        /// </summary>
        protected AbsSingletonProvider()
        {
            actions = new Dictionary<string, IAction>();
        }

        #region IProvider方法实现
        /// <summary>
        /// Get action by action name
        /// </summary>
        public virtual IAction GetAction(string actionName)
        {
            // Returns null for an unknown name so the router moves on to the next provider.
            IAction action = null;
            if (actions.TryGetValue(actionName, out action))
            {
                return action;
            }
            return null;
        }

        /// <summary>
        /// Register action for provider
        /// </summary>
        public virtual void RegisterAction(string actionName, IAction action)
        {
            // The first action registered under a name is kept; later ones are ignored.
            if (!actions.ContainsKey(actionName))
            {
                actions.Add(actionName, action);
            }
        }

        /// <summary>
        /// Unregister action for provider
        /// </summary>
        public virtual void UnregisterAction(string actionName)
        {
            actions.Remove(actionName);
        }
        #endregion
    }
}
