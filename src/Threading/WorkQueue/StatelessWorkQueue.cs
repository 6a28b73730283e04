/*
 * Thread-safe FIFO of parameterless actions; ExecuteNext runs the oldest one, or does nothing when
 * empty.
 */
using System;
using System.Collections.Concurrent;

namespace Core.Framework.Extension.Threading.WorkQueue
{
	public class StatelessWorkQueue : IWorkQueue
	{
		private readonly ConcurrentQueue<Action> _queue = new ConcurrentQueue<Action>();

		public void ExecuteNext()
		{
			Action item;
			if (_queue.TryDequeue(out item))
			{
				item();
			}
		}

		public void Enqueue(Action work)
		{
			_queue.Enqueue(work);
		}
	}
}
