using System;

namespace Core.Framework.Extension.Extensions
{
    public static class DayOfWeekExtensions
    {
        /// <summary>
        /// Time from the week's start (Sunday) to that day at that time of day, e.g. Monday at
        /// 01:00 gives 90000.
        /// </summary>
        public static int ToSeconds(this DayOfWeek dayOfWeek, TimeSpan timeOfDay)
        {
            return (int)(TimeSpan.FromDays((int)dayOfWeek) + timeOfDay).TotalSeconds;
        }

        public static int ToMilliseconds(this DayOfWeek dayOfWeek, TimeSpan timeOfDay)
        {
            return (int)(TimeSpan.FromDays((int)dayOfWeek) + timeOfDay).TotalMilliseconds;
        }
    }
}
