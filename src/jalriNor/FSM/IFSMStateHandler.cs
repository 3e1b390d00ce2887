/*
 * Handles the enter and exit phases of a state machine for a target, with states keyed by an enum
 * value. There are pre, on and post phases for both enter and exit. Each phase is an IEnumerator
 * coroutine that receives the enum value, the previous or next FSMState, and extra message
 * parameters. The constraints on TEnum admit enums, but they also admit other primitive structs
 * such as int.
 */
using System;
using System.Collections;

namespace jalriNor.FSM
{
    public interface IFSMStateHandler<TTarget, TEnum> where TEnum : struct, IComparable,
        IFormattable, IConvertible
    {
        IEnumerator PreEnter(TEnum enumValue, FSMState<TTarget, TEnum> previous,
            params object[] messageParams);

        IEnumerator OnEnter(TEnum enumValue, FSMState<TTarget, TEnum> previous,
            params object[] messageParams);

        IEnumerator PostEnter(TEnum enumValue, FSMState<TTarget, TEnum> previous,
            params object[] messageParams);

        IEnumerator PreExit(TEnum enumValue, FSMState<TTarget, TEnum> next,
            params object[] messageParams);

        IEnumerator OnExit(TEnum enumValue, FSMState<TTarget, TEnum> next,
            params object[] messageParams);

        IEnumerator PostExit(TEnum enumValue, FSMState<TTarget, TEnum> next,
            params object[] messageParams);
    }
}
