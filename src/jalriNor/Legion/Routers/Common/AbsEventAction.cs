/*
 * Router actions that forward register, unregister and post calls to an EventProvider, with the
 * event type supplied as the route's type argument.
 */
using System;
using UnityEngine;
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers.Common
{
    /// <summary>
    /// Action class
    /// </summary>
    public abstract class AbsEventAction
    {
        protected EventProvider provider;

        public AbsEventAction(EventProvider provider)
        {
            this.provider = provider;
        }
    }

    /// <summary>
    /// Event Register Action
    /// </summary>
    public class EventRegisterAction : AbsEventAction, IAction_Void_1
    {
        public EventRegisterAction(EventProvider provider) : base(provider)
        {

        }

        public void Act<T1>(params object[] data)
        {
            // data[0] must be exactly Action<T1>, as in
            // Route<int>(EventProvider.ACTION_EVENT_REGISTER, (Action<int>)OnScore); any other
            // delegate type throws InvalidCastException.
            provider.Register<T1>((Action<T1>)data[0]);
        }
    }

    /// <summary>
    /// Event Unregister Action
    /// </summary>
    public class EventUnregisterAction : AbsEventAction, IAction_Void_1
    {
        public EventUnregisterAction(EventProvider provider) : base(provider)
        {

        }

        public void Act<T1>(params object[] data)
        {
            provider.Unregister<T1>((Action<T1>)data[0]);
        }
    }

    /// <summary>
    /// Event Post Action
    /// </summary>
    public class EventPostAction : AbsEventAction, IAction_Void_1
    {
        public EventPostAction(EventProvider provider) : base(provider)
        {

        }

        public void Act<T1>(params object[] data)
        {
            // T1, not the runtime type of data[0], selects the listener list, so a derived event
            // routed with its base type reaches only base-type listeners.
            provider.Post((T1)data[0]);
        }
    }
}
