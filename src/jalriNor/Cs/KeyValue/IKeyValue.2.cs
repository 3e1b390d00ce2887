/*
 * Adds a key type parameter to IKeyValue, yet its methods still take their own type arguments on
 * each call.
 */
namespace jalriNor.Cs.KeyValue
{
    public interface IKeyValue<TKey> : IKeyValue
    {
        TValue GetValue<T0,TValue>(T0 key);

        void SetValue<T0,TValue>(T0 key, TValue value);

        bool ContainsKey<T0,TValue>(T0 key);

        bool ContainsValue<T0,TValue>(TValue value);
    }
}
