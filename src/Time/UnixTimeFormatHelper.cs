/*
 * Converts between DateTime and counts of milliseconds, seconds or minutes since the Unix epoch
 * held in Min, and clamps values into the Min..Max range.
 */
using System;
using System.Diagnostics;

namespace Core.Framework.Extension.Time
{
	using global::Core.Framework.Extension.Extensions;

	[DebuggerStepThrough]
	 public static class UnixTimeFormatHelper
	{
		public static readonly DateTime Min = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		public static readonly DateTime Max = new DateTime(2038, 1, 19, 3, 14, 6, DateTimeKind.Utc);

		public static DateTime GetDateTimeFromMilliseconds(this long millisecondsFrom1970)
		{
			// Negative counts go before Min; a result outside DateTime's range makes
			// AddMilliseconds throw.
			return Min.AddMilliseconds(millisecondsFrom1970);
		}

		public static DateTime? GetDateTimeFromMilliseconds(this long millisecondsFrom1970, bool specified)
		{
			// Returns null when specified is false, whatever the count is.
			return specified ? millisecondsFrom1970.GetDateTimeFromMilliseconds() : (DateTime?)null;
		}

		public static DateTime GetDateTimeFromMilliseconds(this ulong millisecondsFrom1970)
		{
			return Min.AddMilliseconds(millisecondsFrom1970);
		}

		public static DateTime GetDateTimeFromSeconds(this ulong secondsFrom1970)
		{
			return Min.AddSeconds(secondsFrom1970);
		}

        public static DateTime GetDateTimeFromMinutesForUnspecifiedTimezone(this uint minutesFrom1970)
        {
            // Uses the same epoch with Unspecified kind, so the result carries no UTC label.
            var datetime = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified);
            return datetime.AddMinutes(minutesFrom1970);
        }
        public static DateTime GetDateTimeFromMinutes(this uint minutesFrom1970)
		{
			return Min.AddMinutes(minutesFrom1970);
		}

		public static DateTime GetDateTimeFromMinutes(this long minutesFrom1970)
		{
			return Min.AddMinutes(minutesFrom1970);
		}

        public static DateTime GetDateTimeFromSeconds(this long secondsFrom1970)
        {
            return Min.AddSeconds(secondsFrom1970);
        }

		public static long GetTotalMinutesFrom1970(this DateTime dateTime)
		{
			// Subtraction ignores Kind, so local times count as UTC. The cast truncates, so 90.9
			// minutes gives 90, and checked turns long overflow into OverflowException.
			return checked((long)(dateTime - Min).TotalMinutes);
		}

		public static long GetTotalMillisecondsFrom1970(this DateTime dateTime)
		{
			return checked((long)(dateTime - Min).TotalMilliseconds);
		}

		public static long GetTotalSecondsFrom1970(this DateTime dateTime)
		{
			return checked((long)(dateTime - Min).TotalSeconds);
		}

		public static DateTime CorrectMinMaxUnixDateTime(this DateTime dateTime)
		{
			// Comparisons ignore Kind; values outside the range snap to the nearer bound.
			if (dateTime < Min)
			{
				return Min;
			}

			if (dateTime > Max)
			{
				return Max;
			}

			return dateTime;
		}
	}
}
