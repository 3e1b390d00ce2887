/*
 * Each of the four public transitions calls the subclass iterator of the same name and hands the
 * result to Run, which starts RunC on Handler.Instance. A subclass therefore writes only the
 * steps, and onStart, availability and onFinish are handled here the same way for all four.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace jalriNor.UI
{
    /// <summary>
    /// Runs each transition as a coroutine on the Handler: onStart, then the transition (IEnumerators it
    /// yields run nested, from their first step on), then onFinish. The state is unavailable meanwhile.
    /// </summary>
    public abstract class AbsCoroutineUIState : AbsUIState
    {
        public override void PushIn(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            // Keeps the origin unless it came from this screen, so A to B and back does not loop.
            if (state != null && state.LastState != this)
            {
                LastState = state;
            }
            Run(PushIn(state, messages), onStart, onFinish);
        }

        public override void PushOut(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            Run(PushOut(state, messages), onStart, onFinish);
        }

        public override void PopIn(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            Run(PopIn(state, messages), onStart, onFinish);
        }

        public override void PopOut(IUIState state, Action onStart, Action onFinish, params object[] messages)
        {
            Run(PopOut(state, messages), onStart, onFinish);
        }

        private void Run(IEnumerator transition, Action onStart, Action onFinish)
        {
            Handler.Instance.StartCoroutine(RunC(transition, onStart, onFinish));
        }

        private IEnumerator RunC(IEnumerator transition, Action onStart, Action onFinish)
        {
            if (onStart != null)
            {
                // This runs at once inside StartCoroutine, since Unity steps a new coroutine up to
                // its first yield right away.
                onStart();
            }
            IsAvailable = false;
            // A stack flattens nested iterators. Whenever the top one yields an IEnumerator, that
            // iterator is pushed and stepped at once, in the same frame, and the outer one resumes
            // when it ends. Example: the transition yields X, and X yields null twice. The loop
            // pushes X, passes up null and null, pops X and goes on with the transition.
            Stack<IEnumerator> running = new Stack<IEnumerator>();
            running.Push(transition);
            while (running.Count > 0)
            {
                IEnumerator top = running.Peek();
                if (!top.MoveNext())
                {
                    running.Pop();
                }
                else if (top.Current is IEnumerator)
                {
                    running.Push((IEnumerator)top.Current);
                }
                else
                {
                    // Anything else, such as null or a wait instruction, goes up to Unity, which
                    // decides when the next step runs.
                    yield return top.Current;
                }
            }
            IsAvailable = true;
            if (onFinish != null)
            {
                onFinish();
            }
        }

        public abstract IEnumerator PushIn(IUIState state, params object[] messages);

        public abstract IEnumerator PushOut(IUIState state, params object[] messages);

        public abstract IEnumerator PopIn(IUIState state, params object[] messages);

        public abstract IEnumerator PopOut(IUIState state, params object[] messages);
    }
}
