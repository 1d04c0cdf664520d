/*
 * Wrapping values in Lazy means that when threads race on one key, only the Lazy kept by the
 * dictionary is evaluated, so valueFactory runs once per key.
 */
using System;
using System.Collections.Concurrent;

namespace daltaTo.Common.Extensions
{
    public static class CollectionExtensions
    {
        public static TValue GetOrAdd<TKey, TValue>(this ConcurrentDictionary<TKey, Lazy<TValue>> dictionary, TKey key, Func<TKey, TValue> valueFactory)
        {
            return dictionary.GetOrAdd(key, new Lazy<TValue>(() => valueFactory(key))).Value;
        }
    }
}
