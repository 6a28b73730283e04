/*
 * Declares a postponed Tick raise at a given TimerPriority, plus the Tick event.
 */
using System;

namespace Core.Framework.Extension.Threading.Timers
{
	public interface ITimerSession : IDisposable
	{
		void RaiseTickPostponed(TimerPriority priority);

		event Action Tick;
	}
}
