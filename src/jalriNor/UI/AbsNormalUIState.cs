/*
 * Turns the callback-style transitions of AbsUIState into synchronous calls to four abstract
 * methods. Each wrapper runs onStart, marks the state unavailable, runs the subclass step, marks
 * it available again, then runs onFinish. Because of this, the manager refuses transitions from or
 * to this state while the step runs.
 */
using System;

namespace jalriNor.UI
{
    public abstract class AbsNormalUIState : AbsUIState
    {
        protected AbsNormalUIState()
        {
        }

        //--------------------------Overrides--------------------------
        public override void PushIn(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            if (onStart != null)
            {
                onStart();
            }
            IsAvailable = false;
            // Records where the state came from, on push-in only. It skips this when the caller's
            // own LastState is this state, so going forward from A to B after B had opened A does
            // not leave A and B pointing back at each other.
            if (state != null && state.LastState != this)
            {
                LastState = state;
            }
            PushIn(state, messages);
            IsAvailable = true;
            if (onFinish != null)
            {
                onFinish();
            }
        }

        public override void PushOut(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            if (onStart != null)
            {
                onStart();
            }
            IsAvailable = false;
            PushOut(state, messages);
            IsAvailable = true;
            if (onFinish != null)
            {
                onFinish();
            }
        }

        public override void PopIn(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            if (onStart != null)
            {
                onStart();
            }
            IsAvailable = false;
            // Pop-in leaves LastState as it was, so going back does not rewrite the back chain.
            PopIn(state, messages);
            IsAvailable = true;
            if (onFinish != null)
            {
                onFinish();
            }
        }

        public override void PopOut(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            if (onStart != null)
            {
                onStart();
            }
            IsAvailable = false;
            PopOut(state, messages);
            IsAvailable = true;
            if (onFinish != null)
            {
                onFinish();
            }
        }

        //--------------------------Abstracts--------------------------
        public abstract void PushIn(IUIState state, params object[] messages);

        public abstract void PushOut(IUIState state, params object[] messages);

        public abstract void PopIn(IUIState state, params object[] messages);

        public abstract void PopOut(IUIState state, params object[] messages);
    }
}
