/*
 * Checks the timer factories and synchronization events resolved from a container whose
 * main-thread dispatcher is a TestDispatcher. Each timer handler pushes into a BlockingCollection,
 * and the test waits on that collection with a timeout. The thread each tick ran on, and the
 * priorities the dispatcher recorded, show how ticks were dispatched. Only one dispatcher is
 * given, so UI-thread timers also dispatch through it.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Core.Framework.Extension.Threading;
using Core.Framework.Extension.Threading.Timers;
using Core.Framework.Extension.Threading.Timers.PowerConsuming;
using Xunit;

namespace Core.Framework.Extension.Tests
{
	public class TimerTests
	{
		/// <summary>
		/// An upper bound for waiting on a tick. A tick that arrives early ends the wait at once.
		/// </summary>
		private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

		[Fact]
		public void PowerConsumingTimerTicksOnTheMainThreadAtIntervalInBothScheduleModes()
		{
			using var mainThread = new TestDispatcher();
			var factory = TestContainer.Build(mainThread).Resolve<IPowerConsumingMainThreadTimerFactory>();

			// Both modes share one dispatcher, so its Priorities queue collects the ticks of both
			// loops.
			foreach (var mode in new[] { ScheduleMode.FixedPeriodWhateverHandlerTakes, ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks })
			{
				using var ticks = new BlockingCollection<int>();
				var stopwatch = Stopwatch.StartNew();
				using var timer = factory.Create(() => ticks.Add(Environment.CurrentManagedThreadId), TimeSpan.FromMilliseconds(30), true, TimerPriority.High, mode);

				for (var i = 0; i < 3; i++)
				{
					// Every tick must run on the dispatcher's own thread, not on a timer thread.
					Assert.True(ticks.TryTake(out var threadId, Timeout));
					Assert.Equal(mainThread.ThreadId, threadId);
				}

				// Three ticks 30 ms apart take about 90 ms, and the check asks for at least 85.
				Assert.True(stopwatch.ElapsedMilliseconds >= 85);
				Assert.Equal(mode, timer.ScheduleMode);
			}

			// Every dispatched tick used DispatcherPriority.High, so TimerPriority.High maps to it
			// in both modes.
			Assert.All(mainThread.Priorities, priority => Assert.Equal(DispatcherPriority.High, priority));
		}

		[Fact]
		public void UIThreadTimerStopsStartsChecksIntervalAndPriorityAndIsDisposedWithItsFactory()
		{
			using var mainThread = new TestDispatcher();
			var factory = TestContainer.Build(mainThread).Resolve<IUIThreadTimerFactory>();
			using var ticks = new BlockingCollection<int>();
			// A newly created UI timer does not tick until Start is called, as the next
			// AssertNoMoreTicks shows.
			var timer = factory.CreateUIThreadTimer(() => ticks.Add(1), TimeSpan.FromMilliseconds(20));
			// Drains any ticks already queued, then requires 150 ms of silence, which is more than
			// seven 20 ms intervals.
			void AssertNoMoreTicks()
			{
				while (ticks.TryTake(out _))
				{
				}
				Assert.False(ticks.TryTake(out _, 150));
			}

			Assert.Equal(ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks, timer.ScheduleMode);
			AssertNoMoreTicks();
			timer.Start();
			Assert.True(ticks.TryTake(out _, Timeout));
			timer.Stop();
			AssertNoMoreTicks();
			timer.Start();
			Assert.True(ticks.TryTake(out _, Timeout));
			// The default priority of a UI timer dispatches at Middle.
			Assert.Equal(DispatcherPriority.Middle, mainThread.Priorities.Last());

			timer.Priority = TimerPriority.Low;
			// Two ticks are awaited because the first may already have been queued at the old
			// priority.
			Assert.True(ticks.TryTake(out _, Timeout));
			Assert.True(ticks.TryTake(out _, Timeout));
			Assert.Equal(DispatcherPriority.Low, mainThread.Priorities.Last());

			// uint.MaxValue ms and -2 ms are rejected. InfiniteTimeSpan (-1 ms) is accepted: it
			// stops the ticks while IsStarted stays true.
			Assert.Throws<ArgumentOutOfRangeException>(() => timer.Interval = TimeSpan.FromMilliseconds(uint.MaxValue));
			Assert.Throws<ArgumentOutOfRangeException>(() => timer.Interval = TimeSpan.FromMilliseconds(-2));
			timer.Interval = System.Threading.Timeout.InfiniteTimeSpan;
			Assert.True(timer.IsStarted);
			AssertNoMoreTicks();

			// A timer disposed before its factory must not break the factory's Dispose. Disposing
			// the factory disposes and stops the timer that is still live.
			var disposedAlready = factory.Create();
			disposedAlready.Dispose();
			factory.Dispose();
			Assert.True(disposedAlready.IsDisposed);
			Assert.True(timer.IsDisposed);
			Assert.False(timer.IsStarted);
		}

		[Fact]
		public void SynchronizationEventFactoryMakesManualResetAndNamedEvents()
		{
			using var mainThread = new TestDispatcher();
			var factory = TestContainer.Build(mainThread).Resolve<ISynchronizationEventFactory>();
			var manual = factory.CreateManualResetEvent();

			Assert.False(manual.WaitOne(TimeSpan.Zero));
			// Setting the event from another thread releases the wait. Being manual-reset, it
			// stays set for the zero-timeout wait that follows.
			new Thread(manual.Set).Start();
			Assert.True(manual.WaitOne());
			Assert.True(manual.WaitOne(TimeSpan.Zero));

			// Named events are shared across the machine, so a GUID keeps test runs from
			// colliding.
			var name = "CoreFrameworkExtensionTests-" + Guid.NewGuid();
			if (!OperatingSystem.IsWindows())
			{
				Assert.Throws<PlatformNotSupportedException>(() => factory.CreateNamedAutoResetEvent(name));
				return;
			}

			var named = factory.CreateNamedAutoResetEvent(name);
			// A new named auto-reset event starts signaled. The first wait takes the signal, so
			// the second fails until Set.
			Assert.True(named.WaitOne(TimeSpan.Zero));
			Assert.False(named.WaitOne(TimeSpan.Zero));
			named.Set();
			Assert.True(named.WaitOne(TimeSpan.Zero));
		}
	}
}
