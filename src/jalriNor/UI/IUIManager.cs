/*
 * Moves between UI states, which are looked up by key, while tracking a current state and a lock
 * flag. Next goes forward to a state and Last goes back. Both work by key or by IUIState, with
 * callbacks for the start and finish of the last state and of the new state, an isParallel flag,
 * and extra messages. Only the IUIState overloads give the callbacks defaults (null) and set
 * isParallel to true. The string overloads with callbacks require every argument.
 */
using System;

namespace jalriNor.UI
{
    public interface IUIManager
    {
        bool IsLocked { get; set; }

        IUIState CurrentState { get; set; }
        string CurrentStateKey { get; }

        IUIState GetState(string key);
        
        void Next(string key, params object[] messages);

        void Next(string key, 
            Action onLastStart, 
            Action onLastFinish,
            Action onStart,
            Action onFinish,
            bool isParallel,
            params object[] messages);

        void Next(IUIState uiState,
            Action onLastStart = null,
            Action onLastFinish = null,
            Action onStart = null,
            Action onFinish = null,
            bool isParallel = true,
            params object[] messages);

        void Last(string key = null,
            params object[] messages);

        void Last(string key,
            Action onLastStart,
            Action onLastFinish,
            Action onStart,
            Action onFinish,
            bool isParallel,
            params object[] messages);

        void Last(IUIState uiState,
            Action onLastStart = null,
            Action onLastFinish = null,
            Action onStart = null,
            Action onFinish = null,
            bool isParallel = true,
            params object[] messages);
    }
}
