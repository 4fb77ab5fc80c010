/*
 * Lets a KeyValuePair be deconstructed, as in foreach (var (key, value) in dictionary), by copying
 * out its Key and Value.
 */
namespace Qualara.Core.Collections
{
    public static class KeyValuePairExtensions
    {
        public static void Deconstruct<TKey, TValue>(this System.Collections.Generic.KeyValuePair<TKey, TValue> keyValuePair, out TKey key, out TValue value)
        {
            key = keyValuePair.Key;
            value = keyValuePair.Value;
        }
    }
}
