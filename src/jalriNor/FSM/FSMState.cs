using System;

namespace jalriNor.FSM
{
    /// <summary>
    /// A state of the machine: its enum value and the parameters it was last entered with.
    /// </summary>
    public class FSMState<TTarget, TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        public TEnum enumValue;
        public object[] messageParams;
    }
}
