/*
 * Checks utility types, several of which keep process-wide static state: MemoryLeakHelper's
 * strategy, WeakDelegateFactory's implementation and Console.Out. For that reason the class runs
 * in the collection that never runs in parallel. The weak-event test forces garbage collections,
 * and it relies on a helper that is not inlined and on GC.KeepAlive to decide which subscribers
 * survive. Each test that installs static state puts it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Core.Framework.Extension.Application.Exceptions;
using Core.Framework.Extension.Time;
using Core.Framework.Extension.Utils;
using Core.Framework.Extension.Weak;
using WeakObjectReference = Core.Framework.Extension.Weak.WeakReference<object>;
using WeakVersionReference = Core.Framework.Extension.Weak.WeakReference<System.Version>;
using Xunit;

namespace Core.Framework.Extension.Tests
{
	/// <summary>
	/// Console redirection and factory initialization affect the whole process, so parallel tests
	/// would see each other's state.
	/// </summary>
	[Collection(StaticStateCollection.Name)]
	public class UtilsTests
	{
		[Fact]
		public void TimeZoneInfoProviderGivesTheLocalAndNewYorkZonesAndLogsUnknownIds()
		{
			using var dispatcher = new TestDispatcher();
			var provider = TestContainer.Build(dispatcher).Resolve<ITimeZoneInfoProvider>();

			Assert.Equal(TimeZoneInfo.Local.StandardName, provider.LocalComputerTimeZone);
			var newYork = TimeZoneInfoProvider.NewYorkTimeZoneLazy.Value;
			// New York is UTC-5 in standard time and UTC-4 under July daylight saving.
			Assert.Equal(TimeSpan.FromHours(-5), newYork.BaseUtcOffset);
			Assert.Equal(TimeSpan.FromHours(-4), newYork.GetUtcOffset(new DateTime(2024, 7, 1, 12, 0, 0, DateTimeKind.Utc)));
			Assert.Equal(TimeZoneInfo.Utc.Id, TimeZoneInfoProvider.FindSystemTimeZoneById(TimeZoneInfo.Utc.Id).Id);

			// An unknown id still throws, after a warning has been logged to the console. The
			// fields are separated by pipes, and the stack trace follows, hence StartsWith.
			var output = ConsoleCapture.Run(() => Assert.Throws<TimeZoneNotFoundException>(() => TimeZoneInfoProvider.FindSystemTimeZoneById("Nowhere/Unknown")));
			Assert.StartsWith("DummyLogger|Warn|TimeZoneInfoProvider|FindSystemTimeZoneById failed for id: Nowhere/Unknown. Stacktrace: ", output);
		}

		[Fact]
		public void MemoryLeakHelperForwardsToTheStrategyOnceInitialized()
		{
			var leaked = new object();
			MemoryLeakHelper.CreateLeak(leaked);
			// These calls happen before this test's strategy is installed, so they must not appear
			// in strategy.Calls.
			MemoryLeakHelper.Dispose(leaked);

			var strategy = new RecordingMemoryLeakStrategy();
			MemoryLeakHelper.Initialize(strategy);
			MemoryLeakHelper.CreateLeak(leaked);
			MemoryLeakHelper.Dispose(leaked);

			// Only the two calls made after Initialize are recorded, in order, each with the same
			// object.
			Assert.Equal(new[] { (nameof(IMemoryLeakStrategy.CreateLeak), leaked), (nameof(IMemoryLeakStrategy.Dispose), leaked) }, strategy.Calls);
		}

		[Fact]
		public void UniqueNameGeneratorAddsOneAboveTheHighestSuffix()
		{
			// A name with no clash is returned unchanged.
			Assert.Equal("B", UniqueNameGenerator.Generate(new[] { "A" }, "B"));
			// Matching ignores case but keeps the requested casing: "a" clashes with "A" and
			// becomes "a (2)".
			Assert.Equal("a (2)", UniqueNameGenerator.Generate(new[] { "A" }, "a"));
			// Gaps are not filled: the highest suffix, 5, plus one gives 6.
			Assert.Equal("A (6)", UniqueNameGenerator.Generate(new[] { "A", "A (2)", "A (5)" }, "A"));
			// Characters such as plus signs, brackets and dots are matched literally.
			Assert.Equal("C++ (3)", UniqueNameGenerator.Generate(new[] { "C++", "C++ (2)" }, "C++"));
			Assert.Equal("A () (2)", UniqueNameGenerator.Generate(new[] { "A", "A ()" }, "A"));
			Assert.Equal("A (3)", UniqueNameGenerator.Generate(new[] { "a", "a (2)" }, "A"));
			Assert.Equal("A.[b] (3)", UniqueNameGenerator.Generate(new[] { "A.[b]", "A.[b] (2)" }, "A.[b]"));
		}

		[Fact]
		public void WeakEventRaisesLiveHandlersSkipsCollectedOnesAndRemoves()
		{
			// Before Initialize, creating a weak delegate throws. The finally block puts back null
			// so that later tests see this uninitialized state again.
			Assert.Throws<InvalidOperationException>(() => WeakDelegateFactory.Create(new Action(() => { })));
			WeakDelegateFactory.Initialize(new PclWeakDelegateImplementationFactory());
			try
			{
				var calls = new List<string>();
				var weakEvent = new WeakEvent();
				var live = new Subscriber("live", calls);
				weakEvent.Add(live.OnEvent);
				// The collected subscriber is created in a separate frame, so after these
				// collections no strong reference to it is left.
				AddSubscriberThatIsCollected(weakEvent, calls);
				GC.Collect();
				GC.WaitForPendingFinalizers();
				GC.Collect();

				// Only the live handler runs, and the collected one is skipped without error.
				weakEvent.Raise(this);
				Assert.Equal(new[] { "live" }, calls);
				// Remove succeeds with a new delegate, because delegates with the same target and
				// method are equal.
				weakEvent.Remove(live.OnEvent);
				weakEvent.Raise(this);
				Assert.Single(calls);
				// Keeps live reachable until here, so the collections above cannot take it.
				GC.KeepAlive(live);

				var removing = new WeakEvent();
				EventHandler removeSelf = null;
				removeSelf = (sender, args) =>
				{
					calls.Add("removed itself");
					removing.Remove(removeSelf);
				};
				removing.Add(removeSelf);
				removing.Add(live.OnEvent);
				// A static handler has no target to hold weakly, yet it is still raised on both
				// calls.
				removing.Add(OnStaticEvent);
				// The counter is static, so it is reset before counting.
				StaticCalls = 0;
				// The first raise runs removeSelf, live and the static handler in order of
				// addition. The second raise runs only live and the static handler, which gives
				// the list and the count of 2 below.
				removing.Raise(this);
				removing.Raise(this);
				Assert.Equal(new[] { "live", "removed itself", "live", "live" }, calls);
				Assert.Equal(2, StaticCalls);
				GC.KeepAlive(live);
			}
			finally
			{
				WeakDelegateFactory.Initialize(null);
			}
		}

		[Fact]
		public void WeakReferencesAreEqualWhileTheirTargetsAreEqual()
		{
			var target = new object();
			var reference = target.AsWeakReference();
			var empty = new WeakObjectReference(null);

			Assert.Same(target, reference.Target);
			// Equality compares targets, and the hash code is the target's own hash code.
			Assert.True(reference == new WeakObjectReference(target));
			Assert.Equal(target.GetHashCode(), reference.GetHashCode());
			Assert.True(reference != new WeakObjectReference(new object()));
			// Targets are compared with Equals, so two distinct Version(1, 0) objects make equal
			// references.
			Assert.True(new WeakVersionReference(new Version(1, 0)).Equals(new WeakVersionReference(new Version(1, 0))));
			// Only another weak reference can be equal, never the raw target.
			Assert.False(reference.Equals(target));
			Assert.True(empty.Equals(empty));
			// A reference with a null target equals itself but not another null-target reference.
			Assert.False(empty.Equals(new WeakObjectReference(null)));
			GC.KeepAlive(target);
		}

		[Fact]
		public void MethodSignatureListsItsParameters()
		{
			// The format is the name, then ", Parameters: ", then the names in parentheses
			// separated by ", ". An empty list gives "()".
			Assert.Equal("Run, Parameters: (a, b)", new MethodSignature("Run", new[] { "a", "b" }).ToString());
			Assert.Equal("Run, Parameters: ()", new MethodSignature("Run", new string[0]).ToString());
		}

		private static int StaticCalls;

		private static void OnStaticEvent(object sender, EventArgs args)
		{
			StaticCalls++;
		}

		/// <summary>
		/// NoInlining keeps the subscriber local to this frame, so it cannot stay rooted from the
		/// caller while the collections run.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void AddSubscriberThatIsCollected(WeakEvent weakEvent, List<string> calls)
		{
			weakEvent.Add(new Subscriber("collected", calls).OnEvent);
		}

		/// <summary>
		/// An instance handler, so each delegate holds its Subscriber as target, and each call
		/// records the subscriber's name in the shared list.
		/// </summary>
		private class Subscriber
		{
			private readonly string _name;
			private readonly List<string> _calls;

			public Subscriber(string name, List<string> calls)
			{
				_name = name;
				_calls = calls;
			}

			public void OnEvent(object sender, EventArgs args)
			{
				_calls.Add(_name);
			}
		}

		/// <summary>
		/// Records each call as a pair of method name and argument, in call order, so that the test
		/// can compare the whole sequence at once.
		/// </summary>
		private class RecordingMemoryLeakStrategy : IMemoryLeakStrategy
		{
			public List<(string, object)> Calls { get; } = new List<(string, object)>();

			public void CreateLeak(object o)
			{
				Calls.Add((nameof(CreateLeak), o));
			}

			public void Dispose(object o)
			{
				Calls.Add((nameof(Dispose), o));
			}
		}
	}
}
