/*
 * Stores reference-type values indexed by two keys, which the constructor's getters extract from
 * each value, and keeps two dictionaries in step. The getters must return the same keys for a
 * value over time, because Remove and Contains recompute the keys rather than remembering what Add
 * used.
 */
using System;
using System.Collections.Generic;

namespace Core.Framework.Extension.Collections
{
	public class TwoKeyDictionary<TKey1, TKey2, TValue> where TValue : class
	{
		public TwoKeyDictionary(Func<TValue, TKey1> key1Getter, Func<TValue, TKey2> key2Getter)
		{
			_key1Getter = key1Getter;
			_key2Getter = key2Getter;
		}

		public void Add(TValue value)
		{
			// Dictionary.Add throws on a duplicate key, and the first key is inserted before the
			// second is checked.
			_key1Dictionary.Add(_key1Getter(value), value);
			_key2Dictionary.Add(_key2Getter(value), value);
		}

		public void Remove(TValue value)
		{
			// Removes whatever entries sit under the computed keys, whether or not they hold this
			// value; missing keys are ignored.
			_key1Dictionary.Remove(_key1Getter(value));
			_key2Dictionary.Remove(_key2Getter(value));
		}

		public bool TryGetValue(TKey1 key1, out TValue value)
		{
			return _key1Dictionary.TryGetValue(key1, out value);
		}

		public bool TryGetValue(TKey2 key2, out TValue value)
		{
			return _key2Dictionary.TryGetValue(key2, out value);
		}

		public bool Contains(TValue value)
		{
			TKey1 key1 = _key1Getter(value);
			TValue existingValue;
			if (_key1Dictionary.TryGetValue(key1, out existingValue))
			{
				// Only the first key is looked up, and the stored entry must also equal the value
				// by Equals.
				return existingValue.Equals(value);
			}

			return false;
		}

		public void Clear()
		{
			_key1Dictionary.Clear();
			_key2Dictionary.Clear();
		}

		public bool ContainsKey(TKey1 key1)
		{
			return _key1Dictionary.ContainsKey(key1);
		}

		public bool ContainsKey(TKey2 key2)
		{
			return _key2Dictionary.ContainsKey(key2);
		}

		private readonly Func<TValue, TKey1> _key1Getter;
		private readonly Func<TValue, TKey2> _key2Getter;

		private readonly Dictionary<TKey1, TValue> _key1Dictionary = new Dictionary<TKey1, TValue>();
		private readonly Dictionary<TKey2, TValue> _key2Dictionary = new Dictionary<TKey2, TValue>();
	}
}
