/*
 * Truncates and bounds DateTime values, does TimeSpan arithmetic through total milliseconds,
 * counts months and finds positions in the week.
 */
using System;
using Core.Framework.Extension.Extensions;

namespace Core.Framework.Extension.Time
{
	public static class DateTimeHelper
	{
		public static DateTime TruncateToMinutes(this in DateTime dateTime)
		{
			// Clears seconds and sub-second ticks but keeps Kind; for example, 10:42:37.5 becomes
			// 10:42:00.
			return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0, dateTime.Kind);
		}

		public static DateTime TruncateToMilliseconds(this in DateTime dateTime)
		{
			var kind = dateTime.Kind;
			// Drops ticks below one millisecond; SpecifyKind is needed because the seven-argument
			// constructor gives Unspecified.
			return DateTime.SpecifyKind(new DateTime(
				dateTime.Year, dateTime.Month, dateTime.Day,
				dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond), kind);
		}

		public static DateTime TruncateToMonth(this in DateTime dateTime)
		{
			return new DateTime(dateTime.Year, dateTime.Month, 1, 0, 0, 0, 0, dateTime.Kind);
		}

		public static DateTime TruncateToYear(this in DateTime dateTime)
		{
			return new DateTime(dateTime.Year, 1, 1, 0, 0, 0, 0, dateTime.Kind);
		}

		public static DateTime Min(in DateTime first, in DateTime second)
		{
			return first < second ? first : second;
		}

		public static TimeSpan Divide(this TimeSpan value, double x)
		{
			// Works on double milliseconds, so x of 0 produces a non-finite value that
			// FromMilliseconds rejects with an exception.
			return TimeSpan.FromMilliseconds(value.TotalMilliseconds / x);
		}

		public static double Divide(this in TimeSpan value, in TimeSpan x)
		{
			return value.TotalMilliseconds / x.TotalMilliseconds;
		}

		public static TimeSpan Multiply(this in TimeSpan value, in double x)
		{
			return TimeSpan.FromMilliseconds(value.TotalMilliseconds * x);
		}

		/// <summary>
		/// Counts calendar months touched starting at 1; startDate is first moved to the first day
		/// of the next month, e.g. Jan 10 becomes Feb 1.
		/// </summary>
		public static int GetMonthsCount(DateTime startDate, DateTime endDate)
		{
			var count = 1;
			startDate = startDate.Date.AddDays(1 - startDate.Day).AddMonths(1);
			// For example, Jan 10 to Mar 15 counts Feb 1 and Mar 1, giving 3; an end on or before
			// the moved start returns 1.
			while (startDate < endDate)
			{
				count++;
				startDate = startDate.AddMonths(+1);
			}
			return count;
		}

		public static DateTime EndOfDay(this in DateTime dateTime)
		{
			var result = dateTime.Date; // no time trailing after midnight
			result = result.AddDays(1); // jump to next day after midnight
			return result.AddMilliseconds(-1); // 1 ms before midnight
		}

		public static DateTime EndOfSecond(this in DateTime dateTime)
		{
			// Keeps sub-millisecond ticks; for example, .250 becomes .999 of the same second.
			return dateTime.AddMilliseconds(999 - dateTime.Millisecond);
		}

		public static DateTime BeginningOfDay(this in DateTime dateTime)
		{
			return dateTime.Date;
		}

		public static DateTime StartOfWeek(this in DateTime dt, DayOfWeek startOfWeek)
		{
			// For example, with a Monday start a Sunday gives -1, which wraps to 6, so the result
			// is six days back.
			int diff = (int)dt.DayOfWeek - (int)startOfWeek;
			if (diff < 0)
			{
				diff += 7;
			}

			// Date strips the time, so the result is midnight of the week's first day.
			return dt.AddDays(-1 * diff).Date;
		}

		public static DateTime ToUnspecifiedKind(this in DateTime dateTime)
		{
			// Relabels Kind over the same ticks without converting, so local 09:00 becomes UTC
			// 09:00.
			return new DateTime(dateTime.Ticks, DateTimeKind.Unspecified);
		}

		public static DateTime ToUtcKind(this in DateTime dateTime)
		{
			return new DateTime(dateTime.Ticks, DateTimeKind.Utc);
		}

		public static int GetSecondsFromStartOfTheWeek(this in DateTime dateTime)
		{
			return dateTime.DayOfWeek.ToSeconds(dateTime.TimeOfDay);
		}

		public static int GetMillisecondsFromStartOfTheWeek(this in DateTime dateTime)
		{
			return dateTime.DayOfWeek.ToMilliseconds(dateTime.TimeOfDay);
		}

		public static int GetDaysInMonth(this in DateTime dateTime)
		{
			return DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
		}
	}
}
