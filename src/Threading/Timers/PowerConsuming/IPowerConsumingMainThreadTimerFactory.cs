using System;

namespace Core.Framework.Extension.Threading.Timers.PowerConsuming
{
	/// <summary>
	/// Dispose disposes every timer it made that is still alive.
	/// </summary>
	public interface IPowerConsumingMainThreadTimerFactory : IDisposable
	{
		IPowerConsumingMainThreadTimer Create(ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks);

		IPowerConsumingMainThreadTimer Create(Action onTick, TimeSpan interval, bool started = false, TimerPriority priority = TimerPriority.Normal, ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks);
	}
}
