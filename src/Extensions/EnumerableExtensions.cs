/*
 * General sequence helpers: iteration with an index, search, dictionary building with collision
 * handling, emptiness and count checks, null filtering, multiset comparison, minimum by key, bulk
 * disposal and date ranges. Several methods are lazy iterators and run only when enumerated:
 * AsEnumerable, InsertSeparator, AppendIfNotContains and DateTimeRange. Others materialize at once
 * or take a fast path when the input is already a collection or list. The debugger steps over the
 * whole class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Core.Framework.Extension.Extensions
{
    [DebuggerStepThrough]
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Receives the key, the value already stored and the incoming value, and returns the value
        /// to keep.
        /// </summary>
        public delegate TValue DictionaryCollisionResolveDelegate<in TKey, TValue>(
            TKey key, TValue firstValue, TValue secondValue);

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> act)
        {
            foreach (var item in items)
                act(item);
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T, int> act)
        {
            // Indexes count from 0 in enumeration order.
            var i = 0;
            foreach (var item in items)
            {
                act(item, i);
                i++;
            }
        }

        public static int IndexOf(this IEnumerable items, object value)
        {
            // A null sequence and a missing value both return -1; matches use object.Equals.
            if (items == null) 
                return -1;

            var i = 0;
            foreach (var test in items)
            {
                if (Equals(test, value)) 
                    return i;
                i++;
            }
            return -1;
        }

        public static int IndexOf<T>(this IEnumerable<T> items, T value)
        {
            // Delegates to the predicate overload, so the null and not-found rules are the same.
            return items.IndexOf(item => Equals(value, item));
        }

        public static int IndexOf<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            if (items == null)
                return -1;

            var i = 0;
            foreach (var test in items)
            {
                if (predicate(test))
                    return i;
                i++;
            }
            return -1;
        }

        public static string JoinToString<T>(this IEnumerable<T> items, string separator = "")
        {
            return string.Join(separator, items);
        }

        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(
            this IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs)
        {
            // With no resolver the incoming value replaces the stored one, so the last pair for a
            // key wins.
            return keyValuePairs.ToDictionary((key, value, secondValue) => secondValue);
        }

        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(
            this IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs,
            DictionaryCollisionResolveDelegate<TKey, TValue> onCollision)
        {
            return keyValuePairs
                .ToDictionary(pair => pair.Key, pair => pair.Value, onCollision);
        }

        public static Dictionary<TKey, TValue> ToDictionary<TSource, TKey, TValue>(this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector, Func<TSource, TValue> elementSelector,
            DictionaryCollisionResolveDelegate<TKey, TValue> onCollision)
        {
            var map = new Dictionary<TKey, TValue>();
            foreach (var item in source)
            {
                var key = keySelector(item);
                var value = elementSelector(item);

                // On a repeated key the resolver's result replaces the entry: with a summing
                // resolver, pairs (a,1) and (a,2) leave a = 3.
                if (map.TryGetValue(key, out var collisionValue))
                {
                    value = onCollision(key, collisionValue, value);
                }

                map[key] = value;
            }
            return map;
        }

        public static IEnumerable<T> EvaluateExpression<T>(this IEnumerable<T> expressionToEvaluate)
        {
            // Copies into an array so a deferred query runs once and later reads do not run it
            // again.
            return expressionToEvaluate.ToArray();
        }

        public static IList<T> GetIList<T>(this IEnumerable<T> items)
        {
            // Lists are returned as they are; any other sequence is copied into an array.
            return items as IList<T> ?? items.ToArray();
        }

        public static T[] GetArray<T>(this IList<T> list, int index, int count)
        {
            // The range must fit: index 2 with count 3 on a 4-item list gives 5 > 4 and throws.
            if (index + count > list.Count)
                throw new InvalidOperationException();

            var result = new T[count];

            // Only List<T> and arrays are copied; any other IList<T> throws NotSupportedException
            // even when the range is valid.
            switch (list)
            {
                case List<T> asList:
                    asList.CopyTo(index, result, 0, count);
                    break;
                case T[] asArray:
                    Array.Copy(asArray, index, result, 0, count);
                    break;
                default:
                    throw new NotSupportedException();
            }
            return result;
        }

        public static bool IsNotEmpty<T>(this IEnumerable<T> items)
        {
            return !items.IsEmpty();
        }

        public static bool IsEmpty<T>(this IEnumerable<T> items)
        {
            // A non-generic ICollection answers from Count without enumerating.
            if (items is ICollection collection)
            {
                return collection.Count == 0;
            }
            return !items.Any();
        }

        /// <summary>
        /// NotNullWhen(false) tells the compiler that items is not null after a false result.
        /// </summary>
        public static bool IsNullOrEmpty<T>([NotNullWhen(false)] this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        public static decimal? NullableSum<TSource>(this IEnumerable<TSource> source, Func<TSource, decimal?> selector)
        {
            // An empty source sums to 0, not null.
            decimal? sum = 0;
            foreach (var sourceItem in source.Select(selector))
            {
                sum = sum + sourceItem;

                // A null sum stays null, so the loop stops early: [1, null, 2] gives null.
                if (sum == null)
                    break;
            }
            return sum;
        }

        public static IEnumerable<T> AsEnumerable<T>(this T item)
        {
            yield return item;
        }

        public static T[] AsArray<T>(this T item)
        {
            return new[] { item };
        }

        public static bool AreEquivalent<T>(this IEnumerable<T> x, IEnumerable<T> y)
        {
            return AreEquivalent(x, y, EqualityComparer<T>.Default);
        }

        public static bool AreEquivalent<T>(this IEnumerable<T> firstItems, IEnumerable<T> secondItems, IEqualityComparer<T> equalityComparer)
        {
            // Counts each item of the first sequence, and the second sequence then takes the
            // counts back down.
            var dict = new Dictionary<T, int>(equalityComparer);

            foreach (var item in firstItems)
            {
                if (dict.TryGetValue(item, out var count))
                {
                    dict[item] = count + 1;
                }
                else
                {
                    dict[item] = 1;
                }
            }
            foreach (var item in secondItems)
            {
                if (dict.TryGetValue(item, out var count))
                {
                    var newCount = count - 1;
                    if (newCount == 0)
                    {
                        dict.Remove(item);
                    }
                    else
                    {
                        dict[item] = newCount;
                    }
                }
                else
                {
                    // An item of the second sequence with no count left means it occurs more often
                    // there than in the first, so the result is false: [a, a, b] against [a, b, b]
                    // fails at the second b.
                    return false;
                }
            }
            // Counts left over mean the first sequence has items the second lacks.
            return dict.Count == 0;
        }

        public static IEnumerable<T> Except<T>(this IEnumerable<T> source, T item)
        {
            // LINQ Except works on sets, so duplicates of the other items are also reduced to one
            // each.
            return source.Except(new List<T> { item });
        }

        public static IEnumerable<T> ExceptNull<T>(this IEnumerable<T?> source)
            where T : struct
        {
            return source.Where(i => i.HasValue).Select(arg => arg.Value);
        }

        public static IEnumerable<T> ExceptNull<T>(this IEnumerable<T> source)
            where T : class
        {
            // OfType<T> drops null elements.
            return source.OfType<T>();
        }

        public static IEnumerable<T> InsertSeparator<T>(this IEnumerable<T> source, T separator)
        {
            foreach (var item in source)
            {
                yield return item;
                // The separator also follows the last item, so [a, b] gives a, sep, b, sep, and an
                // empty source gives nothing.
                yield return separator;
            }
        }

        public static IEnumerable<T> AppendIfNotContains<T>(this IEnumerable<T> source, T newItem)
        {
            bool isAppendRequired = true;
            foreach (var item in source)
            {
                if (Equals(item, newItem))
                {
                    isAppendRequired = false;
                }
                yield return item;
            }

            // The whole source is yielded first; newItem comes last only when no element matched
            // it through object.Equals.
            if (isAppendRequired)
            {
                yield return newItem;
            }
        }

        public static int GetCount(this IEnumerable source)
        {
            // Collections answer from Count; other sequences are enumerated in full.
            if (source is ICollection isCollection)
            {
                return isCollection.Count;
            }
            return source.Cast<object>().Count();
        }

        public static TSource MinBy<TSource, TComparedValue>(this IEnumerable<TSource> source,
            Func<TSource, TComparedValue> selector, IComparer<TComparedValue> selectedValueComparer = null)
        {
            selectedValueComparer = selectedValueComparer ?? Comparer<TComparedValue>.Default;

            // First throws on an empty source; the source is then enumerated again from the second
            // element.
            var minSoFar = source.First();
            foreach (var curr in source.Skip(1))
            {
                // A strict less-than keeps the earliest element when keys tie.
                if (selectedValueComparer.Compare(selector(curr), selector(minSoFar)) < 0)
                {
                    minSoFar = curr;
                }
            }
            return minSoFar;
        }

        public static bool In<T>(this T item, params T[] items)
        {
            return items.Contains(item);
        }

        public static bool NotIn<T>(this T item, params T[] items)
        {
            return !items.Contains(item);
        }

        public static IReadOnlyCollection<T> AsReadOnlyCollection<T>(this IEnumerable<T> enumerable)
        {
            // No copy is made when the input is already a read-only collection.
            return enumerable is IReadOnlyCollection<T> readOnlyCollection
                ? readOnlyCollection
                : enumerable.ToArray();
        }

        public static void DisposeAll<T>(this IEnumerable<T> disposables) where T : IDisposable
        {
            // The loop runs over a snapshot taken before any item is disposed.
            foreach (var item in disposables.ToList())
                item.Dispose();
        }

        public static void DisposeAllDisposable<T>(this IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
                item.DisposeIfDisposable();
        }

        /// <summary>
        /// toInclusive is included when it is hit exactly, so 00:00 to 06:00 in steps of 3 hours
        /// yields 00:00, 03:00 and 06:00. The step must be positive for the sequence to end.
        /// </summary>
        public static IEnumerable<DateTime> DateTimeRange(DateTime from, DateTime toInclusive, TimeSpan step)
        {
            var currentDay = from;
            while (currentDay <= toInclusive)
            {
                yield return currentDay; 
                currentDay = currentDay + step;
            }
        }
    }
}
