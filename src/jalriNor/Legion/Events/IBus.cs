/*
 * Event bus keyed by type T. It registers and unregisters listeners, posts events, and clears one
 * type or all types.
 */
using System;

namespace jalriNor.Legion.Events
{
    public interface IBus
    {
        void Register<T>(Action<T> eventListener);

        void Unregister<T>(Action<T> eventListener);

        void Post<T>(T theEvent);

        void Clear<T>();

        void ClearAll();
    }
}
