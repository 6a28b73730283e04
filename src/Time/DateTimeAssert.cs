/*
 * Extension checks that log a developer error when a DateTime's Kind is not Utc or not Local,
 * naming the caller through CallerMemberName.
 */
using System;
using System.Runtime.CompilerServices;
using Core.Framework.Extension.Application.Instrumentation.Log;

namespace Core.Framework.Extension.Time
{
	public static class DateTimeAssert
	{
		public static void AssertUtc(this in DateTime dateTime, [CallerMemberName]string memberName = null)
		{
			if (dateTime.Kind != DateTimeKind.Utc)
			{
				// Logs only; the value is neither changed nor rejected.
				_logger.DevError($"DateTime assert in {memberName}. Is not UTC.");
			}
		}

		public static void AssertLocal(this in DateTime dateTime, [CallerMemberName] string memberName = null)
		{
			if (dateTime.Kind != DateTimeKind.Local)
			{
				_logger.DevError($"DateTime assert in {memberName}. Is not Local.");
			}
		}

		private static readonly ILogger _logger = LoggerFactory.GetClassLogger("DateTimeAssert");
	}
}
