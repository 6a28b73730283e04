using System;
using Core.Framework.Extension.Implementation.Threading.Timers;

namespace Core.Framework.Extension.Threading.Timers
{
	/// <summary>
	/// Raises Tick on a dispatcher's thread at Interval while started.
	/// </summary>
	public interface IDispatcherTimer : IDisposable
	{
		TimerPriority Priority { get; set; }

		TimeSpan Interval { get; set; }

		bool IsStarted { get; }

		bool IsDisposed { get; }

		ScheduleMode ScheduleMode { get; set; }

		void Start();

		void Stop();

		event Action<DispatcherTimer> Disposed;

		event Action Tick;
	}
}
