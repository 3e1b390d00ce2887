/*
 * Provider that exposes an IUIManager as next, last and current-state actions.
 */
using jalriNor.UI;
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers.Common
{
    /// <summary>
    /// UI Operation Provider
    /// </summary>
    public class UIProvider : AbsProvider
    {
        public const string ACTION_UI_CURRENT = "ACTION_UI_CURRENT";
        public const string ACTION_UI_LAST = "ACTION_UI_LAST";
        public const string ACTION_UI_NEXT = "ACTION_UI_NEXT";

        // Provider Name
        public const string PROVIDER_UI = "PROVIDER_UI";
        private IUIManager uiManager;

        public UIProvider(IUIManager uiManager)
        {
            this.uiManager = uiManager;

            // Registered here instead of in RegisterActions because the base constructor calls
            // RegisterActions before uiManager is assigned, which would hand each action a null
            // manager.
            RegisterAction(ACTION_UI_NEXT, new NextStateAction(this.uiManager));
            RegisterAction(ACTION_UI_LAST, new LastStateAction(this.uiManager));
            RegisterAction(ACTION_UI_CURRENT, new CurrentStateAction(this.uiManager));
        }

        protected override void RegisterActions()
        {
        }
    }
}
