/*
 * Router actions that move a UI manager to the next or previous state and report its current
 * state.
 */
using jalriNor.UI;
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers.Common
{
    /// <summary>
    /// Abstract UI Action
    /// </summary>
    public abstract class AbsUIAction
    {
        protected IUIManager uiManager;

        public AbsUIAction(IUIManager uiManager)
        {
            this.uiManager = uiManager;
        }
    }

    /// <summary>
    /// Next UIState Action
    /// </summary>
    public class NextStateAction : AbsUIAction, IAction_Void_0
    {
        public NextStateAction(IUIManager uiManager) : base(uiManager) { }

        public void Act(params object[] data)
        {
            // data[0] is the state name; an optional data[1] must be an object[] passed on as
            // arguments, as in Route(UIProvider.ACTION_UI_NEXT, "Shop", new object[] { 3 }); when
            // absent or null, the manager gets null.
            uiManager.Next((string)data[0], (data.Length > 1 && data[1] != null) ? (object[])data[1] : null);
        }
    }

    /// <summary>
    /// Last UIState Action
    /// </summary>
    public class LastStateAction : AbsUIAction, IAction_Void_0
    {
        public LastStateAction(IUIManager uiManager) : base(uiManager) { }

        public void Act(params object[] data)
        {
            // Passes a null state name and the whole data array as the arguments.
            uiManager.Last((string)null, data);
        }
    }

    /// <summary>
    /// Current UIState Action
    /// </summary>
    public class CurrentStateAction : AbsUIAction, IAction_Result_0
    {
        public CurrentStateAction(IUIManager uiManager) : base(uiManager) { }

        public object ActWithResult(params object[] data)
        {
            // Ignores data and returns the manager's CurrentState.
            return uiManager.CurrentState;
        }
    }
}
