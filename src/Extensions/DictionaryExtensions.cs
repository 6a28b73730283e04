/*
 * Dictionary helpers for lookups that create, throw or fall back on a missing key, plus copying,
 * printing and content comparison. The create overloads store the new value under the key, so
 * later lookups return that same instance. The fallback and throw overloads leave the dictionary
 * unchanged. AreEquivalent relies on EnumerableExtensions.AreEquivalent to compare the key sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Framework.Extension.Extensions
{
    public static class DictionaryExtensions
    {
        public static TValue GetOrCreateItem<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey itemKey)
            where TValue : new()
        {
            // A key that is present returns its stored value, even when that value is null, and
            // nothing is created.
            if (dictionary.TryGetValue(itemKey, out var value))
                return value;

            value = new TValue();
            dictionary[itemKey] = value;
            return value;
        }

        /// <summary>
        /// The creator runs only on a miss; its result is stored before it is returned.
        /// </summary>
        public static TValue GetOrCreateItem<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey itemKey,
            Func<TValue> creator)
        {
            if (dictionary.TryGetValue(itemKey, out var value))
                return value;

            value = creator();
            dictionary[itemKey] = value;
            return value;
        }

        /// <summary>
        /// The key is passed to the creator, so the new value can be built from it.
        /// </summary>
        public static TValue GetOrCreateItem<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey itemKey,
            Func<TKey, TValue> creator)
        {
            if (dictionary.TryGetValue(itemKey, out var value))
                return value;

            value = creator(itemKey);
            dictionary[itemKey] = value;
            return value;
        }


        public static TValue GetItemOrThrow<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey itemKey,
            Func<Exception> exceptionFactory)
        {
            if (dictionary.TryGetValue(itemKey, out var value))
                return value;
            throw exceptionFactory();
        }

        /// <summary>
        /// A miss returns default(TValue), which is null for reference types and zero for numbers.
        /// </summary>
        public static TValue GetItemOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey itemKey)
        {
            dictionary.TryGetValue(itemKey, out var value);
            return value;
        }

        public static TValue GetItemOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey itemKey,
            TValue @default)
        {
            if (!dictionary.TryGetValue(itemKey, out var value))
                return @default;

            return value;
        }

        /// <summary>
        /// The factory runs only on a miss, and its result is not stored.
        /// </summary>
        public static TValue GetItemOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey itemKey,
            Func<TValue> defaultValueFactory)
        {
            if (!dictionary.TryGetValue(itemKey, out var value))
                return defaultValueFactory();
            return value;
        }

        public static Dictionary<TKey, TValue> CopyDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> dictionary)
        {
            // This is the LINQ ToDictionary, which throws an ArgumentException if the pairs hold a
            // duplicate key.
            return dictionary.ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        public static string AsString<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            // Gives "a = 1; b = 2", with pairs in the dictionary's enumeration order.
            return string.Join("; ", dictionary.Select(x => string.Format("{0} = {1}", x.Key, x.Value)));
        }

        public static bool AreEquivalent<TKey, TValue>(this IDictionary<TKey, TValue> first, IDictionary<TKey, TValue> second)
        {
            // Comparing counts first gives a cheap early exit before the key sets are checked.
            if (first.Count != second.Count)
                return false;

            if (!EnumerableExtensions.AreEquivalent(first.Keys, second.Keys))
                return false;

            // The key sets already match, so second[key] finds every key; values are compared with
            // object.Equals.
            foreach (var (key, value) in first)
            {
                if (!Equals(value, second[key]))
                    return false;
            }

            return true;
        }
    }
}
