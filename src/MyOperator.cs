/*
 * Base operator for BaseItem's chains and a set of generic arithmetic helpers. It reads straight
 * from the shared property table and accepts every write without changing it. Subclasses override
 * SetValue and use Add or Sub to change values.
 */
using System;
using System.Collections;
using UnityEngine;

public class MyOperator {
    protected Hashtable property;

    public MyOperator() {
    }

    public MyOperator(Hashtable property) {
        this.property = property;
    }

    public virtual bool GetValue<T>(string key, ref T value) {
        // Always claims the key. The stored object must be exactly T, so a boxed int read as long
        // fails.
        value = (T) property[key];
        return true;
    }

    /// <summary>
    /// Returning true ends the chain, so subclasses call this after they change the value to stop
    /// later operators.
    /// </summary>
    public virtual bool SetValue<T>(string key, T value, MyOperationEnum operation) where T : struct, IConvertible {
        return true;
    }

    /// <summary>
    /// Boxes through object to perform arithmetic on a generic T. Only Int32, Int64, Single and
    /// Double are handled; any other type yields default(T).
    /// </summary>
    public static T Add<T>(T lhs, T rhs) where T : struct , IConvertible {
        T value = default(T);
        switch (Type.GetTypeCode(typeof (T))) {
            case TypeCode.Int32:
                value = (T)(object)(Convert.ToInt32(lhs)+Convert.ToInt32(rhs));
                break;
            case TypeCode.Int64:
                value = (T)(object)(Convert.ToInt64(lhs)+Convert.ToInt64(rhs));
                break;
            case TypeCode.Single:
                value = (T)(object)(Convert.ToSingle(lhs)+Convert.ToSingle(rhs));
                break;
            case TypeCode.Double:
                value = (T)(object)(Convert.ToDouble(lhs)+Convert.ToDouble(rhs));
                break;
        }
        return value;
    }

    /// <summary>
    /// Mirror of Add using subtraction, e.g. Sub(10, 2) for int gives 8.
    /// </summary>
    public static T Sub<T>(T lhs, T rhs) where T : struct , IConvertible {
        T value = default(T);
        switch (Type.GetTypeCode(typeof(T))) {
            case TypeCode.Int32:
                value = (T)(object)(Convert.ToInt32(lhs) - Convert.ToInt32(rhs));
                break;
            case TypeCode.Int64:
                value = (T)(object)(Convert.ToInt64(lhs) - Convert.ToInt64(rhs));
                break;
            case TypeCode.Single:
                value = (T)(object)(Convert.ToSingle(lhs) - Convert.ToSingle(rhs));
                break;
            case TypeCode.Double:
                value = (T)(object)(Convert.ToDouble(lhs) - Convert.ToDouble(rhs));
                break;
        }
        return value;
    }
}
