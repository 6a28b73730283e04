/*
 * Creates a UI-thread timer and sets its interval, tick handler and priority in one call.
 */
using System;

namespace Core.Framework.Extension.Threading.Timers
{
	public static class UITimerFactoryExtensions
	{
		public static IUIThreadTimer CreateUIThreadTimer(this IUIThreadTimerFactory timerFactory, Action onTick, TimeSpan interval, bool started = false, TimerPriority priority = TimerPriority.Normal)
		{
			var timer = timerFactory.Create();

			timer.Interval = interval;
			timer.Tick += onTick;
			timer.Priority = priority;

			// Starting happens last, so the timer runs with the values set above.
			if (started)
			{
				timer.Start();
			}

			return timer;
		}
	}
}
