/*
 * Base for UI states that the manager drives through four callback-style transitions, holding the
 * back link and a busy flag.
 */
using System;

namespace jalriNor.UI
{
    public abstract class AbsUIState : IUIState
    {
        protected AbsUIState lastState;

        public virtual IUIState LastState
        {
            get
            {
                return lastState;
            }
            set
            {
                // The cast throws InvalidCastException for an IUIState that does not derive from
                // AbsUIState; null passes through.
                lastState = (AbsUIState)value;
            }
        }

        /// <summary>
        /// Starts true, so a new state can be entered at once; the manager refuses transitions
        /// involving a state while it is false.
        /// </summary>
        protected bool isAvailable = true;
        public virtual bool IsAvailable
        {
            get
            {
                return isAvailable;
            }
            set
            {
                isAvailable = value;
            }
        }
        //--------------------------Abstracts--------------------------
        public abstract void Prepare();

        public abstract string Key();

        public abstract void PushIn(IUIState state, Action onStart, Action onFinish, params object[] messages);

        public abstract void PushOut(IUIState state, Action onStart, Action onFinish, params object[] messages);

        public abstract void PopIn(IUIState state, Action onStart, Action onFinish, params object[] messages);

        public abstract void PopOut(IUIState state, Action onStart, Action onFinish, params object[] messages);

    }
}
