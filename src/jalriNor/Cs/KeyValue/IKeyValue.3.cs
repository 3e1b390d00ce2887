/*
 * Key-value interface with TKey and TValue parameters. Each method still picks its own type
 * arguments per call.
 */
namespace jalriNor.Cs.KeyValue
{
    public interface IKeyValue<TKey,TValue> : IKeyValue
    {
        T1 GetValue<T0, T1>(T0 key);

        void SetValue<T0, T1>(T0 key, T1 value);

        bool ContainsKey<T0, T1>(T0 key);

        bool ContainsValue<T0,T1>(T1 value);
    }
}
