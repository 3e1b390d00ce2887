/*
 * A UI state that links back to its last state and changes through four transitions: push in, push
 * out, pop in and pop out. Each transition receives the other state, start and finish callbacks,
 * and extra messages.
 */
using System;

namespace jalriNor.UI
{
    public interface IUIState
    {
        IUIState LastState { get; set; }

        bool IsAvailable { get; set; }

        void Prepare();

        string Key();

        void PushIn(IUIState state,
            Action onStart,
            Action onFinish,
            params object[] messages);

        void PushOut(IUIState state,
            Action onStart,
            Action onFinish,
            params object[] messages);

        void PopIn(IUIState state,
            Action onStart,
            Action onFinish,
            params object[] messages);

        void PopOut(IUIState state,
            Action onStart,
            Action onFinish,
            params object[] messages);
    }
}
