/*
 * Untyped key-value contract where every get, set and lookup chooses its key and value types per
 * call.
 */
namespace jalriNor.Cs.KeyValue
{
    public interface IKeyValue
    {
        TValue GetValue<TKey, TValue>(TKey key);

        void SetValue<TKey, TValue>(TKey key, TValue value);

        bool ContainsKey<TKey, TValue>(TKey key);

        bool ContainsValue<TKey,TValue>(TValue value);
    }
}
