/*
 * Read side of a cancellation pair. IsCanceled, Register and ThrowIfCancellationRequested go
 * straight to the wrapped system token. Canceled handlers live in a set that only the owner thread
 * may change, and the owning private token calls Cancel to run them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Core.Framework.Extension.Threading.Asserts;

namespace Core.Framework.Extension.Cancellation
{
	internal class PublicCancellationTokenImplementation : IPublicCancellationToken
	{
		public PublicCancellationTokenImplementation(int ownerThreadId, CancellationToken systemThreadingToken)
		{
			_ownerThreadId = ownerThreadId;
			SystemThreadingToken = systemThreadingToken;
		}

		public bool IsCanceled => SystemThreadingToken.IsCancellationRequested;
		public CancellationToken SystemThreadingToken { get; }

		public event Action Canceled
		{
			add
			{
				AssertThread();
				// The set keeps one entry per equal delegate, so subscribing the same handler
				// twice runs it once; the order of invocation is not defined.
				_subscriptions.Add(value);
			}
			remove
			{
				AssertThread();
				_subscriptions.Remove(value);
			}
		}

		public CancellationTokenRegistration Register(Action callback)
		{
			return SystemThreadingToken.Register(callback);
		}

		public void ThrowIfCancellationRequested()
		{
			SystemThreadingToken.ThrowIfCancellationRequested();
		}

		private void AssertThread()
		{
			ThreadAssert.AlwaysThreadIs(_ownerThreadId);
		}

		public void Cancel()
		{
			AssertThread();

			// Iterating a copy lets a handler unsubscribe itself without changing the set during
			// enumeration.
			foreach (var handler in _subscriptions.ToArray())
			{
				handler();
			}
		}

		private readonly int _ownerThreadId;
		private readonly HashSet<Action> _subscriptions = new HashSet<Action>();
	}
}
