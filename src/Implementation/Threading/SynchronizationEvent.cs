using System;
using System.Threading;
using Core.Framework.Extension.Threading;

namespace Core.Framework.Extension.Implementation.Threading
{
	/// <summary>
	/// Manual-reset event, starting unsignaled: once Set, every wait returns at once.
	/// </summary>
	public class SynchronizationEvent : ISynchronizationEvent
	{
		private readonly ManualResetEventSlim _event = new ManualResetEventSlim(false);

		public void Set()
		{
			_event.Set();
		}

		public bool WaitOne()
		{
			_event.Wait();
			return true;
		}

		public bool WaitOne(TimeSpan timeout)
		{
			return _event.Wait(timeout);
		}
	}
}
