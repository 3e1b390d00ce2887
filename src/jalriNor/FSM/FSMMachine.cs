/*
 * Keeps one state per enum value and hands each switch to the handler as six phases: the pre-exit,
 * exit and post-exit phases of the old state, then the pre-enter, enter and post-enter phases of
 * the new one. ChangeState moves CurrentState and LastEnum at once. No handler phase runs until
 * the caller steps the enumerator it returns, so a state must first be added with AddState, and
 * the result must be run to its end for the handler to see the whole switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace jalriNor.FSM
{
    /// <summary>
    /// States by enum value; a change runs the handler's exit phases of the old state, then the enter
    /// phases of the new one.
    /// </summary>
    public class FSMMachine<TTarget, TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        private IFSMStateHandler<TTarget, TEnum> handler;
        /// <summary>
        /// AddState with a value already present replaces the earlier state.
        /// </summary>
        private Dictionary<TEnum, FSMState<TTarget, TEnum>> states = new Dictionary<TEnum, FSMState<TTarget, TEnum>>();
        private FSMState<TTarget, TEnum> current;
        private TEnum lastEnum;

        public FSMMachine(IFSMStateHandler<TTarget, TEnum> handler)
        {
            this.handler = handler;
        }

        public FSMState<TTarget, TEnum> CurrentState
        {
            get { return current; }
        }

        public TEnum CurrentEnum
        {
            // Before the first ChangeState there is no state, so this gives default(TEnum), the
            // enum's zero value.
            get { return current == null ? default(TEnum) : current.enumValue; }
        }

        /// <summary>
        /// The state before the current one.
        /// </summary>
        public TEnum LastEnum
        {
            get { return lastEnum; }
        }

        public void AddState(FSMState<TTarget, TEnum> state)
        {
            states[state.enumValue] = state;
        }

        /// <summary>
        /// Switches CurrentEnum and LastEnum at once and returns the transition for the caller to run
        /// as a coroutine.
        /// </summary>
        public IEnumerator ChangeState(TEnum enumValue, params object[] messageParams)
        {
            FSMState<TTarget, TEnum> previous = current;
            // A value never given to AddState throws KeyNotFoundException here, before anything
            // has changed.
            FSMState<TTarget, TEnum> next = states[enumValue];
            next.messageParams = messageParams;
            // This is read before current moves, so LastEnum gets the old value. On the first
            // change it is default(TEnum), and Transition skips the exit phases because previous
            // is null.
            lastEnum = CurrentEnum;
            current = next;
            return Transition(previous, next);
        }

        private IEnumerator Transition(FSMState<TTarget, TEnum> previous, FSMState<TTarget, TEnum> next)
        {
            Func<IEnumerator>[] exits = previous == null ? new Func<IEnumerator>[0] : new Func<IEnumerator>[]
            {
                () => handler.PreExit(previous.enumValue, next, previous.messageParams),
                () => handler.OnExit(previous.enumValue, next, previous.messageParams),
                () => handler.PostExit(previous.enumValue, next, previous.messageParams)
            };
            Func<IEnumerator>[] enters =
            {
                () => handler.PreEnter(next.enumValue, previous, next.messageParams),
                () => handler.OnEnter(next.enumValue, previous, next.messageParams),
                () => handler.PostEnter(next.enumValue, previous, next.messageParams)
            };
            foreach (Func<IEnumerator> phase in exits.Concat(enters))
            {
                IEnumerator e = phase();
                // A phase may return null to do nothing. Otherwise every value it yields is passed
                // up, so each phase finishes before the next one starts.
                while (e != null && e.MoveNext())
                {
                    yield return e.Current;
                }
            }
        }
    }
}
