/*
 * Wraps a named auto-reset EventWaitHandle as an ISynchronizationEvent, with a guarded Dispose
 * that releases the handle once.
 */
using System;
using System.Threading;

namespace Core.Framework.Extension.Threading
{
	/// <summary>
	/// Implements a named synchronization event
	/// </summary>
	class NamedAutoResetEvent : ISynchronizationEvent, IDisposable
	{
		private readonly EventWaitHandle _eventWaitHandle;

		public NamedAutoResetEvent(string name)
		{
			// A new named event starts signaled, so the first WaitOne returns at once; an existing
			// event with this name keeps its state.
			_eventWaitHandle = new EventWaitHandle(true, EventResetMode.AutoReset, name);
		}

		public void Set()
		{
			_eventWaitHandle.Set();
		}

		public bool WaitOne()
		{
			return _eventWaitHandle.WaitOne();
		}

		public bool WaitOne(TimeSpan timeout)
		{
			return _eventWaitHandle.WaitOne(timeout);
		}

		public bool IsDisposed { get; private set; }

		public void Dispose()
		{
			if (IsDisposed)
			{
				// do not dispose twice
				return;
			}

			IsDisposed = true;

			_eventWaitHandle.Dispose();
		}
	}
}
