/*
 * Routes stateless work to one queue and stateful work to a queue per state type. It records one
 * pending entry per item, so ExecuteNext takes the oldest entry and runs one item from that queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Core.Framework.Extension.Threading.WorkQueue
{
	public class WorkQueueManager
	{
		/// <summary>
		/// Holds one entry per enqueued item naming its queue, so the same queue object can appear
		/// many times.
		/// </summary>
		private readonly ConcurrentQueue<IWorkQueue> _pendingWorks = new ConcurrentQueue<IWorkQueue>();

		/// <summary>
		/// Keyed by typeof(T) and guarded by _statefulWorkQueueLock, because Dictionary is not
		/// thread-safe.
		/// </summary>
		private readonly Dictionary<Type, IWorkQueue> _statefulWorkQueues = new Dictionary<Type, IWorkQueue>();
		private readonly StatelessWorkQueue _statelessWorkQueue = new StatelessWorkQueue();
		private readonly ReaderWriterLockSlim _statefulWorkQueueLock;

		public WorkQueueManager()
		{
			_statefulWorkQueueLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
		}

		public void Enqueue(Action work)
		{
			_statelessWorkQueue.Enqueue(work);
			_pendingWorks.Enqueue(_statelessWorkQueue);
		}

		public void Enqueue<T>(Action<T> work, T state)
		{
			var statefulWorkQueue = GetQueue<T>();
			statefulWorkQueue.Enqueue(work, state);

			_pendingWorks.Enqueue(statefulWorkQueue);
		}

		private StatefulWorkQueue<T> GetQueue<T>()
		{
			var key = typeof(T);

			// Fast path: once a type's queue exists, lookups need only the shared read lock.
			_statefulWorkQueueLock.EnterReadLock();
			try
			{
				IWorkQueue queue;
				if (_statefulWorkQueues.TryGetValue(key, out queue))
				{
					return (StatefulWorkQueue<T>)queue;
				}
			}
			finally
			{
				_statefulWorkQueueLock.ExitReadLock();
			}

			// The second lookup is needed because another thread may add the queue between
			// releasing the read lock and taking the write lock.
			_statefulWorkQueueLock.EnterWriteLock();
			try
			{
				IWorkQueue queue;
				if (_statefulWorkQueues.TryGetValue(key, out queue))
				{
					return (StatefulWorkQueue<T>)queue;
				}

				var workQueue = new StatefulWorkQueue<T>();
				_statefulWorkQueues[key] = workQueue;
				return workQueue;
			}
			finally
			{
				_statefulWorkQueueLock.ExitWriteLock();
			}
		}

		public void ExecuteNext()
		{
			IWorkQueue workQueue;
			if (_pendingWorks.TryDequeue(out workQueue))
			{
				workQueue.ExecuteNext();
			}
		}
	}
}
