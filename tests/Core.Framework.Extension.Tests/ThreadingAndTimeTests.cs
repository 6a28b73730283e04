/*
 * Checks the threading and time helpers by running them on fixed inputs and comparing each result
 * with a value worked out by hand. The helpers checked are InterlockedBoolean's swaps, the global
 * order of WorkQueueManager's mixed work items, DateTimeHelper's calendar arithmetic and
 * UnixTimeFormatHelper's epoch conversions. The tests share no state, so this class is not placed
 * in the static-state collection.
 */
using System;
using System.Collections.Generic;
using Core.Framework.Extension.Threading;
using Core.Framework.Extension.Threading.WorkQueue;
using Core.Framework.Extension.Time;
using Xunit;

namespace Core.Framework.Extension.Tests
{
	public class ThreadingAndTimeTests
	{
		[Fact]
		public void InterlockedBooleanReturnsTheOldValue()
		{
			var flag = new InterlockedBoolean();

			// Set returns the previous value, so false here shows that a new flag starts false.
			Assert.False(flag.Set(true));
			Assert.True(flag.Value);
			// The first argument is the new value and the second is the comparand. The comparand
			// false does not match the stored true, so nothing changes, and the old true is
			// returned.
			Assert.True(flag.CompareExchange(false, false));
			Assert.True(flag.Value);
			Assert.True(flag.CompareExchange(false, true));
			Assert.False(flag.Value);
		}

		[Fact]
		public void WorkQueueManagerRunsStatelessAndStatefulWorkInGlobalEnqueueOrder()
		{
			var manager = new WorkQueueManager();
			var order = new List<string>();

			manager.Enqueue(() => order.Add("a"));
			// The overloads that take state are interleaved with the stateless ones. Only one
			// global order across all three kinds gives a-b-c1-d-e.
			manager.Enqueue(text => order.Add(text), "b");
			manager.Enqueue(number => order.Add("c" + number), 1);
			manager.Enqueue(() => order.Add("d"));
			manager.Enqueue(text => order.Add(text), "e");
			// Six calls for five items, so the last call runs on an empty queue and must neither
			// throw nor add anything.
			for (var i = 0; i < 6; i++)
			{
				manager.ExecuteNext();
			}

			Assert.Equal(new[] { "a", "b", "c1", "d", "e" }, order);
		}

		[Fact]
		public void DateTimeHelperTruncatesShiftsAndCounts()
		{
			// The time is 10:15:42.700 plus 5 ticks, so truncating to milliseconds removes exactly
			// those 5 ticks.
			var time = new DateTime(2024, 1, 10, 10, 15, 42, 700, DateTimeKind.Utc).AddTicks(5);

			Assert.Equal(new DateTime(2024, 1, 10, 10, 15, 0, DateTimeKind.Utc), time.TruncateToMinutes());
			// DateTime equality compares ticks only and ignores Kind, so Kind is asserted on its
			// own.
			Assert.Equal(DateTimeKind.Utc, time.TruncateToMinutes().Kind);
			Assert.Equal(DateTimeKind.Utc, time.TruncateToMilliseconds().Kind);
			Assert.Equal(time.AddTicks(-5), time.TruncateToMilliseconds());
			Assert.Equal(new DateTime(2024, 1, 1), time.TruncateToMonth());
			// AddMonths(3) gives April 10, and truncating that to the year gives January 1.
			Assert.Equal(new DateTime(2024, 1, 1), time.AddMonths(3).TruncateToYear());
			Assert.Equal(time, DateTimeHelper.Min(time, time.AddDays(1)));
			// The end of the day is the last whole millisecond, 23:59:59.999, not the last tick.
			Assert.Equal(new DateTime(2024, 1, 10, 23, 59, 59, 999), time.EndOfDay());
			// 42.700 plus 299 ms is 42.999, and the 5 extra ticks are kept, so EndOfSecond keeps
			// the sub-millisecond part.
			Assert.Equal(time.AddMilliseconds(299), time.EndOfSecond());
			Assert.Equal(time.Date, time.BeginningOfDay());
			// 10 January 2024 is a Wednesday. The Monday start is two days back and the Thursday
			// start is six days back, both at midnight.
			Assert.Equal(new DateTime(2024, 1, 8), time.StartOfWeek(DayOfWeek.Monday));
			Assert.Equal(new DateTime(2024, 1, 4), time.StartOfWeek(DayOfWeek.Thursday));
			Assert.Equal((time.Ticks, DateTimeKind.Unspecified), (time.ToUnspecifiedKind().Ticks, time.ToUnspecifiedKind().Kind));
			Assert.Equal(DateTimeKind.Utc, DateTime.Now.ToUtcKind().Kind);
			// Days are ignored: every calendar month touched is counted. Jan 10 to Feb 25 gives 2,
			// Jan 25 to Feb 5 gives 2, and a range inside one month gives 1.
			Assert.Equal(2, DateTimeHelper.GetMonthsCount(new DateTime(2024, 1, 10), new DateTime(2024, 2, 25)));
			Assert.Equal(2, DateTimeHelper.GetMonthsCount(new DateTime(2024, 1, 25), new DateTime(2024, 2, 5)));
			Assert.Equal(1, DateTimeHelper.GetMonthsCount(new DateTime(2024, 1, 10), new DateTime(2024, 1, 25)));
			// 2024 is a leap year.
			Assert.Equal(29, new DateTime(2024, 2, 1).GetDaysInMonth());

			Assert.Equal(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(10).Divide(2));
			Assert.Equal(2.5, TimeSpan.FromSeconds(5).Divide(TimeSpan.FromSeconds(2)));
			Assert.Equal(TimeSpan.FromSeconds(3), TimeSpan.FromSeconds(2).Multiply(1.5));

			var mondayOneAm = new DateTime(2024, 1, 8, 1, 0, 0);
			// Monday 01:00 gives 25 hours (90000 s), and Sunday 01:00 gives 3600 s, so the week is
			// counted from Sunday midnight.
			Assert.Equal(90000, mondayOneAm.GetSecondsFromStartOfTheWeek());
			Assert.Equal(90000000, mondayOneAm.GetMillisecondsFromStartOfTheWeek());
			Assert.Equal(3600, new DateTime(2024, 1, 7, 1, 0, 0).GetSecondsFromStartOfTheWeek());
		}

