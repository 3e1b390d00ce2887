/*
 * Keeps one listener list per event type and delivers a posted event to the list matching the
 * static type argument. Lists are created lazily by whichever method first asks for that type, and
 * stored in a Hashtable keyed by typeof(T). Posting walks the list backwards and logs each
 * listener's exception, so one failing listener does not stop the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Devs;

namespace jalriNor.Legion.Events
{
    /// <summary>
    /// Event Bus
    /// </summary>
    public class Bus : IBus
    {
        /// <summary>
        /// Maps each Type to a List&lt;Action&lt;T&gt;&gt; for that same T; GetEventListeners
        /// relies on this pairing when it casts.
        /// </summary>
        private Hashtable eventsTable;

        public Bus()
        {
            eventsTable = new Hashtable();
        }

        /// <summary>
        /// Subscribe
        /// </summary>
        public void Register<T>(Action<T> eventListener)
        {
            List<Action<T>> eventListeners = GetEventListeners<T>();
            Register(eventListener, eventListeners);
        }

        /// <summary>
        /// Unsubscribe
        /// </summary>
        public void Unregister<T>(Action<T> eventListener)
        {
            List<Action<T>> eventListeners = GetEventListeners<T>();
            Unregister(eventListener, eventListeners);
        }

        /// <summary>
        /// A delegate equal to one already in the list is skipped, so registering the same method
        /// twice still gives one call per post.
        /// </summary>
        private void Register<T>(Action<T> eventListener, List<Action<T>> eventListeners)
        {
            if (!eventListeners.Contains(eventListener))
            {
                eventListeners.Add(eventListener);
            }
        }

        private void Unregister<T>(Action<T> eventListener, List<Action<T>> eventListeners)
        {
            if (eventListeners.Contains(eventListener))
            {
                eventListeners.Remove(eventListener);
            }
        }

        /// <summary>
        /// SendEvent
        /// </summary>
        public void Post<T>(T theEvent)
        {
            List<Action<T>> eventListeners = GetEventListeners<T>();
            
            // Walking from the end means a listener that removes itself only shifts entries
            // already visited, and listeners added during the post land past the start index and
            // wait for the next post; the latest registered runs first.
            for (int i = eventListeners.Count-1; i >= 0; --i)
            {
                try
                {
                    Action<T> eventListener = eventListeners[i];
                    eventListener(theEvent);
                }
                catch (Exception e)
                {
                    Logger.E(e);
                }
            }
        }

        /// <summary>
        /// Matching is by exact T, so Post&lt;Derived&gt; does not reach Action&lt;Base&gt;
        /// listeners; a missing key reads as null from the Hashtable and creates an empty list.
        /// </summary>
        private List<Action<T>> GetEventListeners<T>()
        {
            List<Action<T>> eventListeners;

            if (eventsTable[typeof(T)] == null)
            {
                eventListeners = new List<Action<T>>();
                eventsTable[typeof(T)] = eventListeners;
                return eventListeners;
            }
            else
            {
                eventListeners = (List<Action<T>>)eventsTable[typeof(T)];
                return eventListeners;
            }
        }

        /// <summary>
        /// Clear
        /// </summary>
        public void Clear<T>()
        {
            List<Action<T>> eventListeners = GetEventListeners<T>();
            // Empties this type's list but keeps it in the table, whereas ClearAll drops every
            // list.
            eventListeners.Clear();
        }

        /// <summary>
        /// Clear all
        /// </summary>
        public void ClearAll()
        {
            eventsTable.Clear();
        }

    }
}
