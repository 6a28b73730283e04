/*
 * Exercises static extension helpers for collections, dictionaries, numbers, enums, disposables,
 * exceptions and event delegates, and also the two-key dictionary. Each test feeds small literal
 * inputs and asserts exact outputs, so every assertion is also a worked example of a helper's rule
 * on edge cases such as null sequences, duplicate keys and negative precisions. The only shared
 * state touched is the current culture. The number test swaps it to invariant and restores it in a
 * finally block, so its string asserts do not depend on the machine's locale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Core.Framework.Extension.Collections;
using Core.Framework.Extension.Extensions;
using Xunit;

namespace Core.Framework.Extension.Tests
{
	public class ExtensionsTests
	{
		[Fact]
		public void TwoKeyDictionaryFindsValuesByEitherKey()
		{
			// The two selectors derive both keys from each stored tuple, Item1 as the int key and
			// Item2 as the string key, so a value is reachable by either.
			var dictionary = new TwoKeyDictionary<int, string, Tuple<int, string>>(value => value.Item1, value => value.Item2);
			var first = Tuple.Create(1, "a");
			var second = Tuple.Create(2, "b");
			dictionary.Add(first);
			dictionary.Add(second);

			Assert.True(dictionary.TryGetValue(1, out var byFirstKey));
			Assert.Same(first, byFirstKey);
			Assert.True(dictionary.TryGetValue("b", out var bySecondKey));
			Assert.Same(second, bySecondKey);
			Assert.True(dictionary.Contains(first));
			// A tuple that shares only the first key with a stored value is not reported as
			// contained.
			Assert.False(dictionary.Contains(Tuple.Create(1, "other")));

			// Add throws when the second key "a" is already taken; the next assert records that
			// the int key 3 is still reported afterwards.
			Assert.Throws<ArgumentException>(() => dictionary.Add(Tuple.Create(3, "a")));
			Assert.True(dictionary.ContainsKey(3));

			// Remove drops both keys of the value, and Clear empties the lookups by both key
			// types.
			dictionary.Remove(first);
			Assert.False(dictionary.ContainsKey(1));
			Assert.False(dictionary.ContainsKey("a"));
			dictionary.Clear();
			Assert.False(dictionary.ContainsKey(2));
			Assert.False(dictionary.TryGetValue("b", out _));
		}

		[Fact]
		public void EnumerableExtensionsFollowTheirRules()
		{
			var seen = new List<string>();
			// ForEach passes each item's zero-based position with it, giving "a0" and "b1".
			new[] { "a", "b" }.ForEach((item, index) => seen.Add(item + index));
			Assert.Equal(new[] { "a0", "b1" }, seen);
			Assert.Equal(1, new[] { "a", "b" }.IndexOf("b"));
			// IndexOf on a null sequence returns -1 instead of throwing.
			Assert.Equal(-1, ((IEnumerable)null).IndexOf("a"));
			Assert.Equal("a-b", new[] { "a", "b" }.JoinToString("-"));

			// Both pairs have key 1. The plain ToDictionary keeps the later value 2, while the
			// overload with a merge function receives the key, the stored value and the incoming
			// value, here summing 1 + 2 = 3.
			var pairs = new[] { KeyValuePair.Create(1, 1), KeyValuePair.Create(1, 2) };
			Assert.Equal(2, EnumerableExtensions.ToDictionary(pairs)[1]);
			Assert.Equal(3, pairs.ToDictionary((key, stored, incoming) => stored + incoming)[1]);

			var list = new List<int> { 1, 2, 3, 4 };
			// GetArray copies count items from a start index, so start 1 and count 2 over 1..4
			// give {2, 3}. Start 3 with count 2 runs past the end and throws
			// InvalidOperationException, and a Collection<int> is rejected with
			// NotSupportedException.
			Assert.Equal(new[] { 2, 3 }, list.GetArray(1, 2));
			Assert.Equal(new[] { 2, 3 }, list.ToArray().GetArray(1, 2));
			Assert.Throws<InvalidOperationException>(() => list.GetArray(3, 2));
			Assert.Throws<NotSupportedException>(() => new Collection<int> { 1, 2 }.GetArray(0, 1));
			// GetIList and AsReadOnlyCollection hand back the same List instance rather than a
			// wrapper or a copy.
			Assert.Same(list, list.GetIList());
			Assert.Same(list, list.AsReadOnlyCollection());

			Assert.True(new int[0].IsEmpty());
			Assert.True(Enumerable.Range(0, 1).IsNotEmpty());
			Assert.True(((int[])null).IsNullOrEmpty());
			// NullableSum yields null if any selected value is null, and 0 for an empty sequence.
			Assert.Null(new decimal?[] { 1, null, 2 }.NullableSum(value => value));
			Assert.Equal(0m, new decimal?[0].NullableSum(value => value));

			// AreEquivalent ignores order but counts duplicates, so {1,2,2} matches {2,1,2} but
			// not {1,1,2}.
			Assert.True(new[] { 1, 2, 2 }.AreEquivalent(new[] { 2, 1, 2 }));
			Assert.False(new[] { 1, 2, 2 }.AreEquivalent(new[] { 1, 1, 2 }));
			// Besides removing 2, the result {1, 3} also drops the second 1, so repeated kept
			// values appear once, as with set-based LINQ Except.
			Assert.Equal(new[] { 1, 3 }, new[] { 1, 2, 3, 1 }.Except(2));
			Assert.Equal(new[] { 1 }, new int?[] { 1, null }.ExceptNull());
			Assert.Equal(new[] { "a" }, new[] { "a", null }.ExceptNull());
			// InsertSeparator puts the separator after every item, the last one included, so {1,2}
			// becomes {1,0,2,0}.
			Assert.Equal(new[] { 1, 0, 2, 0 }, new[] { 1, 2 }.InsertSeparator(0));
			// AppendIfNotContains leaves the sequence unchanged when the value is present and
			// appends it at the end otherwise.
			Assert.Equal(new[] { 2, 1 }, new[] { 2, 1 }.AppendIfNotContains(1));
			Assert.Equal(new[] { 2, 3 }, new[] { 2 }.AppendIfNotContains(3));
			Assert.Equal(3, Enumerable.Range(0, 3).GetCount());
			// MinBy compares the second character; "b1" and "c1" tie at '1' and the earlier item
			// is returned.
			Assert.Equal("b1", EnumerableExtensions.MinBy(new[] { "a3", "b1", "c1" }, value => value[1]));
			Assert.True(2.In(1, 2));
			Assert.True(3.NotIn(1, 2));
			Assert.Equal(new[] { "x" }, "x".AsArray());
			Assert.Equal(new[] { 5 }, 5.AsEnumerable());

			var day = new DateTime(2024, 1, 1);
			// The range includes both ends when the step lands exactly on the end, giving three
			// days for a two-day span with a one-day step.
			Assert.Equal(new[] { day, day.AddDays(1), day.AddDays(2) }, EnumerableExtensions.DateTimeRange(day, day.AddDays(2), TimeSpan.FromDays(1)));

			var streams = new List<MemoryStream> { new MemoryStream(), new MemoryStream() };
			// DisposeAll disposes every stream, which shows as CanRead turning false.
			streams.DisposeAll();
			Assert.All(streams, stream => Assert.False(stream.CanRead));
		}

		[Fact]
		public void DictionaryExtensionsCreateOnAMissAndCompareByContent()
		{
			var lists = new Dictionary<string, List<int>>();
			// The overload without a factory creates a new List on a miss and stores it, so the
			// second call returns that same list.
			Assert.Same(lists.GetOrCreateItem("a"), lists.GetOrCreateItem("a"));

			var numbers = new Dictionary<string, int>();
			// A stored value wins over the factory, so the second call for "x" still gives 1. The
			// key-taking factory receives the key, so "y" maps to its length, 1.
			Assert.Equal(1, numbers.GetOrCreateItem("x", () => 1));
			Assert.Equal(1, numbers.GetOrCreateItem("x", () => 2));
			Assert.Equal(1, numbers.GetOrCreateItem("y", key => key.Length));
			Assert.Throws<KeyNotFoundException>(() => numbers.GetItemOrThrow("z", () => new KeyNotFoundException()));
			// The exception factory runs only on a miss; for the present key "x" it never runs.
			Assert.Equal(1, numbers.GetItemOrThrow("x", () => throw new InvalidOperationException()));
			// GetItemOrDefault never inserts: after three misses on "z" the key is still absent.
			Assert.Equal(0, numbers.GetItemOrDefault("z"));
			Assert.Equal(5, numbers.GetItemOrDefault("z", 5));
			Assert.Equal(6, numbers.GetItemOrDefault("z", () => 6));
			Assert.False(numbers.ContainsKey("z"));
			// AsString writes entries as "key = value" joined by "; ", in enumeration order.
			Assert.Equal("x = 1; y = 1", numbers.AsString());

			// The copy is a separate dictionary with equal content; changing it makes
			// AreEquivalent fail, showing the two do not share storage.
			var copy = numbers.CopyDictionary();
			Assert.NotSame(numbers, copy);
			Assert.True(copy.AreEquivalent(numbers));
			copy["x"] = 9;
			Assert.False(copy.AreEquivalent(numbers));
		}

		[Fact]
		public void NumberExtensionsTruncateAndScale()
		{
			var culture = CultureInfo.CurrentCulture;
			// Invariant culture fixes the decimal separator for the string asserts below.
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			try
			{
				// Truncation cuts toward zero instead of rounding. 1234.567 with 2 digits gives
				// 1234.56, with -2 it keeps only hundreds and gives 1200, and -1.239 gives -1.23
				// rather than -1.24.
				Assert.Equal(1234.56m, 1234.567m.TruncateWithPrecision(2));
				Assert.Equal(1200m, 1234.567m.TruncateWithPrecision(-2));
				Assert.Equal(1234m, 1234.567m.TruncateWithPrecision(0));
				Assert.Equal(-1.23m, (-1.239m).TruncateWithPrecision(2));
				// The EndsZeros variant keeps trailing zeros up to the requested precision, so 1.5
				// prints as "1.50".
				Assert.Equal("1.50", 1.5m.TruncateWithPrecisionEndsZeros(2).ToString());
				Assert.Equal(1200m, 1234.567m.TruncateWithPrecisionEndsZeros(-2));
				Assert.Null(((decimal?)null).ToAbsDecimal());
				Assert.Equal(2m, ((decimal?)-2m).ToAbsDecimal());

				// Amounts are scaled by thousands with a prefix and the given digit count. 1234
				// becomes 1.2k, 500000 is shown as 0.5m rather than 500.0k, negatives keep their
				// sign, and 0.4 stays unprefixed as 0.40; a negative digit count throws.
				Assert.Equal("1.2k", 1234m.ToAmountWithPowerPrefixString(1));
				Assert.Equal("0.5m", 500000m.ToAmountWithPowerPrefixString(1));
				Assert.Equal("-2.0k", (-2000m).ToAmountWithPowerPrefixString(1));
				Assert.Equal("0.40", 0.4m.ToAmountWithPowerPrefixString(2));
				Assert.Throws<ArgumentException>(() => 1m.ToAmountWithPowerPrefixString(-1));

				// CutFractionalPart truncates a double: 1.239 cut to two digits is 1.23.
				Assert.Equal(1.23, 1.239.CutFractionalPart(2));
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void EnumDisposableAndExceptionExtensions()
		{
			// GetValues returns the enum values in declared order, so index 6 is Saturday.
			Assert.Equal(DayOfWeek.Saturday, EnumExtensions.GetValues<DayOfWeek>()[6]);

			var stream = new MemoryStream();
			((object)stream).DisposeIfDisposable();
			Assert.False(stream.CanRead);
			new object().DisposeIfDisposable();
			// DisposeIfCreated does nothing while the Lazy holds no value and does not force its
			// creation. Once Value has been read, the next call disposes it.
			var lazy = new Lazy<MemoryStream>();
			lazy.DisposeIfCreated();
			Assert.False(lazy.IsValueCreated);
			Assert.True(lazy.Value.CanRead);
			lazy.DisposeIfCreated();
			Assert.False(lazy.Value.CanRead);

			var inner = new ArgumentException("inner");
			var outer = new InvalidOperationException("outer", inner);
			// GetRealException unwraps an AggregateException to its inner exception but returns
			// other exceptions unchanged, even when they have an inner one.
			Assert.Same(inner, new AggregateException(inner).GetRealException());
			Assert.Same(outer, outer.GetRealException());
			// For a ReflectionTypeLoadException it returns a new exception whose message includes
			// the loader exception text and whose inner exception is the original; the null entry
			// in the loader exceptions does not stop it.
			var loadException = new ReflectionTypeLoadException(new Type[0], new[] { new Exception("first loader"), null });
			var real = loadException.GetRealException();
			Assert.Same(loadException, real.InnerException);
			Assert.Contains("first loader", real.Message);
			Assert.Same(inner, outer.FindInnerException<ArgumentException>());
			// EnumerateInnerExceptions starts with the exception itself and then follows the
			// InnerException chain down.
			Assert.Equal(new Exception[] { outer, inner }, outer.EnumerateInnerExceptions());
			Assert.Equal("value", Assert.Throws<ArgumentNullException>(() => ((object)null).ThrowArgumentNullExceptionIfNull("value")).ParamName);
		}

		[Fact]
		public void RaiseInvokesEachDelegateKindAndSkipsNull()
		{
			var calls = new List<string>();
			EventHandler<EventArgs> generic = (sender, args) => calls.Add("generic " + sender);
			EventHandler plain = (sender, args) => calls.Add("plain " + (args == EventArgs.Empty));
			Action none = () => calls.Add("none");
			Action<int> one = a => calls.Add("one " + a);
			Action<int, int> two = (a, b) => calls.Add($"two {a}{b}");
			Action<int, int, int> three = (a, b, c) => calls.Add($"three {a}{b}{c}");

			// Each Raise overload invokes its own delegate type. The parameterless form for plain
			// EventHandler passes EventArgs.Empty, and raising a null delegate does nothing.
			generic.Raise("sender", EventArgs.Empty);
			plain.Raise();
			none.Raise();
			one.Raise(1);
			two.Raise(1, 2);
			three.Raise(1, 2, 3);
			((Action)null).Raise();
			((EventHandler)null).Raise();

			Assert.Equal(new[] { "generic sender", "plain True", "none", "one 1", "two 12", "three 123" }, calls);
		}

		[Fact]
		public void PropertyChangedIsRaisedThroughTheStrategyInArgumentOrder()
		{
			var sender = new Notifier();
			var names = new List<string>();
			PropertyChangedEventHandler handler = (source, args) =>
			{
				Assert.Same(sender, source);
				names.Add(args.PropertyName ?? "all");
			};

			// The string overload wraps the name in event args, RaiseAllPropertiesChanged sends a
			// null name (recorded here as "all"), and the params overload raises once per args
			// object in argument order.
			handler.Raise(sender, "Name");
			handler.RaiseAllPropertiesChanged(sender);
			handler.Raise(sender, new PropertyChangedEventArgs("A"), new PropertyChangedEventArgs("B"), new PropertyChangedEventArgs("C"), new PropertyChangedEventArgs("D"));
			((PropertyChangedEventHandler)null).Raise(sender, "Name");

			Assert.Equal(new[] { "Name", "all", "A", "B", "C", "D" }, names);
		}

		/// <summary>
		/// Only serves as the sender; this class never raises its event.
		/// </summary>
		private class Notifier : INotifyPropertyChanged
		{
			public event PropertyChangedEventHandler PropertyChanged;
		}
	}
}
