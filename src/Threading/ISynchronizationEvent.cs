/*
 * Set-and-wait event; in SynchronizationEvent the timed WaitOne gives false on timeout.
 */
using System;

namespace Core.Framework.Extension.Threading
{
	public interface ISynchronizationEvent
	{
		void Set();

		bool WaitOne();

		bool WaitOne(TimeSpan timeout);
	}
}
