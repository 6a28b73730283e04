/*
 * Supplies the machine's standard time-zone name, a lazily built New York TimeZoneInfo, and an id
 * lookup. Lookup failures are logged as warnings with the stack trace, then rethrown.
 */
using System;
using Core.Framework.Extension.Application.Instrumentation.Log;

namespace Core.Framework.Extension.Time
{
	public class TimeZoneInfoProvider : ITimeZoneInfoProvider
    {
        public string LocalComputerTimeZone
        {
            get
            {
                // Gives the standard-time name even while daylight saving time is in effect.
                return TimeZone.CurrentTimeZone.StandardName;
            }
        }

        private static TimeZoneInfo GetEstOrNewYorkTimeZone()
        {
            try
            {
                // Tries the system's own zone first; only TimeZoneNotFoundException falls back to
                // the embedded serialized definition.
                return TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
            }
            catch (TimeZoneNotFoundException)
            {
                try
                {
                    return TimeZoneInfo.FromSerializedString(SerializedNewYorkTimeZone);
                }
                catch (Exception e)
                {
                    _logger.Warn(e, "GetEstOrNewYorkTimeZone failed for SerializedNewYorkTimeZone. Stacktrace: " + Environment.StackTrace);
                    // The Lazy below caches this exception, so each later Value access throws it
                    // again.
                    throw;
                }
            }
        }

        /// <summary>
        /// Built on first Value access and then shared by all callers.
        /// </summary>
        public static readonly Lazy<TimeZoneInfo> NewYorkTimeZoneLazy = new Lazy<TimeZoneInfo>(GetEstOrNewYorkTimeZone);
		private const string SerializedNewYorkTimeZone = "America/New_York;-300;America/New_York;EST;EDT;[01:01:0001;12:31:2006;60;[0;02:00:00;4;1;0;];[0;02:00:00;10;5;0;];][01:01:2007;12:31:9999;60;[0;02:00:00;3;2;0;];[0;02:00:00;11;1;0;];];";

		public static TimeZoneInfo FindSystemTimeZoneById(string id)
        {
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById(id);
            }
            catch (Exception e)
            {
                _logger.Warn(e, "FindSystemTimeZoneById failed for id: " + id + ". Stacktrace: " + Environment.StackTrace);
                throw;
            }
        }

		private static readonly ILogger _logger = LoggerFactory.GetClassLogger("TimeZoneInfoProvider");
    }
}
