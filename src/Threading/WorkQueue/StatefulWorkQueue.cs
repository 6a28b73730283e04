/*
 * Keeps actions paired with their state in a thread-safe FIFO queue and runs the oldest one per
 * ExecuteNext call.
 */
using System;
using System.Collections.Concurrent;

namespace Core.Framework.Extension.Threading.WorkQueue
{
	public class StatefulWorkQueue<T> : IWorkQueue
	{
		private readonly ConcurrentQueue<Item> _queue = new ConcurrentQueue<Item>();

		public void ExecuteNext()
		{
			Item item;
			// An empty queue makes the call a no-op; an exception from the action reaches the
			// caller after the item is removed.
			if (_queue.TryDequeue(out item))
			{
				item.Action(item.State);
			}
		}

		public void Enqueue(Action<T> work, T state)
		{
			_queue.Enqueue(new Item(work, state));
		}

		private readonly struct Item
		{
			public Item(Action<T> action, T state)
			{
				State = state;
				Action = action;
			}

			public T State { get; }
			public Action<T> Action { get; }
		}
	}
}
