/*
 * A token that is never canceled. Canceled subscriptions are discarded, Register stores nothing
 * and returns a default registration, ThrowIfCancellationRequested never throws, and IsCanceled
 * stays false.
 */
using System;
using System.Threading;

namespace Core.Framework.Extension.Cancellation
{
	internal class NoneCancellationToken : IPublicCancellationToken
	{
		public event Action Canceled
		{
			add { }
			remove { }
		}

		public CancellationTokenRegistration Register(Action callback)
		{
			return new CancellationTokenRegistration();
		}

		public void ThrowIfCancellationRequested()
		{
		}

		public CancellationToken SystemThreadingToken { get; } = CancellationToken.None;
		public bool IsCanceled { get; }
	}
}
