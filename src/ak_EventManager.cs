/*
 * A lazily created singleton that implements IBus by forwarding every call to one inner Bus.
 * Listeners register an Action<T> for each event type, and Post<T> hands an event to the bus.
 * Clear<T> and ClearAll drop registrations for one type or for all types.
 */
using UnityEngine;
using System;
using jalriNor.Unity;
using jalriNor.Legion.Events;

public class ak_EventManager : IBus {
	static ak_EventManager sEventManager = null;

    public static ak_EventManager Instance
    {
        get
        {
            if (sEventManager == null)
            {
                sEventManager = new ak_EventManager();
            }
            return sEventManager;
        }
    }


    IBus bus;

    /// <summary>
    /// The constructor is private, so Instance is the only way to get the manager.
    /// </summary>
    ak_EventManager()
	{
		bus=new Bus();
    }

    #region IBus implementation

    public void Register<T>(Action<T> eventListener)
    {
        bus.Register(eventListener);
    }

    public void Unregister<T>(Action<T> eventListener)
    {
        bus.Unregister(eventListener);
    }

    public void Post<T>(T theEvent)
    {
        bus.Post(theEvent);
    }

    public void Clear<T>()
    {
        bus.Clear<T>();
    }

    public void ClearAll()
    {
        bus.ClearAll();
    }

    #endregion
}
