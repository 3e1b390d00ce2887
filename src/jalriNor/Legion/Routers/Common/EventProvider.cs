/*
 * Singleton provider that wraps one Bus and exposes it both directly through IBus and as three
 * routed actions, so direct and routed calls share the same listener lists.
 */
using jalriNor.Legion.Events;
using jalriNor.Legion.Routers.Action;
using System;

namespace jalriNor.Legion.Routers.Common
{
    /// <summary>
    /// Event Provider
    /// </summary>
    public class EventProvider : AbsSingletonProvider<EventProvider>, IBus
    {
        // Provider Name
        public const string PROVIDER_EVENT = "PROVIDER_EVENT";
        public const string ACTION_EVENT_REGISTER = "ACTION_EVENT_REGISTER";
        public const string ACTION_EVENT_UNREGISTER = "ACTION_EVENT_UNREGISTER";
        public const string ACTION_EVENT_POST = "ACTION_EVENT_POST";

        private IBus bus;

        public EventProvider()
        {
            bus = new Bus();
            // AbsSingletonProvider does not register actions itself; this call comes after the bus
            // exists, and each action keeps this provider to reach it.
            RegisterActions();
        }

        protected override void RegisterActions()
        {
            RegisterAction(ACTION_EVENT_REGISTER, new EventRegisterAction(this));
            RegisterAction(ACTION_EVENT_UNREGISTER, new EventUnregisterAction(this));
            RegisterAction(ACTION_EVENT_POST, new EventPostAction(this));
        }

        public void Register<T>(Action<T> eventListener)
        {
            bus.Register<T>(eventListener);
        }

        public void Unregister<T>(Action<T> eventListener)
        {
            bus.Unregister<T>(eventListener);
        }

        public void Post<T>(T theEvent)
        {
            // Listeners are chosen by T; listener exceptions are logged inside the bus and not
            // rethrown here.
            bus.Post<T>(theEvent);
        }

        public void Clear<T>()
        {
            bus.Clear<T>();
        }

        public void ClearAll()
        {
            bus.ClearAll();
        }
    }
}