		[Fact]
		public void UnixTimeFormatHelperCountsFromTheEpochAndClamps()
		{
			var oneSecond = new DateTime(1970, 1, 1, 0, 0, 1, DateTimeKind.Utc);
			var ninetySeconds = new DateTime(1970, 1, 1, 0, 1, 30, DateTimeKind.Utc);

			Assert.Equal(oneSecond, 1000L.GetDateTimeFromMilliseconds());
			Assert.Equal(DateTimeKind.Utc, 1000L.GetDateTimeFromMilliseconds().Kind);
			// For 1000 ms the bool overload returns null when given false and the plain UTC value
			// when given true.
			Assert.Null(1000L.GetDateTimeFromMilliseconds(false));
			Assert.Equal(oneSecond, 1000L.GetDateTimeFromMilliseconds(true));
			Assert.Equal(oneSecond, 1000UL.GetDateTimeFromMilliseconds());
			Assert.Equal(oneSecond, 1UL.GetDateTimeFromSeconds());
			Assert.Equal(oneSecond, 1L.GetDateTimeFromSeconds());
			// One minute after the epoch, written as 00:01:30 minus 30 seconds.
			Assert.Equal(ninetySeconds.AddSeconds(-30), 1U.GetDateTimeFromMinutes());
			Assert.Equal(ninetySeconds.AddSeconds(-30), 1L.GetDateTimeFromMinutes());
			Assert.Equal(DateTimeKind.Unspecified, 1U.GetDateTimeFromMinutesForUnspecifiedTimezone().Kind);

			// 90 seconds counts as one minute, so the half minute is dropped.
			Assert.Equal(1, ninetySeconds.GetTotalMinutesFrom1970());
			Assert.Equal(90, ninetySeconds.GetTotalSecondsFrom1970());
			Assert.Equal(90000, ninetySeconds.GetTotalMillisecondsFrom1970());

			// Values outside the Unix range are clamped to UnixTimeFormatHelper.Min and Max, and
			// values inside the range come back unchanged.
			Assert.Equal(UnixTimeFormatHelper.Min, DateTime.MinValue.CorrectMinMaxUnixDateTime());
			Assert.Equal(UnixTimeFormatHelper.Max, DateTime.MaxValue.CorrectMinMaxUnixDateTime());
			Assert.Equal(oneSecond, oneSecond.CorrectMinMaxUnixDateTime());
		}
	}
}
