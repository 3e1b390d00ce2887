/*
 * Keeps a keyed set of UI states and the one currently shown, and moves between them. Next makes a
 * forward transition with PushOut on the current state and PushIn on the target. Last makes a
 * backward one with PopOut and PopIn, and releasing Escape in Update calls Last with no key to
 * return to the current state's LastState. The string overloads look the key up in uiStates and
 * forward to the IUIState overloads, which hold all guards and ordering. uiStates is never
 * assigned here, so a subclass must fill it, for example in Init, which Awake calls after
 * base.Awake.
 */
using jalriNor.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.UI
{
    public abstract class AbsUIManager<T> : SingletonScript<T>, IUIManager where T : AbsUIManager<T>
    {
        /// <summary>
        /// While true, every Next and Last overload returns without doing anything.
        /// </summary>
        protected bool isLocked;
        protected IUIState currentState;
        /// <summary>
        /// Maps keys to states. A missing key makes the lookup overloads do nothing, and a null key
        /// makes TryGetValue throw ArgumentNullException.
        /// </summary>
        protected Dictionary<string, IUIState> uiStates;

        protected AbsUIManager()
        {
        }

        //--------------------------Implements--------------------------
        public virtual bool IsLocked
        {
            get
            {
                return isLocked;
            }
            set
            {
                isLocked = value;
            }
        }

        public virtual IUIState CurrentState
        {
            get
            {
                return this.currentState;
            }
            set
            {
                this.currentState = value;
            }
        }

        public virtual string CurrentStateKey
        {
            get
            {
                // Throws NullReferenceException until a state has been shown, since currentState
                // starts null.
                return this.currentState.Key();
            }
        }

        public override void Awake()
        {
            base.Awake();
            Init();
        }

        public virtual void Update()
        {
            // Escape takes the default back path: a parallel Last to CurrentState.LastState,
            // ignored when there is no LastState.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Last();
            }
        }

        public virtual IUIState GetState(string key)
        {
            IUIState state = null;
            // An unknown key leaves state null, so callers get null rather than an exception.
            uiStates.TryGetValue(key, out state);
            return state;
        }

        public virtual void Next(string key, params object[] messages)
        {
            if (IsLocked)
            {
                return;
            }
            IUIState state = null;

            if (uiStates.TryGetValue(key, out state))
            {
                // Short form: no callbacks, and parallel mode.
                Next(state, null, null, null, null, true, messages);
            }
        }

        public virtual void Next(string key, Action onLastStart, Action onLastFinish, Action onStart, Action onFinish, bool isParallel, params object[] messages)
        {
            if (IsLocked)
            {
                return;
            }
            IUIState state = null;

            if (uiStates.TryGetValue(key, out state))
            {
                Next(state, onLastStart, onLastFinish, onStart, onFinish, isParallel, messages);
            }
        }

        public virtual void Next(IUIState uiState, Action onLastStart = null, Action onLastFinish = null, Action onStart = null, Action onFinish = null, bool isParallel = true, params object[] messages)
        {
            if (IsLocked)
            {
                return;
            }
            // The guards apply in order. The request is ignored when the target is already
            // current, when the current state is busy (IsAvailable false), or when the target is
            // null or busy. With AbsNormalUIState those flags are false only inside a running
            // transition, so these checks drop nested requests.
            if (currentState != uiState)
            {
                if (currentState == null || (currentState != null && currentState.IsAvailable))
                {
                    if (uiState != null && uiState.IsAvailable)
                    {
                        // Sequential mode: CurrentState changes, and the target's PushIn starts,
                        // only from inside the current state's onFinish and after onLastFinish.
                        // The target therefore does not begin until the old state reports it is
                        // done.
                        if (!isParallel)
                        {
                            if (currentState != null)
                            {
                                currentState.PushOut(uiState, onLastStart, () =>
                                {
                                    if (onLastFinish != null)
                                    {
                                        onLastFinish();
                                    }

                                    if (uiState != null)
                                    {
                                        // previous is read when the callback runs, so it is
                                        // whatever CurrentState holds at that moment.
                                        IUIState previous = CurrentState;
                                        CurrentState = uiState;
                                        uiState.PushIn(previous, onStart, onFinish, messages);
                                    }

                                }, messages);
                            }
                            else
                            {
                                // With nothing shown yet, the target is pushed in with a null
                                // previous state, so AbsNormalUIState leaves its LastState
                                // unchanged.
                                if (uiState != null)
                                {
                                    CurrentState = uiState;
                                    uiState.PushIn(null, onStart, onFinish, messages);
                                }
                            }
                        }
                        else
                        {
                            // Parallel mode: PushIn on the target follows as soon as PushOut
                            // returns, without waiting for its onFinish callback.
                            if (CurrentState != null)
                            {
                                CurrentState.PushOut(uiState, onLastStart, onLastFinish, messages);
                            }

                            if (uiState != null)
                            {
                                // The outgoing state is passed as previous.
                                // AbsNormalUIState.PushIn may store it as the target's LastState,
                                // building the chain that Escape walks back.
                                IUIState previous = CurrentState;
                                CurrentState = uiState;
                                uiState.PushIn(previous, onStart, onFinish, messages);
                            }

                        }
                    }
                }
            }
        }

        public virtual void Last(string key = null, params object[] messages)
        {
            if (IsLocked)
            {
                return;
            }

            // A null or empty key means going back to CurrentState.LastState; nothing happens when
            // either of them is null.
            if (string.IsNullOrEmpty(key))
            {
                if (CurrentState != null && CurrentState.LastState != null)
                {
                    Last(CurrentState.LastState, null, null, null, null, true, messages);
                }
            }
            else
            {
                IUIState state = null;
                if (uiStates.TryGetValue(key, out state))
                {
                    Last(state, null, null, null, null, true, messages);
                }
            }
        }

        public virtual void Last(string key, Action onLastStart, Action onLastFinish, Action onStart, Action onFinish, bool isParallel, params object[] messages)
        {
            if (IsLocked)
            {
                return;
            }

            IUIState state = null;
            if (uiStates.TryGetValue(key, out state))
            {
                Last(state, onLastStart, onLastFinish, onStart, onFinish, isParallel, messages);
            }
        }

        public virtual void Last(IUIState uiState, Action onLastStart = null, Action onLastFinish = null, Action onStart = null, Action onFinish = null, bool isParallel = true, params object[] messages)
        {
            if (IsLocked)
            {
                return;
            }
            // Same guards and modes as Next, but with PopOut and PopIn. In AbsNormalUIState these
            // do not update LastState, so going back keeps the back chain as it was.
            if (CurrentState != uiState)
            {
                if (CurrentState == null || (CurrentState != null && CurrentState.IsAvailable))
                {
                    if (uiState != null && uiState.IsAvailable)
                    {
                        if (!isParallel)
                        {
                            if (CurrentState != null)
                            {
                                CurrentState.PopOut(uiState, onLastStart, () =>
                                {
                                    if (onLastFinish != null)
                                    {
                                        onLastFinish();
                                    }

                                    if (uiState != null)
                                    {
                                        IUIState previous = CurrentState;
                                        CurrentState = uiState;
                                        uiState.PopIn(previous, onStart, onFinish, messages);
                                    }

                                }, messages);
                            }
                            else
                            {
                                if (uiState != null)
                                {
                                    CurrentState = uiState;
                                    uiState.PopIn(null, onStart, onFinish, messages);
                                }
                            }
                        }
                        else
                        {
                            if (CurrentState != null)
                            {
                                // Parallel back transition: PopIn runs as soon as PopOut returns.
                                CurrentState.PopOut(uiState, onLastStart, onLastFinish, messages);
                            }

                            if (uiState != null)
                            {
                                IUIState previous = CurrentState;
                                CurrentState = uiState;
                                uiState.PopIn(previous, onStart, onFinish, messages);
                            }

                        }
                    }
                }
            }
        }

        //--------------------------Abstracts--------------------------
        public abstract void Init();
    }
}
