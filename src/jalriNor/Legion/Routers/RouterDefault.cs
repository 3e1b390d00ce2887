using jalriNor.Cs;
using jalriNor.Legion.Routers.Common;

namespace jalriNor.Legion.Routers
{
    /// <summary>
    /// Default Router
    /// </summary>
    public class RouterDefault : AbsRouter
    {
        /// <summary>
        /// Runs from the AbsRouter constructor; adding a second provider with the same name throws.
        /// </summary>
        protected override void Init()
        {
            // Register event provider
            RegisterProvider(EventProvider.PROVIDER_EVENT, Singleton<EventProvider>.Instance);
            // Register scene provider
            RegisterProvider(SceneProvider.PROVIDER_SCENE, new SceneProvider());
            // Register UI provider
            RegisterProvider(UIProvider.PROVIDER_UI, new UIProvider(ak_NGUIManager.Instance));
        }
    }
}
