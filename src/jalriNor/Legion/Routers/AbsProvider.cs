/*
 * Base for providers that map action names to action objects and fill that map from the
 * constructor. Lookup gives null for an unknown name, and the first action registered under a name
 * is kept.
 */
using System.Collections.Generic;
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers
{
    public abstract class AbsProvider : IProvider
    {
        protected Dictionary<string, IAction> actions;

        /// <summary>
        /// Register action
        /// </summary>
        protected abstract void RegisterActions();

        /// <summary>
        /// RegisterActions runs before any subclass constructor body, so it must not depend on
        /// fields the subclass sets in its constructor; UIProvider registers in its own constructor
        /// for this reason.
        /// </summary>
        public AbsProvider()
        {
            actions = new Dictionary<string, IAction>();
            RegisterActions();
        }

        #region IProvider方法实现
        /// <summary>
        /// Register action for provider
        /// </summary>
        public virtual void RegisterAction(string actionName, IAction action)
        {
            // A second registration under the same name is ignored rather than replacing the
            // first.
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

        /// <summary>
        /// Get action by action name
        /// </summary>
        public virtual IAction GetAction(string actionName)
        {
            IAction action = null;
            if (actions.TryGetValue(actionName, out action))
            {
                return action;
            }
            return null;
        }
        #endregion
    }
}
